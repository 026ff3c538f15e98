/*
 * Gives the Java Number type a concrete managed class, so a Java reference whose bound type is
 * Number can still be wrapped and called from C#. It adds nothing of its own: it supplies its own
 * JNI member table and peer type, and it can only wrap a handle that already exists.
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
	// Metadata.xml XPath class reference: path="/api/package[@name='co.nstant.in.cbor.model']/class[@name='Number']"
	[global::Android.Runtime.Register ("co/nstant/in/cbor/model/Number", DoNotGenerateAcw=true)]
	internal class NumberInvoker : CO.Nstant.IN.Cbor.Model.Number {

		/// <summary>
		/// Member lookup table for the Java class. The JniPeerMembers override returns it, so calls
		/// made through this wrapper resolve against that class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("co/nstant/in/cbor/model/Number", typeof (NumberInvoker));

		public NumberInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

	}
}
