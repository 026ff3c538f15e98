/*
 * Wraps a Java half-precision CBOR float built on the AbstractFloat binding. A public constructor
 * creates the Java object from a C# float, and a protected one adopts an existing Java reference.
 * All JNI lookups go through the static _members table for
 * co/nstant/in/cbor/model/HalfPrecisionFloat.
 */
using System;
using Android.Runtime;
using Java.Interop;

#pragma warning disable 1591

namespace CO.Nstant.IN.Cbor.Model {
	[global::Android.Runtime.Register ("co/nstant/in/cbor/model/HalfPrecisionFloat", DoNotGenerateAcw=true)]
	public class HalfPrecisionFloat : global::CO.Nstant.IN.Cbor.Model.AbstractFloat {


		// Metadata.xml XPath constructor reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='HalfPrecisionFloat']/constructor[@name='HalfPrecisionFloat' and count(parameter)=1 and parameter[1][@type='float']]"
		[global::Android.Runtime.Register (".ctor", "(F)V", "")]
		public unsafe HalfPrecisionFloat (float value) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means the peer is already bound to a Java object, so construction
			// stops here.
			if (Handle != IntPtr.Zero)
				return;

			// The value is passed as a 32-bit JNI float to match (F)V; nothing in this C# code
			// rounds it to half precision.
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new JniArgumentValue (value);
			// GetType() makes the new Java object match a managed subclass's registered class when
			// one is being built.
			var __r = _members.InstanceMethods.StartCreateInstance ("(F)V", GetType (), __args);
			// SetHandle takes ownership of the new local reference before FinishCreateInstance
			// runs the Java constructor, so the peer is bound during that call.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("(F)V", this, __args);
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
			// Reports HalfPrecisionFloat's own Java class to the Java.Lang.Object base rather than
			// AbstractFloat's.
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
		/// javaReference.
		/// </summary>
		protected HalfPrecisionFloat (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Member table keyed by this class's Java name and managed type, used by the constructor
		/// and the Java class reference above.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("co/nstant/in/cbor/model/HalfPrecisionFloat", typeof (HalfPrecisionFloat));
	}
}
#pragma warning restore 1591
