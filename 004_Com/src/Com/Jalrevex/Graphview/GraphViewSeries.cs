// Binding of the Java class com.jalrevex.graphview.GraphViewSeries (and its GraphViewSeriesStyle), which the
// part's other bindings and the app use but the part did not ship; written in the generated form, with the
// members that are called.
using System;
using Android.Runtime;

namespace Com.Jalrevex.Graphview {
	[global::Android.Runtime.Register ("com/jalrevex/graphview/GraphViewSeries", DoNotGenerateAcw=true)]
	public class GraphViewSeries : global::Java.Lang.Object {
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get { return JNIEnv.FindClass ("com/jalrevex/graphview/GraphViewSeries", ref java_class_handle); }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (GraphViewSeries); }
		}

		protected GraphViewSeries (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor_Ljava_lang_String_Lcom_jalrevex_graphview_GraphViewSeries_GraphViewSeriesStyle_arrayLcom_jalrevex_graphview_GraphViewDataInterface_;
		[Register (".ctor", "(Ljava/lang/String;Lcom/jalrevex/graphview/GraphViewSeries$GraphViewSeriesStyle;[Lcom/jalrevex/graphview/GraphViewDataInterface;)V", "")]
		public unsafe GraphViewSeries (string p0, global::Com.Jalrevex.Graphview.GraphViewSeries.GraphViewSeriesStyle p1, global::Com.Jalrevex.Graphview.IGraphViewDataInterface[] p2)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			const string sig = "(Ljava/lang/String;Lcom/jalrevex/graphview/GraphViewSeries$GraphViewSeriesStyle;[Lcom/jalrevex/graphview/GraphViewDataInterface;)V";
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p2 = JNIEnv.NewArray (p2);
			if (GetType () != typeof (GraphViewSeries)) {
				SetHandle (JNIEnv.StartCreateInstance (GetType (), sig, new JValue (native_p0), new JValue (p1), new JValue (native_p2)), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, sig, new JValue (native_p0), new JValue (p1), new JValue (native_p2));
			} else {
				if (id_ctor_Ljava_lang_String_Lcom_jalrevex_graphview_GraphViewSeries_GraphViewSeriesStyle_arrayLcom_jalrevex_graphview_GraphViewDataInterface_ == IntPtr.Zero)
					id_ctor_Ljava_lang_String_Lcom_jalrevex_graphview_GraphViewSeries_GraphViewSeriesStyle_arrayLcom_jalrevex_graphview_GraphViewDataInterface_ = JNIEnv.GetMethodID (class_ref, "<init>", sig);
				SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor_Ljava_lang_String_Lcom_jalrevex_graphview_GraphViewSeries_GraphViewSeriesStyle_arrayLcom_jalrevex_graphview_GraphViewDataInterface_, new JValue (native_p0), new JValue (p1), new JValue (native_p2)), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Ljava_lang_String_Lcom_jalrevex_graphview_GraphViewSeries_GraphViewSeriesStyle_arrayLcom_jalrevex_graphview_GraphViewDataInterface_, new JValue (native_p0), new JValue (p1), new JValue (native_p2));
			}
			JNIEnv.DeleteLocalRef (native_p0);
			if (p2 != null) {
				JNIEnv.CopyArray (native_p2, p2);
				JNIEnv.DeleteLocalRef (native_p2);
			}
		}

		static IntPtr id_appendData_Lcom_jalrevex_graphview_GraphViewDataInterface_ZI;
		[Register ("appendData", "(Lcom/jalrevex/graphview/GraphViewDataInterface;ZI)V", "")]
		public virtual unsafe void AppendData (global::Com.Jalrevex.Graphview.IGraphViewDataInterface p0, bool p1, int p2)
		{
			if (id_appendData_Lcom_jalrevex_graphview_GraphViewDataInterface_ZI == IntPtr.Zero)
				id_appendData_Lcom_jalrevex_graphview_GraphViewDataInterface_ZI = JNIEnv.GetMethodID (class_ref, "appendData", "(Lcom/jalrevex/graphview/GraphViewDataInterface;ZI)V");
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_appendData_Lcom_jalrevex_graphview_GraphViewDataInterface_ZI, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, id_appendData_Lcom_jalrevex_graphview_GraphViewDataInterface_ZI, __args);
		}

		static IntPtr id_resetData_arrayLcom_jalrevex_graphview_GraphViewDataInterface_;
		[Register ("resetData", "([Lcom/jalrevex/graphview/GraphViewDataInterface;)V", "")]
		public virtual unsafe void ResetData (global::Com.Jalrevex.Graphview.IGraphViewDataInterface[] p0)
		{
			if (id_resetData_arrayLcom_jalrevex_graphview_GraphViewDataInterface_ == IntPtr.Zero)
				id_resetData_arrayLcom_jalrevex_graphview_GraphViewDataInterface_ = JNIEnv.GetMethodID (class_ref, "resetData", "([Lcom/jalrevex/graphview/GraphViewDataInterface;)V");
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_resetData_arrayLcom_jalrevex_graphview_GraphViewDataInterface_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, id_resetData_arrayLcom_jalrevex_graphview_GraphViewDataInterface_, __args);
			if (p0 != null) {
				JNIEnv.CopyArray (native_p0, p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		[global::Android.Runtime.Register ("com/jalrevex/graphview/GraphViewSeries$GraphViewSeriesStyle", DoNotGenerateAcw=true)]
		public partial class GraphViewSeriesStyle : global::Java.Lang.Object {
			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get { return JNIEnv.FindClass ("com/jalrevex/graphview/GraphViewSeries$GraphViewSeriesStyle", ref java_class_handle); }
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (GraphViewSeriesStyle); }
			}

			protected GraphViewSeriesStyle (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static IntPtr id_ctor;
			[Register (".ctor", "()V", "")]
			public GraphViewSeriesStyle () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				if (Handle != IntPtr.Zero)
					return;

				if (GetType () != typeof (GraphViewSeriesStyle)) {
					SetHandle (JNIEnv.StartCreateInstance (GetType (), "()V"), JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			}
		}
	}
}
