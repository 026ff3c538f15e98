/*
 * Exposes a Java CBOR data-item class to C#: each property and method forwards to the Java method
 * named by its "name.signature" string through the shared _members table, and returned Java
 * references are wrapped as managed peers. For managed subclasses that override these members, the
 * Register attributes name connector methods (the Get...Handler methods). Each connector builds a
 * delegate once and caches it in a cb_ field, and the matching n_ method turns the JNI arguments
 * back into a managed call. An instance either adopts an existing Java reference or, for a
 * subclass, creates a new Java object from a MajorType.
 */
using System;
using Android.Runtime;
using Java.Interop;

#pragma warning disable 1591

namespace CO.Nstant.IN.Cbor.Model {
	/// <summary>
	/// Binds this managed type to the Java class co/nstant/in/cbor/model/DataItem; DoNotGenerateAcw
	/// means the existing Java class is used and no extra Java wrapper class is emitted for this
	/// type.
	/// </summary>
	[global::Android.Runtime.Register ("co/nstant/in/cbor/model/DataItem", DoNotGenerateAcw=true)]
	public class DataItem : global::Java.Lang.Object {


		/// <summary>
		/// Cached JNI callback for hasTag; it stays null until GetHasTagHandler first runs, and
		/// that same delegate is returned afterwards.
		/// </summary>
		static Delegate cb_hasTag;
		public virtual unsafe bool HasTag {
			[global::Android.Runtime.Register ("hasTag", "()Z", "GetHasTagHandler")]
			get {
				// Calls Java hasTag with no arguments (null argument pointer) and returns its JNI
				// boolean, signature ()Z, as is.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("hasTag.()Z", this, null);
			}
		}

