// Stands in for Android.Net (Uri, ConnectivityManager, NetworkInfo) and Android.Net.Wifi
// (WifiManager, WifiInfo, DhcpInfo) of Xamarin.Android, reporting the device's network state.
using System.Buffers.Binary;

namespace Android.Net
{
    public sealed class Uri
    {
        private readonly string text;

        private Uri(string text, string filePath)
        {
            this.text = text;
            FilePath = filePath;
        }

        /// <summary>
        /// The file a file: or FileProvider content: uri stands for.
        /// </summary>
        internal string FilePath { get; }

        public string Scheme
        {
            get
            {
                int colon = text.IndexOf(':');
                return colon < 0 ? null : text.Substring(0, colon);
            }
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString, null);
        }

        public static Uri FromFile(Java.IO.File file)
        {
            return new Uri("file://" + file.Path, file.Path);
        }

        internal static Uri ForFile(string text, string filePath)
        {
            return new Uri(text, filePath);
        }

        public override string ToString()
        {
            return text;
        }
    }

    public sealed class ConnectivityManager
    {
        internal ConnectivityManager()
        {
        }

        /// <summary>
        /// Null when the device has no network.
        /// </summary>
        public NetworkInfo ActiveNetworkInfo
        {
            get { return AndroidDevice.NetworkConnected ? new NetworkInfo() : null; }
        }
    }

    public sealed class NetworkInfo
    {
        internal NetworkInfo()
        {
        }

        public enum State
        {
            Connected,
            Disconnected,
        }

        public bool IsConnected
        {
            get { return true; }
        }

        public bool IsAvailable
        {
            get { return true; }
        }

        public State GetState()
        {
            return State.Connected;
        }
    }
}

namespace Android.Net.Wifi
{
    public sealed class WifiManager
    {
        internal WifiManager()
        {
        }

        public WifiInfo ConnectionInfo
        {
            get { return new WifiInfo(); }
        }

        public DhcpInfo DhcpInfo
        {
            get { return new DhcpInfo(); }
        }

        /// <summary>
        /// Android gives IPv4 addresses as ints in network byte order read little-endian, so
        /// 192.168.1.1 is 0x0101A8C0.
        /// </summary>
        internal static int Address(string ip)
        {
            return ip == null ? 0 : BinaryPrimitives.ReadInt32LittleEndian(System.Net.IPAddress.Parse(ip).GetAddressBytes());
        }
    }

    /// <summary>
    /// Off wifi, Android reports the SSID "&lt;unknown ssid&gt;", address 0 and frequency -1.
    /// </summary>
    public sealed class WifiInfo
    {
        internal WifiInfo()
        {
        }

        public string SSID
        {
            get { return AndroidDevice.WifiSsid ?? "<unknown ssid>"; }
        }

        public int IpAddress
        {
            get { return AndroidDevice.WifiSsid == null ? 0 : WifiManager.Address(AndroidDevice.WifiIp); }
        }

        public int Frequency
        {
            get { return AndroidDevice.WifiSsid == null ? -1 : AndroidDevice.WifiFrequency; }
        }
    }

    public sealed class DhcpInfo
    {
        internal DhcpInfo()
        {
        }

        public int Dns1
        {
            get { return AndroidDevice.WifiSsid == null ? 0 : WifiManager.Address(AndroidDevice.WifiDns1); }
        }

        public int Dns2
        {
            get { return AndroidDevice.WifiSsid == null ? 0 : WifiManager.Address(AndroidDevice.WifiDns2); }
        }
    }
}
