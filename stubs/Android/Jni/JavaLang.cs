// Stand-in for Java.Lang.Object, Java.Lang.Enum and Java.Math.BigInteger of Mono.Android: managed
// peers of Java objects held by handle in the in-process Java VM (Java.Interop/Jvm.cs). equals,
// hashCode and toString are the Java object's own.
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
    [Register("java/lang/Object", DoNotGenerateAcw = true)]
    public class Object : IJavaObject, IJavaPeerable, IDisposable
    {
        static readonly JniPeerMembers _members = new XAPeerMembers("java/lang/Object", typeof(Object));

        IntPtr handle;

        // A managed object created in .NET gets a Java object of its own.
        public Object()
        {
            SetHandle(Jvm.NewManagedPeer(this), JniHandleOwnership.TransferLocalRef);
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            if (handle != IntPtr.Zero)
                SetHandle(handle, transfer);
        }

        public IntPtr Handle => handle;

        public JniObjectReference PeerReference => new JniObjectReference(handle);

        public virtual JniPeerMembers JniPeerMembers => _members;

        protected virtual IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

        protected virtual Type ThresholdType => typeof(Object);

        /// <summary>
        /// The transfer argument is ignored here, while Mono.Android turns a TransferLocalRef
        /// handle into a global reference and deletes the local one.
        /// </summary>
        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            handle = value;
            Jvm.RegisterPeer(value, this);
        }

        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            return (T)Jvm.GetObject(handle, transfer, typeof(T));
        }

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            return GetObject<T>(handle, transfer);
        }

        public virtual bool Equals(Object obj)
        {
            var java = Jvm.Deref(handle);
            return java == null ? ReferenceEquals(this, obj) : obj != null && java.Equals(Jvm.Deref(obj.handle));
        }

        public override bool Equals(object obj)
        {
            return obj is Object o && Equals(o);
        }

        public override int GetHashCode()
        {
            return Jvm.Deref(handle)?.GetHashCode() ?? base.GetHashCode();
        }

        public override string ToString()
        {
            return Jvm.Deref(handle)?.ToString() ?? base.ToString();
        }

        public void Dispose()
        {
            Dispose(true);
            Jvm.UnregisterPeer(handle, this);
            handle = IntPtr.Zero;
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    [Register("java/lang/Enum", DoNotGenerateAcw = true)]
    public abstract class Enum : Object
    {
        protected Enum(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}

namespace Java.Math
{
    [Register("java/math/BigInteger", DoNotGenerateAcw = true)]
    public class BigInteger : Java.Lang.Object
    {
        protected BigInteger(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}

// The binding names these namespaces in using directives; the types in them are elsewhere.
namespace Java.IO
{
    internal static class JniNamespacePlaceholder
    {
    }
}

namespace Android.Views
{
    internal static class JniNamespacePlaceholder
    {
    }
}

namespace Android.Widget
{
    internal static class JniNamespacePlaceholder
    {
    }
}
