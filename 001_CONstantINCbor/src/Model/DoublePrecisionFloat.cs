/*
 * Wraps a Java double-precision CBOR float built on the Special binding. The public constructor
 * creates the Java object from a double, and Value reads it back through Java getValue. Both calls
 * go through the static _members table by JNI signature. GetGetValueHandler and n_GetValue let a
 * managed subclass override Value for calls that come from Java.
 */
using System;
using Android.Runtime;
using Java.Interop;

#pragma warning disable 1591

namespace CO.Nstant.IN.Cbor.Model {
	[global::Android.Runtime.Register ("co/nstant/in/cbor/model/DoublePrecisionFloat", DoNotGenerateAcw=true)]
	public class DoublePrecisionFloat : global::CO.Nstant.IN.Cbor.Model.Special {


		// Metadata.xml XPath constructor reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='DoublePrecisionFloat']/constructor[@name='DoublePrecisionFloat' and count(parameter)=1 and parameter[1][@type='double']]"
		[global::Android.Runtime.Register (".ctor", "(D)V", "")]
		public unsafe DoublePrecisionFloat (double value) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means this peer is already attached to an existing Java instance,
			// so no new Java object is created.
			if (Handle != IntPtr.Zero)
				return;

			// There is no try/finally here, unlike the constructors that take objects: the double
			// is copied into the JNI argument, so no managed object must stay alive and no local
			// reference needs deleting.
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new JniArgumentValue (value);
			// (D)V selects the Java constructor that takes a primitive double; GetType() lets a
			// managed subclass create an instance of its own registered Java class.
			var __r = _members.InstanceMethods.StartCreateInstance ("(D)V", GetType (), __args);
			// The new local reference is attached before FinishCreateInstance runs the Java
			// constructor, so callbacks during construction can find this peer.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("(D)V", this, __args);
		}

		static Delegate cb_getValue;
		public virtual unsafe double Value {
			[global::Android.Runtime.Register ("getValue", "()D", "GetGetValueHandler")]
			get {
				// Returns the double from Java getValue as is; a primitive result needs no
				// reference handling.
				return _members.InstanceMethods.InvokeVirtualDoubleMethod ("getValue.()D", this, null);
			}
		}

	static Delegate GetGetValueHandler ()
	{
		// Builds the JNI-callable delegate for n_GetValue on the first request and then reuses it
		// from cb_getValue.
		if (cb_getValue == null)
			cb_getValue = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, double>) n_GetValue);
		return cb_getValue;
	}

	static double n_GetValue (IntPtr jnienv, IntPtr native__this)
	{
		global::CO.Nstant.IN.Cbor.Model.DoublePrecisionFloat __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.DoublePrecisionFloat> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Reads the virtual managed Value, so a subclass override answers Java's getValue call.
		return __this.Value;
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
		/// Adopts an existing Java object, with transfer deciding whether this wrapper owns
		/// javaReference.
		/// </summary>
		protected DoublePrecisionFloat (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Member table for co/nstant/in/cbor/model/DoublePrecisionFloat, kept apart from the base
		/// class's table so that lookups use this class's own methods.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("co/nstant/in/cbor/model/DoublePrecisionFloat", typeof (DoublePrecisionFloat));
	}
}
#pragma warning restore 1591
