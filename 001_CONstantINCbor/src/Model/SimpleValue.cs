/*
 * Wraps the Java SimpleValue class, a subclass of the Special wrapper. Instances come from two
 * sources: the static False, Null, True and Undefined properties read the Java static fields, and
 * the two constructors create a new Java object from either a SimpleValueType or an int. The
 * SimpleValueType and Value getters call the Java getters through the shared _members table. Each
 * getter has a static callback pair, so Java calls to getSimpleValueType or getValue on a managed
 * subclass reach the C# override.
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
	// Metadata.xml XPath class reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='SimpleValue']"
	[global::Android.Runtime.Register ("co/nstant/in/cbor/model/SimpleValue", DoNotGenerateAcw=true)]
	public class SimpleValue : global::CO.Nstant.IN.Cbor.Model.Special {

		static readonly JniPeerMembers _members = new XAPeerMembers ("co/nstant/in/cbor/model/SimpleValue", typeof (SimpleValue));

		// Metadata.xml XPath field reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='SimpleValue']/field[@name='FALSE']"
		[Register ("FALSE")]
		public static global::CO.Nstant.IN.Cbor.Model.SimpleValue False {
			get {
				// The id joins the Java field name and its JNI type signature, which is how the
				// member table locates the field.
				const string __id = "FALSE.Lco/nstant/in/cbor/model/SimpleValue;";
			
				// Each read fetches the Java static field again and wraps the returned local
				// reference. TransferLocalRef hands that reference to the wrapper, so it is
				// released after wrapping.
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.SimpleValue> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='SimpleValue']/field[@name='NULL']"
		[Register ("NULL")]
		public static global::CO.Nstant.IN.Cbor.Model.SimpleValue Null {
			get {
				// Same field read as False, for the NULL field.
				const string __id = "NULL.Lco/nstant/in/cbor/model/SimpleValue;";
			
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.SimpleValue> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='SimpleValue']/field[@name='TRUE']"
		[Register ("TRUE")]
		public static global::CO.Nstant.IN.Cbor.Model.SimpleValue True {
			get {
				const string __id = "TRUE.Lco/nstant/in/cbor/model/SimpleValue;";
			
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.SimpleValue> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='SimpleValue']/field[@name='UNDEFINED']"
		[Register ("UNDEFINED")]
		public static global::CO.Nstant.IN.Cbor.Model.SimpleValue Undefined {
			get {
				const string __id = "UNDEFINED.Lco/nstant/in/cbor/model/SimpleValue;";
			
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.SimpleValue> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Hides the base class_ref, so code in this assembly gets the JNI handle for SimpleValue
		/// rather than for Special.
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

		/// <summary>
		/// Wraps an existing Java reference instead of creating an object.
		/// </summary>
		protected SimpleValue (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='SimpleValue']/constructor[@name='SimpleValue' and count(parameter)=1 and parameter[1][@type='co.nstant.in.cbor.model.SimpleValueType']]"
		[Register (".ctor", "(Lco/nstant/in/cbor/model/SimpleValueType;)V", "")]
		public unsafe SimpleValue (global::CO.Nstant.IN.Cbor.Model.SimpleValueType simpleValueType) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a handle is already attached, the Java object exists, so the body must not create
			// a second one.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null simpleValueType is passed to Java as a zero handle, that is, null.
				__args [0] = new JniArgumentValue ((simpleValueType == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) simpleValueType).Handle);
				// Creation is split so the new handle is attached to this instance before
				// FinishCreateInstance completes the constructor call with the same signature and
				// arguments. Passing this.GetType() lets a managed subclass be created as its own
				// type.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lco/nstant/in/cbor/model/SimpleValueType;)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lco/nstant/in/cbor/model/SimpleValueType;)V", this, __args);
			} finally {
				// Keeps the argument's wrapper alive until the JNI calls return, so its Java
				// reference stays valid during construction.
				global::System.GC.KeepAlive (simpleValueType);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='SimpleValue']/constructor[@name='SimpleValue' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register (".ctor", "(I)V", "")]
		public unsafe SimpleValue (int value) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// The int is passed as a primitive, so unlike the other constructor there is no
			// wrapper to keep alive and no try/finally.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (value);
			var __r = _members.InstanceMethods.StartCreateInstance ("(I)V", this.GetType (), __args);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("(I)V", this, __args);
		}

		/// <summary>
		/// Cached delegate for the getSimpleValueType callback, created on first request.
		/// </summary>
		static Delegate cb_getSimpleValueType;
#pragma warning disable 0169
		static Delegate GetGetSimpleValueTypeHandler ()
		{
			if (cb_getSimpleValueType == null)
				cb_getSimpleValueType = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSimpleValueType);
			return cb_getSimpleValueType;
		}

		static IntPtr n_GetSimpleValueType (IntPtr jnienv, IntPtr native__this)
		{
			// Finds the managed peer without taking ownership of native__this, since the JNI
			// caller still owns it. It then returns a fresh local handle for the property value.
			global::CO.Nstant.IN.Cbor.Model.SimpleValue __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.SimpleValue> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.SimpleValueType);
		}
#pragma warning restore 0169

		public virtual unsafe global::CO.Nstant.IN.Cbor.Model.SimpleValueType SimpleValueType {
			// Metadata.xml XPath method reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='SimpleValue']/method[@name='getSimpleValueType' and count(parameter)=0]"
			[Register ("getSimpleValueType", "()Lco/nstant/in/cbor/model/SimpleValueType;", "GetGetSimpleValueTypeHandler")]
			get {
				const string __id = "getSimpleValueType.()Lco/nstant/in/cbor/model/SimpleValueType;";
				// This is a virtual JNI call, so an override of getSimpleValueType is used.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.SimpleValueType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getValue;
#pragma warning disable 0169
		static Delegate GetGetValueHandler ()
		{
			if (cb_getValue == null)
				cb_getValue = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetValue);
			return cb_getValue;
		}

		/// <summary>
		/// Callback for getValue. The int result needs no handle conversion and is returned
		/// directly.
		/// </summary>
		static int n_GetValue (IntPtr jnienv, IntPtr native__this)
		{
			global::CO.Nstant.IN.Cbor.Model.SimpleValue __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.SimpleValue> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Value;
		}
#pragma warning restore 0169

		public virtual unsafe int Value {
			// Metadata.xml XPath method reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='SimpleValue']/method[@name='getValue' and count(parameter)=0]"
			[Register ("getValue", "()I", "GetGetValueHandler")]
			get {
				const string __id = "getValue.()I";
				// A virtual int call. The primitive result comes back as it is, with no reference
				// to release.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
				return __rm;
			}
		}

	}
}
