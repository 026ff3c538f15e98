// Stands in for the Java.* classes of Xamarin.Android that 003 calls: Java.Lang (Exception, Class,
// Runtime, Process, StringBuffer), Java.Util.UUID, Java.IO (File, IOException) and
// Java.Net.NetworkInterface (the device's wlan0).
using System;
using System.Text;

namespace Java.Lang
{
    public class Exception : System.Exception
    {
        public Exception()
        {
        }

        public Exception(string message) : base(message)
        {
        }

        public void PrintStackTrace()
        {
            Console.Error.WriteLine(this);
        }
    }

    public sealed class Class
    {
        internal readonly Type Type;

        private Class(Type type)
        {
            Type = type;
        }

        public static Class FromType(Type type)
        {
            return new Class(type);
        }
    }

    public sealed class Runtime
    {
        private static readonly Runtime runtime = new Runtime();

        public static Runtime GetRuntime()
        {
            return runtime;
        }

        public Process Exec(string[] progArray)
        {
            var startInfo = new System.Diagnostics.ProcessStartInfo(progArray[0]) { RedirectStandardOutput = true };
            for (int i = 1; i < progArray.Length; i++)
            {
                startInfo.ArgumentList.Add(progArray[i]);
            }
            try
            {
                return new Process(System.Diagnostics.Process.Start(startInfo));
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                throw new Java.IO.IOException("Cannot run program \"" + progArray[0] + "\": " + e.Message);
            }
        }
    }

    public sealed class Process
    {
        private readonly System.Diagnostics.Process process;

        internal Process(System.Diagnostics.Process process)
        {
            this.process = process;
        }

        public int WaitFor()
        {
            process.WaitForExit();
            return process.ExitCode;
        }
    }

    public sealed class StringBuffer
    {
        private readonly StringBuilder builder = new StringBuilder();

        /// <summary>
        /// A null str appends nothing here, while Java's append adds the text "null".
        /// </summary>
        public StringBuffer Append(string str)
        {
            builder.Append(str);
            return this;
        }

        public int Length()
        {
            return builder.Length;
        }

        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from StringBuilder here, not
        /// Java's StringIndexOutOfBoundsException.
        /// </summary>
        public StringBuffer DeleteCharAt(int index)
        {
            builder.Remove(index, 1);
            return this;
        }

        public override string ToString()
        {
            return builder.ToString();
        }
    }
}

namespace Java.Util
{
    public sealed class UUID
    {
        private readonly Guid guid;

        private UUID(Guid guid)
        {
            this.guid = guid;
        }

        public static UUID RandomUUID()
        {
            return new UUID(Guid.NewGuid());
        }

        public override string ToString()
        {
            return guid.ToString("D");
        }
    }
}

namespace Java.IO
{
    public class File
    {
        internal readonly string Path;

        /// <summary>
        /// The path is kept exactly as given, while Java's File normalizes it and throws
        /// NullPointerException on null.
        /// </summary>
        public File(string pathname)
        {
            Path = pathname;
        }

        public override string ToString()
        {
            return Path;
        }
    }

    public class IOException : Java.Lang.Exception
    {
        public IOException(string message) : base(message)
        {
        }
    }
}

namespace Java.Net
{
    /// <summary>
    /// The device has one network interface, wlan0, carrying its wifi MAC address.
    /// </summary>
    public sealed class NetworkInterface
    {
        private NetworkInterface()
        {
        }

        /// <summary>
        /// A null name gives null here, where Java throws NullPointerException, and wlan0 is the
        /// only name that finds an interface.
        /// </summary>
        public static NetworkInterface GetByName(string name)
        {
            return name == "wlan0" ? new NetworkInterface() : null;
        }

        public byte[] GetHardwareAddress()
        {
            return (byte[])Android.AndroidDevice.WifiMac.Clone();
        }
    }
}
