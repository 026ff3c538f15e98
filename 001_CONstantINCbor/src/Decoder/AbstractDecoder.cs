/*
 * Lets C# code use the Java CBOR decoder base class co.nstant.in.cbor.decoder.AbstractDecoder
 * through JNI. Managed code can construct it, read and write its decoder and inputStream fields,
 * and call its length, symbol and preallocation methods. Each managed call packs its arguments
 * into a stack array of JniArgumentValue and passes a Java signature string to the shared _members
 * table, which invokes the Java method and converts the result back. In the other direction, Java
 * calls to overridable methods arrive at the static n_ callbacks, which find the managed peer and
 * run its C# override. AbstractDecoderInvoker is the concrete type that wraps Java instances,
 * because the class itself is abstract.
 */
using Android.Runtime;
using Java.IO;
using Java.Interop;
using Java.Math;
using System;
using System.Text;

namespace CO.Nstant.IN.Cbor.Decoder
{
	// Metadata.xml XPath class reference: path="/api/package[@name='co.nstant.in.cbor.decoder']/class[@name='AbstractDecoder']"
	[global::Android.Runtime.Register ("co/nstant/in/cbor/decoder/AbstractDecoder", DoNotGenerateAcw=true)]
	[global::Java.Interop.JavaTypeParameters (new string [] {"T"})]
	public abstract class AbstractDecoder : global::Java.Lang.Object
	{
		// Handle of the Java class object, resolved through _members. Each subclass hides this
		// with its own class_ref so that it reports its own Java class.
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// ThresholdClass and ThresholdType report the Java class and the managed type this
			// wrapper is bound to. The runtime uses them to tell a plain wrapper from a managed
			// subclass.
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return typeof (AbstractDecoder); }
		}

		// Cached delegate for the getLength callback. The handler getter builds it on the first
		// request and returns the same delegate after that.
		static Delegate cb_getLength_I;
#pragma warning disable 0169
		// GetLength's Register attribute names this getter. The runtime asks it for the native
		// entry point when a managed subclass overrides the method and Java has to call into C#.
		static Delegate GetGetLength_IHandler ()
		{
			if (cb_getLength_I == null)
				cb_getLength_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, long>) n_GetLength_I);
			return cb_getLength_I;
		}

		// Bridge from Java to managed code. It looks up the existing C# peer for native__this
		// without taking ownership of that reference, then calls the virtual GetLength so a
		// subclass override runs. The long goes back to Java unchanged.
		static long n_GetLength_I (IntPtr jnienv, IntPtr native__this, int initialByte)
		{
			var __this = global::Java.Lang.Object.GetObject<CO.Nstant.IN.Cbor.Decoder.AbstractDecoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.GetLength (initialByte);
		}
#pragma warning restore 0169

		static Delegate cb_getLengthAsBigInteger_I;
#pragma warning disable 0169
		static Delegate GetGetLengthAsBigInteger_IHandler ()
		{
			if (cb_getLengthAsBigInteger_I == null)
				cb_getLengthAsBigInteger_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_GetLengthAsBigInteger_I);
			return cb_getLengthAsBigInteger_I;
		}

		// The same bridge for getLengthAsBigInteger. The BigInteger wrapper returned by the
		// override becomes a new local JNI reference, which is what Java receives.
		static IntPtr n_GetLengthAsBigInteger_I (IntPtr jnienv, IntPtr native__this, int initialByte)
		{
			var __this = global::Java.Lang.Object.GetObject<CO.Nstant.IN.Cbor.Decoder.AbstractDecoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetLengthAsBigInteger (initialByte));
		}
