/*
 * Exposes a Java chart view to C# as an abstract LinearLayout whose properties and methods forward
 * over JNI to the registered Java class, and lets Java call back into managed overrides. Each Java
 * member is looked up once by name and signature, and its ID is kept in a static field. It is then
 * invoked on Handle: virtually when GetType() matches ThresholdType, otherwise nonvirtually on
 * ThresholdClass. For each overridable member, a lazily built delegate and a static n_ method
 * carry Java's calls into the managed virtual member, converting handles and arrays both ways.
 * Nested classes wrap the Java inner types: a data point, a legend-alignment enum, a config object
 * and two views whose constructors need the outer GraphView.
 */
using System;
using Android.Runtime;

namespace Com.Jalrevex.Graphview {
	/// <summary>
	/// The attribute ties this type to the named Java class. DoNotGenerateAcw=true stops the build
	/// from emitting a Java wrapper class for GraphView itself, so that Java class must already be
	/// present in the app. A managed subclass without this flag gets its own wrapper, whose native
	/// methods are bound through the handler methods named in the Register attributes below.
	/// </summary>
	[global::Android.Runtime.Register ("com/jalrevex/graphview/GraphView", DoNotGenerateAcw=true)]
	public abstract class GraphView : global::Android.Widget.LinearLayout {
		/// <summary>
		/// Cached JNI field ID for the Java field "paint". It stays zero until Paint is first read
		/// or written, after which both accessors reuse it.
		/// </summary>
		static IntPtr paint_jfieldId;


		/// <summary>
		/// Cache slot passed by reference to FindClass, so the class lookup happens once per
		/// process. The new modifier hides the LinearLayout member, so GraphView's own Java class
		/// is used here.
		/// </summary>
		internal static new IntPtr java_class_handle;
		/// <summary>
		/// Every method and field lookup in this class goes through class_ref, so the IDs cached in
		/// the static fields all belong to this one Java class.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/jalrevex/graphview/GraphView", ref java_class_handle);
			}
		}

		/// <summary>
		/// The class used by the nonvirtual calls below. Naming it makes Java run GraphView's own
		/// implementation of a method, not one overridden further down the hierarchy.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Compared against GetType() in every forwarding member. GraphView is abstract, so a live
		/// instance always has a subclass type. The two match only when that subclass overrides
		/// ThresholdType to name itself; otherwise the nonvirtual branch is taken.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (GraphView); }
		}

		/// <summary>
		/// Used by the runtime when it wraps a Java object that already exists. The transfer
		/// argument says whether this wrapper takes over the incoming reference or leaves it with
		/// the caller.
		/// </summary>
		protected GraphView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
			// No Java library stands behind this view, so the peer holds the Java view's children:
			// a view at 0 and at 1 the RelativeLayout that ChartView adds its zoom buttons to.
			AddView (new global::Android.Views.View (Context));
			AddView (new global::Android.Widget.RelativeLayout (Context));
		}

		/// <summary>
		/// Method ID of the Java (Context, String) constructor, looked up on first use and shared
		/// by all later constructions.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_Ljava_lang_String_;
		/// <summary>
		/// Creates a new Java object for this view. The base call passes IntPtr.Zero, so no handle
		/// is bound yet, and the body below decides which Java class to instantiate.
		/// </summary>
		[Register (".ctor", "(Landroid/content/Context;Ljava/lang/String;)V", "")]
		public GraphView (global::Android.Content.Context p0, string p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle is already present when the runtime has bound this peer to a Java object
			// created from the Java side. Making a second Java object here would leave two objects
			// for one view.
			if (Handle != IntPtr.Zero)
				return;

			// The string becomes a JNI local reference that both StartCreateInstance and
			// FinishCreateInstance read, so it is freed only after both have run, on either path.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			// For a managed subclass, the Java object is created from the subclass's own Java
			// type, found from GetType(), so Java calls on it reach the subclass's overrides. That
			// type must declare a constructor with this exact signature.
			if (GetType () != typeof (GraphView)) {
				// Creation is split in two. SetHandle binds the new object to this peer before
				// FinishCreateInstance runs the Java constructor, so any overridden method the
				// constructor calls can already find this managed object. TransferLocalRef lets
				// the peer take over the local reference.
				SetHandle (JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Ljava/lang/String;)V", new JValue (p0), new JValue (native_p1)), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Ljava/lang/String;)V", new JValue (p0), new JValue (native_p1));
				JNIEnv.DeleteLocalRef (native_p1);
				return;
			}

			// Resolved against class_ref only while the cache is still zero, so later
			// constructions skip the lookup.
			if (id_ctor_Landroid_content_Context_Ljava_lang_String_ == IntPtr.Zero)
				id_ctor_Landroid_content_Context_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Ljava/lang/String;)V");
			SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Ljava_lang_String_, new JValue (p0), new JValue (native_p1)), JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Ljava_lang_String_, new JValue (p0), new JValue (native_p1));
			// Frees the string's local reference once the Java constructor has consumed it. If the
			// Java object stores the string, it holds its own reference.
			JNIEnv.DeleteLocalRef (native_p1);
		}

		/// <summary>
		/// Exposes the Java field "paint" directly: reads and writes touch the field itself, and no
		/// Java method runs for either.
		/// </summary>
		[Register ("paint")]
		protected Android.Graphics.Paint Paint {
			get {
				if (paint_jfieldId == IntPtr.Zero)
					paint_jfieldId = JNIEnv.GetFieldID (class_ref, "paint", "Landroid/graphics/Paint;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, paint_jfieldId);
				// GetObject takes ownership of the local reference returned by GetObjectField, so
				// the getter needs no DeleteLocalRef.
				return global::Java.Lang.Object.GetObject<Android.Graphics.Paint> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (paint_jfieldId == IntPtr.Zero)
					paint_jfieldId = JNIEnv.GetFieldID (class_ref, "paint", "Landroid/graphics/Paint;");
				// The setter makes a temporary local reference to the Paint, stores it into the
				// field, then deletes the temporary. The field keeps its own reference on the Java
				// side.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, paint_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// Method ID of the (Context, AttributeSet) constructor, the form the Android layout
		/// inflater calls when the view is declared in XML.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_;
		/// <summary>
		/// Uses the same two-phase creation as the string constructor. The context and attribute
		/// set go across as object handles, so this method has no local reference of its own to
		/// free afterwards.
		/// </summary>
		[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
		public GraphView (global::Android.Content.Context p0, global::Android.Util.IAttributeSet p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// In the subclass case, the Java object comes from the subclass's Java type, which
			// must also declare the (Context, AttributeSet) constructor.
			if (GetType () != typeof (GraphView)) {
				SetHandle (JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Landroid/util/AttributeSet;)V", new JValue (p0), new JValue (p1)), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Landroid/util/AttributeSet;)V", new JValue (p0), new JValue (p1));
				return;
			}

			if (id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_ == IntPtr.Zero)
				id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Landroid/util/AttributeSet;)V");
			SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_, new JValue (p0), new JValue (p1)), JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_, new JValue (p0), new JValue (p1));
		}

		/// <summary>
		/// Holds the delegate for Java's getCustomLabelFormatter callback. It is null until the
		/// handler below is first asked for it, and is reused after that.
		/// </summary>
		static Delegate cb_getCustomLabelFormatter;
#pragma warning disable 0169
		/// <summary>
		/// Named as the third argument of the getter's Register attribute. The runtime calls it
		/// when a subclass's Java type binds its native getCustomLabelFormatter. CreateDelegate
		/// wraps the target so a managed exception is caught at the JNI boundary instead of
		/// unwinding through Java frames.
		/// </summary>
		static Delegate GetGetCustomLabelFormatterHandler ()
		{
			if (cb_getCustomLabelFormatter == null)
				cb_getCustomLabelFormatter = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetCustomLabelFormatter);
			return cb_getCustomLabelFormatter;
		}

		/// <summary>
		/// Java-to-managed entry. DoNotTransfer is used because native__this is the Java caller's
		/// reference and stays the caller's. The call then goes through the virtual property, so a
		/// subclass override answers.
		/// </summary>
		static IntPtr n_GetCustomLabelFormatter (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Jalrevex.Graphview.GraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed result is turned into a fresh local reference, which is what Java
			// receives. It is released when the native call returns to Java.
			return JNIEnv.ToLocalJniHandle (__this.CustomLabelFormatter);
		}
#pragma warning restore 0169

		static Delegate cb_setCustomLabelFormatter_Lcom_jalrevex_graphview_CustomLabelFormatter_;
#pragma warning disable 0169
		static Delegate GetSetCustomLabelFormatter_Lcom_jalrevex_graphview_CustomLabelFormatter_Handler ()
		{
			if (cb_setCustomLabelFormatter_Lcom_jalrevex_graphview_CustomLabelFormatter_ == null)
				cb_setCustomLabelFormatter_Lcom_jalrevex_graphview_CustomLabelFormatter_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetCustomLabelFormatter_Lcom_jalrevex_graphview_CustomLabelFormatter_);
			return cb_setCustomLabelFormatter_Lcom_jalrevex_graphview_CustomLabelFormatter_;
		}

		/// <summary>
		/// Setter entry from Java. The formatter is wrapped with DoNotTransfer for the same reason
		/// as native__this, then assigned through the virtual property.
		/// </summary>
		static void n_SetCustomLabelFormatter_Lcom_jalrevex_graphview_CustomLabelFormatter_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Jalrevex.Graphview.GraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Jalrevex.Graphview.ICustomLabelFormatter p0 = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.ICustomLabelFormatter> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.CustomLabelFormatter = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method IDs for the Java getter and setter, each filled on its own first use.
		/// </summary>
		static IntPtr id_getCustomLabelFormatter;
		static IntPtr id_setCustomLabelFormatter_Lcom_jalrevex_graphview_CustomLabelFormatter_;
		/// <summary>
		/// Forwards to the Java getCustomLabelFormatter and setCustomLabelFormatter. The result is
		/// whatever the Java object holds, wrapped as ICustomLabelFormatter.
		/// </summary>
		public virtual unsafe global::Com.Jalrevex.Graphview.ICustomLabelFormatter CustomLabelFormatter {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphView']/method[@name='getCustomLabelFormatter' and count(parameter)=0]"
			[Register ("getCustomLabelFormatter", "()Lcom/jalrevex/graphview/CustomLabelFormatter;", "GetGetCustomLabelFormatterHandler")]
			get {
				if (id_getCustomLabelFormatter == IntPtr.Zero)
					id_getCustomLabelFormatter = JNIEnv.GetMethodID (class_ref, "getCustomLabelFormatter", "()Lcom/jalrevex/graphview/CustomLabelFormatter;");
				// The choice between virtual and nonvirtual calls keeps overrides from looping.
				// Example: a managed subclass overrides this getter and calls
				// base.CustomLabelFormatter. A virtual Java call would dispatch to the subclass's
				// Java method, which calls n_GetCustomLabelFormatter, which calls the override
				// again. The nonvirtual call on ThresholdClass runs GraphView's Java body instead
				// and returns.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.ICustomLabelFormatter> (JNIEnv.CallObjectMethod (Handle, id_getCustomLabelFormatter), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.ICustomLabelFormatter> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, id_getCustomLabelFormatter), JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphView']/method[@name='setCustomLabelFormatter' and count(parameter)=1 and parameter[1][@type='com.jalrevex.graphview.CustomLabelFormatter']]"
			[Register ("setCustomLabelFormatter", "(Lcom/jalrevex/graphview/CustomLabelFormatter;)V", "GetSetCustomLabelFormatter_Lcom_jalrevex_graphview_CustomLabelFormatter_Handler")]
			set {
				// The setter caches its own ID, separate from the getter's, since the two Java
				// methods differ in name and signature.
				if (id_setCustomLabelFormatter_Lcom_jalrevex_graphview_CustomLabelFormatter_ == IntPtr.Zero)
					id_setCustomLabelFormatter_Lcom_jalrevex_graphview_CustomLabelFormatter_ = JNIEnv.GetMethodID (class_ref, "setCustomLabelFormatter", "(Lcom/jalrevex/graphview/CustomLabelFormatter;)V");
				// Follows the same dispatch rule as the getter. The formatter travels as its JNI
				// handle inside the JValue.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setCustomLabelFormatter_Lcom_jalrevex_graphview_CustomLabelFormatter_, new JValue (value));
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_setCustomLabelFormatter_Lcom_jalrevex_graphview_CustomLabelFormatter_, new JValue (value));
			}
		}

		/// <summary>
		/// Delegate cache for Java's isDisableTouch callback.
		/// </summary>
		static Delegate cb_isDisableTouch;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate once with a bool return, matching the Z in the Java signature ()Z.
		/// </summary>
		static Delegate GetIsDisableTouchHandler ()
		{
			if (cb_isDisableTouch == null)
				cb_isDisableTouch = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsDisableTouch);
			return cb_isDisableTouch;
		}

		/// <summary>
		/// Returns the managed property's value to Java, so an override of DisableTouch decides
		/// what Java sees.
		/// </summary>
		static bool n_IsDisableTouch (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Jalrevex.Graphview.GraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.DisableTouch;
		}
