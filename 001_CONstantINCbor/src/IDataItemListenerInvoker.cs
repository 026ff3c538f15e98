/*
 * Bridges the Java DataItemListener interface in both directions. When managed code calls
 * OnDataItem, the DataItem's JNI handle, or a zero handle for null, goes into a one-slot argument
 * array, and the Java method is invoked by its JNI signature through the shared _members table. In
 * the other direction, the delegate returned by the handler getter wraps n_OnDataItem, which turns
 * the raw pointers back into managed objects and calls OnDataItem on them. Both directions borrow
 * the Java references without taking them over.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace CO.Nstant.IN.Cbor {
	// Metadata.xml XPath interface reference: path="/api/package[@name='co.nstant.in.cbor']/interface[@name='DataItemListener']"
	[global::Android.Runtime.Register ("co/nstant/in/cbor/DataItemListener", DoNotGenerateAcw=true)]
	internal class IDataItemListenerInvoker : global::Java.Lang.Object, IDataItemListener {

		/// <summary>
		/// Wraps a listener implemented in Java, so that managed code can call it through
		/// IDataItemListener. The member table is bound to the Java interface.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("co/nstant/in/cbor/DataItemListener", typeof (IDataItemListenerInvoker));

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return java_class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// transfer tells whether this wrapper takes ownership of the Java reference or leaves it
		/// with the caller.
		/// </summary>
		public IDataItemListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		static Delegate cb_onDataItem_Lco_nstant_in_cbor_model_DataItem_;
#pragma warning disable 0169
		static Delegate GetOnDataItem_Lco_nstant_in_cbor_model_DataItem_Handler ()
		{
			// Built on the first request and reused afterwards, so each later request returns the
			// same delegate object.
			if (cb_onDataItem_Lco_nstant_in_cbor_model_DataItem_ == null)
				cb_onDataItem_Lco_nstant_in_cbor_model_DataItem_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnDataItem_Lco_nstant_in_cbor_model_DataItem_);
			return cb_onDataItem_Lco_nstant_in_cbor_model_DataItem_;
		}

		static void n_OnDataItem_Lco_nstant_in_cbor_model_DataItem_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// DoNotTransfer, because the references belong to the caller for the length of the
			// call and must not be released here.
			var __this = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.IDataItemListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::CO.Nstant.IN.Cbor.Model.DataItem> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnDataItem (p0);
		}
#pragma warning restore 0169

		public unsafe void OnDataItem (global::CO.Nstant.IN.Cbor.Model.DataItem p0)
		{
			// JNI signature: one DataItem argument and a void return (V).
			const string __id = "onDataItem.(Lco/nstant/in/cbor/model/DataItem;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// The Java method is abstract in the interface; the call reaches the Java class
				// that implements it.
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				// Keeps p0 reachable until the Java call has returned, so its handle stays valid
				// during the call.
				global::System.GC.KeepAlive (p0);
			}
		}
	}
}
