/*
 * Abstract managed base for the Java Number class, sitting between DataItem and the integer
 * wrappers. It keeps its own member table, keyed by the Java class name, which answers
 * JniPeerMembers, class_ref and ThresholdClass, so calls made through this level resolve against
 * Number rather than DataItem. Being abstract, it is never instantiated directly; wrappers only
 * come from existing Java references.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace CO.Nstant.IN.Cbor.Model {
	// Metadata.xml XPath class reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='Number']"
	[global::Android.Runtime.Register ("co/nstant/in/cbor/model/Number", DoNotGenerateAcw=true)]
	public abstract class Number : global::CO.Nstant.IN.Cbor.Model.DataItem {

		/// <summary>
		/// Peer of the abstract Java Number, the base of UnsignedInteger and NegativeInteger.
		/// Java objects typed only as Number are wrapped by NumberInvoker.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("co/nstant/in/cbor/model/Number", typeof (Number));

		/// <summary>
		/// Declared new to hide DataItem's class_ref, so Number.class_ref yields this class's
		/// handle.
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
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Called only by subclasses; transfer decides whether the wrapper owns the Java reference.
		/// </summary>
		protected Number (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

	}
}