#pragma warning restore 0169

		static Delegate cb_setDisableTouch_Z;
#pragma warning disable 0169
		static Delegate GetSetDisableTouch_ZHandler ()
		{
			if (cb_setDisableTouch_Z == null)
				cb_setDisableTouch_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetDisableTouch_Z);
			return cb_setDisableTouch_Z;
		}

		/// <summary>
		/// Applies Java's setDisableTouch argument through the managed property, so an override can
		/// intercept it.
		/// </summary>
		static void n_SetDisableTouch_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Jalrevex.Graphview.GraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.DisableTouch = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// IDs for isDisableTouch and setDisableTouch. Both Java names map onto the single
		/// DisableTouch property.
		/// </summary>
		static IntPtr id_isDisableTouch;
		static IntPtr id_setDisableTouch_Z;
		public virtual unsafe bool DisableTouch {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphView']/method[@name='isDisableTouch' and count(parameter)=0]"
			[Register ("isDisableTouch", "()Z", "GetIsDisableTouchHandler")]
			get {
				if (id_isDisableTouch == IntPtr.Zero)
					id_isDisableTouch = JNIEnv.GetMethodID (class_ref, "isDisableTouch", "()Z");
				// Reads the flag from the Java object each time. Nothing is cached on the managed
				// side, so a value changed by Java code is seen at once.
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (Handle, id_isDisableTouch);
				else
					return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, id_isDisableTouch);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphView']/method[@name='setDisableTouch' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register ("setDisableTouch", "(Z)V", "GetSetDisableTouch_ZHandler")]
			set {
				// Resolves setDisableTouch with signature (Z)V: it takes a boolean and returns
				// nothing.
				if (id_setDisableTouch_Z == IntPtr.Zero)
					id_setDisableTouch_Z = JNIEnv.GetMethodID (class_ref, "setDisableTouch", "(Z)V");
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setDisableTouch_Z, new JValue (value));
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_setDisableTouch_Z, new JValue (value));
			}
		}

		/// <summary>
		/// Delegate cache for Java's getGraphViewStyle callback.
		/// </summary>
		static Delegate cb_getGraphViewStyle;
#pragma warning disable 0169
		static Delegate GetGetGraphViewStyleHandler ()
		{
			if (cb_getGraphViewStyle == null)
				cb_getGraphViewStyle = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetGraphViewStyle);
			return cb_getGraphViewStyle;
		}

		/// <summary>
		/// Hands the managed style object back to Java as a new local reference.
		/// </summary>
		static IntPtr n_GetGraphViewStyle (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Jalrevex.Graphview.GraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GraphViewStyle);
		}
#pragma warning restore 0169

		static Delegate cb_setGraphViewStyle_Lcom_jalrevex_graphview_GraphViewStyle_;
#pragma warning disable 0169
		static Delegate GetSetGraphViewStyle_Lcom_jalrevex_graphview_GraphViewStyle_Handler ()
		{
			if (cb_setGraphViewStyle_Lcom_jalrevex_graphview_GraphViewStyle_ == null)
				cb_setGraphViewStyle_Lcom_jalrevex_graphview_GraphViewStyle_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetGraphViewStyle_Lcom_jalrevex_graphview_GraphViewStyle_);
			return cb_setGraphViewStyle_Lcom_jalrevex_graphview_GraphViewStyle_;
		}

		/// <summary>
		/// Wraps the incoming style handle without taking ownership and applies it through the
		/// virtual property.
		/// </summary>
		static void n_SetGraphViewStyle_Lcom_jalrevex_graphview_GraphViewStyle_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Jalrevex.Graphview.GraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Jalrevex.Graphview.GraphViewStyle p0 = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphViewStyle> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.GraphViewStyle = p0;
		}
#pragma warning restore 0169

		static IntPtr id_getGraphViewStyle;
		static IntPtr id_setGraphViewStyle_Lcom_jalrevex_graphview_GraphViewStyle_;
		/// <summary>
		/// Forwards getGraphViewStyle and setGraphViewStyle. The getter wraps the returned handle
		/// with TransferLocalRef, so the wrapper owns the reference and nothing else must free it.
		/// </summary>
		public virtual unsafe global::Com.Jalrevex.Graphview.GraphViewStyle GraphViewStyle {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphView']/method[@name='getGraphViewStyle' and count(parameter)=0]"
			[Register ("getGraphViewStyle", "()Lcom/jalrevex/graphview/GraphViewStyle;", "GetGetGraphViewStyleHandler")]
			get {
				if (id_getGraphViewStyle == IntPtr.Zero)
					id_getGraphViewStyle = JNIEnv.GetMethodID (class_ref, "getGraphViewStyle", "()Lcom/jalrevex/graphview/GraphViewStyle;");
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphViewStyle> (JNIEnv.CallObjectMethod (Handle, id_getGraphViewStyle), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphViewStyle> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, id_getGraphViewStyle), JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphView']/method[@name='setGraphViewStyle' and count(parameter)=1 and parameter[1][@type='com.jalrevex.graphview.GraphViewStyle']]"
			[Register ("setGraphViewStyle", "(Lcom/jalrevex/graphview/GraphViewStyle;)V", "GetSetGraphViewStyle_Lcom_jalrevex_graphview_GraphViewStyle_Handler")]
			set {
				if (id_setGraphViewStyle_Lcom_jalrevex_graphview_GraphViewStyle_ == IntPtr.Zero)
					id_setGraphViewStyle_Lcom_jalrevex_graphview_GraphViewStyle_ = JNIEnv.GetMethodID (class_ref, "setGraphViewStyle", "(Lcom/jalrevex/graphview/GraphViewStyle;)V");
				// Passes the style by its handle, not as a copy, so the Java method receives a
				// reference to the same style object.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setGraphViewStyle_Lcom_jalrevex_graphview_GraphViewStyle_, new JValue (value));
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_setGraphViewStyle_Lcom_jalrevex_graphview_GraphViewStyle_, new JValue (value));
			}
		}

		/// <summary>
		/// Delegate cache for Java's getLegendWidth callback.
		/// </summary>
		static Delegate cb_getLegendWidth;
#pragma warning disable 0169
		static Delegate GetGetLegendWidthHandler ()
		{
			if (cb_getLegendWidth == null)
				cb_getLegendWidth = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetLegendWidth);
			return cb_getLegendWidth;
		}

		/// <summary>
		/// Returns the managed float to Java unchanged.
		/// </summary>
		static float n_GetLegendWidth (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Jalrevex.Graphview.GraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.LegendWidth;
		}
#pragma warning restore 0169

		static Delegate cb_setLegendWidth_F;
#pragma warning disable 0169
		static Delegate GetSetLegendWidth_FHandler ()
		{
			if (cb_setLegendWidth_F == null)
				cb_setLegendWidth_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetLegendWidth_F);
			return cb_setLegendWidth_F;
		}

		/// <summary>
		/// Applies the width from Java through the managed setter.
		/// </summary>
		static void n_SetLegendWidth_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::Com.Jalrevex.Graphview.GraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.LegendWidth = p0;
		}
#pragma warning restore 0169

		static IntPtr id_getLegendWidth;
		static IntPtr id_setLegendWidth_F;
		/// <summary>
		/// Marked obsolete, so C# uses of LegendWidth compile with a warning. The property still
		/// forwards to getLegendWidth and setLegendWidth like the others.
		/// </summary>
		[Obsolete (@"deprecated")]
		public virtual unsafe float LegendWidth {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphView']/method[@name='getLegendWidth' and count(parameter)=0]"
			[Register ("getLegendWidth", "()F", "GetGetLegendWidthHandler")]
			get {
				if (id_getLegendWidth == IntPtr.Zero)
					id_getLegendWidth = JNIEnv.GetMethodID (class_ref, "getLegendWidth", "()F");
				// Float results come back through CallFloatMethod, chosen to match the F in ()F.
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod  (Handle, id_getLegendWidth);
				else
					return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, id_getLegendWidth);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphView']/method[@name='setLegendWidth' and count(parameter)=1 and parameter[1][@type='float']]"
			[Register ("setLegendWidth", "(F)V", "GetSetLegendWidth_FHandler")]
			set {
				// Resolved with signature (F)V; the value is packed into a JValue as a float.
				if (id_setLegendWidth_F == IntPtr.Zero)
					id_setLegendWidth_F = JNIEnv.GetMethodID (class_ref, "setLegendWidth", "(F)V");
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setLegendWidth_F, new JValue (value));
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_setLegendWidth_F, new JValue (value));
			}
		}

		/// <summary>
		/// Delegate cache for Java's getMaxY callback. MaxY has no setter, so there is no matching
		/// setter delegate.
		/// </summary>
		static Delegate cb_getMaxY;
#pragma warning disable 0169
		static Delegate GetGetMaxYHandler ()
		{
			if (cb_getMaxY == null)
				cb_getMaxY = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, double>) n_GetMaxY);
			return cb_getMaxY;
		}

		/// <summary>
		/// Lets a managed override of MaxY answer Java's getMaxY.
		/// </summary>
		static double n_GetMaxY (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Jalrevex.Graphview.GraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.MaxY;
		}
