// Stand-in for the company servers (auth, app store proxy API, downloads, the apim sign-in service and the
// MQTT push broker). Listens on 127.0.0.1 only and never forwards a request anywhere: it is the HTTP(S)
// proxy the app's HttpClient/WebClient use, answering every host itself; for CONNECT it terminates TLS with
// a certificate for the requested host signed by a CA made once per process (CaPath, PEM).
// A process trusts that CA only when SSL_CERT_FILE names it before its first TLS handshake, in the native
// environment: set it when starting the process, or call UseForThisProcess() (libc setenv; .NET's
// Environment.SetEnvironmentVariable alone is not seen by the TLS layer).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using MQTTnet;
using MQTTnet.Protocol;
using MQTTnet.Server;
using Newtonsoft.Json;

namespace CompanyServer
{
    public partial class AppStoreServer : IDisposable
    {
        static readonly Lazy<X509Certificate2> ca = new Lazy<X509Certificate2>(createCa);
        static readonly ConcurrentDictionary<string, X509Certificate2> hostCerts = new ConcurrentDictionary<string, X509Certificate2>();

        /// <summary>The CA every host certificate is signed with, written as PEM (one per process).</summary>
        public static string CaPath { get; } = Path.Combine(Path.GetTempPath(), "appstore-ca-" + Environment.ProcessId + ".pem");
        public Uri ProxyUri { get; private set; }
        public int BrokerPort { get; private set; }
        /// <summary>The "status" field of pushes ("prod" as App.status is at start, or "dev").</summary>
        public string PushStatus { get; set; } = "prod";
        /// <summary>Where requests, codes and pushes are reported; stdout by default.</summary>
        public Action<string> Log { get; set; } = Console.WriteLine;
        /// <summary>Test hook: app downloads go out in chunked transfer encoding, without Content-Length.</summary>
        public bool ChunkedDownloads { get; set; }

        readonly object gate = new object();
        TcpListener listener;
        MqttServer broker;
        readonly ConcurrentDictionary<TcpClient, bool> clients = new ConcurrentDictionary<TcpClient, bool>();
        /// <summary>The topic each connected broker client subscribed to, by client id.</summary>
        readonly ConcurrentDictionary<string, string> listeners = new ConcurrentDictionary<string, string>();

        /// <summary>Starts the proxy and the broker on free 127.0.0.1 ports, state from the seed file
        /// (seedPath, or the seed.json built into this assembly).</summary>
        public static AppStoreServer Start(string seedPath = null)
        {
            var server = new AppStoreServer();
            string seed = seedPath != null ? File.ReadAllText(seedPath)
                : new StreamReader(typeof(AppStoreServer).Assembly.GetManifestResourceStream("AppStoreServer.seed.json")).ReadToEnd();
            server.load(seed);
            _ = ca.Value;
            server.listener = new TcpListener(IPAddress.Loopback, 0);
            server.listener.Start();
            server.ProxyUri = new Uri("http://127.0.0.1:" + ((IPEndPoint)server.listener.LocalEndpoint).Port);
            _ = server.acceptLoop();
            server.BrokerPort = freePort();
            var options = new MqttServerOptionsBuilder().WithDefaultEndpoint().WithDefaultEndpointPort(server.BrokerPort)
                .WithDefaultEndpointBoundIPAddress(IPAddress.Loopback).WithDefaultEndpointBoundIPV6Address(IPAddress.None).WithPersistentSessions(true).Build();
            server.broker = new MqttServerFactory().CreateMqttServer(options);
            server.broker.ClientSubscribedTopicAsync += e =>
            {
                server.listeners[e.ClientId] = e.TopicFilter.Topic;
                return Task.CompletedTask;
            };
            server.broker.ClientDisconnectedAsync += e =>
            {
                if (e.DisconnectType != MqttClientDisconnectType.Takeover)
                {
                    server.listeners.TryRemove(e.ClientId, out _);
                }
                return Task.CompletedTask;
            };
            server.broker.StartAsync().GetAwaiter().GetResult();
            return server;
        }

        /// <summary>Points this process at the stand-in: HttpClient.DefaultProxy, WebRequest.DefaultWebProxy
        /// and SSL_CERT_FILE (call before the process's first TLS use).</summary>
        public void UseForThisProcess()
        {
            var proxy = new WebProxy(ProxyUri);
            HttpClient.DefaultProxy = proxy;
#pragma warning disable SYSLIB0014
            WebRequest.DefaultWebProxy = proxy;
#pragma warning restore SYSLIB0014
            Environment.SetEnvironmentVariable("SSL_CERT_FILE", CaPath);
            setenv("SSL_CERT_FILE", CaPath, 1);
        }

