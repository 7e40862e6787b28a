/*
 * Exposes the Java LineGraphView class to managed code as a subclass of GraphView, with calls
 * crossing JNI in both directions. Managed property accessors and DrawSeries look up a Java method
 * ID on first use, cache it in a static field, and invoke it on the Java object behind Handle. The
 * n_ methods run the other way: Java reaches them through delegates returned by the handler
 * methods named in each Register attribute, and they find the managed instance and forward to the
 * same members, so a managed subclass override is what Java ends up running. Class and method
 * handles live in static fields shared by every instance.
 */
using System;
using Android.Runtime;
using Java.Interop;
using Android.Graphics.Drawables;


namespace Com.Jalrevex.Graphview {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='LineGraphView']"
	[global::Android.Runtime.Register ("com/jalrevex/graphview/LineGraphView", DoNotGenerateAcw=true)]
	public class LineGraphView : global::Com.Jalrevex.Graphview.GraphView {
		/// <summary>
		/// Holds the Java class reference once FindClass has resolved it; it hides the base class
		/// field so this type caches its own class separately.
		/// </summary>
		internal static new IntPtr java_class_handle;
		/// <summary>
		/// Resolves the Java class on the first read and returns the cached reference after that;
		/// every method ID below is looked up against it.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/jalrevex/graphview/LineGraphView", ref java_class_handle);
			}
		}

		/// <summary>
		/// Together with ThresholdType, tells the accessors and DrawSeries which Java class to bind
		/// a non-virtual call to when the runtime type is a managed subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Compared with GetType() in every call below. If they are equal, the object is a plain
		/// LineGraphView and a normal virtual Java call is made. If not, it is a managed subclass,
		/// and the call goes non-virtually to this class's Java implementation, so a base call from
		/// an override does not dispatch back into that override and loop.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (LineGraphView); }
		}

		/// <summary>
		/// Wraps an existing Java object instead of creating one; the transfer value says whether
		/// this wrapper takes over the given JNI reference. The runtime uses it when GetObject
		/// meets a Java instance that has no managed wrapper yet, as the n_ callbacks may.
		/// </summary>
		protected LineGraphView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Cached JNI ID of the Java constructor taking a Context and an AttributeSet, filled in on
		/// first use of the plain-type path.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='LineGraphView']/constructor[@name='LineGraphView' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.util.AttributeSet']]"
		[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
		public unsafe LineGraphView (global::Android.Content.Context p0, global::Android.Util.IAttributeSet p1)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java object is already bound to this instance, so no
			// second one is created.
			if (Handle != IntPtr.Zero)
				return;

			// A managed subclass needs its own Java class instantiated, not plain LineGraphView,
			// so that Java calls to overridden methods reach the managed overrides.
			// StartCreateInstance is given the managed type and the signature string so it can
			// find the matching constructor for that class.
			if (GetType () != typeof (LineGraphView)) {
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Landroid/util/AttributeSet;)V", new JValue (p0), new JValue (p1)),
						JniHandleOwnership.TransferLocalRef);
				// Creation is split into Start and Finish so the handle is set before the Java
				// constructor runs; a callback made from inside that constructor can then find
				// this managed instance.
				global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Landroid/util/AttributeSet;)V", new JValue (p0), new JValue (p1));
				return;
			}

			// Resolves the constructor ID once and reuses it for later instances.
			if (id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_ == IntPtr.Zero)
				id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Landroid/util/AttributeSet;)V");
			SetHandle (
					global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_, new JValue (p0), new JValue (p1)),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_, new JValue (p0), new JValue (p1));
		}

		/// <summary>
		/// Cached JNI ID of the constructor taking a Context and a Java string.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_Ljava_lang_String_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='LineGraphView']/constructor[@name='LineGraphView' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String']]"
		[Register (".ctor", "(Landroid/content/Context;Ljava/lang/String;)V", "")]
		public unsafe LineGraphView (global::Android.Content.Context p0, string p1)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// Converts the managed string to a Java string local reference before either path
			// runs; each path deletes that reference once the constructor has finished with it.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			if (GetType () != typeof (LineGraphView)) {
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Ljava/lang/String;)V", new JValue (p0), new JValue (native_p1)),
						JniHandleOwnership.TransferLocalRef);
				global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Ljava/lang/String;)V", new JValue (p0), new JValue (native_p1));
				// The early return skips the cleanup at the end of the method, so the subclass
				// path releases the string here itself.
				JNIEnv.DeleteLocalRef (native_p1);
				return;
			}

			if (id_ctor_Landroid_content_Context_Ljava_lang_String_ == IntPtr.Zero)
				id_ctor_Landroid_content_Context_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Ljava/lang/String;)V");
			SetHandle (
					global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Ljava_lang_String_, new JValue (p0), new JValue (native_p1)),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Ljava_lang_String_, new JValue (p0), new JValue (native_p1));
			JNIEnv.DeleteLocalRef (native_p1);
		}

		/// <summary>
		/// Delegate that Java invokes for getBackgroundColor; it is built on the first handler
		/// request and reused after that.
		/// </summary>
		static Delegate cb_getBackgroundColor;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on BackgroundColor, so the runtime can find it by that
		/// name when binding the Java method to managed code. It wraps n_GetBackgroundColor so the
		/// method can be invoked from Java.
		/// </summary>
		static Delegate GetGetBackgroundColorHandler ()
		{
			if (cb_getBackgroundColor == null)
				cb_getBackgroundColor = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetBackgroundColor);
			return cb_getBackgroundColor;
		}

		/// <summary>
		/// Entry point from Java. It finds the managed wrapper for the Java object without taking
		/// ownership of its reference and returns the property, which reaches a subclass override
		/// if there is one.
		/// </summary>
		static int n_GetBackgroundColor (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Jalrevex.Graphview.LineGraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.LineGraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.BackgroundColor;
		}