#pragma warning restore 0169

		static IntPtr id_getMaxY;
		/// <summary>
		/// Read-only: it forwards only getMaxY, and the value is fetched from the Java object on
		/// every read.
		/// </summary>
		public virtual unsafe double MaxY {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphView']/method[@name='getMaxY' and count(parameter)=0]"
			[Register ("getMaxY", "()D", "GetGetMaxYHandler")]
			get {
				if (id_getMaxY == IntPtr.Zero)
					id_getMaxY = JNIEnv.GetMethodID (class_ref, "getMaxY", "()D");
				if (GetType () == ThresholdType)
					return JNIEnv.CallDoubleMethod  (Handle, id_getMaxY);
				else
					return JNIEnv.CallNonvirtualDoubleMethod  (Handle, ThresholdClass, id_getMaxY);
			}
		}

		/// <summary>
		/// Delegate cache for Java's getMinY callback, the read-only counterpart of getMaxY.
		/// </summary>
		static Delegate cb_getMinY;
#pragma warning disable 0169
		static Delegate GetGetMinYHandler ()
		{
			if (cb_getMinY == null)
				cb_getMinY = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, double>) n_GetMinY);
			return cb_getMinY;
		}

		/// <summary>
		/// Routes Java's getMinY to the managed MinY, so an override takes part in Java-side calls.
		/// </summary>
		static double n_GetMinY (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Jalrevex.Graphview.GraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.MinY;
		}
#pragma warning restore 0169

		static IntPtr id_getMinY;
		/// <summary>
		/// Read-only forward to getMinY. Like MaxY, it is fetched on each read rather than stored.
		/// </summary>
		public virtual unsafe double MinY {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphView']/method[@name='getMinY' and count(parameter)=0]"
			[Register ("getMinY", "()D", "GetGetMinYHandler")]
			get {
				if (id_getMinY == IntPtr.Zero)
					id_getMinY = JNIEnv.GetMethodID (class_ref, "getMinY", "()D");
				if (GetType () == ThresholdType)
					return JNIEnv.CallDoubleMethod  (Handle, id_getMinY);
				else
					return JNIEnv.CallNonvirtualDoubleMethod  (Handle, ThresholdClass, id_getMinY);
			}
		}

		/// <summary>
		/// Delegate cache for Java's isScrollable callback.
		/// </summary>
		static Delegate cb_isScrollable;
#pragma warning disable 0169
		static Delegate GetIsScrollableHandler ()
		{
			if (cb_isScrollable == null)
				cb_isScrollable = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsScrollable);
			return cb_isScrollable;
		}

		/// <summary>
		/// Returns the managed Scrollable value to a Java caller.
		/// </summary>
		static bool n_IsScrollable (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Jalrevex.Graphview.GraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Scrollable;
		}
#pragma warning restore 0169

		static Delegate cb_setScrollable_Z;
#pragma warning disable 0169
		static Delegate GetSetScrollable_ZHandler ()
		{
			if (cb_setScrollable_Z == null)
				cb_setScrollable_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetScrollable_Z);
			return cb_setScrollable_Z;
		}

		/// <summary>
		/// Applies the flag from setScrollable through the managed property.
		/// </summary>
		static void n_SetScrollable_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Jalrevex.Graphview.GraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Scrollable = p0;
		}
#pragma warning restore 0169

		static IntPtr id_isScrollable;
		static IntPtr id_setScrollable_Z;
		/// <summary>
		/// Forwards isScrollable and setScrollable. Both calls go to the Java object, so the flag
		/// lives there, not in this wrapper.
		/// </summary>
		public virtual unsafe bool Scrollable {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphView']/method[@name='isScrollable' and count(parameter)=0]"
			[Register ("isScrollable", "()Z", "GetIsScrollableHandler")]
			get {
				if (id_isScrollable == IntPtr.Zero)
					id_isScrollable = JNIEnv.GetMethodID (class_ref, "isScrollable", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (Handle, id_isScrollable);
				else
					return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, id_isScrollable);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphView']/method[@name='setScrollable' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register ("setScrollable", "(Z)V", "GetSetScrollable_ZHandler")]
			set {
				if (id_setScrollable_Z == IntPtr.Zero)
					id_setScrollable_Z = JNIEnv.GetMethodID (class_ref, "setScrollable", "(Z)V");
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setScrollable_Z, new JValue (value));
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_setScrollable_Z, new JValue (value));
			}
		}

		/// <summary>
		/// Delegate cache for Java's getShowHorizontalLabels callback. This Java getter uses a get
		/// prefix for a boolean, unlike isScrollable, yet both map onto properties.
		/// </summary>
		static Delegate cb_getShowHorizontalLabels;
#pragma warning disable 0169
		static Delegate GetGetShowHorizontalLabelsHandler ()
		{
			if (cb_getShowHorizontalLabels == null)
				cb_getShowHorizontalLabels = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_GetShowHorizontalLabels);
			return cb_getShowHorizontalLabels;
		}

		/// <summary>
		/// Reports the managed ShowHorizontalLabels value to Java.
		/// </summary>
		static bool n_GetShowHorizontalLabels (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Jalrevex.Graphview.GraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ShowHorizontalLabels;
		}
#pragma warning restore 0169

		static Delegate cb_setShowHorizontalLabels_Z;
#pragma warning disable 0169
		static Delegate GetSetShowHorizontalLabels_ZHandler ()
		{
			if (cb_setShowHorizontalLabels_Z == null)
				cb_setShowHorizontalLabels_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetShowHorizontalLabels_Z);
			return cb_setShowHorizontalLabels_Z;
		}

		/// <summary>
		/// Sets ShowHorizontalLabels from Java's argument.
		/// </summary>
		static void n_SetShowHorizontalLabels_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Jalrevex.Graphview.GraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ShowHorizontalLabels = p0;
		}
#pragma warning restore 0169

		static IntPtr id_getShowHorizontalLabels;
		static IntPtr id_setShowHorizontalLabels_Z;
		/// <summary>
		/// Forwards getShowHorizontalLabels and setShowHorizontalLabels with the boolean signatures
		/// ()Z and (Z)V.
		/// </summary>
		public virtual unsafe bool ShowHorizontalLabels {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphView']/method[@name='getShowHorizontalLabels' and count(parameter)=0]"
			[Register ("getShowHorizontalLabels", "()Z", "GetGetShowHorizontalLabelsHandler")]
			get {
				if (id_getShowHorizontalLabels == IntPtr.Zero)
					id_getShowHorizontalLabels = JNIEnv.GetMethodID (class_ref, "getShowHorizontalLabels", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (Handle, id_getShowHorizontalLabels);
				else
					return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, id_getShowHorizontalLabels);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphView']/method[@name='setShowHorizontalLabels' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register ("setShowHorizontalLabels", "(Z)V", "GetSetShowHorizontalLabels_ZHandler")]
			set {
				if (id_setShowHorizontalLabels_Z == IntPtr.Zero)
					id_setShowHorizontalLabels_Z = JNIEnv.GetMethodID (class_ref, "setShowHorizontalLabels", "(Z)V");
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setShowHorizontalLabels_Z, new JValue (value));
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_setShowHorizontalLabels_Z, new JValue (value));
			}
		}

		/// <summary>
		/// Delegate cache for Java's isShowLegend callback.
		/// </summary>
		static Delegate cb_isShowLegend;
#pragma warning disable 0169
		static Delegate GetIsShowLegendHandler ()
		{
			if (cb_isShowLegend == null)
				cb_isShowLegend = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsShowLegend);
			return cb_isShowLegend;
		}

		/// <summary>
		/// Returns the managed ShowLegend value to Java.
		/// </summary>
		static bool n_IsShowLegend (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Jalrevex.Graphview.GraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ShowLegend;
		}
#pragma warning restore 0169

		static Delegate cb_setShowLegend_Z;
#pragma warning disable 0169
		static Delegate GetSetShowLegend_ZHandler ()
		{
			if (cb_setShowLegend_Z == null)
				cb_setShowLegend_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetShowLegend_Z);
			return cb_setShowLegend_Z;
		}

		/// <summary>
		/// Applies setShowLegend's flag through the managed property.
		/// </summary>
		static void n_SetShowLegend_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Jalrevex.Graphview.GraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ShowLegend = p0;
		}
#pragma warning restore 0169

		static IntPtr id_isShowLegend;
		static IntPtr id_setShowLegend_Z;
		/// <summary>
		/// Forwards isShowLegend and setShowLegend to the Java object.
		/// </summary>
		public virtual unsafe bool ShowLegend {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphView']/method[@name='isShowLegend' and count(parameter)=0]"
			[Register ("isShowLegend", "()Z", "GetIsShowLegendHandler")]
			get {
				if (id_isShowLegend == IntPtr.Zero)
					id_isShowLegend = JNIEnv.GetMethodID (class_ref, "isShowLegend", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (Handle, id_isShowLegend);
				else
					return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, id_isShowLegend);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphView']/method[@name='setShowLegend' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register ("setShowLegend", "(Z)V", "GetSetShowLegend_ZHandler")]
			set {
				if (id_setShowLegend_Z == IntPtr.Zero)
					id_setShowLegend_Z = JNIEnv.GetMethodID (class_ref, "setShowLegend", "(Z)V");
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setShowLegend_Z, new JValue (value));
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_setShowLegend_Z, new JValue (value));
			}
		}

		/// <summary>
		/// Delegate cache for Java's getShowVerticalLabels callback.
		/// </summary>
		static Delegate cb_getShowVerticalLabels;
#pragma warning disable 0169
		static Delegate GetGetShowVerticalLabelsHandler ()
		{
			if (cb_getShowVerticalLabels == null)
				cb_getShowVerticalLabels = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_GetShowVerticalLabels);
			return cb_getShowVerticalLabels;
		}

		/// <summary>
		/// Returns ShowVerticalLabels to Java.
		/// </summary>
		static bool n_GetShowVerticalLabels (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Jalrevex.Graphview.GraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ShowVerticalLabels;
		}
#pragma warning restore 0169

		static Delegate cb_setShowVerticalLabels_Z;
#pragma warning disable 0169
		static Delegate GetSetShowVerticalLabels_ZHandler ()
		{
			if (cb_setShowVerticalLabels_Z == null)
				cb_setShowVerticalLabels_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetShowVerticalLabels_Z);
			return cb_setShowVerticalLabels_Z;
		}

		/// <summary>
		/// Sets ShowVerticalLabels from Java's argument.
		/// </summary>
		static void n_SetShowVerticalLabels_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Jalrevex.Graphview.GraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ShowVerticalLabels = p0;
		}