        [DllImport("libc")]
        static extern int setenv(string name, string value, int overwrite);

        public void Dispose()
        {
            listener?.Stop();
            foreach (var client in clients.Keys)
            {
                client.Dispose();
            }
            broker?.StopAsync(new MqttServerStopOptions()).GetAwaiter().GetResult();
            broker?.Dispose();
        }

        /// <summary>Whether a client is connected to the broker and subscribed to the staff member's pushes.</summary>
        public bool IsListening(string empNo)
        {
            return listeners.Values.Contains(PushTopic(empNo));
        }

        /// <summary>The topic the pushes for one staff member go to.</summary>
        public static string PushTopic(string empNo)
        {
            return "push/" + empNo;
        }

        /// <summary>Publishes (QoS 1, not retained) a push in the form ParsePushData reads:
        /// {push_type, push_data: "&lt;JSON text&gt;", empNo, status} on PushTopic(empNo). push_data is
        /// 0 {app_id, app_name, package_name, version}, 1 {room_id, message_id, message, create_by, create_time}
        /// or 2 {app_id, app_name}. A client that subscribed with QoS 1, CleanSession false and a session
        /// expiry interval (MQTT 5) under a stable client id also gets the pushes sent while it was away.</summary>
        public void Push(string empNo, int pushType, object pushData)
        {
            string payload = JsonConvert.SerializeObject(new { push_type = pushType, push_data = JsonConvert.SerializeObject(pushData), empNo, status = PushStatus });
            Log("push " + PushTopic(empNo) + " " + payload);
            var message = new MqttApplicationMessageBuilder().WithTopic(PushTopic(empNo)).WithPayload(payload)
                .WithQualityOfServiceLevel(MqttQualityOfServiceLevel.AtLeastOnce).Build();
            Task.Run(() => broker.InjectApplicationMessage(new InjectedMqttApplicationMessage(message) { SenderClientId = "AppStoreServer" })).GetAwaiter().GetResult();
        }