#pragma warning restore 0169

		// Metadata.xml XPath field reference: path="/api/package[@name='co.nstant.in.cbor.decoder']/class[@name='AbstractDecoder']/field[@name='decoder']"
		[Register ("decoder")]
		protected CO.Nstant.IN.Cbor.CborDecoder Decoder {
			// Each read fetches the Java field again rather than caching it. TransferLocalRef lets
			// the wrapper take over and release the local reference that GetObjectValue created.
			get {
				const string __id = "decoder.Lco/nstant/in/cbor/CborDecoder;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Java.Lang.Object.GetObject<CO.Nstant.IN.Cbor.CborDecoder> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "decoder.Lco/nstant/in/cbor/CborDecoder;";
				// The value exists as a local reference only while the field is stored. The
				// finally block deletes it even if SetValue throws, so repeated sets do not build
				// up local references.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='co.nstant.in.cbor.decoder']/class[@name='AbstractDecoder']/field[@name='inputStream']"
		[Register ("inputStream")]
		protected global::System.IO.Stream InputStream {
			// The Java InputStream in the field is returned as a System.IO.Stream through
			// InputStreamInvoker, so callers can use the .NET stream API on it.
			get {
				const string __id = "inputStream.Ljava/io/InputStream;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Android.Runtime.InputStreamInvoker.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "inputStream.Ljava/io/InputStream;";
				// InputStreamAdapter turns the .NET Stream into a Java InputStream reference
				// before the store. That local reference is freed in finally.
				IntPtr native_value = global::Android.Runtime.InputStreamAdapter.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath constant reference: path="/api/package[@name='co.nstant.in.cbor.decoder']/class[@name='AbstractDecoder']/field[@name='INFINITY']"
		[Register ("INFINITY")]
		protected const int Infinity = (int) -1;

		// Member table keyed by the Java class name. Every field access and method call in this
		// class goes through it, using the name-and-signature id strings declared in each member.
		static readonly JniPeerMembers _members = new XAPeerMembers ("co/nstant/in/cbor/decoder/AbstractDecoder", typeof (AbstractDecoder));
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		// Used to wrap a Java object that already exists. The transfer argument tells the base
		// class whether it now owns javaReference.
		protected AbstractDecoder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='co.nstant.in.cbor.decoder']/class[@name='AbstractDecoder']/constructor[@name='AbstractDecoder' and count(parameter)=2 and parameter[1][@type='co.nstant.in.cbor.CborDecoder'] and parameter[2][@type='java.io.InputStream']]"
		[global::Android.Runtime.Register (".ctor", "(Lco/nstant/in/cbor/CborDecoder;Ljava/io/InputStream;)V", "")]
		public unsafe AbstractDecoder (CO.Nstant.IN.Cbor.CborDecoder decoder, global::System.IO.Stream inputStream) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means this peer is already bound to a Java object, for example one
			// created from the Java side, so no second Java object is made.
			if (Handle != IntPtr.Zero)
				return;

			// Turns the .NET stream into a Java InputStream local reference. A null decoder is
			// passed to Java as a zero handle.
			IntPtr native_inputStream = global::Android.Runtime.InputStreamAdapter.ToLocalJniHandle (inputStream);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((decoder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) decoder).Handle);
				__args [1] = new JniArgumentValue (native_inputStream);
				// Creation happens in two steps. StartCreateInstance allocates the Java object for
				// GetType(), SetHandle binds it to this peer, and only then does
				// FinishCreateInstance run the Java constructor. Because of this order, a callback
				// made during construction can already find the managed object.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lco/nstant/in/cbor/CborDecoder;Ljava/io/InputStream;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lco/nstant/in/cbor/CborDecoder;Ljava/io/InputStream;)V", this, __args);
			} finally {
				// Runs whether creation succeeds or fails. It releases the stream reference, and
				// the KeepAlive calls stop decoder and inputStream from being collected while
				// their handles are still in use by the JNI calls above.
				JNIEnv.DeleteLocalRef (native_inputStream);
				GC.KeepAlive (decoder);
				GC.KeepAlive (inputStream);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='co.nstant.in.cbor.decoder']/class[@name='AbstractDecoder']/method[@name='getLength' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("getLength", "(I)J", "GetGetLength_IHandler")]
		protected virtual unsafe long GetLength (int initialByte)
		{
			// The id joins the Java method name and its JNI signature. (I)J means the method takes
			// an int and returns a long.
			const string __id = "getLength.(I)J";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (initialByte);
			// The call is virtual, so if a Java subclass overrides getLength, its version runs.
			var __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, __args);
			return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='co.nstant.in.cbor.decoder']/class[@name='AbstractDecoder']/method[@name='getLengthAsBigInteger' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("getLengthAsBigInteger", "(I)Ljava/math/BigInteger;", "GetGetLengthAsBigInteger_IHandler")]
		protected virtual unsafe global::Java.Math.BigInteger GetLengthAsBigInteger (int initialByte)
		{
			// The signature (I)Ljava/math/BigInteger; takes an int and returns an object
			// reference. That reference is then wrapped as a Java.Math.BigInteger peer.
			const string __id = "getLengthAsBigInteger.(I)Ljava/math/BigInteger;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (initialByte);
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
			// TransferLocalRef hands the local reference from the call to the wrapper, which
			// releases it, so no reference is left behind for each call.
			return global::Java.Lang.Object.GetObject<global::Java.Math.BigInteger> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_nextSymbol;
#pragma warning disable 0169
		static Delegate GetNextSymbolHandler ()
		{
			if (cb_nextSymbol == null)
				cb_nextSymbol = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_NextSymbol);
			return cb_nextSymbol;
		}

		// Bridge for nextSymbol. The int produced by the managed override goes straight back to
		// Java.
		static int n_NextSymbol (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<CO.Nstant.IN.Cbor.Decoder.AbstractDecoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.NextSymbol ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='co.nstant.in.cbor.decoder']/class[@name='AbstractDecoder']/method[@name='nextSymbol' and count(parameter)=0]"
		[Register ("nextSymbol", "()I", "GetNextSymbolHandler")]
		protected virtual unsafe int NextSymbol ()
		{
			const string __id = "nextSymbol.()I";
			// nextSymbol takes no arguments, so null is passed in place of an argument array.
			var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			return __rm;
		}

		static Delegate cb_nextSymbols_I;
