using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Jalrevex.Graphview {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.jalrevex.graphview']/interface[@name='GraphViewDataInterface']"
	[global::Android.Runtime.Register ("com/jalrevex/graphview/GraphViewDataInterface", "", "Com.Jalrevex.Graphview.IGraphViewDataInterfaceInvoker")]
	public interface IGraphViewDataInterface : IJavaObject, IDisposable {
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/interface[@name='GraphViewDataInterface']/method[@name='getX' and count(parameter)=0]"
		[Register ("getX", "()D", "GetGetXHandler:Com.Jalrevex.Graphview.IGraphViewDataInterfaceInvoker, GraphView")]
		double GetX ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/interface[@name='GraphViewDataInterface']/method[@name='getY' and count(parameter)=0]"
		[Register ("getY", "()D", "GetGetYHandler:Com.Jalrevex.Graphview.IGraphViewDataInterfaceInvoker, GraphView")]
		double GetY ();

	}

}
