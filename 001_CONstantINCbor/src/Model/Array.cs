/*
 * Wraps the Java class co/nstant/in/cbor/model/Array so managed code can create instances and call
 * its methods over JNI, and so Java calls on the object can reach managed overrides. Each public
 * member builds a "name.signature" id and packs any arguments into a stack-allocated
 * JniArgumentValue buffer. It invokes the method through the shared static _members table, then
 * takes ownership of the returned local reference with TransferLocalRef. Each overridable member
 * also has a static n_ callback and a lazily filled delegate cache; the runtime binds these to the
 * Java method through the handler named in the Register attribute.
 */
using System;
using Android.Runtime;
using Java.Interop;
using Java.Lang;

namespace CO.Nstant.IN.Cbor.Model
{
    [global::Android.Runtime.Register("co/nstant/in/cbor/model/Array", DoNotGenerateAcw = true)]
    public class Array : global::CO.Nstant.IN.Cbor.Model.DataItem
    {
        /// <summary>
        /// Java class handle resolved by _members; it hides the base class_ref so lookups made for
        /// this type use the Array class rather than the parent's.
        /// </summary>
        internal static new IntPtr class_ref
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Hands the base class this type's member table, so its JNI class and method ids are the
        /// ones used for this instance.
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
        /// ThresholdClass and ThresholdType give the base class the Java class handle and managed
        /// type this wrapper is bound to; both come from _members, so they stay in step with the
        /// JNI name registered at the end of the class.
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
        /// Used when a managed wrapper is made for an existing Java object; transfer says whether
        /// this instance takes over the given reference.
        /// </summary>
        protected Array(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Creates a new Java object through the no-argument Java constructor.
        /// </summary>
        [global::Android.Runtime.Register(".ctor", "()V", "")]
        public unsafe Array() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A handle already set means a Java object is already bound to this peer, so no second
            // one is created.
            if (Handle != IntPtr.Zero)
                return;

            // Start allocates the Java object for the runtime type, SetHandle binds it to this
            // instance and takes over the local reference, and Finish runs the constructor; the
            // handle has to be bound before Finish so callbacks made during construction find this
            // peer.
            Java.Interop.JniObjectReference __r = _members.InstanceMethods.StartCreateInstance("()V", ((object)(this)).GetType(), null);
            SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance("()V", this, null);
        }

        /// <summary>
        /// Same three-step creation as the no-argument constructor, but calls the (I)V Java
        /// constructor; initialCapacity is passed unchanged, so any check on its value, such as a
        /// negative number, is left to the Java side.
        /// </summary>
        [global::Android.Runtime.Register(".ctor", "(I)V", "")]
        public unsafe Array(int initialCapacity) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            if (Handle != IntPtr.Zero)
                return;

            // The argument buffer lives on this stack frame and is only valid for the Start and
            // Finish calls below.
            global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[1];
            __args[0] = new global::Java.Interop.JniArgumentValue(initialCapacity);
            Java.Interop.JniObjectReference __r = _members.InstanceMethods.StartCreateInstance("(I)V", ((object)(this)).GetType(), __args);
            SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance("(I)V", this, __args);
        }

        /// <summary>
        /// Cached delegate for the getDataItems callback; the static field keeps it reachable for
        /// as long as native code may call it.
        /// </summary>
        static Delegate cb_getDataItems;
#pragma warning disable 0169
        /// <summary>
        /// Handler named in the Register attribute on DataItems; the runtime calls it to obtain the
        /// delegate it binds to the Java method, building it on first request.
        /// </summary>
        static Delegate GetGetDataItemsHandler()
        {
            if (cb_getDataItems == null)
                cb_getDataItems = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetDataItems);
            return cb_getDataItems;
        }

        /// <summary>
        /// Runs when Java calls getDataItems on this object: finds the managed instance without
        /// taking over the reference, reads the overridable DataItems, and turns the list into a
        /// new local handle that becomes Java's return value.
        /// </summary>
        static IntPtr n_GetDataItems(IntPtr jnienv, IntPtr native__this)
        {
            global::CO.Nstant.IN.Cbor.Model.Array __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.Array>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return global::Android.Runtime.JavaList<global::CO.Nstant.IN.Cbor.Model.DataItem>.ToLocalJniHandle(__this.DataItems);
        }