		static Delegate cb_getMajorType;
		public virtual unsafe global::CO.Nstant.IN.Cbor.Model.MajorType MajorType {
			[global::Android.Runtime.Register ("getMajorType", "()Lco/nstant/in/cbor/model/MajorType;", "GetGetMajorTypeHandler")]
			get {
				// TransferLocalRef hands the local reference returned by getMajorType to
				// GetObject, so no separate DeleteLocalRef is needed here.
				return global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.MajorType> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getMajorType.()Lco/nstant/in/cbor/model/MajorType;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getOuterTaggable;
		public virtual unsafe global::CO.Nstant.IN.Cbor.Model.DataItem OuterTaggable {
			[global::Android.Runtime.Register ("getOuterTaggable", "()Lco/nstant/in/cbor/model/DataItem;", "GetGetOuterTaggableHandler")]
			get {
				// Uses the same reference ownership as MajorType, with the result typed as the
				// DataItem binding.
				return global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.DataItem> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getOuterTaggable.()Lco/nstant/in/cbor/model/DataItem;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getTag;
		/// <summary>
		/// The Tag setter and SetTag(long) both call Java setTag and differ only by JNI signature
		/// (a Tag object versus J, a Java long), so each needs its own cached callback.
		/// </summary>
		static Delegate cb_setTag_Lco_nstant_in_cbor_model_Tag_;
		public virtual unsafe global::CO.Nstant.IN.Cbor.Model.Tag Tag {
			[global::Android.Runtime.Register ("getTag", "()Lco/nstant/in/cbor/model/Tag;", "GetGetTagHandler")]
			get {
				return global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.Tag> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getTag.()Lco/nstant/in/cbor/model/Tag;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setTag", "(Lco/nstant/in/cbor/model/Tag;)V", "GetSetTag_Lco_nstant_in_cbor_model_Tag_Handler")]
			set {
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					// A null value is sent as IntPtr.Zero, which Java receives as null; otherwise
					// the wrapper's existing handle is passed and no new reference is created.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setTag.(Lco/nstant/in/cbor/model/Tag;)V", this, __args);
				} finally {
					// Keeps value reachable until the JNI call returns, so the wrapper cannot be
					// collected and its handle released after Handle was read but while Java is
					// still using it.
					global::System.GC.KeepAlive (value);
				}
			}
		}

		static Delegate cb_assertTrue_ZLjava_lang_String_;
		[global::Android.Runtime.Register ("assertTrue", "(ZLjava/lang/String;)V", "GetAssertTrue_ZLjava_lang_String_Handler")]
		protected virtual unsafe void AssertTrue (bool condition, string message)
		{
			// NewString makes a Java string local reference from message; the finally block
			// deletes it even if the call throws, so repeated calls do not pile up local
			// references.
			IntPtr native_message = JNIEnv.NewString (message);
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [2];
				// condition fills the Z (boolean) slot and message the String slot, in the order
				// the signature lists them.
				__args [0] = new JniArgumentValue (condition);
				__args [1] = new JniArgumentValue (native_message);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("assertTrue.(ZLjava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_message);
			}
		}

		static Delegate cb_removeTag;
		[global::Android.Runtime.Register ("removeTag", "()V", "GetRemoveTagHandler")]
		public virtual unsafe void RemoveTag ()
		{
			_members.InstanceMethods.InvokeVirtualVoidMethod ("removeTag.()V", this, null);
		}

		static Delegate cb_setTag_J;
		[global::Android.Runtime.Register ("setTag", "(J)V", "GetSetTag_JHandler")]
		public virtual unsafe void SetTag (long tag)
		{
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			// The tag is passed as a Java long (J), so any 64-bit value, negative ones included,
			// reaches setTag unchanged by this code.
			__args [0] = new JniArgumentValue (tag);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("setTag.(J)V", this, __args);
		}

		internal static IntPtr class_ref {
			get {
				// JNI class reference for co/nstant/in/cbor/model/DataItem, read from _members,
				// for use where a raw class handle is needed.
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006:Naming Styles", Justification = "Naming is consistent with Java interop.")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Returns this class's own member table, so members declared here resolve against
			// DataItem's Java class rather than a parent's.
			get { return _members; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006:Naming Styles", Justification = "Naming is consistent with Java interop.")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Together with ThresholdType, reports DataItem's Java class and managed type to the
			// Java.Lang.Object base as this binding's own class.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE1006:Naming Styles", Justification = "Naming is consistent with Java interop.")]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Adopts an existing Java object; transfer says whether this wrapper takes ownership of
		/// javaReference or only borrows it.
		/// </summary>
		protected DataItem (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[global::Android.Runtime.Register (".ctor", "(Lco/nstant/in/cbor/model/MajorType;)V", "")]
		protected unsafe DataItem (global::CO.Nstant.IN.Cbor.Model.MajorType majorType) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means this managed peer is already attached to a Java object, so
			// creating a second Java instance is skipped.
			if (Handle != IntPtr.Zero)
				return;

			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((majorType == null) ? IntPtr.Zero : ((global::Java.Lang.Object) majorType).Handle);
				// The constructor is protected, so this runs only for subclasses; GetType() rather
				// than typeof(DataItem) makes the Java object match the subclass's registered
				// class.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lco/nstant/in/cbor/model/MajorType;)V", GetType (), __args);
				// The handle is attached before FinishCreateInstance runs the Java constructor, so
				// n_ callbacks reached during construction can already find this managed peer.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lco/nstant/in/cbor/model/MajorType;)V", this, __args);
			} finally {
				// Keeps majorType reachable until the Java constructor has used its handle, as in
				// the Tag setter.
				global::System.GC.KeepAlive (majorType);
			}
		}

	/// <summary>
	/// Named in the Register attribute on HasTag; it wraps n_HasTag in a JNI-callable delegate on
	/// the first request and returns the cached one after that.
	/// </summary>
	static Delegate GetHasTagHandler ()
	{
		if (cb_hasTag == null)
			cb_hasTag = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_HasTag);
		return cb_hasTag;
	}

	static bool n_HasTag (IntPtr jnienv, IntPtr native__this)
	{
		// DoNotTransfer because Java still owns native__this; the ! only silences the nullable
		// warning and adds no runtime check.
		global::CO.Nstant.IN.Cbor.Model.DataItem __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.DataItem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.HasTag;
	}

	static Delegate GetGetMajorTypeHandler ()
	{
		if (cb_getMajorType == null)
			cb_getMajorType = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetMajorType);
		return cb_getMajorType;
	}

	static IntPtr n_GetMajorType (IntPtr jnienv, IntPtr native__this)
	{
		global::CO.Nstant.IN.Cbor.Model.DataItem __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.DataItem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// ToLocalJniHandle gives Java a fresh local reference to whatever the managed MajorType
		// property returns, so a subclass override can supply the value.
		return JNIEnv.ToLocalJniHandle (__this.MajorType);
	}

	static Delegate GetGetOuterTaggableHandler ()
	{
		if (cb_getOuterTaggable == null)
			cb_getOuterTaggable = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetOuterTaggable);
		return cb_getOuterTaggable;
	}

	static IntPtr n_GetOuterTaggable (IntPtr jnienv, IntPtr native__this)
	{
		global::CO.Nstant.IN.Cbor.Model.DataItem __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.DataItem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return JNIEnv.ToLocalJniHandle (__this.OuterTaggable);
	}

	static Delegate GetGetTagHandler ()
	{
		if (cb_getTag == null)
			cb_getTag = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetTag);
		return cb_getTag;
	}

	static IntPtr n_GetTag (IntPtr jnienv, IntPtr native__this)
	{
		global::CO.Nstant.IN.Cbor.Model.DataItem __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.DataItem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return JNIEnv.ToLocalJniHandle (__this.Tag);
	}

	static Delegate GetSetTag_Lco_nstant_in_cbor_model_Tag_Handler ()
	{
		if (cb_setTag_Lco_nstant_in_cbor_model_Tag_ == null)
			cb_setTag_Lco_nstant_in_cbor_model_Tag_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetTag_Lco_nstant_in_cbor_model_Tag_);
		return cb_setTag_Lco_nstant_in_cbor_model_Tag_;
	}

	static void n_SetTag_Lco_nstant_in_cbor_model_Tag_ (IntPtr jnienv, IntPtr native__this, IntPtr native_tag)
	{
		global::CO.Nstant.IN.Cbor.Model.DataItem __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.DataItem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// native_tag is borrowed from Java (DoNotTransfer); assigning through the virtual Tag
		// setter lets a subclass override receive the call.
		global::CO.Nstant.IN.Cbor.Model.Tag tag = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.Tag> (native_tag, JniHandleOwnership.DoNotTransfer);
		__this.Tag = tag;
	}

	static Delegate GetAssertTrue_ZLjava_lang_String_Handler ()
	{
		if (cb_assertTrue_ZLjava_lang_String_ == null)
			cb_assertTrue_ZLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool, IntPtr>) n_AssertTrue_ZLjava_lang_String_);
		return cb_assertTrue_ZLjava_lang_String_;
	}

