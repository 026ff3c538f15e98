/*
 * Abstract managed base for the Java AbstractFloat class, placed under Special in the wrapper
 * hierarchy. Its own member table, keyed by the Java class name, backs JniPeerMembers, class_ref
 * and ThresholdClass, so lookups through this level resolve against AbstractFloat and not Special.
 * It is never created directly; subclasses wrap existing Java references through the protected
 * constructor.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace CO.Nstant.IN.Cbor.Model {
	// Metadata.xml XPath class reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='AbstractFloat']"
	[global::Android.Runtime.Register ("co/nstant/in/cbor/model/AbstractFloat", DoNotGenerateAcw=true)]
	public abstract class AbstractFloat : global::CO.Nstant.IN.Cbor.Model.Special {

		/// <summary>
		/// Peer of the abstract Java AbstractFloat, the base of HalfPrecisionFloat and
		/// SinglePrecisionFloat.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("co/nstant/in/cbor/model/AbstractFloat", typeof (AbstractFloat));

		/// <summary>
		/// Declared new to hide Special's class_ref, so each level reports its own Java class.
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
			// Same handle as class_ref, read from the member table on each access.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// transfer decides whether the wrapper takes ownership of javaReference.
		/// </summary>
		protected AbstractFloat (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

	}
}
