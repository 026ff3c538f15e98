/*
 * Wraps the Java SinglePrecisionFloat class, derived from the AbstractFloat wrapper. It adds only
 * a constructor that creates a Java object from a float, plus the member table and class handle
 * that bind this type to its Java class.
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
	// Metadata.xml XPath class reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='SinglePrecisionFloat']"
	[global::Android.Runtime.Register ("co/nstant/in/cbor/model/SinglePrecisionFloat", DoNotGenerateAcw=true)]
	public class SinglePrecisionFloat : global::CO.Nstant.IN.Cbor.Model.AbstractFloat {

		static readonly JniPeerMembers _members = new XAPeerMembers ("co/nstant/in/cbor/model/SinglePrecisionFloat", typeof (SinglePrecisionFloat));

		/// <summary>
		/// Hides the base class_ref, so code here gets the SinglePrecisionFloat class handle and
		/// not AbstractFloat's.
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
		/// Wraps an existing Java reference. The transfer value says whether the wrapper takes over
		/// that reference.
		/// </summary>
		protected SinglePrecisionFloat (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='SinglePrecisionFloat']/constructor[@name='SinglePrecisionFloat' and count(parameter)=1 and parameter[1][@type='float']]"
		[Register (".ctor", "(F)V", "")]
		public unsafe SinglePrecisionFloat (float value) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// An attached handle means the Java object already exists, so no second one is
			// created.
			if (Handle != IntPtr.Zero)
				return;

			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// The float is passed as a primitive JNI value, so no wrapper needs to be kept alive
			// and there is no try/finally.
			__args [0] = new JniArgumentValue (value);
			// Passing this.GetType() lets a managed subclass be created as its own type. The
			// handle is attached before FinishCreateInstance completes construction with the same
			// signature and argument.
			var __r = _members.InstanceMethods.StartCreateInstance ("(F)V", this.GetType (), __args);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("(F)V", this, __args);
		}

	}
}
