using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Jalrevex.Graphview {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.jalrevex.graphview']/interface[@name='CustomLabelFormatter']"
	[global::Android.Runtime.Register ("com/jalrevex/graphview/CustomLabelFormatter", "", "Com.Jalrevex.Graphview.ICustomLabelFormatterInvoker")]
	public interface ICustomLabelFormatter : IJavaObject, IDisposable {
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/interface[@name='CustomLabelFormatter']/method[@name='formatLabel' and count(parameter)=2 and parameter[1][@type='double'] and parameter[2][@type='boolean']]"
		[Register ("formatLabel", "(DZ)Ljava/lang/String;", "GetFormatLabel_DZHandler:Com.Jalrevex.Graphview.ICustomLabelFormatterInvoker, GraphView")]
		string FormatLabel (double p0, bool p1);

	}

}