#pragma warning restore 0169

		static IntPtr id_getShowVerticalLabels;
		static IntPtr id_setShowVerticalLabels_Z;
		/// <summary>
		/// Forwards getShowVerticalLabels and setShowVerticalLabels. The value is marshaled as a
		/// JNI boolean in both directions.
		/// </summary>
		public virtual unsafe bool ShowVerticalLabels {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphView']/method[@name='getShowVerticalLabels' and count(parameter)=0]"
			[Register ("getShowVerticalLabels", "()Z", "GetGetShowVerticalLabelsHandler")]
			get {
				if (id_getShowVerticalLabels == IntPtr.Zero)
					id_getShowVerticalLabels = JNIEnv.GetMethodID (class_ref, "getShowVerticalLabels", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (Handle, id_getShowVerticalLabels);
				else
					return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, id_getShowVerticalLabels);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphView']/method[@name='setShowVerticalLabels' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register ("setShowVerticalLabels", "(Z)V", "GetSetShowVerticalLabels_ZHandler")]
			set {
				if (id_setShowVerticalLabels_Z == IntPtr.Zero)
					id_setShowVerticalLabels_Z = JNIEnv.GetMethodID (class_ref, "setShowVerticalLabels", "(Z)V");
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setShowVerticalLabels_Z, new JValue (value));
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_setShowVerticalLabels_Z, new JValue (value));
			}
		}

		/// <summary>
		/// Delegate cache for Java's addSeries callback.
		/// </summary>
		static Delegate cb_addSeries_Lcom_jalrevex_graphview_GraphViewSeries_;
#pragma warning disable 0169
		static Delegate GetAddSeries_Lcom_jalrevex_graphview_GraphViewSeries_Handler ()
		{
			if (cb_addSeries_Lcom_jalrevex_graphview_GraphViewSeries_ == null)
				cb_addSeries_Lcom_jalrevex_graphview_GraphViewSeries_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddSeries_Lcom_jalrevex_graphview_GraphViewSeries_);
			return cb_addSeries_Lcom_jalrevex_graphview_GraphViewSeries_;
		}

		/// <summary>
		/// Wraps the incoming series without taking its reference and passes it to the managed
		/// AddSeries, so an override sees every series Java adds through this call.
		/// </summary>
		static void n_AddSeries_Lcom_jalrevex_graphview_GraphViewSeries_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Jalrevex.Graphview.GraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Jalrevex.Graphview.GraphViewSeries p0 = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphViewSeries> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.AddSeries (p0);
		}
#pragma warning restore 0169

		static IntPtr id_addSeries_Lcom_jalrevex_graphview_GraphViewSeries_;
		/// <summary>
		/// Forwards addSeries. The series goes across as its handle, so Java receives the same
		/// object, not a copy.
		/// </summary>
		[Register ("addSeries", "(Lcom/jalrevex/graphview/GraphViewSeries;)V", "GetAddSeries_Lcom_jalrevex_graphview_GraphViewSeries_Handler")]
		public virtual unsafe void AddSeries (global::Com.Jalrevex.Graphview.GraphViewSeries p0)
		{
			if (id_addSeries_Lcom_jalrevex_graphview_GraphViewSeries_ == IntPtr.Zero)
				id_addSeries_Lcom_jalrevex_graphview_GraphViewSeries_ = JNIEnv.GetMethodID (class_ref, "addSeries", "(Lcom/jalrevex/graphview/GraphViewSeries;)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_addSeries_Lcom_jalrevex_graphview_GraphViewSeries_, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_addSeries_Lcom_jalrevex_graphview_GraphViewSeries_, new JValue (p0));
		}

		/// <summary>
		/// Delegate cache for Java's drawHorizontalLabels callback. Its delegate type lists the
		/// canvas handle, four floats, the label array handle and a final float, in the Java order.
		/// </summary>
		static Delegate cb_drawHorizontalLabels_Landroid_graphics_Canvas_FFFFarrayLjava_lang_String_F;
#pragma warning disable 0169
		static Delegate GetDrawHorizontalLabels_Landroid_graphics_Canvas_FFFFarrayLjava_lang_String_FHandler ()
		{
			if (cb_drawHorizontalLabels_Landroid_graphics_Canvas_FFFFarrayLjava_lang_String_F == null)
				cb_drawHorizontalLabels_Landroid_graphics_Canvas_FFFFarrayLjava_lang_String_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, float, float, float, float, IntPtr, float>) n_DrawHorizontalLabels_Landroid_graphics_Canvas_FFFFarrayLjava_lang_String_F);
			return cb_drawHorizontalLabels_Landroid_graphics_Canvas_FFFFarrayLjava_lang_String_F;
		}

		/// <summary>
		/// Java-to-managed entry for label drawing. The Java String[] is copied into a new managed
		/// array, the override runs, and the managed array is then copied back into the same Java
		/// array.
		/// </summary>
		static void n_DrawHorizontalLabels_Landroid_graphics_Canvas_FFFFarrayLjava_lang_String_F (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, float p1, float p2, float p3, float p4, IntPtr native_p5, float p6)
		{
			global::Com.Jalrevex.Graphview.GraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Canvas p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Canvas> (native_p0, JniHandleOwnership.DoNotTransfer);
			// GetArray with DoNotTransfer copies the elements and leaves the Java array's
			// reference with the caller.
			string[] p5 = (string[]) JNIEnv.GetArray (native_p5, JniHandleOwnership.DoNotTransfer, typeof (string));
			__this.DrawHorizontalLabels (p0, p1, p2, p3, p4, p5, p6);
			// Copying back lets changes the managed override made to the label strings reach the
			// Java caller. It is skipped when Java passed null and no managed array was built.
			if (p5 != null)
				JNIEnv.CopyArray (p5, native_p5);
		}
#pragma warning restore 0169

		static IntPtr id_drawHorizontalLabels_Landroid_graphics_Canvas_FFFFarrayLjava_lang_String_F;
		/// <summary>
		/// Protected and virtual, so subclasses can override it. The arguments pass through in
		/// order, with no checks here.
		/// </summary>
		[Register ("drawHorizontalLabels", "(Landroid/graphics/Canvas;FFFF[Ljava/lang/String;F)V", "GetDrawHorizontalLabels_Landroid_graphics_Canvas_FFFFarrayLjava_lang_String_FHandler")]
		protected virtual unsafe void DrawHorizontalLabels (global::Android.Graphics.Canvas p0, float p1, float p2, float p3, float p4, string[] p5, float p6)
		{
			if (id_drawHorizontalLabels_Landroid_graphics_Canvas_FFFFarrayLjava_lang_String_F == IntPtr.Zero)
				id_drawHorizontalLabels_Landroid_graphics_Canvas_FFFFarrayLjava_lang_String_F = JNIEnv.GetMethodID (class_ref, "drawHorizontalLabels", "(Landroid/graphics/Canvas;FFFF[Ljava/lang/String;F)V");
			// Builds a new Java String[] holding the elements of p5, so Java works on a copy of
			// the managed array.
			IntPtr native_p5 = JNIEnv.NewArray (p5);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_drawHorizontalLabels_Landroid_graphics_Canvas_FFFFarrayLjava_lang_String_F, new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3), new JValue (p4), new JValue (native_p5), new JValue (p6));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_drawHorizontalLabels_Landroid_graphics_Canvas_FFFFarrayLjava_lang_String_F, new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3), new JValue (p4), new JValue (native_p5), new JValue (p6));
			// After the call, the Java copy is read back into p5, so element changes made by Java
			// become visible to the caller. Example: if Java replaces element 0, p5[0] holds the
			// new string afterwards. The local reference is freed after the copy.
			if (p5 != null) {
				JNIEnv.CopyArray (native_p5, p5);
				JNIEnv.DeleteLocalRef (native_p5);
			}
		}

		/// <summary>
		/// Delegate cache for Java's drawLegend callback.
		/// </summary>
		static Delegate cb_drawLegend_Landroid_graphics_Canvas_FF;
#pragma warning disable 0169
		static Delegate GetDrawLegend_Landroid_graphics_Canvas_FFHandler ()
		{
			if (cb_drawLegend_Landroid_graphics_Canvas_FF == null)
				cb_drawLegend_Landroid_graphics_Canvas_FF = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, float, float>) n_DrawLegend_Landroid_graphics_Canvas_FF);
			return cb_drawLegend_Landroid_graphics_Canvas_FF;
		}

		/// <summary>
		/// Wraps the canvas with DoNotTransfer and runs the managed DrawLegend with the two floats
		/// as received.
		/// </summary>
		static void n_DrawLegend_Landroid_graphics_Canvas_FF (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, float p1, float p2)
		{
			global::Com.Jalrevex.Graphview.GraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Canvas p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Canvas> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.DrawLegend (p0, p1, p2);
		}
#pragma warning restore 0169

		static IntPtr id_drawLegend_Landroid_graphics_Canvas_FF;
		/// <summary>
		/// Protected virtual forward to drawLegend with a canvas and two floats.
		/// </summary>
		[Register ("drawLegend", "(Landroid/graphics/Canvas;FF)V", "GetDrawLegend_Landroid_graphics_Canvas_FFHandler")]
		protected virtual unsafe void DrawLegend (global::Android.Graphics.Canvas p0, float p1, float p2)
		{
			if (id_drawLegend_Landroid_graphics_Canvas_FF == IntPtr.Zero)
				id_drawLegend_Landroid_graphics_Canvas_FF = JNIEnv.GetMethodID (class_ref, "drawLegend", "(Landroid/graphics/Canvas;FF)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_drawLegend_Landroid_graphics_Canvas_FF, new JValue (p0), new JValue (p1), new JValue (p2));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_drawLegend_Landroid_graphics_Canvas_FF, new JValue (p0), new JValue (p1), new JValue (p2));
		}

		/// <summary>
		/// Delegate cache for Java's drawSeries callback. Its delegate type has thirteen
		/// parameters: the JNI environment, the receiver and the eleven Java arguments.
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
		/// The path by which Java reaches the abstract DrawSeries. The data array is copied into
		/// managed IGraphViewDataInterface wrappers and the nested series style is wrapped. The
		/// subclass implementation then runs, and the array is copied back into the Java array.
		/// </summary>
		static void n_DrawSeries_Landroid_graphics_Canvas_arrayLcom_jalrevex_graphview_GraphViewDataInterface_FFFDDDDFLcom_jalrevex_graphview_GraphViewSeries_GraphViewSeriesStyle_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, float p2, float p3, float p4, double p5, double p6, double p7, double p8, float p9, IntPtr native_p10)
		{
			global::Com.Jalrevex.Graphview.GraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Canvas p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Canvas> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Each Java element becomes a managed wrapper typed as IGraphViewDataInterface, while
			// the Java array itself stays owned by the caller.
			global::Com.Jalrevex.Graphview.IGraphViewDataInterface[] p1 = (global::Com.Jalrevex.Graphview.IGraphViewDataInterface[]) JNIEnv.GetArray (native_p1, JniHandleOwnership.DoNotTransfer, typeof (global::Com.Jalrevex.Graphview.IGraphViewDataInterface));
			global::Com.Jalrevex.Graphview.GraphViewSeries.GraphViewSeriesStyle p10 = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphViewSeries.GraphViewSeriesStyle> (native_p10, JniHandleOwnership.DoNotTransfer);
			__this.DrawSeries (p0, p1, p2, p3, p4, p5, p6, p7, p8, p9, p10);
			// Writes any elements the managed implementation replaced back into the Java array.
			// This is skipped when Java passed null.
			if (p1 != null)
				JNIEnv.CopyArray (p1, native_p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Abstract with no forwarding body, so every concrete subclass must implement it. Java
		/// calls arrive through the handler named in the attribute.
		/// </summary>
		[Register ("drawSeries", "(Landroid/graphics/Canvas;[Lcom/jalrevex/graphview/GraphViewDataInterface;FFFDDDDFLcom/jalrevex/graphview/GraphViewSeries$GraphViewSeriesStyle;)V", "GetDrawSeries_Landroid_graphics_Canvas_arrayLcom_jalrevex_graphview_GraphViewDataInterface_FFFDDDDFLcom_jalrevex_graphview_GraphViewSeries_GraphViewSeriesStyle_Handler")]
		public abstract void DrawSeries (global::Android.Graphics.Canvas p0, global::Com.Jalrevex.Graphview.IGraphViewDataInterface[] p1, float p2, float p3, float p4, double p5, double p6, double p7, double p8, float p9, global::Com.Jalrevex.Graphview.GraphViewSeries.GraphViewSeriesStyle p10);

		/// <summary>
		/// Delegate cache for Java's formatLabel callback.
		/// </summary>
		static Delegate cb_formatLabel_DZ;
#pragma warning disable 0169
		static Delegate GetFormatLabel_DZHandler ()
		{
			if (cb_formatLabel_DZ == null)
				cb_formatLabel_DZ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, double, bool, IntPtr>) n_FormatLabel_DZ);
			return cb_formatLabel_DZ;
		}

		/// <summary>
		/// Runs the managed FormatLabel and returns its result to Java as a new Java string.
		/// </summary>
		static IntPtr n_FormatLabel_DZ (IntPtr jnienv, IntPtr native__this, double p0, bool p1)
		{
			global::Com.Jalrevex.Graphview.GraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.FormatLabel (p0, p1));
		}
