/*
 * Exposes a Java CBOR decoder to .NET code through JNI. Each managed member forwards to the Java
 * method named in its Register attribute, and the static n_ callbacks carry calls the other way
 * when Java invokes a member that a managed subclass overrides. A decoder is built over a .NET
 * Stream, which is wrapped as a Java InputStream. Seven boolean flags and a preallocation limit
 * can then be read or set on it. Results come back as wrappers over Java DataItem objects, either
 * as a whole list, one at a time from DecodeNext, or pushed to a listener; a static overload
 * decodes a byte array directly. Every call goes through the one static _members table, which
 * resolves and caches the Java class and method IDs.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace CO.Nstant.IN.Cbor {
	/// <summary>
	/// DoNotGenerateAcw=true maps this type onto the existing Java class named here instead of
	/// emitting a new Java type for it; managed subclasses of it still get Java types of their own.
	/// </summary>
	[global::Android.Runtime.Register ("co/nstant/in/cbor/CborDecoder", DoNotGenerateAcw=true)]
	public class CborDecoder : global::Java.Lang.Object {

		/// <summary>
		/// _members ties this type to the Java class by its JNI name. Every constructor, property
		/// and method below looks up its Java method ID through it, using the name.signature string
		/// it passes, and reuses the cached ID on later calls.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("co/nstant/in/cbor/CborDecoder", typeof (CborDecoder));

		/// <summary>
		/// Raw JNI handle of the Java class, taken from the same member table, for code in this
		/// assembly that needs the class reference itself rather than an instance.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Returning this type's own table is what the InvokeVirtual calls below test the
			// caller against. For an instance of exactly CborDecoder the Java method is called
			// virtually. For a managed subclass it is called non-virtually on this class, so a
			// subclass override that calls base does not loop back into itself through Java.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// The threshold class and type both name this class, so the runtime can tell whether
			// an instance's real type lies past it when choosing virtual or non-virtual dispatch.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// ManagedPeerType is CborDecoder itself, so any derived managed type counts as past
			// the threshold.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java decoder that already exists, for example one handed over by GetObject in
		/// the callbacks below. transfer says whether this wrapper takes over the given reference
		/// and must free it, or leaves it with the caller.
		/// </summary>
		protected CborDecoder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[global::Android.Runtime.Register (".ctor", "(Ljava/io/InputStream;)V", "")]
		public unsafe CborDecoder (global::System.IO.Stream inputStream) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a handle is already attached to this peer, a Java object exists for it, so
			// creating a second one here is skipped.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// Wraps the .NET stream as a Java InputStream and returns a local reference to that
			// adapter, so the Java decoder reads its input through it.
			IntPtr native_inputStream = global::Android.Runtime.InputStreamAdapter.ToLocalJniHandle (inputStream);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_inputStream);
				// Passing this.GetType() lets a managed subclass get an instance of its own Java
				// type rather than of the base Java class.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/io/InputStream;)V", this.GetType (), __args);
				// TransferLocalRef hands the new local reference to this object, which from here
				// on holds the Java decoder.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Completes construction with the same signature and arguments. The adapter
				// reference in __args must still be valid at this point, which is why it is
				// released only in finally.
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/io/InputStream;)V", this, __args);
			} finally {
				// Ends this method's hold on the adapter; it runs even when construction throws,
				// so the local reference is not leaked.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_inputStream);
				// Keeps the managed stream reachable until the JNI calls above have returned.
				global::System.GC.KeepAlive (inputStream);
			}
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed getter callback; its Get handler builds it on
		/// first request and returns the same one afterwards.
		/// </summary>
		static Delegate cb_isAutoDecodeInfinitiveArrays;
		#pragma warning disable 0169
		/// <summary>
		/// The runtime finds this method by the name given in the getter's Register attribute when
		/// a managed subclass overrides the property and a native method must be registered for
		/// Java. CreateDelegate wraps n_IsAutoDecodeInfinitiveArrays so that an exception thrown in
		/// managed code is passed to Java rather than crossing JNI unhandled.
		/// </summary>
		static Delegate GetIsAutoDecodeInfinitiveArraysHandler ()
		{
			if (cb_isAutoDecodeInfinitiveArrays == null)
				cb_isAutoDecodeInfinitiveArrays = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsAutoDecodeInfinitiveArrays);
			return cb_isAutoDecodeInfinitiveArrays;
		}

		/// <summary>
		/// Entry point for calls coming from Java. GetObject with DoNotTransfer finds or creates
		/// the managed peer without taking ownership of the caller's reference. Reading the virtual
		/// property then runs a subclass override if there is one.
		/// </summary>
		static bool n_IsAutoDecodeInfinitiveArrays (IntPtr jnienv, IntPtr native__this)
		{
			global::CO.Nstant.IN.Cbor.CborDecoder __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.CborDecoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.AutoDecodeInfinitiveArrays;
		}

		static Delegate cb_setAutoDecodeInfinitiveArrays_Z;
		static Delegate GetSetAutoDecodeInfinitiveArrays_ZHandler ()
		{
			if (cb_setAutoDecodeInfinitiveArrays_Z == null)
				cb_setAutoDecodeInfinitiveArrays_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetAutoDecodeInfinitiveArrays_Z);
			return cb_setAutoDecodeInfinitiveArrays_Z;
		}

		/// <summary>
		/// Setter counterpart of the callback above; the JNI boolean arrives already converted to
		/// bool and is assigned through the virtual property.
		/// </summary>
		static void n_SetAutoDecodeInfinitiveArrays_Z (IntPtr jnienv, IntPtr native__this, bool autoDecodeInfinitiveArrays)
		{
			global::CO.Nstant.IN.Cbor.CborDecoder __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.CborDecoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.AutoDecodeInfinitiveArrays = autoDecodeInfinitiveArrays;
		}

		/// <summary>
		/// Neither accessor keeps the value on the .NET side. Each one reads or writes the flag on
		/// the Java decoder, so both sides always see the same value.
		/// </summary>
		public virtual unsafe bool AutoDecodeInfinitiveArrays {
			[global::Android.Runtime.Register ("isAutoDecodeInfinitiveArrays", "()Z", "GetIsAutoDecodeInfinitiveArraysHandler")]
			get {
				// ()Z means no arguments and a boolean result; the string joins the Java method
				// name and this signature with a dot.
				const string __id = "isAutoDecodeInfinitiveArrays.()Z";
				try {
					// null stands in for the argument array because the Java method takes no
					// arguments.
					var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
			[global::Android.Runtime.Register ("setAutoDecodeInfinitiveArrays", "(Z)V", "GetSetAutoDecodeInfinitiveArrays_ZHandler")]
			set {
				// (Z)V means one boolean argument and no result.
				const string __id = "setAutoDecodeInfinitiveArrays.(Z)V";
				try {
					// A single stack-allocated slot holds the argument; it only has to live for
					// the duration of this call.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate cb_isAutoDecodeInfinitiveByteStrings;
		static Delegate GetIsAutoDecodeInfinitiveByteStringsHandler ()
		{
			if (cb_isAutoDecodeInfinitiveByteStrings == null)
				cb_isAutoDecodeInfinitiveByteStrings = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsAutoDecodeInfinitiveByteStrings);
			return cb_isAutoDecodeInfinitiveByteStrings;
		}

		/// <summary>
		/// Java-side reads of this flag reach a managed override through here, by the same lookup
		/// as the array flag's callback.
		/// </summary>
		static bool n_IsAutoDecodeInfinitiveByteStrings (IntPtr jnienv, IntPtr native__this)
		{
			global::CO.Nstant.IN.Cbor.CborDecoder __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.CborDecoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.AutoDecodeInfinitiveByteStrings;
		}

		static Delegate cb_setAutoDecodeInfinitiveByteStrings_Z;
		static Delegate GetSetAutoDecodeInfinitiveByteStrings_ZHandler ()
		{
			if (cb_setAutoDecodeInfinitiveByteStrings_Z == null)
				cb_setAutoDecodeInfinitiveByteStrings_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetAutoDecodeInfinitiveByteStrings_Z);
			return cb_setAutoDecodeInfinitiveByteStrings_Z;
		}

		static void n_SetAutoDecodeInfinitiveByteStrings_Z (IntPtr jnienv, IntPtr native__this, bool autoDecodeInfinitiveByteStrings)
		{
			global::CO.Nstant.IN.Cbor.CborDecoder __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.CborDecoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.AutoDecodeInfinitiveByteStrings = autoDecodeInfinitiveByteStrings;
		}

		/// <summary>
		/// Forwards in the same way to the Java isAutoDecodeInfinitiveByteStrings and
		/// setAutoDecodeInfinitiveByteStrings pair, holding no managed copy of the flag.
		/// </summary>
		public virtual unsafe bool AutoDecodeInfinitiveByteStrings {
			[global::Android.Runtime.Register ("isAutoDecodeInfinitiveByteStrings", "()Z", "GetIsAutoDecodeInfinitiveByteStringsHandler")]
			get {
				const string __id = "isAutoDecodeInfinitiveByteStrings.()Z";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
			[global::Android.Runtime.Register ("setAutoDecodeInfinitiveByteStrings", "(Z)V", "GetSetAutoDecodeInfinitiveByteStrings_ZHandler")]
			set {
				const string __id = "setAutoDecodeInfinitiveByteStrings.(Z)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate cb_isAutoDecodeInfinitiveMaps;
		static Delegate GetIsAutoDecodeInfinitiveMapsHandler ()
		{
			if (cb_isAutoDecodeInfinitiveMaps == null)
				cb_isAutoDecodeInfinitiveMaps = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsAutoDecodeInfinitiveMaps);
			return cb_isAutoDecodeInfinitiveMaps;
		}

		static bool n_IsAutoDecodeInfinitiveMaps (IntPtr jnienv, IntPtr native__this)
		{
			global::CO.Nstant.IN.Cbor.CborDecoder __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.CborDecoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.AutoDecodeInfinitiveMaps;
		}

		static Delegate cb_setAutoDecodeInfinitiveMaps_Z;
		static Delegate GetSetAutoDecodeInfinitiveMaps_ZHandler ()
		{
			if (cb_setAutoDecodeInfinitiveMaps_Z == null)
				cb_setAutoDecodeInfinitiveMaps_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetAutoDecodeInfinitiveMaps_Z);
			return cb_setAutoDecodeInfinitiveMaps_Z;
		}

		/// <summary>
		/// Java-side writes of the map flag arrive here and go through the virtual setter, so an
		/// override sees them.
		/// </summary>
		static void n_SetAutoDecodeInfinitiveMaps_Z (IntPtr jnienv, IntPtr native__this, bool autoDecodeInfinitiveMaps)
		{
			global::CO.Nstant.IN.Cbor.CborDecoder __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.CborDecoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.AutoDecodeInfinitiveMaps = autoDecodeInfinitiveMaps;
		}

		/// <summary>
		/// Same forwarding pattern, against isAutoDecodeInfinitiveMaps and
		/// setAutoDecodeInfinitiveMaps.
		/// </summary>
		public virtual unsafe bool AutoDecodeInfinitiveMaps {
			[global::Android.Runtime.Register ("isAutoDecodeInfinitiveMaps", "()Z", "GetIsAutoDecodeInfinitiveMapsHandler")]
			get {
				const string __id = "isAutoDecodeInfinitiveMaps.()Z";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
			[global::Android.Runtime.Register ("setAutoDecodeInfinitiveMaps", "(Z)V", "GetSetAutoDecodeInfinitiveMaps_ZHandler")]
			set {
				const string __id = "setAutoDecodeInfinitiveMaps.(Z)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate cb_isAutoDecodeInfinitiveUnicodeStrings;
		static Delegate GetIsAutoDecodeInfinitiveUnicodeStringsHandler ()
		{
			if (cb_isAutoDecodeInfinitiveUnicodeStrings == null)
				cb_isAutoDecodeInfinitiveUnicodeStrings = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsAutoDecodeInfinitiveUnicodeStrings);
			return cb_isAutoDecodeInfinitiveUnicodeStrings;
		}

		static bool n_IsAutoDecodeInfinitiveUnicodeStrings (IntPtr jnienv, IntPtr native__this)
		{
			global::CO.Nstant.IN.Cbor.CborDecoder __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.CborDecoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.AutoDecodeInfinitiveUnicodeStrings;
		}

		static Delegate cb_setAutoDecodeInfinitiveUnicodeStrings_Z;
		static Delegate GetSetAutoDecodeInfinitiveUnicodeStrings_ZHandler ()
		{
			if (cb_setAutoDecodeInfinitiveUnicodeStrings_Z == null)
				cb_setAutoDecodeInfinitiveUnicodeStrings_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetAutoDecodeInfinitiveUnicodeStrings_Z);
			return cb_setAutoDecodeInfinitiveUnicodeStrings_Z;
		}

		static void n_SetAutoDecodeInfinitiveUnicodeStrings_Z (IntPtr jnienv, IntPtr native__this, bool autoDecodeInfinitiveUnicodeStrings)
		{
			global::CO.Nstant.IN.Cbor.CborDecoder __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.CborDecoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.AutoDecodeInfinitiveUnicodeStrings = autoDecodeInfinitiveUnicodeStrings;
		}

		/// <summary>
		/// Same forwarding pattern, against isAutoDecodeInfinitiveUnicodeStrings and
		/// setAutoDecodeInfinitiveUnicodeStrings.
		/// </summary>
		public virtual unsafe bool AutoDecodeInfinitiveUnicodeStrings {
			[global::Android.Runtime.Register ("isAutoDecodeInfinitiveUnicodeStrings", "()Z", "GetIsAutoDecodeInfinitiveUnicodeStringsHandler")]
			get {
				const string __id = "isAutoDecodeInfinitiveUnicodeStrings.()Z";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
			[global::Android.Runtime.Register ("setAutoDecodeInfinitiveUnicodeStrings", "(Z)V", "GetSetAutoDecodeInfinitiveUnicodeStrings_ZHandler")]
			set {
				const string __id = "setAutoDecodeInfinitiveUnicodeStrings.(Z)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate cb_isAutoDecodeLanguageTaggedStrings;
		static Delegate GetIsAutoDecodeLanguageTaggedStringsHandler ()
		{
			if (cb_isAutoDecodeLanguageTaggedStrings == null)
				cb_isAutoDecodeLanguageTaggedStrings = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsAutoDecodeLanguageTaggedStrings);
			return cb_isAutoDecodeLanguageTaggedStrings;
		}

		static bool n_IsAutoDecodeLanguageTaggedStrings (IntPtr jnienv, IntPtr native__this)
		{
			global::CO.Nstant.IN.Cbor.CborDecoder __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.CborDecoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.AutoDecodeLanguageTaggedStrings;
		}

		static Delegate cb_setAutoDecodeLanguageTaggedStrings_Z;
		static Delegate GetSetAutoDecodeLanguageTaggedStrings_ZHandler ()
		{
			if (cb_setAutoDecodeLanguageTaggedStrings_Z == null)
				cb_setAutoDecodeLanguageTaggedStrings_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetAutoDecodeLanguageTaggedStrings_Z);
			return cb_setAutoDecodeLanguageTaggedStrings_Z;
		}

		static void n_SetAutoDecodeLanguageTaggedStrings_Z (IntPtr jnienv, IntPtr native__this, bool autoDecodeLanguageTaggedStrings)
		{
			global::CO.Nstant.IN.Cbor.CborDecoder __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.CborDecoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.AutoDecodeLanguageTaggedStrings = autoDecodeLanguageTaggedStrings;
		}

		/// <summary>
		/// Same forwarding pattern, against isAutoDecodeLanguageTaggedStrings and
		/// setAutoDecodeLanguageTaggedStrings.
		/// </summary>
		public virtual unsafe bool AutoDecodeLanguageTaggedStrings {
			[global::Android.Runtime.Register ("isAutoDecodeLanguageTaggedStrings", "()Z", "GetIsAutoDecodeLanguageTaggedStringsHandler")]
			get {
				const string __id = "isAutoDecodeLanguageTaggedStrings.()Z";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
			[global::Android.Runtime.Register ("setAutoDecodeLanguageTaggedStrings", "(Z)V", "GetSetAutoDecodeLanguageTaggedStrings_ZHandler")]
			set {
				const string __id = "setAutoDecodeLanguageTaggedStrings.(Z)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate cb_isAutoDecodeRationalNumbers;
		static Delegate GetIsAutoDecodeRationalNumbersHandler ()
		{
			if (cb_isAutoDecodeRationalNumbers == null)
				cb_isAutoDecodeRationalNumbers = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsAutoDecodeRationalNumbers);
			return cb_isAutoDecodeRationalNumbers;
		}

		static bool n_IsAutoDecodeRationalNumbers (IntPtr jnienv, IntPtr native__this)
		{
			global::CO.Nstant.IN.Cbor.CborDecoder __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.CborDecoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.AutoDecodeRationalNumbers;
		}

		static Delegate cb_setAutoDecodeRationalNumbers_Z;
		static Delegate GetSetAutoDecodeRationalNumbers_ZHandler ()
		{
			if (cb_setAutoDecodeRationalNumbers_Z == null)
				cb_setAutoDecodeRationalNumbers_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetAutoDecodeRationalNumbers_Z);
			return cb_setAutoDecodeRationalNumbers_Z;
		}

		static void n_SetAutoDecodeRationalNumbers_Z (IntPtr jnienv, IntPtr native__this, bool autoDecodeRationalNumbers)
		{
			global::CO.Nstant.IN.Cbor.CborDecoder __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.CborDecoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.AutoDecodeRationalNumbers = autoDecodeRationalNumbers;
		}

		/// <summary>
		/// Same forwarding pattern, against isAutoDecodeRationalNumbers and
		/// setAutoDecodeRationalNumbers.
		/// </summary>
		public virtual unsafe bool AutoDecodeRationalNumbers {
			[global::Android.Runtime.Register ("isAutoDecodeRationalNumbers", "()Z", "GetIsAutoDecodeRationalNumbersHandler")]
			get {
				const string __id = "isAutoDecodeRationalNumbers.()Z";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
			[global::Android.Runtime.Register ("setAutoDecodeRationalNumbers", "(Z)V", "GetSetAutoDecodeRationalNumbers_ZHandler")]
			set {
				const string __id = "setAutoDecodeRationalNumbers.(Z)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate cb_isRejectDuplicateKeys;
		static Delegate GetIsRejectDuplicateKeysHandler ()
		{
			if (cb_isRejectDuplicateKeys == null)
				cb_isRejectDuplicateKeys = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsRejectDuplicateKeys);
			return cb_isRejectDuplicateKeys;
		}

		static bool n_IsRejectDuplicateKeys (IntPtr jnienv, IntPtr native__this)
		{
			global::CO.Nstant.IN.Cbor.CborDecoder __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.CborDecoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.RejectDuplicateKeys;
		}

		static Delegate cb_setRejectDuplicateKeys_Z;
		static Delegate GetSetRejectDuplicateKeys_ZHandler ()
		{
			if (cb_setRejectDuplicateKeys_Z == null)
				cb_setRejectDuplicateKeys_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetRejectDuplicateKeys_Z);
			return cb_setRejectDuplicateKeys_Z;
		}

		static void n_SetRejectDuplicateKeys_Z (IntPtr jnienv, IntPtr native__this, bool rejectDuplicateKeys)
		{
			global::CO.Nstant.IN.Cbor.CborDecoder __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.CborDecoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.RejectDuplicateKeys = rejectDuplicateKeys;
		}

		/// <summary>
		/// Same forwarding pattern, against isRejectDuplicateKeys and setRejectDuplicateKeys; this
		/// is the last of the seven boolean flags.
		/// </summary>
		public virtual unsafe bool RejectDuplicateKeys {
			[global::Android.Runtime.Register ("isRejectDuplicateKeys", "()Z", "GetIsRejectDuplicateKeysHandler")]
			get {
				const string __id = "isRejectDuplicateKeys.()Z";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
			[global::Android.Runtime.Register ("setRejectDuplicateKeys", "(Z)V", "GetSetRejectDuplicateKeys_ZHandler")]
			set {
				const string __id = "setRejectDuplicateKeys.(Z)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		static Delegate cb_decode;
		static Delegate GetDecodeHandler ()
		{
			if (cb_decode == null)
				cb_decode = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Decode);
			return cb_decode;
		}

		/// <summary>
		/// When a managed override supplies the list, JavaList.ToLocalJniHandle turns it into a
		/// Java List local reference, which the Java caller then receives.
		/// </summary>
		static IntPtr n_Decode (IntPtr jnienv, IntPtr native__this)
		{
			global::CO.Nstant.IN.Cbor.CborDecoder __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.CborDecoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaList<global::CO.Nstant.IN.Cbor.Model.DataItem>.ToLocalJniHandle (__this.Decode ());
		}

		[global::Android.Runtime.Register ("decode", "()Ljava/util/List;", "GetDecodeHandler")]
		public virtual unsafe global::System.Collections.Generic.IList<global::CO.Nstant.IN.Cbor.Model.DataItem> Decode ()
		{
			// ()Ljava/util/List; means no arguments and a java.util.List result.
			const string __id = "decode.()Ljava/util/List;";
			try {
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// FromJniHandle with TransferLocalRef takes over the returned local reference, so
				// nothing is freed here; a null Java result gives null.
				return global::Android.Runtime.JavaList<global::CO.Nstant.IN.Cbor.Model.DataItem>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		[global::Android.Runtime.Register ("decode", "([B)Ljava/util/List;", "")]
		public static unsafe global::System.Collections.Generic.IList<global::CO.Nstant.IN.Cbor.Model.DataItem> Decode (byte[] bytes)
		{
			// NewArray allocates a Java byte[] of the same length and copies the bytes into it;
			// for a null array no Java array is made and Java receives null.
			IntPtr native_bytes = global::Android.Runtime.JNIEnv.NewArray (bytes);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_bytes);
				// The Java method is static, so no decoder instance is needed and no threshold
				// check applies.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("decode.([B)Ljava/util/List;", __args);
				return global::Android.Runtime.JavaList<global::CO.Nstant.IN.Cbor.Model.DataItem>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// The Java array's contents are copied back into the managed array after the call,
				// so any change Java made is visible to the caller. For example, a 5-byte input
				// ends with its same 5 slots holding whatever Java left there. The null check
				// skips both the copy and the delete, since no Java array was made.
				if (bytes != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_bytes, bytes);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_bytes);
				}
				global::System.GC.KeepAlive (bytes);
			}
		}

		static Delegate cb_decode_Lco_nstant_in_cbor_DataItemListener_;
		static Delegate GetDecode_Lco_nstant_in_cbor_DataItemListener_Handler ()
		{
			if (cb_decode_Lco_nstant_in_cbor_DataItemListener_ == null)
				cb_decode_Lco_nstant_in_cbor_DataItemListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Decode_Lco_nstant_in_cbor_DataItemListener_);
			return cb_decode_Lco_nstant_in_cbor_DataItemListener_;
		}

		/// <summary>
		/// The listener handle comes from Java and is wrapped as IDataItemListener without taking
		/// its reference. It is then passed to the virtual Decode, so an override receives it.
		/// </summary>
		static void n_Decode_Lco_nstant_in_cbor_DataItemListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_dataItemListener)
		{
			global::CO.Nstant.IN.Cbor.CborDecoder __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.CborDecoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::CO.Nstant.IN.Cbor.IDataItemListener dataItemListener = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.IDataItemListener> (native_dataItemListener, JniHandleOwnership.DoNotTransfer);
			__this.Decode (dataItemListener);
		}

		[global::Android.Runtime.Register ("decode", "(Lco/nstant/in/cbor/DataItemListener;)V", "GetDecode_Lco_nstant_in_cbor_DataItemListener_Handler")]
		public virtual unsafe void Decode (global::CO.Nstant.IN.Cbor.IDataItemListener dataItemListener)
		{
			const string __id = "decode.(Lco/nstant/in/cbor/DataItemListener;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null listener reaches Java as a null reference. A non-null one must derive
				// from Java.Lang.Object, because its Handle is what Java receives; any other
				// implementation of the interface fails this cast with InvalidCastException.
				__args [0] = new JniArgumentValue ((dataItemListener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) dataItemListener).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the listener, and with it its Java peer, reachable for the whole call,
				// during which Java may call back into it.
				global::System.GC.KeepAlive (dataItemListener);
			}
		}

		static Delegate cb_decodeNext;
		static Delegate GetDecodeNextHandler ()
		{
			if (cb_decodeNext == null)
				cb_decodeNext = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_DecodeNext);
			return cb_decodeNext;
		}

		/// <summary>
		/// ToLocalJniHandle creates a new local reference for the Java caller; a null item from an
		/// override becomes a null reference.
		/// </summary>
		static IntPtr n_DecodeNext (IntPtr jnienv, IntPtr native__this)
		{
			global::CO.Nstant.IN.Cbor.CborDecoder __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.CborDecoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DecodeNext ());
		}

		[global::Android.Runtime.Register ("decodeNext", "()Lco/nstant/in/cbor/model/DataItem;", "GetDecodeNextHandler")]
		public virtual unsafe global::CO.Nstant.IN.Cbor.Model.DataItem DecodeNext ()
		{
			// The signature's result is a single DataItem, unlike decode(), which returns a List,
			// so each call yields at most one item.
			const string __id = "decodeNext.()Lco/nstant/in/cbor/model/DataItem;";
			try {
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// GetObject takes over the local reference and returns the managed wrapper for the
				// item, or null when Java returns null.
				return global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.DataItem> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		static Delegate cb_setMaxPreallocationSize_I;
		static Delegate GetSetMaxPreallocationSize_IHandler ()
		{
			if (cb_setMaxPreallocationSize_I == null)
				cb_setMaxPreallocationSize_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetMaxPreallocationSize_I);
			return cb_setMaxPreallocationSize_I;
		}

		/// <summary>
		/// Java calls to setMaxPreallocationSize reach a managed override through here, with the
		/// JNI int passed on unchanged.
		/// </summary>
		static void n_SetMaxPreallocationSize_I (IntPtr jnienv, IntPtr native__this, int maxSize)
		{
			global::CO.Nstant.IN.Cbor.CborDecoder __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.CborDecoder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetMaxPreallocationSize (maxSize);
		}

		/// <summary>
		/// Bound as a plain method, not a property, because no matching getter is bound. maxSize
		/// goes to Java as a JNI int with no check here, so zero or a negative value reaches Java
		/// as given.
		/// </summary>
		[global::Android.Runtime.Register ("setMaxPreallocationSize", "(I)V", "GetSetMaxPreallocationSize_IHandler")]
		public virtual unsafe void SetMaxPreallocationSize (int maxSize)
		{
			const string __id = "setMaxPreallocationSize.(I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (maxSize);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

	}
}