#pragma warning restore 0169

		static IntPtr id_getBackgroundColor;
		/// <summary>
		/// Read-only: only the Java getter is bound, so the color cannot be changed through this
		/// property.
		/// </summary>
		public virtual unsafe int BackgroundColor {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='LineGraphView']/method[@name='getBackgroundColor' and count(parameter)=0]"
			[Register ("getBackgroundColor", "()I", "GetGetBackgroundColorHandler")]
			get {
				if (id_getBackgroundColor == IntPtr.Zero)
					id_getBackgroundColor = JNIEnv.GetMethodID (class_ref, "getBackgroundColor", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_getBackgroundColor);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, id_getBackgroundColor);
			}
		}

		static Delegate cb_getDataPointsRadius;
#pragma warning disable 0169
		static Delegate GetGetDataPointsRadiusHandler ()
		{
			if (cb_getDataPointsRadius == null)
				cb_getDataPointsRadius = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetDataPointsRadius);
			return cb_getDataPointsRadius;
		}

		static float n_GetDataPointsRadius (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Jalrevex.Graphview.LineGraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.LineGraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.DataPointsRadius;
		}
#pragma warning restore 0169

		static Delegate cb_setDataPointsRadius_F;
#pragma warning disable 0169
		static Delegate GetSetDataPointsRadius_FHandler ()
		{
			if (cb_setDataPointsRadius_F == null)
				cb_setDataPointsRadius_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetDataPointsRadius_F);
			return cb_setDataPointsRadius_F;
		}

		/// <summary>
		/// Runs when Java code sets the radius. Routing it through the managed setter means a
		/// subclass override of DataPointsRadius also sees writes made from the Java side.
		/// </summary>
		static void n_SetDataPointsRadius_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::Com.Jalrevex.Graphview.LineGraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.LineGraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.DataPointsRadius = p0;
		}
#pragma warning restore 0169

		static IntPtr id_getDataPointsRadius;
		static IntPtr id_setDataPointsRadius_F;
		/// <summary>
		/// The getter and setter each cache their own method ID, so reading never resolves the
		/// setter and writing never resolves the getter. No value is kept on the managed side;
		/// every access is a JNI call on the Java object.
		/// </summary>
		public virtual unsafe float DataPointsRadius {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='LineGraphView']/method[@name='getDataPointsRadius' and count(parameter)=0]"
			[Register ("getDataPointsRadius", "()F", "GetGetDataPointsRadiusHandler")]
			get {
				if (id_getDataPointsRadius == IntPtr.Zero)
					id_getDataPointsRadius = JNIEnv.GetMethodID (class_ref, "getDataPointsRadius", "()F");
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod  (Handle, id_getDataPointsRadius);
				else
					return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, id_getDataPointsRadius);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='LineGraphView']/method[@name='setDataPointsRadius' and count(parameter)=1 and parameter[1][@type='float']]"
			[Register ("setDataPointsRadius", "(F)V", "GetSetDataPointsRadius_FHandler")]
			set {
				if (id_setDataPointsRadius_F == IntPtr.Zero)
					id_setDataPointsRadius_F = JNIEnv.GetMethodID (class_ref, "setDataPointsRadius", "(F)V");
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setDataPointsRadius_F, new JValue (value));
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_setDataPointsRadius_F, new JValue (value));
			}
		}

		static Delegate cb_getDrawBackground;