#pragma warning restore 0169

        /// <summary>
        /// Wraps the java.util.List returned by getDataItems in a JavaList of DataItem;
        /// TransferLocalRef hands the local reference to that wrapper, so nothing here deletes it.
        /// </summary>
        public virtual unsafe global::System.Collections.Generic.IList<global::CO.Nstant.IN.Cbor.Model.DataItem> DataItems
        {
            [global::Android.Runtime.Register("getDataItems", "()Ljava/util/List;", "GetGetDataItemsHandler")]
            get
            {
                const string __id = "getDataItems.()Ljava/util/List;";

                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
                return global::Android.Runtime.JavaList<global::CO.Nstant.IN.Cbor.Model.DataItem>.FromJniHandle(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Delegate cache for the isChunked callback, filled by GetIsChunkedHandler on first use.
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
        /// Java-to-managed entry for isChunked; it returns the managed IsChunked value, so an
        /// override in a managed subclass answers the Java caller.
        /// </summary>
        static bool n_IsChunked(IntPtr jnienv, IntPtr native__this)
        {
            global::CO.Nstant.IN.Cbor.Model.Array __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.Array>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.IsChunked;
        }
#pragma warning restore 0169

        /// <summary>
        /// Reads the Java isChunked result as a bool; nothing is cached, so each read is a JNI
        /// call.
        /// </summary>
        public virtual unsafe bool IsChunked
        {
            [global::Android.Runtime.Register("isChunked", "()Z", "GetIsChunkedHandler")]
            get
            {
                const string __id = "isChunked.()Z";

                var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod(__id, this, null);
                return __rm;
            }
        }

        static Delegate cb_add_Lco_nstant_in_cbor_model_DataItem_;
#pragma warning disable 0169
        static Delegate GetAdd_Lco_nstant_in_cbor_model_DataItem_Handler()
        {
            if (cb_add_Lco_nstant_in_cbor_model_DataItem_ == null)
                cb_add_Lco_nstant_in_cbor_model_DataItem_ = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr, IntPtr>)n_Add_Lco_nstant_in_cbor_model_DataItem_);
            return cb_add_Lco_nstant_in_cbor_model_DataItem_;
        }

        /// <summary>
        /// Both references arrive from Java and are borrowed (DoNotTransfer); the Array that Add
        /// returns is turned into a new local handle for Java to own.
        /// </summary>
        static IntPtr n_Add_Lco_nstant_in_cbor_model_DataItem_(IntPtr jnienv, IntPtr native__this, IntPtr native__object)
        {
            global::CO.Nstant.IN.Cbor.Model.Array __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.Array>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::CO.Nstant.IN.Cbor.Model.DataItem @object = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.DataItem>(native__object, JniHandleOwnership.DoNotTransfer);
            IntPtr __ret = JNIEnv.ToLocalJniHandle(__this.Add(@object));
            return __ret;
        }
#pragma warning restore 0169

        /// <summary>
        /// Calls Java add with the item and wraps the Array the Java method returns; a null item is
        /// sent as a null Java reference rather than rejected here.
        /// </summary>
        [global::Android.Runtime.Register("add", "(Lco/nstant/in/cbor/model/DataItem;)Lco/nstant/in/cbor/model/Array;", "GetAdd_Lco_nstant_in_cbor_model_DataItem_Handler")]
        public virtual unsafe global::CO.Nstant.IN.Cbor.Model.Array Add(global::CO.Nstant.IN.Cbor.Model.DataItem @object)
        {
            try
            {
                global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[1];
                __args[0] = new global::Java.Interop.JniArgumentValue((@object == null) ? IntPtr.Zero : ((global::Java.Lang.Object)@object).Handle);
                const string __id = "add.(Lco/nstant/in/cbor/model/DataItem;)Lco/nstant/in/cbor/model/Array;";

                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, __args);
                return global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.Array>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                // Keeps the argument's managed peer reachable until the Java call has returned, so
                // its handle cannot be released mid-call.
                global::System.GC.KeepAlive(@object);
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
        /// Java-to-managed entry for equals; the other object is looked up as a plain
        /// Java.Lang.Object without taking over its reference.
        /// </summary>
        static bool n_Equals_Ljava_lang_Object_(IntPtr jnienv, IntPtr native__this, IntPtr native__object)
        {
            global::CO.Nstant.IN.Cbor.Model.Array __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.Array>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Java.Lang.Object @object = global::Java.Lang.Object.GetObject<global::Java.Lang.Object>(native__object, JniHandleOwnership.DoNotTransfer);
            bool __ret = __this.Equals(@object);
            return __ret;
        }
#pragma warning restore 0169

        /// <summary>
        /// Equality is decided by the Java equals; together with GetHashCode, which forwards to
        /// Java hashCode, the pair follows whatever the Java class defines.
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
                global::System.GC.KeepAlive(@object);
            }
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
            global::CO.Nstant.IN.Cbor.Model.Array __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.Array>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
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

        static Delegate cb_peekLast;
#pragma warning disable 0169
        static Delegate GetPeekLastHandler()
        {
            if (cb_peekLast == null)
                cb_peekLast = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_PeekLast);
            return cb_peekLast;
        }

        /// <summary>
        /// Java-to-managed entry for peekLast; the managed result becomes a new local handle
        /// returned to Java.
        /// </summary>
        static IntPtr n_PeekLast(IntPtr jnienv, IntPtr native__this)
        {
            global::CO.Nstant.IN.Cbor.Model.Array __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.Array>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            IntPtr __ret = JNIEnv.ToLocalJniHandle(__this.PeekLast());
            return __ret;
        }
