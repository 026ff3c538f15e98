/*
 * Wraps the Java RationalNumber class. A managed constructor creates the Java object from two
 * Number wrappers, and the Numerator and Denominator properties read them back through JNI calls.
 * Every member goes through the shared static _members table, which binds the Java class name to
 * this managed type. Each getter also has a static callback pair, a cached delegate and an n_
 * method, registered with the getter. This lets Java code calling getNumerator or getDenominator
 * on a managed subclass reach the overriding C# property.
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
	// Metadata.xml XPath class reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='RationalNumber']"
	[global::Android.Runtime.Register ("co/nstant/in/cbor/model/RationalNumber", DoNotGenerateAcw=true)]
	public class RationalNumber : global::CO.Nstant.IN.Cbor.Model.Array {

		static readonly JniPeerMembers _members = new XAPeerMembers ("co/nstant/in/cbor/model/RationalNumber", typeof (RationalNumber));

		/// <summary>
		/// Raw JNI class handle from the member table. It hides the base class_ref, so code in this
		/// assembly gets this Java class and not the parent's.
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
			// ThresholdClass and ThresholdType report this class's JNI class handle and managed
			// type to the base Java.Lang.Object.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference. The transfer value says whether this wrapper takes
		/// over that reference.
		/// </summary>
		protected RationalNumber (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='RationalNumber']/constructor[@name='RationalNumber' and count(parameter)=2 and parameter[1][@type='co.nstant.in.cbor.model.Number'] and parameter[2][@type='co.nstant.in.cbor.model.Number']]"
		[Register (".ctor", "(Lco/nstant/in/cbor/model/Number;Lco/nstant/in/cbor/model/Number;)V", "")]
		public unsafe RationalNumber (global::CO.Nstant.IN.Cbor.Model.Number numerator, global::CO.Nstant.IN.Cbor.Model.Number denominator) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle that is already attached means the Java object already exists for this
			// managed instance. Creating another would leave two Java objects, so the body does
			// nothing.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null managed argument is passed as a zero handle, which Java receives as null.
				__args [0] = new JniArgumentValue ((numerator == null) ? IntPtr.Zero : ((global::Java.Lang.Object) numerator).Handle);
				__args [1] = new JniArgumentValue ((denominator == null) ? IntPtr.Zero : ((global::Java.Lang.Object) denominator).Handle);
				// Passing this.GetType() lets a managed subclass be created as its own type. The
				// handle is attached before FinishCreateInstance completes construction with the
				// same signature and arguments.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lco/nstant/in/cbor/model/Number;Lco/nstant/in/cbor/model/Number;)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lco/nstant/in/cbor/model/Number;Lco/nstant/in/cbor/model/Number;)V", this, __args);
			} finally {
				// Keeps both wrappers reachable until the JNI calls finish, so their Java
				// references are not released while Java is still using them.
				global::System.GC.KeepAlive (numerator);
				global::System.GC.KeepAlive (denominator);
			}
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed getDenominator callback. It is built on first
		/// request and reused afterwards.
		/// </summary>
		static Delegate cb_getDenominator;
#pragma warning disable 0169
		static Delegate GetGetDenominatorHandler ()
		{
			if (cb_getDenominator == null)
				cb_getDenominator = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetDenominator);
			return cb_getDenominator;
		}

		/// <summary>
		/// Entry point when Java calls getDenominator. It finds the managed object for native__this
		/// without taking ownership of that reference, reads the virtual Denominator property, and
		/// returns a new local JNI handle for the result.
		/// </summary>
		static IntPtr n_GetDenominator (IntPtr jnienv, IntPtr native__this)
		{
			global::CO.Nstant.IN.Cbor.Model.RationalNumber __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.RationalNumber> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Denominator);
		}
#pragma warning restore 0169

		public virtual unsafe global::CO.Nstant.IN.Cbor.Model.Number Denominator {
			// Metadata.xml XPath method reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='RationalNumber']/method[@name='getDenominator' and count(parameter)=0]"
			[Register ("getDenominator", "()Lco/nstant/in/cbor/model/Number;", "GetGetDenominatorHandler")]
			get {
				const string __id = "getDenominator.()Lco/nstant/in/cbor/model/Number;";
				// This is a virtual JNI call, so an override of getDenominator is honoured. The
				// returned local reference is handed to the wrapper with TransferLocalRef, so it
				// is released after wrapping.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.Number> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getNumerator;
#pragma warning disable 0169
		static Delegate GetGetNumeratorHandler ()
		{
			if (cb_getNumerator == null)
				cb_getNumerator = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetNumerator);
			return cb_getNumerator;
		}

		/// <summary>
		/// Same path as n_GetDenominator, for getNumerator.
		/// </summary>
		static IntPtr n_GetNumerator (IntPtr jnienv, IntPtr native__this)
		{
			global::CO.Nstant.IN.Cbor.Model.RationalNumber __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.RationalNumber> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Numerator);
		}
#pragma warning restore 0169

		public virtual unsafe global::CO.Nstant.IN.Cbor.Model.Number Numerator {
			// Metadata.xml XPath method reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='RationalNumber']/method[@name='getNumerator' and count(parameter)=0]"
			[Register ("getNumerator", "()Lco/nstant/in/cbor/model/Number;", "GetGetNumeratorHandler")]
			get {
				const string __id = "getNumerator.()Lco/nstant/in/cbor/model/Number;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.Number> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

	}
}
