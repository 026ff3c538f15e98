/*
 * Wraps the Java class co/nstant/in/cbor/model/ByteString so managed code can build it from a byte
 * array and call its methods over JNI. Each call resolves a "name.signature" id in the shared
 * _members table, passes arguments in a stack buffer, and converts the returned local reference or
 * primitive to a managed value. For each overridable member, a static n_ callback and a lazily
 * filled delegate cache, named in its Register attribute, let Java calls on the object reach
 * managed overrides. Byte arrays cross the boundary as Java byte[] handles made with
 * JNIEnv.NewArray and read back with JNIEnv.GetArray.
 */
using System;
using Android.Runtime;
using Java.Interop;
using Java.Lang;

namespace CO.Nstant.IN.Cbor.Model
{
    [global::Android.Runtime.Register("co/nstant/in/cbor/model/ByteString", DoNotGenerateAcw = true)]
    public class ByteString : global::CO.Nstant.IN.Cbor.Model.DataItem
    {
        /// <summary>
        /// Java class handle from _members; it hides the base class_ref so lookups made for this
        /// type use the ByteString class.
        /// </summary>
        internal static new IntPtr class_ref
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Gives the base class this type's member table for resolving JNI method ids.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get
            {
                return _members;
            }
        }

        /// <summary>
        /// Class handle and managed type this wrapper is bound to, both taken from _members.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override IntPtr ThresholdClass
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override global::System.Type ThresholdType
        {
            get
            {
                return _members.ManagedPeerType;
            }
        }

        /// <summary>
        /// Wraps an existing Java object; transfer decides whether this instance takes over the
        /// reference.
        /// </summary>
        protected ByteString(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Builds the Java object with the ([B)V constructor from the given bytes.
        /// </summary>
        [global::Android.Runtime.Register(".ctor", "([B)V", "")]
        public unsafe ByteString(byte[] bytes) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // If a Java object is already bound to this peer, no second one is made.
            if (Handle != IntPtr.Zero)
                return;

            // The Java constructor receives this Java byte[] handle, not the managed array itself.
            IntPtr native_bytes = JNIEnv.NewArray(bytes);
            try
            {
                global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[1];
                __args[0] = new global::Java.Interop.JniArgumentValue(native_bytes);
                // Allocate, bind the handle while taking over the local reference, then run the
                // constructor; binding comes first so callbacks during construction find this
                // peer.
                Java.Interop.JniObjectReference __r = _members.InstanceMethods.StartCreateInstance("([B)V", ((object)(this)).GetType(), __args);
                SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance("([B)V", this, __args);
            }
            finally
            {
                // Runs even if construction throws: the Java array's contents are copied back into
                // bytes and its local reference is released; with null bytes neither step happens.
                if (bytes != null)
                {
                    JNIEnv.CopyArray(native_bytes, bytes);
                    JNIEnv.DeleteLocalRef(native_bytes);
                }
                // Keeps the managed array reachable until the Java work on it is done.
                global::System.GC.KeepAlive(bytes);
            }
        }

        /// <summary>
        /// Delegate cache for the isChunked callback, filled on first request.
        /// </summary>
        static Delegate cb_isChunked;
#pragma warning disable 0169
        static Delegate GetIsChunkedHandler()
        {
            if (cb_isChunked == null)
                cb_isChunked = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, bool>)n_IsChunked);
            return cb_isChunked;
        }

        /// <summary>
        /// Java-to-managed entry for isChunked; a managed override of IsChunked supplies the answer
        /// Java sees.
        /// </summary>
        static bool n_IsChunked(IntPtr jnienv, IntPtr native__this)
        {
            global::CO.Nstant.IN.Cbor.Model.ByteString __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.ByteString>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            bool __ret = __this.IsChunked;
            return __ret;
        }
#pragma warning restore 0169

        public virtual unsafe bool IsChunked
        {
            [global::Android.Runtime.Register("isChunked", "()Z", "GetIsChunkedHandler")]
            get
            {
                const string __id = "isChunked.()Z";

                // Each read is a fresh JNI call to isChunked; no value is stored on the managed
                // side.
                var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod(__id, this, null);
                return __rm;
            }
        }

        static Delegate cb_equals_Ljava_lang_Object_;
#pragma warning disable 0169
        static Delegate GetEquals_Ljava_lang_Object_Handler()
        {
            if (cb_equals_Ljava_lang_Object_ == null)
                cb_equals_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr, bool>)n_Equals_Ljava_lang_Object_);
            return cb_equals_Ljava_lang_Object_;
        }

        /// <summary>
        /// Java-to-managed entry for equals; both references are borrowed and not released here.
        /// </summary>
        static bool n_Equals_Ljava_lang_Object_(IntPtr jnienv, IntPtr native__this, IntPtr native__object)
        {
            global::CO.Nstant.IN.Cbor.Model.ByteString __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.ByteString>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Java.Lang.Object @object = global::Java.Lang.Object.GetObject<global::Java.Lang.Object>(native__object, JniHandleOwnership.DoNotTransfer);
            bool __ret = __this.Equals(@object);
            return __ret;
        }