#pragma warning restore 0169

        /// <summary>
        /// Calls Java peekLast and wraps the DataItem it returns, taking over the local reference.
        /// </summary>
        [global::Android.Runtime.Register("peekLast", "()Lco/nstant/in/cbor/model/DataItem;", "GetPeekLastHandler")]
        public virtual unsafe global::CO.Nstant.IN.Cbor.Model.DataItem PeekLast()
        {
            const string __id = "peekLast.()Lco/nstant/in/cbor/model/DataItem;";

            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
            return global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.DataItem>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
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
        /// Java-to-managed entry for setChunked; the flag arrives as a JNI boolean and the returned
        /// DataItem goes back as a new local handle.
        /// </summary>
        static IntPtr n_SetChunked_Z(IntPtr jnienv, IntPtr native__this, bool p0)
        {
            global::CO.Nstant.IN.Cbor.Model.Array __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.Array>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            IntPtr __ret = JNIEnv.ToLocalJniHandle(__this.SetChunked(p0));
            return __ret;
        }
#pragma warning restore 0169

        /// <summary>
        /// The Java setChunked descriptor returns DataItem, so the result is typed DataItem rather
        /// than Array, and a caller chaining Array members must cast it.
        /// </summary>
        [global::Android.Runtime.Register("setChunked", "(Z)Lco/nstant/in/cbor/model/DataItem;", "GetSetChunked_ZHandler")]
        public virtual unsafe global::CO.Nstant.IN.Cbor.Model.DataItem SetChunked(bool p0)
        {
            const string __id = "setChunked.(Z)Lco/nstant/in/cbor/model/DataItem;";

            global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[1];
            // The flag is packed as a single JNI boolean argument.
            __args[0] = new global::Java.Interop.JniArgumentValue(p0);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, __args);
            return global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.DataItem>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Binds this wrapper to the Java class name and managed type; every id string above, such
        /// as "add.(L...;)L...;", is resolved in this table, so it must match the Java method's
        /// name and descriptor exactly.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("co/nstant/in/cbor/model/Array", typeof(global::CO.Nstant.IN.Cbor.Model.Array));
    }
}
