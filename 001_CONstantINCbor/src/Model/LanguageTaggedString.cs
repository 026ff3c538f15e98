/*
 * Wraps a Java CBOR value that pairs a language with a text string, built on the Array binding. It
 * can be created from two UnicodeString wrappers, whose existing handles are passed through, or
 * from two C# strings, which are first turned into Java strings. Either way the Java constructor
 * does the work and the C# side only attaches the new handle. Language and String read the two
 * parts back as UnicodeString wrappers, and each handler and n_ pair routes Java calls to managed
 * overrides of those properties.
 */
using System;
using Android.Runtime;
using Java.Interop;

#pragma warning disable 1591

namespace CO.Nstant.IN.Cbor.Model {
	[global::Android.Runtime.Register ("co/nstant/in/cbor/model/LanguageTaggedString", DoNotGenerateAcw=true)]
	public class LanguageTaggedString : global::CO.Nstant.IN.Cbor.Model.Array {


		// Metadata.xml XPath constructor reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='LanguageTaggedString']/constructor[@name='LanguageTaggedString' and count(parameter)=2 and parameter[1][@type='co.nstant.in.cbor.model.UnicodeString'] and parameter[2][@type='co.nstant.in.cbor.model.UnicodeString']]"
		[global::Android.Runtime.Register (".ctor", "(Lco/nstant/in/cbor/model/UnicodeString;Lco/nstant/in/cbor/model/UnicodeString;)V", "")]
		public unsafe LanguageTaggedString (global::CO.Nstant.IN.Cbor.Model.UnicodeString language, global::CO.Nstant.IN.Cbor.Model.UnicodeString @string) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means this peer is already bound to a Java object, so no second
			// instance is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [2];
				// A null argument becomes IntPtr.Zero; language goes first and the text second,
				// matching the order in the JNI signature.
				__args [0] = new JniArgumentValue ((language == null) ? IntPtr.Zero : ((global::Java.Lang.Object) language).Handle);
				__args [1] = new JniArgumentValue ((@string == null) ? IntPtr.Zero : ((global::Java.Lang.Object) @string).Handle);
				// GetType() lets a managed subclass get a Java object of its own registered class
				// rather than this one.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lco/nstant/in/cbor/model/UnicodeString;Lco/nstant/in/cbor/model/UnicodeString;)V", GetType (), __args);
				// The handle is attached before FinishCreateInstance runs the Java constructor, so
				// any callback during construction can find this peer.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lco/nstant/in/cbor/model/UnicodeString;Lco/nstant/in/cbor/model/UnicodeString;)V", this, __args);
			} finally {
				// Both wrappers are kept reachable until the constructor call finishes, so their
				// handles stay valid while Java reads them.
				global::System.GC.KeepAlive (language);
				global::System.GC.KeepAlive (@string);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='LanguageTaggedString']/constructor[@name='LanguageTaggedString' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register (".ctor", "(Ljava/lang/String;Ljava/lang/String;)V", "")]
		public unsafe LanguageTaggedString (string language, string @string) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The same early return as the UnicodeString constructor, for a peer that is already
			// bound to a Java object.
			if (Handle != IntPtr.Zero)
				return;

			// Each C# string becomes a new Java string local reference, and this constructor owns
			// both references until the finally block.
			IntPtr native_language = JNIEnv.NewString (language);
			IntPtr native_string = JNIEnv.NewString (@string);
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_language);
				__args [1] = new JniArgumentValue (native_string);
				// Picks the Java constructor that takes two java.lang.String values, not the
				// UnicodeString overload, by its JNI signature.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;Ljava/lang/String;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;Ljava/lang/String;)V", this, __args);
			} finally {
				// The local references are deleted only after FinishCreateInstance, because the
				// Java constructor reads them; by standard JNI rules, deleting a local reference
				// does not free an object Java still holds elsewhere.
				JNIEnv.DeleteLocalRef (native_language);
				JNIEnv.DeleteLocalRef (native_string);
			}
		}

		static Delegate cb_getLanguage;
		public virtual unsafe global::CO.Nstant.IN.Cbor.Model.UnicodeString Language {
			[global::Android.Runtime.Register ("getLanguage", "()Lco/nstant/in/cbor/model/UnicodeString;", "GetGetLanguageHandler")]
			get {
				// Returns the language part as a UnicodeString wrapper, which takes ownership of
				// the local reference that getLanguage returns.
				return global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.UnicodeString> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getLanguage.()Lco/nstant/in/cbor/model/UnicodeString;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getString;
		public virtual unsafe global::CO.Nstant.IN.Cbor.Model.UnicodeString String {
			[global::Android.Runtime.Register ("getString", "()Lco/nstant/in/cbor/model/UnicodeString;", "GetGetStringHandler")]
			get {
				// Same pattern as Language, for the text part that getString returns.
				return global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.UnicodeString> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getString.()Lco/nstant/in/cbor/model/UnicodeString;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

	static Delegate GetGetLanguageHandler ()
	{
		// Builds the delegate for n_GetLanguage once, on the first request, and returns the cached
		// copy afterwards.
		if (cb_getLanguage == null)
			cb_getLanguage = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLanguage);
		return cb_getLanguage;
	}

	static IntPtr n_GetLanguage (IntPtr jnienv, IntPtr native__this)
	{
		global::CO.Nstant.IN.Cbor.Model.LanguageTaggedString __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.LanguageTaggedString> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Java gets a fresh local reference to whatever the virtual managed Language returns, so a
		// subclass override decides the result.
		return JNIEnv.ToLocalJniHandle (__this.Language);
	}

	static Delegate GetGetStringHandler ()
	{
		if (cb_getString == null)
			cb_getString = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetString);
		return cb_getString;
	}

	static IntPtr n_GetString (IntPtr jnienv, IntPtr native__this)
	{
		global::CO.Nstant.IN.Cbor.Model.LanguageTaggedString __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.LanguageTaggedString> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Does the same for String, letting an override of the text part answer Java's getString.
		return JNIEnv.ToLocalJniHandle (__this.String);
	}

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006:Naming Styles", Justification = "Naming is consistent with Java interop.")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006:Naming Styles", Justification = "Naming is consistent with Java interop.")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006:Naming Styles", Justification = "Naming is consistent with Java interop.")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Adopts an existing Java object; transfer decides whether this wrapper owns
		/// javaReference.
		/// </summary>
		protected LanguageTaggedString (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Member table for co/nstant/in/cbor/model/LanguageTaggedString, through which both
		/// constructors and both getters find their Java methods by signature.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("co/nstant/in/cbor/model/LanguageTaggedString", typeof (LanguageTaggedString));
	}
}
#pragma warning restore 1591