#pragma warning disable 0169
		static Delegate GetGetDrawBackgroundHandler ()
		{
			if (cb_getDrawBackground == null)
				cb_getDrawBackground = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_GetDrawBackground);
			return cb_getDrawBackground;
		}

		static bool n_GetDrawBackground (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Jalrevex.Graphview.LineGraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.LineGraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.DrawBackground;
		}
#pragma warning restore 0169

		static Delegate cb_setDrawBackground_Z;
#pragma warning disable 0169
		static Delegate GetSetDrawBackground_ZHandler ()
		{
			if (cb_setDrawBackground_Z == null)
				cb_setDrawBackground_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetDrawBackground_Z);
			return cb_setDrawBackground_Z;
		}

		static void n_SetDrawBackground_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Jalrevex.Graphview.LineGraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.LineGraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.DrawBackground = p0;
		}
#pragma warning restore 0169

		static IntPtr id_getDrawBackground;
		static IntPtr id_setDrawBackground_Z;
		/// <summary>
		/// Follows the same pattern as DataPointsRadius: no managed state, and each accessor lazily
		/// resolves and caches its own Java method ID.
		/// </summary>
		public virtual unsafe bool DrawBackground {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='LineGraphView']/method[@name='getDrawBackground' and count(parameter)=0]"
			[Register ("getDrawBackground", "()Z", "GetGetDrawBackgroundHandler")]
			get {
				if (id_getDrawBackground == IntPtr.Zero)
					id_getDrawBackground = JNIEnv.GetMethodID (class_ref, "getDrawBackground", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (Handle, id_getDrawBackground);
				else
					return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, id_getDrawBackground);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='LineGraphView']/method[@name='setDrawBackground' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register ("setDrawBackground", "(Z)V", "GetSetDrawBackground_ZHandler")]
			set {
				if (id_setDrawBackground_Z == IntPtr.Zero)
					id_setDrawBackground_Z = JNIEnv.GetMethodID (class_ref, "setDrawBackground", "(Z)V");
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setDrawBackground_Z, new JValue (value));
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, id_setDrawBackground_Z, new JValue (value));
			}
		}

		static Delegate cb_getDrawDataPoints;
#pragma warning disable 0169
		static Delegate GetGetDrawDataPointsHandler ()
		{
			if (cb_getDrawDataPoints == null)
				cb_getDrawDataPoints = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_GetDrawDataPoints);
			return cb_getDrawDataPoints;
		}

		static bool n_GetDrawDataPoints (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Jalrevex.Graphview.LineGraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.LineGraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.DrawDataPoints;
		}
#pragma warning restore 0169

		static Delegate cb_setDrawDataPoints_Z;
#pragma warning disable 0169
		static Delegate GetSetDrawDataPoints_ZHandler ()
		{
			if (cb_setDrawDataPoints_Z == null)
				cb_setDrawDataPoints_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetDrawDataPoints_Z);
			return cb_setDrawDataPoints_Z;
		}

		/// <summary>
		/// Java-side writes of the flag come through here and pass through the managed setter, so
		/// an override sees them before the Java method is reached.
		/// </summary>
		static void n_SetDrawDataPoints_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Jalrevex.Graphview.LineGraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.LineGraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.DrawDataPoints = p0;
		}