#pragma warning disable 0169
		static Delegate GetNextSymbols_IHandler ()
		{
			if (cb_nextSymbols_I == null)
				cb_nextSymbols_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_NextSymbols_I);
			return cb_nextSymbols_I;
		}

		static IntPtr n_NextSymbols_I (IntPtr jnienv, IntPtr native__this, int amount)
		{
			var __this = global::Java.Lang.Object.GetObject<CO.Nstant.IN.Cbor.Decoder.AbstractDecoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed byte array returned by NextSymbols is converted into a new Java byte
			// array, which Java receives as the result.
			return JNIEnv.NewArray (__this.NextSymbols (amount));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='co.nstant.in.cbor.decoder']/class[@name='AbstractDecoder']/method[@name='nextSymbols' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("nextSymbols", "(I)[B", "GetNextSymbols_IHandler")]
		protected virtual unsafe byte[] NextSymbols (int amount)
		{
			const string __id = "nextSymbols.(I)[B";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (amount);
			// The Java byte[] result is converted into a managed byte array. TransferLocalRef
			// releases the Java reference once that is done.
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
			return (byte[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
		}

		static Delegate cb_setMaxPreallocationSize_I;
#pragma warning disable 0169
		static Delegate GetSetMaxPreallocationSize_IHandler ()
		{
			if (cb_setMaxPreallocationSize_I == null)
				cb_setMaxPreallocationSize_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetMaxPreallocationSize_I);
			return cb_setMaxPreallocationSize_I;
		}

		// Bridge for setMaxPreallocationSize. Nothing is returned, which matches the Action
		// delegate type used for it.
		static void n_SetMaxPreallocationSize_I (IntPtr jnienv, IntPtr native__this, int maxPreallocationSize)
		{
			var __this = global::Java.Lang.Object.GetObject<CO.Nstant.IN.Cbor.Decoder.AbstractDecoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetMaxPreallocationSize (maxPreallocationSize);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='co.nstant.in.cbor.decoder']/class[@name='AbstractDecoder']/method[@name='setMaxPreallocationSize' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setMaxPreallocationSize", "(I)V", "GetSetMaxPreallocationSize_IHandler")]
		public virtual unsafe void SetMaxPreallocationSize (int maxPreallocationSize)
		{
			// This method is public, unlike the others here, so code outside subclasses can set
			// the limit on the Java decoder. The signature (I)V takes an int and returns nothing.
			const string __id = "setMaxPreallocationSize.(I)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (maxPreallocationSize);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='co.nstant.in.cbor.decoder']/class[@name='AbstractDecoder']"
	[global::Android.Runtime.Register ("co/nstant/in/cbor/decoder/AbstractDecoder", DoNotGenerateAcw=true)]
	internal class AbstractDecoderInvoker : AbstractDecoder
	{
		/// <summary>
		/// A concrete wrapper the runtime can instantiate for a Java AbstractDecoder object. It is
		/// needed because the abstract class cannot be created directly.
		/// </summary>
		public AbstractDecoderInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		/// <summary>
		/// The invoker has its own member table, keyed to the invoker type.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("co/nstant/in/cbor/decoder/AbstractDecoder", typeof (AbstractDecoderInvoker));

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// Reports the invoker's own managed peer type as the threshold, which keeps it
			// consistent with its member table.
			get { return _members.ManagedPeerType; }
		}
	}
}