	static void n_AssertTrue_ZLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, bool condition, IntPtr native_message)
	{
		global::CO.Nstant.IN.Cbor.Model.DataItem __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.DataItem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// GetString copies the Java string into a managed string without freeing native_message,
		// which Java still owns.
		string message = JNIEnv.GetString (native_message, JniHandleOwnership.DoNotTransfer);
		// Calls the virtual AssertTrue, so an override in a managed subclass runs when Java
		// invokes assertTrue.
		__this.AssertTrue (condition, message);
	}

	static Delegate GetRemoveTagHandler ()
	{
		if (cb_removeTag == null)
			cb_removeTag = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_RemoveTag);
		return cb_removeTag;
	}

	static void n_RemoveTag (IntPtr jnienv, IntPtr native__this)
	{
		global::CO.Nstant.IN.Cbor.Model.DataItem __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.DataItem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		__this.RemoveTag ();
	}

	static Delegate GetSetTag_JHandler ()
	{
		if (cb_setTag_J == null)
			cb_setTag_J = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long>) n_SetTag_J);
		return cb_setTag_J;
	}

	static void n_SetTag_J (IntPtr jnienv, IntPtr native__this, long tag)
	{
		global::CO.Nstant.IN.Cbor.Model.DataItem __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.DataItem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// The Java long arrives as a C# long, so no conversion or range check sits between Java
		// and the override.
		__this.SetTag (tag);
	}

		/// <summary>
		/// Per-class member table keyed by the Java class name and DataItem's managed type; every
		/// call above looks up its Java method through it by the "name.signature" string.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("co/nstant/in/cbor/model/DataItem", typeof (DataItem));
	}
}
#pragma warning restore 1591