#pragma warning restore 0169

		static IntPtr id_getDrawDataPoints;
		static IntPtr id_setDrawDataPoints_Z;
		public virtual unsafe bool DrawDataPoints {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='LineGraphView']/method[@name='getDrawDataPoints' and count(parameter)=0]"
			[Register ("getDrawDataPoints", "()Z", "GetGetDrawDataPointsHandler")]
			get {
				if (id_getDrawDataPoints == IntPtr.Zero)
					id_getDrawDataPoints = JNIEnv.GetMethodID (class_ref, "getDrawDataPoints", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (Handle, id_getDrawDataPoints);
				else
					return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, id_getDrawDataPoints);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='LineGraphView']/method[@name='setDrawDataPoints' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register ("setDrawDataPoints", "(Z)V", "GetSetDrawDataPoints_ZHandler")]
			set {
				if (id_setDrawDataPoints_Z == IntPtr.Zero)
					id_setDrawDataPoints_Z = JNIEnv.GetMethodID (class_ref, "setDrawDataPoints", "(Z)V");
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setDrawDataPoints_Z, new JValue (value));
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, id_setDrawDataPoints_Z, new JValue (value));
			}
		}

		/// <summary>
		/// Callback delegate for drawSeries. Its 13 parameters are the JNI env and the object,
		/// followed by the 11 Java arguments, with the canvas, the array and the style passed as
		/// raw references.
		/// </summary>
		static Delegate cb_drawSeries_Landroid_graphics_Canvas_arrayLcom_jalrevex_graphview_GraphViewDataInterface_FFFDDDDFLcom_jalrevex_graphview_GraphViewSeries_GraphViewSeriesStyle_;