        static int freePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        static X509Certificate2 createCa()
        {
            var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
            var request = new CertificateRequest("CN=AppStoreServer stand-in CA", key, HashAlgorithmName.SHA256);
            request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
            request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign | X509KeyUsageFlags.CrlSign, true));
            var cert = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(2));
            File.WriteAllText(CaPath, cert.ExportCertificatePem());
            return cert;
        }

        static X509Certificate2 certFor(string host)
        {
            return hostCerts.GetOrAdd(host, h =>
            {
                var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
                var request = new CertificateRequest("CN=" + h, key, HashAlgorithmName.SHA256);
                var san = new SubjectAlternativeNameBuilder();
                if (IPAddress.TryParse(h, out var ip))
                {
                    san.AddIpAddress(ip);
                }
                else
                {
                    san.AddDnsName(h);
                }
                request.CertificateExtensions.Add(san.Build());
                request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
                var serial = new byte[12];
                RandomNumberGenerator.Fill(serial);
                using var leaf = request.Create(ca.Value, DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1), serial);
                return leaf.CopyWithPrivateKey(key);
            });
        }

        async Task acceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await listener.AcceptTcpClientAsync();
                }
                catch
                {
                    return;
                }
                clients[client] = true;
                _ = Task.Run(async () =>
                {
                    try
                    {
                        await serve(client);
                    }
                    catch (Exception)
                    {
                        // A client gone, a broken request or a failed handshake ends only this connection.
                    }
                    finally
                    {
                        clients.TryRemove(client, out _);
                        client.Dispose();
                    }
                });
            }
        }

        /// <summary>One client connection: proxy requests in absolute form, CONNECT tunnels (TLS ends here and
        /// the requests inside are answered for the tunnel's host), or plain origin-form requests.</summary>
        async Task serve(TcpClient client)
        {
            var reader = new Reader(client.GetStream());
            string tunnelHost = null;
            while (true)
            {
                string requestLine = await reader.Line();
                if (string.IsNullOrEmpty(requestLine))
                {
                    return;
                }
                string[] parts = requestLine.Split(' ');
                var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                for (string line = await reader.Line(); !string.IsNullOrEmpty(line); line = await reader.Line())
                {
                    int colon = line.IndexOf(':');
                    headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                }
                if (parts[0] == "CONNECT")
                {
                    tunnelHost = parts[1].Substring(0, parts[1].LastIndexOf(':')).Trim('[', ']');
                    await reader.Stream.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n"));
                    var ssl = new SslStream(reader.Stream);
                    await ssl.AuthenticateAsServerAsync(certFor(tunnelHost));
                    reader = new Reader(ssl);
                    continue;
                }
                if (headers.TryGetValue("Expect", out var expect) && expect.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
                {
                    await reader.Stream.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
                }
                byte[] body = await reader.Bytes(headers.TryGetValue("Content-Length", out var length) ? int.Parse(length) : 0);
                Uri uri = parts[1].StartsWith("/")
                    ? new Uri((tunnelHost != null ? "https://" + tunnelHost : "http://" + headers["Host"]) + parts[1])
                    : new Uri(parts[1]);
                Reply reply;
                try
                {
                    reply = handle(parts[0], uri, headers, Encoding.UTF8.GetString(body));
                }
                catch (Exception e)
                {
                    reply = Reply.Text(500, e.Message);
                }
                Log(parts[0] + " " + uri + " -> " + reply.Status);
                var head = new StringBuilder();
                head.Append("HTTP/1.1 ").Append(reply.Status).Append(' ').Append(new HttpResponseMessage((HttpStatusCode)reply.Status).ReasonPhrase).Append("\r\n");
                head.Append("Content-Type: ").Append(reply.Type).Append("\r\n");
                bool chunked = ChunkedDownloads && reply.Type == "application/vnd.android.package-archive";
                head.Append(chunked ? "Transfer-Encoding: chunked" : "Content-Length: " + reply.Body.Length).Append("\r\n");
                if (reply.Authenticate != null)
                {
                    head.Append("WWW-Authenticate: ").Append(reply.Authenticate).Append("\r\n");
                }
                head.Append("\r\n");
                await reader.Stream.WriteAsync(Encoding.ASCII.GetBytes(head.ToString()));
                if (chunked)
                {
                    await reader.Stream.WriteAsync(Encoding.ASCII.GetBytes(reply.Body.Length.ToString("x") + "\r\n"));
                }
                await reader.Stream.WriteAsync(reply.Body);
                if (chunked)
                {
                    await reader.Stream.WriteAsync(Encoding.ASCII.GetBytes("\r\n0\r\n\r\n"));
                }
                await reader.Stream.FlushAsync();
                if ((headers.TryGetValue("Connection", out var connection) || headers.TryGetValue("Proxy-Connection", out connection)) && connection.Equals("close", StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
            }
        }

        /// <summary>Buffered reading of request lines and bodies from a connection.</summary>
        class Reader
        {
            public readonly Stream Stream;
            readonly byte[] buffer = new byte[16384];
            int position, count;

            public Reader(Stream stream)
            {
                Stream = stream;
            }

            async Task<bool> fill()
            {
                if (position == count)
                {
                    position = 0;
                    count = await Stream.ReadAsync(buffer, 0, buffer.Length);
                }
                return count > 0;
            }

            public async Task<string> Line()
            {
                var bytes = new List<byte>();
                while (await fill())
                {
                    byte b = buffer[position++];
                    if (b == '\n')
                    {
                        return Encoding.UTF8.GetString(bytes.ToArray()).TrimEnd('\r');
                    }
                    bytes.Add(b);
                }
                return null;
            }

            public async Task<byte[]> Bytes(int length)
            {
                var result = new byte[length];
                for (int done = 0; done < length;)
                {
                    if (!await fill())
                    {
                        throw new IOException("connection closed inside a body");
                    }
                    int n = Math.Min(length - done, count - position);
                    Array.Copy(buffer, position, result, done, n);
                    position += n;
                    done += n;
                }
                return result;
            }
        }

        class Reply
        {
            public int Status = 200;
            public string Type = "application/json; charset=utf-8";
            public byte[] Body;
            public string Authenticate;

            public static Reply Json(object value, int status = 200)
            {
                return new Reply { Status = status, Body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value)) };
            }

            public static Reply Text(int status, string text)
            {
                return new Reply { Status = status, Type = "text/plain; charset=utf-8", Body = Encoding.UTF8.GetBytes(text) };
            }
        }
    }
}