#pragma warning restore 0169

		static IntPtr id_formatLabel_DZ;
		/// <summary>
		/// Protected virtual forward to formatLabel, taking a double and a boolean.
		/// </summary>
		[Register ("formatLabel", "(DZ)Ljava/lang/String;", "GetFormatLabel_DZHandler")]
		protected virtual unsafe string FormatLabel (double p0, bool p1)
		{
			if (id_formatLabel_DZ == IntPtr.Zero)
				id_formatLabel_DZ = JNIEnv.GetMethodID (class_ref, "formatLabel", "(DZ)Ljava/lang/String;");
			// GetString with TransferLocalRef converts the returned Java string and frees its
			// local reference in one step.
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_formatLabel_DZ, new JValue (p0), new JValue (p1)), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, id_formatLabel_DZ, new JValue (p0), new JValue (p1)), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Delegate cache for Java's getLegendAlign callback.
		/// </summary>
		static Delegate cb_getLegendAlign;
#pragma warning disable 0169
		static Delegate GetGetLegendAlignHandler ()
		{
			if (cb_getLegendAlign == null)
				cb_getLegendAlign = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLegendAlign);
			return cb_getLegendAlign;
		}

		/// <summary>
		/// Returns the managed LegendAlign result to Java as a local reference.
		/// </summary>
		static IntPtr n_GetLegendAlign (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Jalrevex.Graphview.GraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetLegendAlign ());
		}
#pragma warning restore 0169

		static IntPtr id_getLegendAlign;
		/// <summary>
		/// A method rather than a property, with SetLegendAlign below as its separate pair. The
		/// result wraps the LegendAlign object the Java method returns.
		/// </summary>
		[Register ("getLegendAlign", "()Lcom/jalrevex/graphview/GraphView$LegendAlign;", "GetGetLegendAlignHandler")]
		public virtual unsafe global::Com.Jalrevex.Graphview.GraphView.LegendAlign GetLegendAlign ()
		{
			if (id_getLegendAlign == IntPtr.Zero)
				id_getLegendAlign = JNIEnv.GetMethodID (class_ref, "getLegendAlign", "()Lcom/jalrevex/graphview/GraphView$LegendAlign;");
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView.LegendAlign> (JNIEnv.CallObjectMethod (Handle, id_getLegendAlign), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView.LegendAlign> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, id_getLegendAlign), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Delegate cache for Java's getMaxX callback, whose delegate type carries the boolean
		/// argument.
		/// </summary>
		static Delegate cb_getMaxX_Z;
#pragma warning disable 0169
		static Delegate GetGetMaxX_ZHandler ()
		{
			if (cb_getMaxX_Z == null)
				cb_getMaxX_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool, double>) n_GetMaxX_Z);
			return cb_getMaxX_Z;
		}

		/// <summary>
		/// Passes Java's boolean argument straight to the managed GetMaxX and returns its double.
		/// </summary>
		static double n_GetMaxX_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Jalrevex.Graphview.GraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.GetMaxX (p0);
		}
#pragma warning restore 0169

		static IntPtr id_getMaxX_Z;
		/// <summary>
		/// Forwards getMaxX with signature (Z)D: one boolean in, one double out. The argument is
		/// passed through unchanged.
		/// </summary>
		[Register ("getMaxX", "(Z)D", "GetGetMaxX_ZHandler")]
		public virtual unsafe double GetMaxX (bool p0)
		{
			if (id_getMaxX_Z == IntPtr.Zero)
				id_getMaxX_Z = JNIEnv.GetMethodID (class_ref, "getMaxX", "(Z)D");
			if (GetType () == ThresholdType)
				return JNIEnv.CallDoubleMethod  (Handle, id_getMaxX_Z, new JValue (p0));
			else
				return JNIEnv.CallNonvirtualDoubleMethod  (Handle, ThresholdClass, id_getMaxX_Z, new JValue (p0));
		}

		/// <summary>
		/// Delegate cache for Java's getMinX callback.
		/// </summary>
		static Delegate cb_getMinX_Z;
#pragma warning disable 0169
		static Delegate GetGetMinX_ZHandler ()
		{
			if (cb_getMinX_Z == null)
				cb_getMinX_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool, double>) n_GetMinX_Z);
			return cb_getMinX_Z;
		}

		/// <summary>
		/// Passes the boolean through to the managed GetMinX.
		/// </summary>
		static double n_GetMinX_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Jalrevex.Graphview.GraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.GetMinX (p0);
		}
#pragma warning restore 0169

		static IntPtr id_getMinX_Z;
		/// <summary>
		/// Forwards getMinX, the (Z)D counterpart of GetMaxX.
		/// </summary>
		[Register ("getMinX", "(Z)D", "GetGetMinX_ZHandler")]
		public virtual unsafe double GetMinX (bool p0)
		{
			if (id_getMinX_Z == IntPtr.Zero)
				id_getMinX_Z = JNIEnv.GetMethodID (class_ref, "getMinX", "(Z)D");
			if (GetType () == ThresholdType)
				return JNIEnv.CallDoubleMethod  (Handle, id_getMinX_Z, new JValue (p0));
			else
				return JNIEnv.CallNonvirtualDoubleMethod  (Handle, ThresholdClass, id_getMinX_Z, new JValue (p0));
		}

		/// <summary>
		/// Delegate cache for Java's redrawAll callback, which takes no arguments.
		/// </summary>
		static Delegate cb_redrawAll;
#pragma warning disable 0169
		static Delegate GetRedrawAllHandler ()
		{
			if (cb_redrawAll == null)
				cb_redrawAll = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_RedrawAll);
			return cb_redrawAll;
		}

		/// <summary>
		/// Runs the managed RedrawAll when Java calls redrawAll on an instance of a managed
		/// subclass.
		/// </summary>
		static void n_RedrawAll (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Jalrevex.Graphview.GraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.RedrawAll ();
		}
#pragma warning restore 0169

		static IntPtr id_redrawAll;
		/// <summary>
		/// Forwards the argument-less redrawAll with signature ()V.
		/// </summary>
		[Register ("redrawAll", "()V", "GetRedrawAllHandler")]
		public virtual unsafe void RedrawAll ()
		{
			if (id_redrawAll == IntPtr.Zero)
				id_redrawAll = JNIEnv.GetMethodID (class_ref, "redrawAll", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_redrawAll);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_redrawAll);
		}

		/// <summary>
		/// Delegate cache for Java's removeAllSeries callback.
		/// </summary>
		static Delegate cb_removeAllSeries;
#pragma warning disable 0169
		static Delegate GetRemoveAllSeriesHandler ()
		{
			if (cb_removeAllSeries == null)
				cb_removeAllSeries = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_RemoveAllSeries);
			return cb_removeAllSeries;
		}

		/// <summary>
		/// Runs the managed RemoveAllSeries for Java callers.
		/// </summary>
		static void n_RemoveAllSeries (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Jalrevex.Graphview.GraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.RemoveAllSeries ();
		}
#pragma warning restore 0169

		static IntPtr id_removeAllSeries;
		/// <summary>
		/// Forwards removeAllSeries to the Java object.
		/// </summary>
		[Register ("removeAllSeries", "()V", "GetRemoveAllSeriesHandler")]
		public virtual unsafe void RemoveAllSeries ()
		{
			if (id_removeAllSeries == IntPtr.Zero)
				id_removeAllSeries = JNIEnv.GetMethodID (class_ref, "removeAllSeries", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_removeAllSeries);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_removeAllSeries);
		}

		/// <summary>
		/// Delegate cache for the removeSeries overload that takes a series object.
		/// </summary>
		static Delegate cb_removeSeries_Lcom_jalrevex_graphview_GraphViewSeries_;
#pragma warning disable 0169
		static Delegate GetRemoveSeries_Lcom_jalrevex_graphview_GraphViewSeries_Handler ()
		{
			if (cb_removeSeries_Lcom_jalrevex_graphview_GraphViewSeries_ == null)
				cb_removeSeries_Lcom_jalrevex_graphview_GraphViewSeries_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_RemoveSeries_Lcom_jalrevex_graphview_GraphViewSeries_);
			return cb_removeSeries_Lcom_jalrevex_graphview_GraphViewSeries_;
		}

		/// <summary>
		/// Wraps the series handle without taking ownership and calls the object overload of
		/// RemoveSeries.
		/// </summary>
		static void n_RemoveSeries_Lcom_jalrevex_graphview_GraphViewSeries_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Jalrevex.Graphview.GraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Jalrevex.Graphview.GraphViewSeries p0 = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphViewSeries> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.RemoveSeries (p0);
		}
