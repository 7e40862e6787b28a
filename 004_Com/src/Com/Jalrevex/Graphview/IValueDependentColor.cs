using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Jalrevex.Graphview {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.jalrevex.graphview']/interface[@name='ValueDependentColor']"
	[global::Android.Runtime.Register ("com/jalrevex/graphview/ValueDependentColor", "", "Com.Jalrevex.Graphview.IValueDependentColorInvoker")]
	public interface IValueDependentColor : IJavaObject, IDisposable {
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/interface[@name='ValueDependentColor']/method[@name='get' and count(parameter)=1 and parameter[1][@type='com.jalrevex.graphview.GraphViewDataInterface']]"
		[Register ("get", "(Lcom/jalrevex/graphview/GraphViewDataInterface;)I", "GetGet_Lcom_jalrevex_graphview_GraphViewDataInterface_Handler:Com.Jalrevex.Graphview.IValueDependentColorInvoker, GraphView")]
		int Get (IGraphViewDataInterface p0);

	}

}