#pragma warning restore 0169

        /// <summary>
        /// Equality comes from the Java equals, with null sent as a null Java reference;
        /// GetHashCode forwards to Java hashCode so the two agree.
        /// </summary>
        [global::Android.Runtime.Register("equals", "(Ljava/lang/Object;)Z", "GetEquals_Ljava_lang_Object_Handler")]
        public override unsafe bool Equals(global::Java.Lang.Object @object)
        {
            try
            {
                global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[1];
                __args[0] = new global::Java.Interop.JniArgumentValue((@object == null) ? IntPtr.Zero : ((global::Java.Lang.Object)@object).Handle);
                const string __id = "equals.(Ljava/lang/Object;)Z";

                var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod(__id, this, __args);
                return __rm;
            }
            finally
            {
                // Keeps the compared object's peer alive until the Java call ends.
                global::System.GC.KeepAlive(@object);
            }
        }

        /// <summary>
        /// Delegate cache for the getBytes callback.
        /// </summary>
        static Delegate cb_getBytes;
#pragma warning disable 0169
        static Delegate GetGetBytesHandler()
        {
            if (cb_getBytes == null)
                cb_getBytes = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetBytes);
            return cb_getBytes;
        }

        /// <summary>
        /// Java-to-managed entry for getBytes: calls the managed GetBytes and turns the result into
        /// a new Java byte[] handle for the caller.
        /// </summary>
        static IntPtr n_GetBytes(IntPtr jnienv, IntPtr native__this)
        {
            global::CO.Nstant.IN.Cbor.Model.ByteString __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.ByteString>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewArray(__this.GetBytes());
        }
#pragma warning restore 0169

        /// <summary>
        /// Fetches the Java byte[] and reads it into a managed byte[]; TransferLocalRef lets
        /// GetArray release the local reference once read.
        /// </summary>
        [global::Android.Runtime.Register("getBytes", "()[B", "GetGetBytesHandler")]
        public virtual unsafe byte[] GetBytes()
        {
            const string __id = "getBytes.()[B";

            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
            return (byte[])JNIEnv.GetArray(__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof(byte));
        }

        static Delegate cb_hashCode;
#pragma warning disable 0169
        static Delegate GetGetHashCodeHandler()
        {
            if (cb_hashCode == null)
                cb_hashCode = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, int>)n_GetHashCode);
            return cb_hashCode;
        }

        /// <summary>
        /// Java-to-managed entry for hashCode, returning the managed GetHashCode result.
        /// </summary>
        static int n_GetHashCode(IntPtr jnienv, IntPtr native__this)
        {
            global::CO.Nstant.IN.Cbor.Model.ByteString __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.ByteString>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            int __ret = __this.GetHashCode();
            return __ret;
        }
#pragma warning restore 0169

        [global::Android.Runtime.Register("hashCode", "()I", "GetGetHashCodeHandler")]
        public override unsafe int GetHashCode()
        {
            const string __id = "hashCode.()I";

            var __rm = _members.InstanceMethods.InvokeVirtualInt32Method(__id, this, null);
            return __rm;
        }

        static Delegate cb_setChunked_Z;
#pragma warning disable 0169
        static Delegate GetSetChunked_ZHandler()
        {
            if (cb_setChunked_Z == null)
                cb_setChunked_Z = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, bool, IntPtr>)n_SetChunked_Z);
            return cb_setChunked_Z;
        }

        /// <summary>
        /// Java-to-managed entry for setChunked; the returned DataItem goes back to Java as a new
        /// local handle.
        /// </summary>
        static IntPtr n_SetChunked_Z(IntPtr jnienv, IntPtr native__this, bool p0)
        {
            global::CO.Nstant.IN.Cbor.Model.ByteString __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.ByteString>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            IntPtr __ret = JNIEnv.ToLocalJniHandle(__this.SetChunked(p0));
            return __ret;
        }
#pragma warning restore 0169

        /// <summary>
        /// Result is typed DataItem, as the Java descriptor declares, so a caller needing
        /// ByteString members has to cast it.
        /// </summary>
        [global::Android.Runtime.Register("setChunked", "(Z)Lco/nstant/in/cbor/model/DataItem;", "GetSetChunked_ZHandler")]
        public virtual unsafe global::CO.Nstant.IN.Cbor.Model.DataItem SetChunked(bool p0)
        {
            const string __id = "setChunked.(Z)Lco/nstant/in/cbor/model/DataItem;";

            global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[1];
            __args[0] = new global::Java.Interop.JniArgumentValue(p0);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, __args);
            return global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.DataItem>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Binds this wrapper to its Java class name and managed type; each id string above must
        /// match a method name and descriptor of that Java class.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("co/nstant/in/cbor/model/ByteString", typeof(global::CO.Nstant.IN.Cbor.Model.ByteString));
    }
}