#pragma warning restore 0169

		static IntPtr id_removeSeries_Lcom_jalrevex_graphview_GraphViewSeries_;
		/// <summary>
		/// Forwards the object overload. Its ID and delegate are kept apart from the int overload
		/// below because both share the Java name.
		/// </summary>
		[Register ("removeSeries", "(Lcom/jalrevex/graphview/GraphViewSeries;)V", "GetRemoveSeries_Lcom_jalrevex_graphview_GraphViewSeries_Handler")]
		public virtual unsafe void RemoveSeries (global::Com.Jalrevex.Graphview.GraphViewSeries p0)
		{
			if (id_removeSeries_Lcom_jalrevex_graphview_GraphViewSeries_ == IntPtr.Zero)
				id_removeSeries_Lcom_jalrevex_graphview_GraphViewSeries_ = JNIEnv.GetMethodID (class_ref, "removeSeries", "(Lcom/jalrevex/graphview/GraphViewSeries;)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_removeSeries_Lcom_jalrevex_graphview_GraphViewSeries_, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_removeSeries_Lcom_jalrevex_graphview_GraphViewSeries_, new JValue (p0));
		}

		/// <summary>
		/// Delegate cache for the removeSeries overload that takes an int. C# picks the overload by
		/// argument type; JNI picks it by the signature (I)V.
		/// </summary>
		static Delegate cb_removeSeries_I;
#pragma warning disable 0169
		static Delegate GetRemoveSeries_IHandler ()
		{
			if (cb_removeSeries_I == null)
				cb_removeSeries_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_RemoveSeries_I);
			return cb_removeSeries_I;
		}

		/// <summary>
		/// Passes Java's int through to RemoveSeries(int), which C# resolves to the int overload.
		/// </summary>
		static void n_RemoveSeries_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Jalrevex.Graphview.GraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.RemoveSeries (p0);
		}
#pragma warning restore 0169

		static IntPtr id_removeSeries_I;
		/// <summary>
		/// Forwards removeSeries(int). This wrapper does no range check, and the index goes to Java
		/// as given.
		/// </summary>
		[Register ("removeSeries", "(I)V", "GetRemoveSeries_IHandler")]
		public virtual unsafe void RemoveSeries (int p0)
		{
			if (id_removeSeries_I == IntPtr.Zero)
				id_removeSeries_I = JNIEnv.GetMethodID (class_ref, "removeSeries", "(I)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_removeSeries_I, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_removeSeries_I, new JValue (p0));
		}

		/// <summary>
		/// Delegate cache for Java's scrollToEnd callback.
		/// </summary>
		static Delegate cb_scrollToEnd;
#pragma warning disable 0169
		static Delegate GetScrollToEndHandler ()
		{
			if (cb_scrollToEnd == null)
				cb_scrollToEnd = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ScrollToEnd);
			return cb_scrollToEnd;
		}

		/// <summary>
		/// Runs the managed ScrollToEnd when Java calls scrollToEnd.
		/// </summary>
		static void n_ScrollToEnd (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Jalrevex.Graphview.GraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ScrollToEnd ();
		}
#pragma warning restore 0169

		static IntPtr id_scrollToEnd;
		/// <summary>
		/// Forwards the argument-less scrollToEnd.
		/// </summary>
		[Register ("scrollToEnd", "()V", "GetScrollToEndHandler")]
		public virtual unsafe void ScrollToEnd ()
		{
			if (id_scrollToEnd == IntPtr.Zero)
				id_scrollToEnd = JNIEnv.GetMethodID (class_ref, "scrollToEnd", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_scrollToEnd);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_scrollToEnd);
		}

		/// <summary>
		/// Delegate cache for Java's setHorizontalLabels callback.
		/// </summary>
		static Delegate cb_setHorizontalLabels_arrayLjava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetHorizontalLabels_arrayLjava_lang_String_Handler ()
		{
			if (cb_setHorizontalLabels_arrayLjava_lang_String_ == null)
				cb_setHorizontalLabels_arrayLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetHorizontalLabels_arrayLjava_lang_String_);
			return cb_setHorizontalLabels_arrayLjava_lang_String_;
		}

		/// <summary>
		/// Copies the Java String[] into a managed array, runs SetHorizontalLabels, then copies the
		/// managed elements back into the Java array.
		/// </summary>
		static void n_SetHorizontalLabels_arrayLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Jalrevex.Graphview.GraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string[] p0 = (string[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (string));
			__this.SetHorizontalLabels (p0);
			// Skipped for a null array; otherwise any element the override changed is written back
			// to Java's array.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}
#pragma warning restore 0169

		static IntPtr id_setHorizontalLabels_arrayLjava_lang_String_;
		/// <summary>
		/// Forwards setHorizontalLabels. The labels go over as a new Java array built from p0.
		/// </summary>
		[Register ("setHorizontalLabels", "([Ljava/lang/String;)V", "GetSetHorizontalLabels_arrayLjava_lang_String_Handler")]
		public virtual unsafe void SetHorizontalLabels (string[] p0)
		{
			if (id_setHorizontalLabels_arrayLjava_lang_String_ == IntPtr.Zero)
				id_setHorizontalLabels_arrayLjava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setHorizontalLabels", "([Ljava/lang/String;)V");
			// NewArray copies the managed strings into a fresh Java String[], so later changes to
			// p0 do not reach any array Java keeps from this call.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setHorizontalLabels_arrayLjava_lang_String_, new JValue (native_p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_setHorizontalLabels_arrayLjava_lang_String_, new JValue (native_p0));
			// Reads the Java array back into p0 after the call, then frees the local reference.
			// Both steps apply only when p0 is not null.
			if (p0 != null) {
				JNIEnv.CopyArray (native_p0, p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Delegate cache for Java's setLegendAlign callback.
		/// </summary>
		static Delegate cb_setLegendAlign_Lcom_jalrevex_graphview_GraphView_LegendAlign_;
#pragma warning disable 0169
		static Delegate GetSetLegendAlign_Lcom_jalrevex_graphview_GraphView_LegendAlign_Handler ()
		{
			if (cb_setLegendAlign_Lcom_jalrevex_graphview_GraphView_LegendAlign_ == null)
				cb_setLegendAlign_Lcom_jalrevex_graphview_GraphView_LegendAlign_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetLegendAlign_Lcom_jalrevex_graphview_GraphView_LegendAlign_);
			return cb_setLegendAlign_Lcom_jalrevex_graphview_GraphView_LegendAlign_;
		}

		/// <summary>
		/// Wraps the incoming enum value without taking ownership and applies it through
		/// SetLegendAlign.
		/// </summary>
		static void n_SetLegendAlign_Lcom_jalrevex_graphview_GraphView_LegendAlign_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Jalrevex.Graphview.GraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Jalrevex.Graphview.GraphView.LegendAlign p0 = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView.LegendAlign> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetLegendAlign (p0);
		}
#pragma warning restore 0169

		static IntPtr id_setLegendAlign_Lcom_jalrevex_graphview_GraphView_LegendAlign_;
		/// <summary>
		/// Forwards setLegendAlign. Values come from LegendAlign.Top, Middle or Bottom, or from
		/// LegendAlign.ValueOf.
		/// </summary>
		[Register ("setLegendAlign", "(Lcom/jalrevex/graphview/GraphView$LegendAlign;)V", "GetSetLegendAlign_Lcom_jalrevex_graphview_GraphView_LegendAlign_Handler")]
		public virtual unsafe void SetLegendAlign (global::Com.Jalrevex.Graphview.GraphView.LegendAlign p0)
		{
			if (id_setLegendAlign_Lcom_jalrevex_graphview_GraphView_LegendAlign_ == IntPtr.Zero)
				id_setLegendAlign_Lcom_jalrevex_graphview_GraphView_LegendAlign_ = JNIEnv.GetMethodID (class_ref, "setLegendAlign", "(Lcom/jalrevex/graphview/GraphView$LegendAlign;)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setLegendAlign_Lcom_jalrevex_graphview_GraphView_LegendAlign_, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_setLegendAlign_Lcom_jalrevex_graphview_GraphView_LegendAlign_, new JValue (p0));
		}

		/// <summary>
		/// Delegate cache for Java's setManualYAxis callback.
		/// </summary>
		static Delegate cb_setManualYAxis_Z;
#pragma warning disable 0169
		static Delegate GetSetManualYAxis_ZHandler ()
		{
			if (cb_setManualYAxis_Z == null)
				cb_setManualYAxis_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetManualYAxis_Z);
			return cb_setManualYAxis_Z;
		}

		/// <summary>
		/// Applies Java's flag through the managed SetManualYAxis.
		/// </summary>
		static void n_SetManualYAxis_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Jalrevex.Graphview.GraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetManualYAxis (p0);
		}
#pragma warning restore 0169

		static IntPtr id_setManualYAxis_Z;
		/// <summary>
		/// Forwards setManualYAxis with one boolean.
		/// </summary>
		[Register ("setManualYAxis", "(Z)V", "GetSetManualYAxis_ZHandler")]
		public virtual unsafe void SetManualYAxis (bool p0)
		{
			if (id_setManualYAxis_Z == IntPtr.Zero)
				id_setManualYAxis_Z = JNIEnv.GetMethodID (class_ref, "setManualYAxis", "(Z)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setManualYAxis_Z, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_setManualYAxis_Z, new JValue (p0));
		}

		/// <summary>
		/// Delegate cache for Java's setManualYAxisBounds callback, which carries two doubles.
		/// </summary>
		static Delegate cb_setManualYAxisBounds_DD;
#pragma warning disable 0169
		static Delegate GetSetManualYAxisBounds_DDHandler ()
		{
			if (cb_setManualYAxisBounds_DD == null)
				cb_setManualYAxisBounds_DD = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, double, double>) n_SetManualYAxisBounds_DD);
			return cb_setManualYAxisBounds_DD;
		}

		/// <summary>
		/// Passes both doubles to the managed SetManualYAxisBounds in the order Java gave them.
		/// </summary>
		static void n_SetManualYAxisBounds_DD (IntPtr jnienv, IntPtr native__this, double p0, double p1)
		{
			global::Com.Jalrevex.Graphview.GraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetManualYAxisBounds (p0, p1);
		}
#pragma warning restore 0169

		static IntPtr id_setManualYAxisBounds_DD;
		/// <summary>
		/// Forwards setManualYAxisBounds. p0 and p1 go to Java unchanged and in order, and they are
		/// not compared with each other here.
		/// </summary>
		[Register ("setManualYAxisBounds", "(DD)V", "GetSetManualYAxisBounds_DDHandler")]
		public virtual unsafe void SetManualYAxisBounds (double p0, double p1)
		{
			if (id_setManualYAxisBounds_DD == IntPtr.Zero)
				id_setManualYAxisBounds_DD = JNIEnv.GetMethodID (class_ref, "setManualYAxisBounds", "(DD)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setManualYAxisBounds_DD, new JValue (p0), new JValue (p1));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_setManualYAxisBounds_DD, new JValue (p0), new JValue (p1));
		}

		/// <summary>
		/// Delegate cache for Java's setScalable callback.
		/// </summary>
		static Delegate cb_setScalable_Z;
#pragma warning disable 0169
		static Delegate GetSetScalable_ZHandler ()
		{
			if (cb_setScalable_Z == null)
				cb_setScalable_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetScalable_Z);
			return cb_setScalable_Z;
		}

		/// <summary>
		/// Applies Java's flag through the managed SetScalable.
		/// </summary>
		static void n_SetScalable_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Jalrevex.Graphview.GraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetScalable (p0);
		}
