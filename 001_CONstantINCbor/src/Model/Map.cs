/*
 * Typed managed wrapper for Java Map objects, a subclass of DataItem. A static member table, keyed
 * by the Java class name, serves JniPeerMembers, class_ref and ThresholdClass alike, so all of
 * them refer to the same Java class. No managed constructor creates a Java map; the only
 * constructor wraps a reference that already exists.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace CO.Nstant.IN.Cbor.Model {
	// Metadata.xml XPath class reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='Map']"
	[global::Android.Runtime.Register ("co/nstant/in/cbor/model/Map", DoNotGenerateAcw=true)]
	public class Map : global::CO.Nstant.IN.Cbor.Model.DataItem {

		/// <summary>
		/// Peer of the Java Map item (major type 5), as MapDecoder returns it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("co/nstant/in/cbor/model/Map", typeof (Map));

		/// <summary>
		/// Declared new to hide DataItem's class_ref, so Map.class_ref gives the Map class handle
		/// and not the base one.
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
		/// Protected, so only subclass wrappers call it; transfer tells whether the new wrapper
		/// takes over the Java reference.
		/// </summary>
		protected Map (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

	}
}
