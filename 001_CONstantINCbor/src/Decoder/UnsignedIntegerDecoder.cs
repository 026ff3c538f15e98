/*
 * Exposes a Java CBOR decoder for unsigned integers to .NET through JNI. Managed calls are
 * forwarded to the Java object, and Java calls to decode are routed back to managed code. The
 * static _members caches the Java class lookup, and the constructor, Decode and the threshold
 * properties all go through it. The constructor must create the Java peer before Decode can be
 * called. Calls from Java arrive through GetDecode_IHandler, which the Register attribute on
 * Decode names, and through n_Decode_I, which finds the managed peer and calls its Decode.
 */
using Android.Runtime;
using Java.Interop;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using Object = Java.Lang.Object;

namespace CO.Nstant.IN.Cbor.Decoder {
	// Metadata.xml XPath class reference: path="/api/package[@name='co.nstant.in.cbor.decoder']/class[@name='UnsignedIntegerDecoder']"
	[global::Android.Runtime.Register ("co/nstant/in/cbor/decoder/UnsignedIntegerDecoder", DoNotGenerateAcw=true)]
	public class UnsignedIntegerDecoder : global::CO.Nstant.IN.Cbor.Decoder.AbstractDecoder {
		/// <summary>
		/// Keyed by the JNI class name; method calls and the class handle in this type are resolved
		/// through this single instance.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("co/nstant/in/cbor/decoder/UnsignedIntegerDecoder", typeof (UnsignedIntegerDecoder));

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[EditorBrowsable (EditorBrowsableState.Never), DebuggerBrowsable (DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[EditorBrowsable (EditorBrowsableState.Never), DebuggerBrowsable (DebuggerBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[EditorBrowsable (EditorBrowsableState.Never), DebuggerBrowsable (DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object; transfer decides whether this wrapper takes ownership of
		/// javaReference.
		/// </summary>
		protected UnsignedIntegerDecoder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='co.nstant.in.cbor.decoder']/class[@name='UnsignedIntegerDecoder']/constructor[@name='UnsignedIntegerDecoder' and count(parameter)=2 and parameter[1][@type='co.nstant.in.cbor.CborDecoder'] and parameter[2][@type='java.io.InputStream']]"
		[Register (".ctor", "(Lco/nstant/in/cbor/CborDecoder;Ljava/io/InputStream;)V", "")]
		public unsafe UnsignedIntegerDecoder (global::CO.Nstant.IN.Cbor.CborDecoder? decoder, global::System.IO.Stream? inputStream) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java peer is already bound, so no second Java instance is
			// created.
			if (Handle != IntPtr.Zero)
				return;

			// Wraps the managed Stream as a Java InputStream local reference, which the finally
			// block deletes once the constructor call has finished.
			IntPtr native_inputStream = global::Android.Runtime.InputStreamAdapter.ToLocalJniHandle (inputStream);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null decoder is passed to Java as a null reference.
				__args [0] = new JniArgumentValue ((decoder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) decoder).Handle);
				__args [1] = new JniArgumentValue (native_inputStream);
				// Construction runs in two phases around SetHandle, so this wrapper owns the new
				// local reference before the Java constructor completes.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lco/nstant/in/cbor/CborDecoder;Ljava/io/InputStream;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lco/nstant/in/cbor/CborDecoder;Ljava/io/InputStream;)V", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_inputStream);
				// Keeps the managed arguments from being collected while their handles are still
				// in use by the native call.
				global::System.GC.KeepAlive (decoder);
				global::System.GC.KeepAlive (inputStream);
			}
		}

		static Delegate? cb_decode_I;
#pragma warning disable 0169
		static Delegate GetDecode_IHandler ()
		{
			// Created on first use and cached, so later lookups reuse the same delegate.
			if (cb_decode_I == null)
				cb_decode_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_Decode_I);
			return cb_decode_I;
		}

		static IntPtr n_Decode_I (IntPtr jnienv, IntPtr native__this, int initialByte)
		{
			// Looks up the existing wrapper without taking the reference, calls its possibly
			// overridden Decode, and returns the result to Java as a local reference.
			return JNIEnv.ToLocalJniHandle (Object.GetObject<global::CO.Nstant.IN.Cbor.Decoder.UnsignedIntegerDecoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)! .Decode (initialByte));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='co.nstant.in.cbor.decoder']/class[@name='UnsignedIntegerDecoder']/method[@name='decode' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("decode", "(I)Lco/nstant/in/cbor/model/UnsignedInteger;", "GetDecode_IHandler")]
		public virtual unsafe global::CO.Nstant.IN.Cbor.Model.UnsignedInteger? Decode (int initialByte)
		{
			const string __id = "decode.(I)Lco/nstant/in/cbor/model/UnsignedInteger;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (initialByte);
			// Dispatched virtually on the Java side, so a Java subclass override of decode runs.
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
			// TransferLocalRef gives the returned local reference to the managed wrapper.
			return global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.UnsignedInteger> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

	}
}