#pragma warning restore 0169

		static IntPtr id_setScalable_Z;
		/// <summary>
		/// Forwards setScalable with one boolean.
		/// </summary>
		[Register ("setScalable", "(Z)V", "GetSetScalable_ZHandler")]
		public virtual unsafe void SetScalable (bool p0)
		{
			if (id_setScalable_Z == IntPtr.Zero)
				id_setScalable_Z = JNIEnv.GetMethodID (class_ref, "setScalable", "(Z)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setScalable_Z, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_setScalable_Z, new JValue (p0));
		}

		/// <summary>
		/// Delegate cache for Java's setTitle callback.
		/// </summary>
		static Delegate cb_setTitle_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetTitle_Ljava_lang_String_Handler ()
		{
			if (cb_setTitle_Ljava_lang_String_ == null)
				cb_setTitle_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetTitle_Ljava_lang_String_);
			return cb_setTitle_Ljava_lang_String_;
		}

		static void n_SetTitle_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Jalrevex.Graphview.GraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// GetString with DoNotTransfer converts the Java string and leaves its reference with
			// the caller.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetTitle (p0);
		}
#pragma warning restore 0169

		static IntPtr id_setTitle_Ljava_lang_String_;
		/// <summary>
		/// Forwards setTitle. The C# string is copied into a new Java string for the call.
		/// </summary>
		[Register ("setTitle", "(Ljava/lang/String;)V", "GetSetTitle_Ljava_lang_String_Handler")]
		public virtual unsafe void SetTitle (string p0)
		{
			if (id_setTitle_Ljava_lang_String_ == IntPtr.Zero)
				id_setTitle_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setTitle", "(Ljava/lang/String;)V");
			// The Java string is a local reference that must outlive the call, so it is freed
			// right after the call returns.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setTitle_Ljava_lang_String_, new JValue (native_p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_setTitle_Ljava_lang_String_, new JValue (native_p0));
			JNIEnv.DeleteLocalRef (native_p0);
		}

		/// <summary>
		/// Delegate cache for Java's setVerticalLabels callback.
		/// </summary>
		static Delegate cb_setVerticalLabels_arrayLjava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetVerticalLabels_arrayLjava_lang_String_Handler ()
		{
			if (cb_setVerticalLabels_arrayLjava_lang_String_ == null)
				cb_setVerticalLabels_arrayLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetVerticalLabels_arrayLjava_lang_String_);
			return cb_setVerticalLabels_arrayLjava_lang_String_;
		}

		/// <summary>
		/// Copies the Java array in, runs SetVerticalLabels, and copies the managed elements back
		/// out, as for horizontal labels.
		/// </summary>
		static void n_SetVerticalLabels_arrayLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Jalrevex.Graphview.GraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string[] p0 = (string[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (string));
			__this.SetVerticalLabels (p0);
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}
#pragma warning restore 0169

		static IntPtr id_setVerticalLabels_arrayLjava_lang_String_;
		/// <summary>
		/// Forwards setVerticalLabels with a Java copy of p0.
		/// </summary>
		[Register ("setVerticalLabels", "([Ljava/lang/String;)V", "GetSetVerticalLabels_arrayLjava_lang_String_Handler")]
		public virtual unsafe void SetVerticalLabels (string[] p0)
		{
			if (id_setVerticalLabels_arrayLjava_lang_String_ == IntPtr.Zero)
				id_setVerticalLabels_arrayLjava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setVerticalLabels", "([Ljava/lang/String;)V");
			// Java receives a new String[]. p0 and that array stay separate until CopyArray below.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setVerticalLabels_arrayLjava_lang_String_, new JValue (native_p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_setVerticalLabels_arrayLjava_lang_String_, new JValue (native_p0));
			// After the call, element changes made by Java are read back into p0 and the local
			// reference is freed. Nothing happens here for a null p0.
			if (p0 != null) {
				JNIEnv.CopyArray (native_p0, p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Delegate cache for Java's setViewPort callback.
		/// </summary>
		static Delegate cb_setViewPort_DD;
#pragma warning disable 0169
		static Delegate GetSetViewPort_DDHandler ()
		{
			if (cb_setViewPort_DD == null)
				cb_setViewPort_DD = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, double, double>) n_SetViewPort_DD);
			return cb_setViewPort_DD;
		}

		/// <summary>
		/// Passes both doubles through to the managed SetViewPort.
		/// </summary>
		static void n_SetViewPort_DD (IntPtr jnienv, IntPtr native__this, double p0, double p1)
		{
			global::Com.Jalrevex.Graphview.GraphView __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetViewPort (p0, p1);
		}
#pragma warning restore 0169

		static IntPtr id_setViewPort_DD;
		/// <summary>
		/// Forwards setViewPort with two doubles, in the order given.
		/// </summary>
		[Register ("setViewPort", "(DD)V", "GetSetViewPort_DDHandler")]
		public virtual unsafe void SetViewPort (double p0, double p1)
		{
			if (id_setViewPort_DD == IntPtr.Zero)
				id_setViewPort_DD = JNIEnv.GetMethodID (class_ref, "setViewPort", "(DD)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setViewPort_DD, new JValue (p0), new JValue (p1));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_setViewPort_DD, new JValue (p0), new JValue (p1));
		}

		/// <summary>
		/// Wraps the Java inner class GraphViewConfig. It has only an internal handle constructor,
		/// so C# code outside this assembly cannot create one with new and only meets wrappers
		/// around existing Java objects.
		/// </summary>
		[global::Android.Runtime.Register ("com/jalrevex/graphview/GraphView$GraphViewConfig", DoNotGenerateAcw=true)]
		public sealed class GraphViewConfig : global::Java.Lang.Object {
			internal GraphViewConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}
		}
		/// <summary>
		/// Wraps the Java inner view GraphViewContentView. Its Java constructor takes the enclosing
		/// GraphView as its first parameter, the form Java uses for inner classes, which is why the
		/// public constructor needs __self.
		/// </summary>
		[global::Android.Runtime.Register ("com/jalrevex/graphview/GraphView$GraphViewContentView", DoNotGenerateAcw=true)]
		public class GraphViewContentView : global::Android.Views.View {
			/// <summary>
			/// This nested type's own class cache, separate from GraphView's, so its member IDs
			/// resolve against the inner class.
			/// </summary>
			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/jalrevex/graphview/GraphView$GraphViewContentView", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (GraphView.GraphViewContentView); }
			}

			/// <summary>
			/// Wraps an existing Java view without creating a new one.
			/// </summary>
			protected GraphViewContentView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Cached ID of the inner constructor that takes the outer GraphView and a Context.
			/// </summary>
			static IntPtr id_ctor_Lcom_jalrevex_graphview_GraphView_Landroid_content_Context_;
			/// <summary>
			/// Creates a new Java content view. __self is passed by its handle as the outer
			/// instance, and p1 is passed as the context.
			/// </summary>
			[Register (".ctor", "(Lcom/jalrevex/graphview/GraphView;Landroid/content/Context;)V", "")]
			public GraphViewContentView (global::Com.Jalrevex.Graphview.GraphView __self, global::Android.Content.Context p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Returns early when the runtime has already bound this peer to a Java object.
				if (Handle != IntPtr.Zero)
					return;

				// A subclass builds its constructor signature from the JNI name of the type that
				// declares it. Example: a subclass nested in a type whose JNI name is a/B yields
				// "(La/B;Landroid/content/Context;)V", so the subclass's Java constructor must
				// take that type first.
				if (GetType () != typeof (GraphViewContentView)) {
					SetHandle (JNIEnv.StartCreateInstance (GetType (), string.Concat ("(L", JNIEnv.GetJniName (((global::System.Reflection.MemberInfo) GetType ()).DeclaringType), ";", "Landroid/content/Context;)V"), new JValue (__self), new JValue (p1)), JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, string.Concat ("(L", JNIEnv.GetJniName (((global::System.Reflection.MemberInfo) GetType ()).DeclaringType), ";", "Landroid/content/Context;)V"), new JValue (__self), new JValue (p1));
					return;
				}

				// Only the exact GraphViewContentView type uses the cached ID and class_ref;
				// subclasses go through the signature string built above.
				if (id_ctor_Lcom_jalrevex_graphview_GraphView_Landroid_content_Context_ == IntPtr.Zero)
					id_ctor_Lcom_jalrevex_graphview_GraphView_Landroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/jalrevex/graphview/GraphView;Landroid/content/Context;)V");
				SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_jalrevex_graphview_GraphView_Landroid_content_Context_, new JValue (__self), new JValue (p1)), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_jalrevex_graphview_GraphView_Landroid_content_Context_, new JValue (__self), new JValue (p1));
			}

		}
		/// <summary>
		/// Wraps the Java data point GraphView$GraphViewData. It implements
		/// IGraphViewDataInterface, so its instances fit the array type that DrawSeries receives.
		/// </summary>
		[global::Android.Runtime.Register ("com/jalrevex/graphview/GraphView$GraphViewData", DoNotGenerateAcw=true)]
		public class GraphViewData : global::Java.Lang.Object, global::Com.Jalrevex.Graphview.IGraphViewDataInterface {

			/// <summary>
			/// Cached field ID for the Java double field valueX, filled on first use by either
			/// accessor.
			/// </summary>
			static IntPtr valueX_jfieldId;
			/// <summary>
			/// Reads and writes the Java field directly with GetDoubleField and SetField, so no
			/// Java method runs. GetX below calls the Java method instead, and the two can differ
			/// if a subclass overrides getX.
			/// </summary>
			[Register ("valueX")]
			public double ValueX {
				get {
					if (valueX_jfieldId == IntPtr.Zero)
						valueX_jfieldId = JNIEnv.GetFieldID (class_ref, "valueX", "D");
					return JNIEnv.GetDoubleField (Handle, valueX_jfieldId);
				}
				set {
					if (valueX_jfieldId == IntPtr.Zero)
						valueX_jfieldId = JNIEnv.GetFieldID (class_ref, "valueX", "D");
					JNIEnv.SetField (Handle, valueX_jfieldId, value);
				}
			}

			/// <summary>
			/// Field ID for valueY, shared by both accessors of ValueY.
			/// </summary>
			static IntPtr valueY_jfieldId;
			/// <summary>
			/// Uses direct field access like ValueX, whereas GetY goes through the Java getter.
			/// </summary>
			[Register ("valueY")]
			public double ValueY {
				get {
					if (valueY_jfieldId == IntPtr.Zero)
						valueY_jfieldId = JNIEnv.GetFieldID (class_ref, "valueY", "D");
					return JNIEnv.GetDoubleField (Handle, valueY_jfieldId);
				}
				set {
					if (valueY_jfieldId == IntPtr.Zero)
						valueY_jfieldId = JNIEnv.GetFieldID (class_ref, "valueY", "D");
					JNIEnv.SetField (Handle, valueY_jfieldId, value);
				}
			}

			/// <summary>
			/// Class cache for the data-point class, used by the field and method lookups above and
			/// below.
			/// </summary>
			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/jalrevex/graphview/GraphView$GraphViewData", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (GraphView.GraphViewData); }
			}

			/// <summary>
			/// Wraps an existing Java data point.
			/// </summary>
			protected GraphViewData (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Cached ID of the (DD)V constructor, which takes two doubles.
			/// </summary>
			static IntPtr id_ctor_DD;
			/// <summary>
			/// Creates a Java data point, passing the two doubles to the Java constructor in the
			/// order p0 then p1.
			/// </summary>
			[Register (".ctor", "(DD)V", "")]
			public GraphViewData (double p0, double p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				if (Handle != IntPtr.Zero)
					return;

				// A subclass instantiates its own Java type, which must declare a (DD)V
				// constructor. No local references need freeing, since both arguments are
				// primitives.
				if (GetType () != typeof (GraphViewData)) {
					SetHandle (JNIEnv.StartCreateInstance (GetType (), "(DD)V", new JValue (p0), new JValue (p1)), JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "(DD)V", new JValue (p0), new JValue (p1));
					return;
				}

				if (id_ctor_DD == IntPtr.Zero)
					id_ctor_DD = JNIEnv.GetMethodID (class_ref, "<init>", "(DD)V");
				SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor_DD, new JValue (p0), new JValue (p1)), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_DD, new JValue (p0), new JValue (p1));
			}

			/// <summary>
			/// Delegate cache for Java's getX callback on a managed subclass.
			/// </summary>
			static Delegate cb_getX;
