// Binding of the Java class com.jalrevex.graphview.BarGraphView, which the chart view (009) creates but the
// part did not ship; written in the generated form of LineGraphView, with the members that are called.
using System;
using Android.Runtime;

namespace Com.Jalrevex.Graphview {
	[global::Android.Runtime.Register ("com/jalrevex/graphview/BarGraphView", DoNotGenerateAcw=true)]
	public class BarGraphView : global::Com.Jalrevex.Graphview.GraphView {
		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get { return JNIEnv.FindClass ("com/jalrevex/graphview/BarGraphView", ref java_class_handle); }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (BarGraphView); }
		}

		protected BarGraphView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor_Landroid_content_Context_Ljava_lang_String_;
		[Register (".ctor", "(Landroid/content/Context;Ljava/lang/String;)V", "")]
		public unsafe BarGraphView (global::Android.Content.Context p0, string p1)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			IntPtr native_p1 = JNIEnv.NewString (p1);
			if (GetType () != typeof (BarGraphView)) {
				SetHandle (JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Ljava/lang/String;)V", new JValue (p0), new JValue (native_p1)), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Ljava/lang/String;)V", new JValue (p0), new JValue (native_p1));
				JNIEnv.DeleteLocalRef (native_p1);
				return;
			}

			if (id_ctor_Landroid_content_Context_Ljava_lang_String_ == IntPtr.Zero)
				id_ctor_Landroid_content_Context_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Ljava/lang/String;)V");
			SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Ljava_lang_String_, new JValue (p0), new JValue (native_p1)), JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Ljava_lang_String_, new JValue (p0), new JValue (native_p1));
			JNIEnv.DeleteLocalRef (native_p1);
		}

		static IntPtr id_drawSeries;
		[Register ("drawSeries", "(Landroid/graphics/Canvas;[Lcom/jalrevex/graphview/GraphViewDataInterface;FFFDDDDFLcom/jalrevex/graphview/GraphViewSeries$GraphViewSeriesStyle;)V", "")]
		public override unsafe void DrawSeries (global::Android.Graphics.Canvas p0, global::Com.Jalrevex.Graphview.IGraphViewDataInterface[] p1, float p2, float p3, float p4, double p5, double p6, double p7, double p8, float p9, global::Com.Jalrevex.Graphview.GraphViewSeries.GraphViewSeriesStyle p10)
		{
			if (id_drawSeries == IntPtr.Zero)
				id_drawSeries = JNIEnv.GetMethodID (class_ref, "drawSeries", "(Landroid/graphics/Canvas;[Lcom/jalrevex/graphview/GraphViewDataInterface;FFFDDDDFLcom/jalrevex/graphview/GraphViewSeries$GraphViewSeriesStyle;)V");
			IntPtr native_p1 = JNIEnv.NewArray (p1);
			JValue* __args = stackalloc JValue [11];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (native_p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);
			__args [4] = new JValue (p4);
			__args [5] = new JValue (p5);
			__args [6] = new JValue (p6);
			__args [7] = new JValue (p7);
			__args [8] = new JValue (p8);
			__args [9] = new JValue (p9);
			__args [10] = new JValue (p10);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_drawSeries, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, id_drawSeries, __args);
			if (p1 != null) {
				JNIEnv.CopyArray (native_p1, p1);
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}
	}
}
