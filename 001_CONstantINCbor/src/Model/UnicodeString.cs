/*
 * Typed wrapper for Java UnicodeString objects, another direct subclass of DataItem. Its static
 * member table, keyed by the Java class name and this managed type, answers JniPeerMembers and
 * provides the handle behind class_ref and ThresholdClass, so both always name the same Java
 * class. Instances only ever wrap references that already live in Java, through the protected
 * constructor.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace CO.Nstant.IN.Cbor.Model {
	// Metadata.xml XPath class reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='UnicodeString']"
	[global::Android.Runtime.Register ("co/nstant/in/cbor/model/UnicodeString", DoNotGenerateAcw=true)]
	public class UnicodeString : global::CO.Nstant.IN.Cbor.Model.DataItem {

		/// <summary>
		/// Peer of the Java UnicodeString item (major type 3), the parts of a LanguageTaggedString.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("co/nstant/in/cbor/model/UnicodeString", typeof (UnicodeString));

		/// <summary>
		/// Declared new to hide DataItem's class_ref; code naming UnicodeString.class_ref gets this
		/// class's handle.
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
			// Returns the managed type registered in the member table, here UnicodeString.
			get { return _members.ManagedPeerType; }
		}

		protected UnicodeString (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

	}
}
