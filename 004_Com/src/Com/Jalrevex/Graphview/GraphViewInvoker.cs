/*
 * Lets managed code call drawSeries on a Java GraphView object through a wrapper around its
 * handle. The method ID is looked up once against GraphView's class reference and cached. The
 * managed data array is copied into a Java array for the call and copied back afterwards.
 */
using System;
using Android.Runtime;

// Metadata.xml XPath class reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphView']"
namespace Com.Jalrevex.Graphview
{
	[global::Android.Runtime.Register ("com/jalrevex/graphview/GraphView", DoNotGenerateAcw=true)]
	internal class GraphViewInvoker : global::Com.Jalrevex.Graphview.GraphView {

		public GraphViewInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		/// <summary>
		/// Reporting its own type makes GetType() equal ThresholdType, so inherited members that
		/// make this comparison choose the virtual Java call.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (GraphViewInvoker); }
		}

		/// <summary>
		/// Method ID for drawSeries; it stays zero until the first call looks it up.
		/// </summary>
		static IntPtr id_drawSeries_Landroid_graphics_Canvas_arrayLcom_jalrevex_graphview_GraphViewDataInterface_FFFDDDDFLcom_jalrevex_graphview_GraphViewSeries_GraphViewSeriesStyle_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphView']/method[@name='drawSeries' and count(parameter)=11 and parameter[1][@type='android.graphics.Canvas'] and parameter[2][@type='com.jalrevex.graphview.GraphViewDataInterface[]'] and parameter[3][@type='float'] and parameter[4][@type='float'] and parameter[5][@type='float'] and parameter[6][@type='double'] and parameter[7][@type='double'] and parameter[8][@type='double'] and parameter[9][@type='double'] and parameter[10][@type='float'] and parameter[11][@type='com.jalrevex.graphview.GraphViewSeries.GraphViewSeriesStyle']]"
		[global::Android.Runtime.Register ("drawSeries", "(Landroid/graphics/Canvas;[Lcom/jalrevex/graphview/GraphViewDataInterface;FFFDDDDFLcom/jalrevex/graphview/GraphViewSeries$GraphViewSeriesStyle;)V", "GetDrawSeries_Landroid_graphics_Canvas_arrayLcom_jalrevex_graphview_GraphViewDataInterface_FFFDDDDFLcom_jalrevex_graphview_GraphViewSeries_GraphViewSeriesStyle_Handler")]
		public override unsafe void DrawSeries (global::Android.Graphics.Canvas p0, global::Com.Jalrevex.Graphview.IGraphViewDataInterface[] p1, float p2, float p3, float p4, double p5, double p6, double p7, double p8, float p9, global::Com.Jalrevex.Graphview.GraphViewSeries.GraphViewSeriesStyle p10)
		{
			if (id_drawSeries_Landroid_graphics_Canvas_arrayLcom_jalrevex_graphview_GraphViewDataInterface_FFFDDDDFLcom_jalrevex_graphview_GraphViewSeries_GraphViewSeriesStyle_ == IntPtr.Zero)
				id_drawSeries_Landroid_graphics_Canvas_arrayLcom_jalrevex_graphview_GraphViewDataInterface_FFFDDDDFLcom_jalrevex_graphview_GraphViewSeries_GraphViewSeriesStyle_ = JNIEnv.GetMethodID (GraphView.class_ref, "drawSeries", "(Landroid/graphics/Canvas;[Lcom/jalrevex/graphview/GraphViewDataInterface;FFFDDDDFLcom/jalrevex/graphview/GraphViewSeries$GraphViewSeriesStyle;)V");
			// Java cannot read the managed array directly, so its elements are placed in a new
			// Java array for the call.
			IntPtr native_p1 = JNIEnv.NewArray (p1);
			// A virtual call, so the Java object's own drawSeries runs; the eleven arguments
			// follow the order of the signature.
			JNIEnv.CallVoidMethod  (Handle, id_drawSeries_Landroid_graphics_Canvas_arrayLcom_jalrevex_graphview_GraphViewDataInterface_FFFDDDDFLcom_jalrevex_graphview_GraphViewSeries_GraphViewSeriesStyle_, new JValue (p0), new JValue (native_p1), new JValue (p2), new JValue (p3), new JValue (p4), new JValue (p5), new JValue (p6), new JValue (p7), new JValue (p8), new JValue (p9), new JValue (p10));
			// Elements of the Java array are copied back into p1 so changes made on the Java side
			// appear in managed code, then the local array reference is released; when p1 is null,
			// neither step runs.
			if (p1 != null) {
				JNIEnv.CopyArray (native_p1, p1);
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

	}
}
