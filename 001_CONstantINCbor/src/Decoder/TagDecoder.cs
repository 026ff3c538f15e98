/*
 * Presents a Java CBOR tag decoder class to .NET as a JNI peer type. Its constructor creates the
 * Java object from a CborDecoder and a .NET Stream and attaches the resulting handle to this
 * instance. Decode forwards an int to the Java decode method and wraps the returned Java object as
 * Model.Tag. Class and method lookups all go through the static _members table, and
 * GetDecode_IHandler with n_Decode_I carry calls from Java into a managed Decode.
 */
using System;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace CO.Nstant.IN.Cbor.Decoder
{
    // Metadata.xml XPath class reference: path="/api/package[@name='co.nstant.in.cbor.decoder']/class[@name='TagDecoder']"
    [global::Android.Runtime.RegisterAttribute("co/nstant/in/cbor/decoder/TagDecoder", DoNotGenerateAcw=true)]
    public class TagDecoder : global::CO.Nstant.IN.Cbor.Decoder.AbstractDecoder
    {
        /// <summary>
        /// The JNI class handle that _members resolves; ThresholdClass exposes it to the runtime.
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
            get { return typeof (TagDecoder); }
        }

        /// <summary>
        /// Wraps a Java object that already exists, and transfer says whether this peer takes over
        /// the given reference.
        /// </summary>
        protected TagDecoder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        // Metadata.xml XPath constructor reference: path="/api/package[@name='co.nstant.in.cbor.decoder']/class[@name='TagDecoder']/constructor[@name='TagDecoder' and count(parameter)=2 and parameter[1][@type='co.nstant.in.cbor.CborDecoder'] and parameter[2][@type='java.io.InputStream']]"
        [global::Android.Runtime.Register (".ctor", "(Lco/nstant/in/cbor/CborDecoder;Ljava/io/InputStream;)V", "")]
        public unsafe TagDecoder (global::CO.Nstant.IN.Cbor.CborDecoder decoder, global::System.IO.Stream inputStream) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A nonzero Handle shows that a Java object is already bound, so the constructor stops
            // before creating another.
            if (Handle != IntPtr.Zero)
                return;

            // Converts the Stream into a local JNI reference to a Java InputStream for the
            // constructor call.
            IntPtr native_inputStream = global::Android.Runtime.InputStreamAdapter.ToLocalJniHandle (inputStream);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue ((decoder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) decoder).Handle);
                __args [1] = new JniArgumentValue (native_inputStream);
                // The object is allocated for the class that matches GetType() and bound to this
                // peer before FinishCreateInstance runs the Java constructor, so any callback
                // during construction finds the peer attached.
                var __r = _members.InstanceMethods.StartCreateInstance ("(Lco/nstant/in/cbor/CborDecoder;Ljava/io/InputStream;)V", GetType (), __args);
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("(Lco/nstant/in/cbor/CborDecoder;Ljava/io/InputStream;)V", this, __args);
            } finally {
                // Runs even when creation fails, so the local stream reference is always freed.
                // The KeepAlive calls keep both managed arguments reachable until the JNI calls
                // have finished.
                JNIEnv.DeleteLocalRef (native_inputStream);
                GC.KeepAlive (decoder);
                GC.KeepAlive (inputStream);
            }
        }

        static Delegate cb_decode_I;
        
        // Metadata.xml XPath method reference: path="/api/package[@name='co.nstant.in.cbor.decoder']/class[@name='TagDecoder']/method[@name='decode' and count(parameter)=1 and parameter[1][@type='int']]"
        [global::Android.Runtime.Register ("decode", "(I)Lco/nstant/in/cbor/model/Tag;", "GetDecode_IHandler")]
        public virtual unsafe new global::CO.Nstant.IN.Cbor.Model.Tag Decode (int initialByte)
        {
            // Identifies the Java decode method by name and signature, taking an int and returning
            // a Tag. With new, this member is reached only through a TagDecoder reference, not
            // through AbstractDecoder.
            const string __id = "decode.(I)Lco/nstant/in/cbor/model/Tag;";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (initialByte);
                return global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.Tag> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
            }
        }

        /// <summary>
        /// The delegate is created on the first request and taken from the cached field afterwards.
        /// </summary>
        private static Delegate GetDecode_IHandler ()
        {
            if (cb_decode_I == null)
                cb_decode_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_Decode_I);
            return cb_decode_I;
        }

        /// <summary>
        /// Runs when Java calls decode. It finds this peer without owning native__this, calls the
        /// virtual Decode so an override applies, and returns the result as a local reference.
        /// </summary>
        static IntPtr n_Decode_I (IntPtr jnienv, IntPtr native__this, int initialByte)
        {
            global::CO.Nstant.IN.Cbor.Decoder.TagDecoder __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Decoder.TagDecoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (__this.Decode (initialByte));
        }

        /// <summary>
        /// Associates the Java class name with this type, which every constructor and method lookup
        /// above uses.
        /// </summary>
        private static readonly JniPeerMembers _members = new XAPeerMembers ("co/nstant/in/cbor/decoder/TagDecoder", typeof (TagDecoder));
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }
    }
}
