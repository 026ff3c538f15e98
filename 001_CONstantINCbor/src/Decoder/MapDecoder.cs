/*
 * Binds a Java CBOR map decoder class to .NET through JNI, and each instance is a managed peer
 * that holds a handle to one Java object. The public constructor builds that Java object from a
 * CborDecoder and a Stream. Decode forwards an int to the Java method and wraps the result as a
 * Model.Map. Every JNI lookup goes through the static _members table, and GetDecode_IHandler with
 * n_Decode_I route calls from Java back into Decode.
 */
using System;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace CO.Nstant.IN.Cbor.Decoder
{
    // Metadata.xml XPath class reference: path="/api/package[@name='co.nstant.in.cbor.decoder']/class[@name='MapDecoder']"
    [global::Android.Runtime.RegisterAttribute("co/nstant/in/cbor/decoder/MapDecoder", DoNotGenerateAcw=true)]
    public class MapDecoder : global::CO.Nstant.IN.Cbor.Decoder.AbstractDecoder
    {
        /// <summary>
        /// The JNI class handle resolved through _members; ThresholdClass returns it so the runtime
        /// knows which Java class this binding covers.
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
            get { return typeof (MapDecoder); }
        }

        protected MapDecoder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        // Metadata.xml XPath constructor reference: path="/api/package[@name='co.nstant.in.cbor.decoder']/class[@name='MapDecoder']/constructor[@name='MapDecoder' and count(parameter)=2 and parameter[1][@type='co.nstant.in.cbor.CborDecoder'] and parameter[2][@type='java.io.InputStream']]"
        [global::Android.Runtime.Register (".ctor", "(Lco/nstant/in/cbor/CborDecoder;Ljava/io/InputStream;)V", "")]
        public unsafe MapDecoder (global::CO.Nstant.IN.Cbor.CborDecoder decoder, global::System.IO.Stream inputStream) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A nonzero Handle means a Java object is already bound to this peer, so the
            // constructor returns instead of creating a second one.
            if (Handle != IntPtr.Zero)
                return;

            // Turns the Stream into a local JNI reference to a Java InputStream, which the finally
            // block deletes even when creation throws.
            IntPtr native_inputStream = global::Android.Runtime.InputStreamAdapter.ToLocalJniHandle (inputStream);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue ((decoder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) decoder).Handle);
                __args [1] = new JniArgumentValue (native_inputStream);
                // StartCreateInstance allocates an object of the Java class that matches
                // GetType(), and SetHandle binds it and takes over the local reference. Only then
                // does FinishCreateInstance run the Java constructor, so the peer is already bound
                // if that constructor calls back into managed code.
                var __r = _members.InstanceMethods.StartCreateInstance ("(Lco/nstant/in/cbor/CborDecoder;Ljava/io/InputStream;)V", GetType (), __args);
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("(Lco/nstant/in/cbor/CborDecoder;Ljava/io/InputStream;)V", this, __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_inputStream);
                // Keeps decoder and inputStream reachable until the Java constructor has returned,
                // so their handles stay valid for the whole call.
                GC.KeepAlive (decoder);
                GC.KeepAlive (inputStream);
            }
        }

        static Delegate cb_decode_I;
        
        // Metadata.xml XPath method reference: path="/api/package[@name='co.nstant.in.cbor.decoder']/class[@name='MapDecoder']/method[@name='decode' and count(parameter)=1 and parameter[1][@type='int']]"
        [global::Android.Runtime.Register ("decode", "(I)Lco/nstant/in/cbor/model/Map;", "GetDecode_IHandler")]
        public virtual unsafe new global::CO.Nstant.IN.Cbor.Model.Map Decode (int initialByte)
        {
            const string __id = "decode.(I)Lco/nstant/in/cbor/model/Map;";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (initialByte);
                // The Java result arrives as a local reference, which GetObject takes over and
                // wraps as a Map; a null Java result yields null.
                return global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.Map> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
            }
        }

        /// <summary>
        /// Builds the marshalling delegate on the first request and returns the cached one on every
        /// later request.
        /// </summary>
        private static Delegate GetDecode_IHandler ()
        {
            if (cb_decode_I == null)
                cb_decode_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_Decode_I);
            return cb_decode_I;
        }

        /// <summary>
        /// Runs when Java calls decode. It finds the peer for native__this without owning that
        /// reference, calls the virtual Decode so a managed override runs, and returns the result
        /// as a new local reference.
        /// </summary>
        static IntPtr n_Decode_I (IntPtr jnienv, IntPtr native__this, int initialByte)
        {
            global::CO.Nstant.IN.Cbor.Decoder.MapDecoder __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Decoder.MapDecoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (__this.Decode (initialByte));
        }

        /// <summary>
        /// Ties the Java class name to this type, and the constructor and method calls above
        /// resolve through it.
        /// </summary>
        private static readonly JniPeerMembers _members = new XAPeerMembers ("co/nstant/in/cbor/decoder/MapDecoder", typeof (MapDecoder));
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }
    }
}
