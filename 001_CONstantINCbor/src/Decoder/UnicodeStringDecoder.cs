/*
 * Wraps a Java CBOR Unicode string decoder class for .NET, keeping one managed peer per Java
 * object behind a JNI handle. The public constructor hands a CborDecoder and a .NET Stream to the
 * Java constructor and binds the new object. Decode calls Java decode with an int and wraps the
 * result as Model.UnicodeString. The static _members table supplies every class and method lookup,
 * and n_Decode_I, registered through GetDecode_IHandler, lets Java reach a managed Decode.
 */
using System;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace CO.Nstant.IN.Cbor.Decoder
{
    // Metadata.xml XPath class reference: path="/api/package[@name='co.nstant.in.cbor.decoder']/class[@name='UnicodeStringDecoder']"
    [global::Android.Runtime.RegisterAttribute("co/nstant/in/cbor/decoder/UnicodeStringDecoder", DoNotGenerateAcw=true)]
    public class UnicodeStringDecoder : global::CO.Nstant.IN.Cbor.Decoder.AbstractDecoder
    {
        /// <summary>
        /// The class handle is resolved through the peer type in _members and is returned by
        /// ThresholdClass.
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
            get { return typeof (UnicodeStringDecoder); }
        }

        /// <summary>
        /// Attaches this peer to an existing Java reference, with transfer deciding whether the
        /// peer takes ownership.
        /// </summary>
        protected UnicodeStringDecoder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        // Metadata.xml XPath constructor reference: path="/api/package[@name='co.nstant.in.cbor.decoder']/class[@name='UnicodeStringDecoder']/constructor[@name='UnicodeStringDecoder' and count(parameter)=2 and parameter[1][@type='co.nstant.in.cbor.CborDecoder'] and parameter[2][@type='java.io.InputStream']]"
        [global::Android.Runtime.Register (".ctor", "(Lco/nstant/in/cbor/CborDecoder;Ljava/io/InputStream;)V", "")]
        public unsafe UnicodeStringDecoder (global::CO.Nstant.IN.Cbor.CborDecoder decoder, global::System.IO.Stream inputStream) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Returns early when a Java object is already bound, so that no second one is created.
            if (Handle != IntPtr.Zero)
                return;

            // The Stream becomes a local JNI reference to a Java InputStream, and the finally
            // block deletes it.
            IntPtr native_inputStream = global::Android.Runtime.InputStreamAdapter.ToLocalJniHandle (inputStream);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                // A null decoder is passed to Java as a null reference.
                __args [0] = new JniArgumentValue ((decoder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) decoder).Handle);
                __args [1] = new JniArgumentValue (native_inputStream);
                // Allocates the Java object for the runtime type and binds it with SetHandle
                // before FinishCreateInstance runs the Java constructor, so the peer is already
                // attached if that constructor calls back.
                var __r = _members.InstanceMethods.StartCreateInstance ("(Lco/nstant/in/cbor/CborDecoder;Ljava/io/InputStream;)V", GetType (), __args);
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("(Lco/nstant/in/cbor/CborDecoder;Ljava/io/InputStream;)V", this, __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_inputStream);
                GC.KeepAlive (decoder);
                // Both managed arguments stay reachable until this point, after the JNI calls that
                // use their handles.
                GC.KeepAlive (inputStream);
            }
        }

        /// <summary>
        /// Holds the delegate that GetDecode_IHandler builds on first use so that it can be reused.
        /// </summary>
        static Delegate cb_decode_I;
        
        // Metadata.xml XPath method reference: path="/api/package[@name='co.nstant.in.cbor.decoder']/class[@name='UnicodeStringDecoder']/method[@name='decode' and count(parameter)=1 and parameter[1][@type='int']]"
        [global::Android.Runtime.Register ("decode", "(I)Lco/nstant/in/cbor/model/UnicodeString;", "GetDecode_IHandler")]
        public virtual unsafe new global::CO.Nstant.IN.Cbor.Model.UnicodeString Decode (int initialByte)
        {
            const string __id = "decode.(I)Lco/nstant/in/cbor/model/UnicodeString;";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (initialByte);
                // GetObject takes over the returned local reference and wraps it as a
                // UnicodeString, and a null Java result comes back as null.
                return global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.UnicodeString> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
            }
        }

        private static Delegate GetDecode_IHandler ()
        {
            if (cb_decode_I == null)
                cb_decode_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_Decode_I);
            return cb_decode_I;
        }

        /// <summary>
        /// Entry point from Java. It resolves the peer without owning native__this, calls the
        /// virtual Decode so a subclass override runs, and returns a new local reference.
        /// </summary>
        static IntPtr n_Decode_I (IntPtr jnienv, IntPtr native__this, int initialByte)
        {
            global::CO.Nstant.IN.Cbor.Decoder.UnicodeStringDecoder __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Decoder.UnicodeStringDecoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (__this.Decode (initialByte));
        }

        /// <summary>
        /// Links the Java class name to this type, and all JNI lookups in the class go through it.
        /// </summary>
        private static readonly JniPeerMembers _members = new XAPeerMembers ("co/nstant/in/cbor/decoder/UnicodeStringDecoder", typeof (UnicodeStringDecoder));
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            // Returns the shared per-class table, so every instance uses the same JNI lookups.
            get { return _members; }
        }
    }
}