#pragma warning disable 0169
		static Delegate GetDrawSeries_Landroid_graphics_Canvas_arrayLcom_jalrevex_graphview_GraphViewDataInterface_FFFDDDDFLcom_jalrevex_graphview_GraphViewSeries_GraphViewSeriesStyle_Handler ()
		{
			if (cb_drawSeries_Landroid_graphics_Canvas_arrayLcom_jalrevex_graphview_GraphViewDataInterface_FFFDDDDFLcom_jalrevex_graphview_GraphViewSeries_GraphViewSeriesStyle_ == null)
				cb_drawSeries_Landroid_graphics_Canvas_arrayLcom_jalrevex_graphview_GraphViewDataInterface_FFFDDDDFLcom_jalrevex_graphview_GraphViewSeries_GraphViewSeriesStyle_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, float, float, float, double, double, double, double, float, IntPtr>) n_DrawSeries_Landroid_graphics_Canvas_arrayLcom_jalrevex_graphview_GraphViewDataInterface_FFFDDDDFLcom_jalrevex_graphview_GraphViewSeries_GraphViewSeriesStyle_);
			return cb_drawSeries_Landroid_graphics_Canvas_arrayLcom_jalrevex_graphview_GraphViewDataInterface_FFFDDDDFLcom_jalrevex_graphview_GraphViewSeries_GraphViewSeriesStyle_;
		}

		/// <summary>
		/// Java calls this when it draws a series on an instance whose drawSeries is routed to
		/// managed code. The canvas and the style are wrapped without taking ownership of their
		/// references before the managed DrawSeries is called.
		/// </summary>
		static void n_DrawSeries_Landroid_graphics_Canvas_arrayLcom_jalrevex_graphview_GraphViewDataInterface_FFFDDDDFLcom_jalrevex_graphview_GraphViewSeries_GraphViewSeriesStyle_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, float p2, float p3, float p4, double p5, double p6, double p7, double p8, float p9, IntPtr native_p10)
		{
			global::Com.Jalrevex.Graphview.LineGraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.LineGraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Canvas p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Canvas> (native_p0, JniHandleOwnership.DoNotTransfer);
			// GetArray builds a managed array holding the Java array's elements, not a view onto
			// it, which is why the result is copied back after the call.
			global::Com.Jalrevex.Graphview.IGraphViewDataInterface[] p1 = (global::Com.Jalrevex.Graphview.IGraphViewDataInterface[]) JNIEnv.GetArray (native_p1, JniHandleOwnership.DoNotTransfer, typeof (global::Com.Jalrevex.Graphview.IGraphViewDataInterface));
			global::Com.Jalrevex.Graphview.GraphViewSeries.GraphViewSeriesStyle p10 = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphViewSeries.GraphViewSeriesStyle> (native_p10, JniHandleOwnership.DoNotTransfer);
			__this.DrawSeries (p0, p1, p2, p3, p4, p5, p6, p7, p8, p9, p10);
			// Writes the managed array back into the Java array, so elements an override replaced
			// become visible to the Java caller; a null p1 has no Java array to update.
			if (p1 != null)
				JNIEnv.CopyArray (p1, native_p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID of Java drawSeries. The signature string must match the eleven parameters in
		/// order, or GetMethodID finds no method.
		/// </summary>
		static IntPtr id_drawSeries_Landroid_graphics_Canvas_arrayLcom_jalrevex_graphview_GraphViewDataInterface_FFFDDDDFLcom_jalrevex_graphview_GraphViewSeries_GraphViewSeriesStyle_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='LineGraphView']/method[@name='drawSeries' and count(parameter)=11 and parameter[1][@type='android.graphics.Canvas'] and parameter[2][@type='com.jalrevex.graphview.GraphViewDataInterface[]'] and parameter[3][@type='float'] and parameter[4][@type='float'] and parameter[5][@type='float'] and parameter[6][@type='double'] and parameter[7][@type='double'] and parameter[8][@type='double'] and parameter[9][@type='double'] and parameter[10][@type='float'] and parameter[11][@type='com.jalrevex.graphview.GraphViewSeries.GraphViewSeriesStyle']]"
		[Register ("drawSeries", "(Landroid/graphics/Canvas;[Lcom/jalrevex/graphview/GraphViewDataInterface;FFFDDDDFLcom/jalrevex/graphview/GraphViewSeries$GraphViewSeriesStyle;)V", "GetDrawSeries_Landroid_graphics_Canvas_arrayLcom_jalrevex_graphview_GraphViewDataInterface_FFFDDDDFLcom_jalrevex_graphview_GraphViewSeries_GraphViewSeriesStyle_Handler")]
		public override unsafe void DrawSeries (global::Android.Graphics.Canvas p0, global::Com.Jalrevex.Graphview.IGraphViewDataInterface[] p1, float p2, float p3, float p4, double p5, double p6, double p7, double p8, float p9, global::Com.Jalrevex.Graphview.GraphViewSeries.GraphViewSeriesStyle p10)
		{
			if (id_drawSeries_Landroid_graphics_Canvas_arrayLcom_jalrevex_graphview_GraphViewDataInterface_FFFDDDDFLcom_jalrevex_graphview_GraphViewSeries_GraphViewSeriesStyle_ == IntPtr.Zero)
				id_drawSeries_Landroid_graphics_Canvas_arrayLcom_jalrevex_graphview_GraphViewDataInterface_FFFDDDDFLcom_jalrevex_graphview_GraphViewSeries_GraphViewSeriesStyle_ = JNIEnv.GetMethodID (class_ref, "drawSeries", "(Landroid/graphics/Canvas;[Lcom/jalrevex/graphview/GraphViewDataInterface;FFFDDDDFLcom/jalrevex/graphview/GraphViewSeries$GraphViewSeriesStyle;)V");
			// Copies the managed data points into a new Java array held as a local reference; Java
			// works on this copy, not on p1 itself.
			IntPtr native_p1 = JNIEnv.NewArray (p1);
			// One slot per Java parameter, in signature order: 0 is the canvas, 1 the data array,
			// 2 to 4 the three floats, 5 to 8 the four doubles, 9 the last float and 10 the style.
			// Reordering the slots would pass values into the wrong Java parameters. The stack
			// buffer lasts until this method returns, which is after the call has finished.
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
				JNIEnv.CallVoidMethod  (Handle, id_drawSeries_Landroid_graphics_Canvas_arrayLcom_jalrevex_graphview_GraphViewDataInterface_FFFDDDDFLcom_jalrevex_graphview_GraphViewSeries_GraphViewSeriesStyle_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_drawSeries_Landroid_graphics_Canvas_arrayLcom_jalrevex_graphview_GraphViewDataInterface_FFFDDDDFLcom_jalrevex_graphview_GraphViewSeries_GraphViewSeriesStyle_, __args);
			// Copies any element changes made on the Java side back into p1, then frees the local
			// array reference.
			if (p1 != null) {
				JNIEnv.CopyArray (native_p1, p1);
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}
	}
}
