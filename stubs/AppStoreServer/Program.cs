// Stand-in for the company servers, run as a program: starts the proxy and the MQTT broker on 127.0.0.1,
// prints their addresses, the CA file and every verification code it issues, and runs until killed.
// With a path argument it also writes a shell-readable env file there (once listening):
//   APPSTORE_PROXY=http://127.0.0.1:PORT
//   APPSTORE_BROKER_PORT=PORT
//   APPSTORE_CA=/path/to/ca.pem     (give it as SSL_CERT_FILE to the app's process)
using System;
using System.IO;
using System.Threading;

namespace CompanyServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            using var server = AppStoreServer.Start();
            Console.WriteLine("proxy " + server.ProxyUri);
            Console.WriteLine("broker 127.0.0.1:" + server.BrokerPort);
            Console.WriteLine("ca " + AppStoreServer.CaPath);
            if (args.Length > 0)
            {
                File.WriteAllText(args[0] + ".tmp", "APPSTORE_PROXY=" + server.ProxyUri.ToString().TrimEnd('/') + "\nAPPSTORE_BROKER_PORT=" + server.BrokerPort + "\nAPPSTORE_CA=" + AppStoreServer.CaPath + "\n");
                File.Move(args[0] + ".tmp", args[0], true);
            }
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
