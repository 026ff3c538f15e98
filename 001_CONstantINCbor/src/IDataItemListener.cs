using Android.Runtime;
using Java.Interop;
using System;
using Object = Java.Lang.Object;

namespace CO.Nstant.IN.Cbor {
	// Metadata.xml XPath interface reference: path="/api/package[@name='co.nstant.in.cbor']/interface[@name='DataItemListener']"
	[Register ("co/nstant/in/cbor/DataItemListener", "", "CO.Nstant.IN.Cbor.IDataItemListenerInvoker")]
	public interface IDataItemListener : IJavaObject, IDisposable, IJavaPeerable {

		// Metadata.xml XPath method reference: path="/api/package[@name='co.nstant.in.cbor']/interface[@name='DataItemListener']/method[@name='onDataItem' and count(parameter)=1 and parameter[1][@type='co.nstant.in.cbor.model.DataItem']]"
		[Register ("onDataItem", "(Lco/nstant/in/cbor/model/DataItem;)V", "GetOnDataItem_Lco_nstant_in_cbor_model_DataItem_Handler:CO.Nstant.IN.Cbor.IDataItemListenerInvoker, Fido.Android")]
		void OnDataItem (global::CO.Nstant.IN.Cbor.Model.DataItem? p0);

	}
}
