/*
 * Exposes a Java CBOR single-precision float decoder class to .NET as a JNI peer type. Creating an
 * instance builds the Java object from a CborDecoder and a Stream and binds its handle to this
 * peer. Decode calls the Java decode method with an int and wraps the returned object as
 * Model.SinglePrecisionFloat. All class and method lookups share the static _members table, and
 * GetDecode_IHandler registers n_Decode_I so Java can call back into a managed Decode.
 */
using System;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace CO.Nstant.IN.Cbor.Decoder
{
    // Metadata.xml XPath class reference: path="/api/package[@name='co.nstant.in.cbor.decoder']/class[@name='SinglePrecisionFloatDecoder']"
    [global::Android.Runtime.RegisterAttribute("co/nstant/in/cbor/decoder/SinglePrecisionFloatDecoder", DoNotGenerateAcw=true)]
    public class SinglePrecisionFloatDecoder : global::CO.Nstant.IN.Cbor.Decoder.AbstractDecoder
    {
        /// <summary>
        /// The class handle comes from the peer type in _members, and ThresholdClass passes it on
        /// to the runtime.
        /// </summary>
        internal static IntPtr class_ref {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }
        
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass {
            get { return class_ref; }
        }

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType {
            get { return typeof (SinglePrecisionFloatDecoder); }
        }

        /// <summary>
        /// Attaches this peer to a Java object that already exists, and transfer decides who owns
        /// the given reference afterwards.
        /// </summary>
        protected SinglePrecisionFloatDecoder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        // Metadata.xml XPath constructor reference: path="/api/package[@name='co.nstant.in.cbor.decoder']/class[@name='SinglePrecisionFloatDecoder']/constructor[@name='SinglePrecisionFloatDecoder' and count(parameter)=2 and parameter[1][@type='co.nstant.in.cbor.CborDecoder'] and parameter[2][@type='java.io.InputStream']]"
        [global::Android.Runtime.Register (".ctor", "(Lco/nstant/in/cbor/CborDecoder;Ljava/io/InputStream;)V", "")]
        public unsafe SinglePrecisionFloatDecoder (global::CO.Nstant.IN.Cbor.CborDecoder decoder, global::System.IO.Stream inputStream) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A Java object is already attached when Handle is nonzero, so nothing new is created.
            if (Handle != IntPtr.Zero)
                return;

            IntPtr native_inputStream = global::Android.Runtime.InputStreamAdapter.ToLocalJniHandle (inputStream);
            try {
                // The two arguments live on the stack and stay valid only until this constructor
                // returns.
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue ((decoder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) decoder).Handle);
                __args [1] = new JniArgumentValue (native_inputStream);
                // Allocates the Java object for the runtime type, binds it to this peer and then
                // runs the Java constructor, so the peer is attached before constructor code can
                // call back.
                var __r = _members.InstanceMethods.StartCreateInstance ("(Lco/nstant/in/cbor/CborDecoder;Ljava/io/InputStream;)V", GetType (), __args);
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("(Lco/nstant/in/cbor/CborDecoder;Ljava/io/InputStream;)V", this, __args);
            } finally {
                // Deleting the InputStream local reference here frees it whether creation succeeds
                // or throws. The KeepAlive calls hold both managed arguments until the JNI work is
                // finished.
                JNIEnv.DeleteLocalRef (native_inputStream);
                GC.KeepAlive (decoder);
                GC.KeepAlive (inputStream);
            }
        }

        static Delegate cb_decode_I;
        
        // Metadata.xml XPath method reference: path="/api/package[@name='co.nstant.in.cbor.decoder']/class[@name='SinglePrecisionFloatDecoder']/method[@name='decode' and count(parameter)=1 and parameter[1][@type='int']]"
        [global::Android.Runtime.Register ("decode", "(I)Lco/nstant/in/cbor/model/SinglePrecisionFloat;", "GetDecode_IHandler")]
        public virtual unsafe new global::CO.Nstant.IN.Cbor.Model.SinglePrecisionFloat Decode (int initialByte)
        {
            // Names the Java decode method with its signature, which takes an int and returns a
            // SinglePrecisionFloat. The new modifier hides the inherited Decode, so calls through
            // an AbstractDecoder reference do not reach this method.
            const string __id = "decode.(I)Lco/nstant/in/cbor/model/SinglePrecisionFloat;";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (initialByte);
                // GetObject takes ownership of the returned local reference and wraps it, and a
                // null Java result gives null.
                return global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.SinglePrecisionFloat> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
            }
        }

        private static Delegate GetDecode_IHandler ()
        {
            // Creates the marshalling delegate only on the first request and keeps it for reuse.
            if (cb_decode_I == null)
                cb_decode_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_Decode_I);
            return cb_decode_I;
        }

        /// <summary>
        /// Runs when Java calls decode. It looks up this peer without taking ownership of
        /// native__this, dispatches to the virtual Decode and returns the result as a local
        /// reference.
        /// </summary>
        static IntPtr n_Decode_I (IntPtr jnienv, IntPtr native__this, int initialByte)
        {
            global::CO.Nstant.IN.Cbor.Decoder.SinglePrecisionFloatDecoder __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Decoder.SinglePrecisionFloatDecoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (__this.Decode (initialByte));
        }

        /// <summary>
        /// Binds the Java class name to this managed type, and every JNI member lookup in the class
        /// uses it.
        /// </summary>
        private static readonly JniPeerMembers _members = new XAPeerMembers ("co/nstant/in/cbor/decoder/SinglePrecisionFloatDecoder", typeof (SinglePrecisionFloatDecoder));
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }
    }
}
