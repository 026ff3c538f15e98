/*
 * Wraps the Java Special class, a DataItem subclass that the SimpleValue wrapper extends. The
 * static Break property reads the Java BREAK field, and a protected constructor creates a Java
 * object from a SpecialType. The SpecialType getter calls getSpecialType through the shared
 * _members table. A static callback pair registered with that getter lets Java calls on a managed
 * subclass reach a C# override.
 */
using CO.Nstant.IN.Cbor.Model;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Dynamic;
using System.Linq.Expressions;
using System.Net.Http;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Interop;


namespace CO.Nstant.IN.Cbor.Model {
	// Metadata.xml XPath class reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='Special']"
	[global::Android.Runtime.Register ("co/nstant/in/cbor/model/Special", DoNotGenerateAcw=true)]
	public class Special : global::CO.Nstant.IN.Cbor.Model.DataItem {

		static readonly JniPeerMembers _members = new XAPeerMembers ("co/nstant/in/cbor/model/Special", typeof (Special));

		// Metadata.xml XPath field reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='Special']/field[@name='BREAK']"
		[Register ("BREAK")]
		public static global::CO.Nstant.IN.Cbor.Model.Special Break {
			get {
				// Field name plus JNI type signature, which the member table uses to find the
				// static field.
				const string __id = "BREAK.Lco/nstant/in/cbor/model/Special;";
			
				// Read afresh on each access and wrapped. The wrapper takes over the local
				// reference.
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.Special> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Hides the base class_ref, so code in this assembly gets the Special class handle rather
		/// than DataItem's.
		/// </summary>
		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			// Reports this class's JNI class handle and managed type to the base Java.Lang.Object.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected Special (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='Special']/constructor[@name='Special' and count(parameter)=1 and parameter[1][@type='co.nstant.in.cbor.model.SpecialType']]"
		[Register (".ctor", "(Lco/nstant/in/cbor/model/SpecialType;)V", "")]
		protected unsafe Special (global::CO.Nstant.IN.Cbor.Model.SpecialType specialType) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Protected, so only subclasses call it. If the handle is already set, the Java object
			// exists and is not created again.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null specialType reaches Java as a zero handle.
				__args [0] = new JniArgumentValue ((specialType == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) specialType).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lco/nstant/in/cbor/model/SpecialType;)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lco/nstant/in/cbor/model/SpecialType;)V", this, __args);
			} finally {
				// Keeps the argument's wrapper alive until construction finishes, so its Java
				// reference stays valid.
				global::System.GC.KeepAlive (specialType);
			}
		}

		static Delegate cb_getSpecialType;
#pragma warning disable 0169
		/// <summary>
		/// Builds the callback delegate on first request and returns the cached one afterwards.
		/// </summary>
		static Delegate GetGetSpecialTypeHandler ()
		{
			if (cb_getSpecialType == null)
				cb_getSpecialType = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSpecialType);
			return cb_getSpecialType;
		}

		static IntPtr n_GetSpecialType (IntPtr jnienv, IntPtr native__this)
		{
			// Finds the managed peer without owning native__this and returns a new local handle
			// for the SpecialType value.
			global::CO.Nstant.IN.Cbor.Model.Special __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.Special> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.SpecialType);
		}
#pragma warning restore 0169

		public virtual unsafe global::CO.Nstant.IN.Cbor.Model.SpecialType SpecialType {
			// Metadata.xml XPath method reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='Special']/method[@name='getSpecialType' and count(parameter)=0]"
			[Register ("getSpecialType", "()Lco/nstant/in/cbor/model/SpecialType;", "GetGetSpecialTypeHandler")]
			get {
				const string __id = "getSpecialType.()Lco/nstant/in/cbor/model/SpecialType;";
				// A virtual JNI call. The result's local reference is handed to the wrapper and
				// released after wrapping.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.SpecialType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

	}
}
