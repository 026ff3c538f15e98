/*
 * Lets C# code use the Java class co.nstant.in.cbor.decoder.HalfPrecisionFloatDecoder, an
 * AbstractDecoder subclass. It follows the same pattern as the other float decoder, but decode
 * returns a HalfPrecisionFloat model object. Construction adapts the .NET stream to a Java
 * InputStream and creates the Java object in two steps around SetHandle. A managed override of
 * Decode can be reached from Java through n_Decode_I, which the runtime obtains via
 * GetDecode_IHandler.
 */
using Android.Runtime;
using Java.IO;
using Java.Interop;
using System;

namespace CO.Nstant.IN.Cbor.Decoder
{
	// Metadata.xml XPath class reference: path="/api/package[@name='co.nstant.in.cbor.decoder']/class[@name='HalfPrecisionFloatDecoder']"
	[global::Android.Runtime.Register ("co/nstant/in/cbor/decoder/HalfPrecisionFloatDecoder", DoNotGenerateAcw=true)]
	public class HalfPrecisionFloatDecoder : global::CO.Nstant.IN.Cbor.Decoder.AbstractDecoder
	{
		/// <summary>
		/// Handle of the HalfPrecisionFloatDecoder Java class. It hides the base class_ref so the
		/// correct class is reported.
		/// </summary>
		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Reports the HalfPrecisionFloatDecoder Java class and managed type, which the runtime
			// uses to recognise managed subclasses.
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return typeof (HalfPrecisionFloatDecoder); }
		}

		static Delegate cb_decode_I;
#pragma warning disable 0169
		/// <summary>
		/// Returns the native callback for decode. It is created on the first call and cached in
		/// cb_decode_I afterwards.
		/// </summary>
		static Delegate GetDecode_IHandler ()
		{
			if (cb_decode_I == null)
				cb_decode_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_Decode_I);
			return cb_decode_I;
		}

		/// <summary>
		/// Resolves the managed peer without taking ownership of native__this and calls the virtual
		/// Decode. The HalfPrecisionFloat result is returned to Java as a new local reference.
		/// </summary>
		static IntPtr n_Decode_I (IntPtr jnienv, IntPtr native__this, int initialByte)
		{
			var __this = global::Java.Lang.Object.GetObject<CO.Nstant.IN.Cbor.Decoder.HalfPrecisionFloatDecoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Decode (initialByte));
		}
#pragma warning restore 0169

		/// <summary>
		/// Member table for the HalfPrecisionFloatDecoder Java class. Every JNI call in this class
		/// goes through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("co/nstant/in/cbor/decoder/HalfPrecisionFloatDecoder", typeof (HalfPrecisionFloatDecoder));
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Wraps an existing Java HalfPrecisionFloatDecoder. The transfer argument says who owns
		/// the reference.
		/// </summary>
		protected HalfPrecisionFloatDecoder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='co.nstant.in.cbor.decoder']/class[@name='HalfPrecisionFloatDecoder']/constructor[@name='HalfPrecisionFloatDecoder' and count(parameter)=2 and parameter[1][@type='co.nstant.in.cbor.CborDecoder'] and parameter[2][@type='java.io.InputStream']]"
		[global::Android.Runtime.Register (".ctor", "(Lco/nstant/in/cbor/CborDecoder;Ljava/io/InputStream;)V", "")]
		public unsafe HalfPrecisionFloatDecoder (CO.Nstant.IN.Cbor.CborDecoder decoder, global::System.IO.Stream inputStream) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a Java object is already bound to this peer, the constructor does nothing more.
			if (Handle != IntPtr.Zero)
				return;

			IntPtr native_inputStream = global::Android.Runtime.InputStreamAdapter.ToLocalJniHandle (inputStream);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null decoder becomes a zero handle. The stream argument is the local reference
				// made by InputStreamAdapter.
				__args [0] = new JniArgumentValue ((decoder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) decoder).Handle);
				__args [1] = new JniArgumentValue (native_inputStream);
				// The handle is set before the Java constructor runs, so callbacks made during
				// construction can reach this managed peer.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lco/nstant/in/cbor/CborDecoder;Ljava/io/InputStream;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lco/nstant/in/cbor/CborDecoder;Ljava/io/InputStream;)V", this, __args);
			} finally {
				// Releases the stream reference whether or not construction succeeded, and keeps
				// both arguments reachable until the JNI calls are done.
				JNIEnv.DeleteLocalRef (native_inputStream);
				GC.KeepAlive (decoder);
				GC.KeepAlive (inputStream);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='co.nstant.in.cbor.decoder']/class[@name='HalfPrecisionFloatDecoder']/method[@name='decode' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("decode", "(I)Lco/nstant/in/cbor/model/HalfPrecisionFloat;", "GetDecode_IHandler")]
		public virtual unsafe CO.Nstant.IN.Cbor.Model.HalfPrecisionFloat Decode (int initialByte)
		{
			// Java method id for decode: it takes an int and returns a HalfPrecisionFloat.
			const string __id = "decode.(I)Lco/nstant/in/cbor/model/HalfPrecisionFloat;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (initialByte);
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
			// The result reference is wrapped as a HalfPrecisionFloat, and TransferLocalRef gives
			// the wrapper responsibility for releasing it.
			return global::Java.Lang.Object.GetObject<CO.Nstant.IN.Cbor.Model.HalfPrecisionFloat> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
	}
}
