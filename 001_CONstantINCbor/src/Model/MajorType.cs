/*
 * Represents constants of the Java MajorType enum as a sealed subclass of Java.Lang.Enum. Managed
 * code can neither derive from it nor add values, so each instance wraps a reference to a constant
 * that already exists in Java. One static table, keyed by the Java enum name, supplies the member
 * lookups and the class handle behind class_ref and ThresholdClass.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace CO.Nstant.IN.Cbor.Model {
	// Metadata.xml XPath class reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='MajorType']"
	[global::Android.Runtime.Register ("co/nstant/in/cbor/model/MajorType", DoNotGenerateAcw=true)]
	public sealed class MajorType : global::Java.Lang.Enum {

		/// <summary>
		/// Peer of a Java enum constant. Instances come only from Java, so the wrap constructor is internal.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("co/nstant/in/cbor/model/MajorType", typeof (MajorType));

		/// <summary>
		/// Not declared new, unlike the DataItem wrappers; it is fetched from the member table on
		/// every read.
		/// </summary>
		internal static IntPtr class_ref {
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
		/// Internal, so only this assembly wraps enum references; transfer sets who owns the
		/// handle.
		/// </summary>
		internal MajorType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

	}
}
