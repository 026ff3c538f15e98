// Stand-in for the JNI part of Android.Runtime in Mono.Android: [Register], handle ownership,
// JNIEnv's string/array/reference helpers, streams and lists across JNI, over the in-process
// Java VM (Java.Interop/Jvm.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Java.Interop;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
            Name = name;
        }

        public RegisterAttribute(string name, string signature, string connector) : this(name)
        {
            Signature = signature;
            Connector = connector;
        }

        public string Name { get; }

        public string Signature { get; }

        public string Connector { get; }

        public bool DoNotGenerateAcw { get; set; }
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
    }

    public interface IJavaObject
    {
        IntPtr Handle { get; }
    }

    public class XAPeerMembers : JniPeerMembers
    {
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : base(jniPeerTypeName, managedPeerType)
        {
        }
    }

    // References are handles that live as long as the process, so deleting one does nothing.
    public static class JNIEnv
    {
        public static IntPtr ToLocalJniHandle(IJavaObject value)
        {
            return value == null ? IntPtr.Zero : value.Handle;
        }

        public static void DeleteLocalRef(IntPtr handle)
        {
        }

        public static IntPtr NewString(string text)
        {
            return Jvm.Ref(text);
        }

        /// <summary>
        /// The transfer argument is ignored here, while Mono.Android deletes the passed reference
        /// when it is TransferLocalRef.
        /// </summary>
        public static string GetString(IntPtr handle, JniHandleOwnership transfer)
        {
            return (string)Jvm.Deref(handle);
        }

        public static IntPtr NewArray(byte[] array)
        {
            return array == null ? IntPtr.Zero : Jvm.Ref(array.Clone());
        }

        public static void CopyArray(IntPtr src, byte[] dest)
        {
            var java = (byte[])Jvm.Deref(src);
            System.Array.Copy(java, dest, Math.Min(java.Length, dest.Length));
        }

        public static System.Array GetArray(IntPtr handle, JniHandleOwnership transfer, Type elementType)
        {
            var java = (System.Array)Jvm.Deref(handle);
            if (java == null)
                return null;
            if (!typeof(IJavaObject).IsAssignableFrom(elementType))
                return (System.Array)java.Clone();
            var r = System.Array.CreateInstance(elementType, java.Length);
            for (int k = 0; k < java.Length; k++)
                r.SetValue(Jvm.GetObject(Jvm.Ref(java.GetValue(k)), JniHandleOwnership.DoNotTransfer, elementType), k);
            return r;
        }
    }

    public static class JNINativeWrapper
    {
        // No Java code calls back through registered natives here, so the delegate is used as is.
        public static Delegate CreateDelegate(Delegate dlg)
        {
            // Mono.Android wraps the delegate so that an exception it throws goes to the
            // unhandled-exception handler, while here the exception reaches the caller unchanged.
            return dlg;
        }
    }

    // A .NET Stream is the Java InputStream itself.
    public static class InputStreamAdapter
    {
        public static IntPtr ToLocalJniHandle(Stream s)
        {
            return Jvm.Ref(s);
        }
    }

    public static class InputStreamInvoker
    {
        public static Stream FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
        {
            return (Stream)Jvm.Deref(handle);
        }
    }

    public class JavaList<T>
    {
        // A read-only copy of the Java list as it is now, its elements wrapped.
        public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
        {
            var java = (IList)Jvm.Deref(handle);
            if (java == null)
                return null;
            // Mono.Android returns a live list that writes through to the Java list, while this
            // copy throws NotSupportedException on any change.
            return java.Cast<object>().Select(e => (T)Jvm.GetObject(Jvm.Ref(e), JniHandleOwnership.DoNotTransfer, typeof(T))).ToList().AsReadOnly();
        }

        public static IntPtr ToLocalJniHandle(IList<T> items)
        {
            if (items == null)
                return IntPtr.Zero;
            return Jvm.Ref(items.Select(e => e is IJavaObject j ? Jvm.Deref(j.Handle) : (object)e).ToList());
        }
    }
}
