/*
 * Wraps a Java CBOR negative-integer decoder class as a .NET peer type, so managed code can create
 * it and call it through JNI. The constructor passes a CborDecoder and a .NET Stream to the Java
 * constructor and binds the new Java object to this peer. Decode sends an int to the Java decode
 * method and returns a Model.NegativeInteger wrapper. The static _members table locates the Java
 * class and its members, and n_Decode_I is the path by which Java reaches an overriding managed
 * Decode.
 */
using System;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace CO.Nstant.IN.Cbor.Decoder
{
    // Metadata.xml XPath class reference: path="/api/package[@name='co.nstant.in.cbor.decoder']/class[@name='NegativeIntegerDecoder']"
    [global::Android.Runtime.RegisterAttribute("co/nstant/in/cbor/decoder/NegativeIntegerDecoder", DoNotGenerateAcw=true)]
    public class NegativeIntegerDecoder : global::CO.Nstant.IN.Cbor.Decoder.AbstractDecoder
    {
        internal static IntPtr class_ref {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }
        
        /// <summary>
        /// ThresholdClass and ThresholdType name the Java class and the managed type of this
        /// binding, and the runtime compares them with the actual type of an instance.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass {
            get { return class_ref; }
        }

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType {
            get { return typeof (NegativeIntegerDecoder); }
        }

        /// <summary>
        /// Wraps an existing Java object rather than creating one; transfer states whether this
        /// peer takes over the reference or leaves it with the caller.
        /// </summary>
        protected NegativeIntegerDecoder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        // Metadata.xml XPath constructor reference: path="/api/package[@name='co.nstant.in.cbor.decoder']/class[@name='NegativeIntegerDecoder']/constructor[@name='NegativeIntegerDecoder' and count(parameter)=2 and parameter[1][@type='co.nstant.in.cbor.CborDecoder'] and parameter[2][@type='java.io.InputStream']]"
        [global::Android.Runtime.Register (".ctor", "(Lco/nstant/in/cbor/CborDecoder;Ljava/io/InputStream;)V", "")]
        public unsafe NegativeIntegerDecoder (global::CO.Nstant.IN.Cbor.CborDecoder decoder, global::System.IO.Stream inputStream) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Skips creation when a Java object is already attached, which avoids binding a second
            // object to the same peer.
            if (Handle != IntPtr.Zero)
                return;

            IntPtr native_inputStream = global::Android.Runtime.InputStreamAdapter.ToLocalJniHandle (inputStream);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                // A null decoder reaches Java as a null reference instead of failing here.
                __args [0] = new JniArgumentValue ((decoder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) decoder).Handle);
                __args [1] = new JniArgumentValue (native_inputStream);
                // Allocation, binding and the constructor run in this order, so any callback from
                // the Java constructor already finds this peer attached.
                var __r = _members.InstanceMethods.StartCreateInstance ("(Lco/nstant/in/cbor/CborDecoder;Ljava/io/InputStream;)V", GetType (), __args);
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("(Lco/nstant/in/cbor/CborDecoder;Ljava/io/InputStream;)V", this, __args);
            } finally {
                // Frees the local InputStream reference on success and on failure, and the
                // KeepAlive calls then stop the arguments from being collected before the JNI call
                // ends.
                JNIEnv.DeleteLocalRef (native_inputStream);
                GC.KeepAlive (decoder);
                GC.KeepAlive (inputStream);
            }
        }

        static Delegate cb_decode_I;
        
        // Metadata.xml XPath method reference: path="/api/package[@name='co.nstant.in.cbor.decoder']/class[@name='NegativeIntegerDecoder']/method[@name='decode' and count(parameter)=1 and parameter[1][@type='int']]"
        [global::Android.Runtime.Register ("decode", "(I)Lco/nstant/in/cbor/model/NegativeInteger;", "GetDecode_IHandler")]
        public virtual unsafe new global::CO.Nstant.IN.Cbor.Model.NegativeInteger Decode (int initialByte)
        {
            // The id joins the Java method name with its JNI signature, which takes an int and
            // returns a NegativeInteger. Because of new, this member is reached only through a
            // NegativeIntegerDecoder reference, while calls through AbstractDecoder bind to the
            // inherited one.
            const string __id = "decode.(I)Lco/nstant/in/cbor/model/NegativeInteger;";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (initialByte);
                return global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.NegativeInteger> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
            }
        }

        /// <summary>
        /// Creates the delegate for n_Decode_I once and reuses the cached field on every later
        /// call.
        /// </summary>
        private static Delegate GetDecode_IHandler ()
        {
            if (cb_decode_I == null)
                cb_decode_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_Decode_I);
            return cb_decode_I;
        }

        /// <summary>
        /// Resolves the managed peer from the Java this pointer without owning it, then calls the
        /// virtual Decode so that subclass overrides take effect.
        /// </summary>
        static IntPtr n_Decode_I (IntPtr jnienv, IntPtr native__this, int initialByte)
        {
            global::CO.Nstant.IN.Cbor.Decoder.NegativeIntegerDecoder __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Decoder.NegativeIntegerDecoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (__this.Decode (initialByte));
        }

        /// <summary>
        /// Maps the Java class name to this type for every JNI lookup in the class.
        /// </summary>
        private static readonly JniPeerMembers _members = new XAPeerMembers ("co/nstant/in/cbor/decoder/NegativeIntegerDecoder", typeof (NegativeIntegerDecoder));
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }
    }
}