#pragma warning disable 0169
			static Delegate GetGetXHandler ()
			{
				if (cb_getX == null)
					cb_getX = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, double>) n_GetX);
				return cb_getX;
			}

			/// <summary>
			/// Returns the managed GetX result, so an override of GetX answers Java's getX.
			/// </summary>
			static double n_GetX (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Jalrevex.Graphview.GraphView.GraphViewData __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView.GraphViewData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return __this.GetX ();
			}
#pragma warning restore 0169

			static IntPtr id_getX;
			/// <summary>
			/// Forwards getX. Unlike ValueX, it calls the Java method, with the same
			/// virtual/nonvirtual rule as GraphView's members.
			/// </summary>
			[Register ("getX", "()D", "GetGetXHandler")]
			public virtual unsafe double GetX ()
			{
				if (id_getX == IntPtr.Zero)
					id_getX = JNIEnv.GetMethodID (class_ref, "getX", "()D");
				if (GetType () == ThresholdType)
					return JNIEnv.CallDoubleMethod  (Handle, id_getX);
				else
					return JNIEnv.CallNonvirtualDoubleMethod  (Handle, ThresholdClass, id_getX);
			}

			/// <summary>
			/// Delegate cache for Java's getY callback.
			/// </summary>
			static Delegate cb_getY;
#pragma warning disable 0169
			static Delegate GetGetYHandler ()
			{
				if (cb_getY == null)
					cb_getY = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, double>) n_GetY);
				return cb_getY;
			}

			/// <summary>
			/// Returns the managed GetY result to Java.
			/// </summary>
			static double n_GetY (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Jalrevex.Graphview.GraphView.GraphViewData __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView.GraphViewData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return __this.GetY ();
			}
#pragma warning restore 0169

			static IntPtr id_getY;
			/// <summary>
			/// Forwards getY through the Java method, not the field.
			/// </summary>
			[Register ("getY", "()D", "GetGetYHandler")]
			public virtual unsafe double GetY ()
			{
				if (id_getY == IntPtr.Zero)
					id_getY = JNIEnv.GetMethodID (class_ref, "getY", "()D");
				if (GetType () == ThresholdType)
					return JNIEnv.CallDoubleMethod  (Handle, id_getY);
				else
					return JNIEnv.CallNonvirtualDoubleMethod  (Handle, ThresholdClass, id_getY);
			}

		}
		/// <summary>
		/// Wraps the Java enum GraphView$LegendAlign. The Top, Middle and Bottom properties read
		/// Java static fields, while ValueOf and Values call the Java enum's static methods.
		/// </summary>
		[global::Android.Runtime.Register ("com/jalrevex/graphview/GraphView$LegendAlign", DoNotGenerateAcw=true)]
		public sealed class LegendAlign : global::Java.Lang.Enum {


			/// <summary>
			/// Cached static field ID for BOTTOM.
			/// </summary>
			static IntPtr BOTTOM_jfieldId;
			[Register ("BOTTOM")]
			public static global::Com.Jalrevex.Graphview.GraphView.LegendAlign Bottom {
				// Each read fetches the static field again and wraps the returned local reference
				// with TransferLocalRef.
				get {
					if (BOTTOM_jfieldId == IntPtr.Zero)
						BOTTOM_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "BOTTOM", "Lcom/jalrevex/graphview/GraphView$LegendAlign;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, BOTTOM_jfieldId);
					return global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView.LegendAlign> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (BOTTOM_jfieldId == IntPtr.Zero)
						BOTTOM_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "BOTTOM", "Lcom/jalrevex/graphview/GraphView$LegendAlign;");
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					JNIEnv.SetStaticField (class_ref, BOTTOM_jfieldId, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// Cached static field ID for MIDDLE, resolved with the enum's own type signature.
			/// </summary>
			static IntPtr MIDDLE_jfieldId;
			[Register ("MIDDLE")]
			public static global::Com.Jalrevex.Graphview.GraphView.LegendAlign Middle {
				// Fetched from the Java class on every read, like Bottom.
				get {
					if (MIDDLE_jfieldId == IntPtr.Zero)
						MIDDLE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "MIDDLE", "Lcom/jalrevex/graphview/GraphView$LegendAlign;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, MIDDLE_jfieldId);
					return global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView.LegendAlign> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (MIDDLE_jfieldId == IntPtr.Zero)
						MIDDLE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "MIDDLE", "Lcom/jalrevex/graphview/GraphView$LegendAlign;");
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					JNIEnv.SetStaticField (class_ref, MIDDLE_jfieldId, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// Cached static field ID for TOP.
			/// </summary>
			static IntPtr TOP_jfieldId;
			[Register ("TOP")]
			public static global::Com.Jalrevex.Graphview.GraphView.LegendAlign Top {
				get {
					if (TOP_jfieldId == IntPtr.Zero)
						TOP_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "TOP", "Lcom/jalrevex/graphview/GraphView$LegendAlign;");
					IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, TOP_jfieldId);
					return global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView.LegendAlign> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (TOP_jfieldId == IntPtr.Zero)
						TOP_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "TOP", "Lcom/jalrevex/graphview/GraphView$LegendAlign;");
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					JNIEnv.SetStaticField (class_ref, TOP_jfieldId, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			/// <summary>
			/// Class cache for the enum. All static field and method lookups in this class resolve
			/// against it.
			/// </summary>
			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/jalrevex/graphview/GraphView$LegendAlign", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (GraphView.LegendAlign); }
			}

			/// <summary>
			/// Internal, so C# code outside this assembly obtains values only from the static
			/// properties, ValueOf, Values or wrapped Java results.
			/// </summary>
			internal LegendAlign (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Cached ID of the static valueOf method.
			/// </summary>
			static IntPtr id_valueOf_Ljava_lang_String_;
			/// <summary>
			/// Looks up the constant whose Java name equals p0, for example "TOP". Java's
			/// Enum.valueOf throws IllegalArgumentException for a name with no matching constant,
			/// and that exception surfaces from this call.
			/// </summary>
			[Register ("valueOf", "(Ljava/lang/String;)Lcom/jalrevex/graphview/GraphView$LegendAlign;", "")]
			public static unsafe global::Com.Jalrevex.Graphview.GraphView.LegendAlign ValueOf (string p0)
			{
				if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
					id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/jalrevex/graphview/GraphView$LegendAlign;");
				// The name becomes a local reference that is freed only after the result has been
				// wrapped.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				global::Com.Jalrevex.Graphview.GraphView.LegendAlign __ret = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphView.LegendAlign> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
				JNIEnv.DeleteLocalRef (native_p0);
				return __ret;
			}

			/// <summary>
			/// Cached ID of the static values method.
			/// </summary>
			static IntPtr id_values;
			/// <summary>
			/// Returns all constants as a managed array, in the order Java's values() gives them,
			/// which for a Java enum is declaration order.
			/// </summary>
			[Register ("values", "()[Lcom/jalrevex/graphview/GraphView$LegendAlign;", "")]
			public static unsafe global::Com.Jalrevex.Graphview.GraphView.LegendAlign[] Values ()
			{
				if (id_values == IntPtr.Zero)
					id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/jalrevex/graphview/GraphView$LegendAlign;");
				// GetArray with TransferLocalRef copies the elements into LegendAlign wrappers and
				// releases the Java array's local reference.
				return (global::Com.Jalrevex.Graphview.GraphView.LegendAlign[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (global::Com.Jalrevex.Graphview.GraphView.LegendAlign));
			}

		}
		/// <summary>
		/// Wraps the Java inner view GraphView$VerLabelsView. Like GraphViewContentView, its Java
		/// constructor takes the outer GraphView first.
		/// </summary>
		[global::Android.Runtime.Register ("com/jalrevex/graphview/GraphView$VerLabelsView", DoNotGenerateAcw=true)]
		public class VerLabelsView : global::Android.Views.View {
			/// <summary>
			/// Its own class cache, separate from the enclosing GraphView and the other nested
			/// view.
			/// </summary>
			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/jalrevex/graphview/GraphView$VerLabelsView", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (GraphView.VerLabelsView); }
			}

			/// <summary>
			/// Wraps an existing Java view.
			/// </summary>
			protected VerLabelsView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Cached ID of the inner constructor (GraphView, Context).
			/// </summary>
			static IntPtr id_ctor_Lcom_jalrevex_graphview_GraphView_Landroid_content_Context_;
			/// <summary>
			/// Creates a Java VerLabelsView with __self as its outer instance and p1 as its
			/// context.
			/// </summary>
			[Register (".ctor", "(Lcom/jalrevex/graphview/GraphView;Landroid/content/Context;)V", "")]
			public VerLabelsView (global::Com.Jalrevex.Graphview.GraphView __self, global::Android.Content.Context p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Skips creation when the peer already has a handle.
				if (Handle != IntPtr.Zero)
					return;

				// A subclass derives the outer-type part of its signature from the type that
				// declares it, as in GraphViewContentView. The subclass's Java constructor must
				// match that signature.
				if (GetType () != typeof (VerLabelsView)) {
					SetHandle (JNIEnv.StartCreateInstance (GetType (), string.Concat ("(L", JNIEnv.GetJniName (((global::System.Reflection.MemberInfo) GetType ()).DeclaringType), ";", "Landroid/content/Context;)V"), new JValue (__self), new JValue (p1)), JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, string.Concat ("(L", JNIEnv.GetJniName (((global::System.Reflection.MemberInfo) GetType ()).DeclaringType), ";", "Landroid/content/Context;)V"), new JValue (__self), new JValue (p1));
					return;
				}

				// Exact-type path: resolves and caches the constructor ID, then creates the object
				// in two phases, with SetHandle running before the Java constructor.
				if (id_ctor_Lcom_jalrevex_graphview_GraphView_Landroid_content_Context_ == IntPtr.Zero)
					id_ctor_Lcom_jalrevex_graphview_GraphView_Landroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/jalrevex/graphview/GraphView;Landroid/content/Context;)V");
				SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_jalrevex_graphview_GraphView_Landroid_content_Context_, new JValue (__self), new JValue (p1)), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_jalrevex_graphview_GraphView_Landroid_content_Context_, new JValue (__self), new JValue (p1));
			}

		}
	}
}
