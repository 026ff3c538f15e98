/*
 * Binds a Java CBOR special-value decoder class to .NET, with each instance acting as a peer for
 * one Java object reached through JNI. The public constructor creates that Java object from a
 * CborDecoder and a .NET Stream. Decode passes an int to the Java decode method and returns its
 * result wrapped as Model.Special. The static _members table resolves the class, constructor and
 * method, and the n_Decode_I callback lets Java invoke Decode on this peer.
 */
using System;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace CO.Nstant.IN.Cbor.Decoder
{
    // Metadata.xml XPath class reference: path="/api/package[@name='co.nstant.in.cbor.decoder']/class[@name='SpecialDecoder']"
    [global::Android.Runtime.RegisterAttribute("co/nstant/in/cbor/decoder/SpecialDecoder", DoNotGenerateAcw=true)]
    public class SpecialDecoder : global::CO.Nstant.IN.Cbor.Decoder.AbstractDecoder
    {
        internal static IntPtr class_ref {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }
        
        /// <summary>
        /// Reports the Java class handle to the runtime, which uses it with ThresholdType to tell
        /// this class apart from managed subclasses of it.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass {
            get { return class_ref; }
        }

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType {
            get { return typeof (SpecialDecoder); }
        }

        protected SpecialDecoder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        // Metadata.xml XPath constructor reference: path="/api/package[@name='co.nstant.in.cbor.decoder']/class[@name='SpecialDecoder']/constructor[@name='SpecialDecoder' and count(parameter)=2 and parameter[1][@type='co.nstant.in.cbor.CborDecoder'] and parameter[2][@type='java.io.InputStream']]"
        [global::Android.Runtime.Register (".ctor", "(Lco/nstant/in/cbor/CborDecoder;Ljava/io/InputStream;)V", "")]
        public unsafe SpecialDecoder (global::CO.Nstant.IN.Cbor.CborDecoder decoder, global::System.IO.Stream inputStream) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // When a Java object is already bound, the constructor returns at once rather than
            // binding a second object.
            if (Handle != IntPtr.Zero)
                return;

            IntPtr native_inputStream = global::Android.Runtime.InputStreamAdapter.ToLocalJniHandle (inputStream);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                // A null decoder is sent to Java as a null reference, and the stream goes as a
                // local InputStream reference.
                __args [0] = new JniArgumentValue ((decoder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) decoder).Handle);
                __args [1] = new JniArgumentValue (native_inputStream);
                // StartCreateInstance allocates the Java object for the class that matches
                // GetType(), and SetHandle takes over its local reference. FinishCreateInstance
                // then runs the Java constructor, so the peer is bound before any callback from
                // that constructor.
                var __r = _members.InstanceMethods.StartCreateInstance ("(Lco/nstant/in/cbor/CborDecoder;Ljava/io/InputStream;)V", GetType (), __args);
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("(Lco/nstant/in/cbor/CborDecoder;Ljava/io/InputStream;)V", this, __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_inputStream);
                // Keeps both managed arguments alive until the JNI calls above have finished. The
                // local stream reference is deleted just before this, even when creation throws.
                GC.KeepAlive (decoder);
                GC.KeepAlive (inputStream);
            }
        }

        /// <summary>
        /// Caches the delegate that GetDecode_IHandler builds so that it is created only once.
        /// </summary>
        static Delegate cb_decode_I;
        
        // Metadata.xml XPath method reference: path="/api/package[@name='co.nstant.in.cbor.decoder']/class[@name='SpecialDecoder']/method[@name='decode' and count(parameter)=1 and parameter[1][@type='int']]"
        [global::Android.Runtime.Register ("decode", "(I)Lco/nstant/in/cbor/model/Special;", "GetDecode_IHandler")]
        public virtual unsafe new global::CO.Nstant.IN.Cbor.Model.Special Decode (int initialByte)
        {
            const string __id = "decode.(I)Lco/nstant/in/cbor/model/Special;";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (initialByte);
                // The returned local reference is passed to GetObject, which takes it over and
                // wraps it as Special; a null Java result gives null.
                return global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.Special> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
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
        /// Called from Java. It resolves the peer from native__this without owning that reference,
        /// calls the virtual Decode so a managed override runs, and converts the result to a local
        /// reference for Java.
        /// </summary>
        static IntPtr n_Decode_I (IntPtr jnienv, IntPtr native__this, int initialByte)
        {
            global::CO.Nstant.IN.Cbor.Decoder.SpecialDecoder __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Decoder.SpecialDecoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (__this.Decode (initialByte));
        }

        /// <summary>
        /// Links the Java class name to this type, and every JNI lookup in the class depends on it.
        /// </summary>
        private static readonly JniPeerMembers _members = new XAPeerMembers ("co/nstant/in/cbor/decoder/SpecialDecoder", typeof (SpecialDecoder));
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }
    }
}
