/*
 * Wraps a Java class named GraphViewStyle so managed code can create it and read or change its
 * graph and legend colours, label counts and widths, text size, label alignment and theme text
 * colour through JNI. Each property or method finds its Java method ID on first use, keeps it in a
 * static field, and then calls the Java method on the object's handle. It calls the method
 * virtually when the object is exactly this type, and non-virtually otherwise. For calls coming
 * the other way, each member has a lazily built static delegate and an n_ method that Java reaches
 * through the handler named in its Register attribute. Those methods turn the raw JNI pointers
 * back into the managed object and use its (possibly overridden) member. A constructor must attach
 * a Java object to Handle before any member is used, because every call goes through Handle.
 */
using System;


using Android.Runtime;

namespace Com.Jalrevex.Graphview {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']"
	[global::Android.Runtime.Register ("com/jalrevex/graphview/GraphViewStyle", DoNotGenerateAcw=true)]
	public class GraphViewStyle : global::Java.Lang.Object {
		/// <summary>
		/// Cached JNI reference to the Java class, shared by every instance; it stays zero until
		/// class_ref is first read, and FindClass fills it through the ref argument.
		/// </summary>
		internal static IntPtr java_class_handle;
		/// <summary>
		/// Every method-ID lookup and every non-virtual call in this class goes through this
		/// property, so the class is looked up once and the cached handle is reused after that.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/jalrevex/graphview/GraphViewStyle", ref java_class_handle);
			}
		}

		/// <summary>
		/// Names the Java class whose own implementation non-virtual calls run; returning class_ref
		/// pins those calls to GraphViewStyle's methods even when the managed object is a subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Each member compares GetType() against this value: an exact match means a plain virtual
		/// JNI call, and anything else means a managed subclass and a non-virtual call through
		/// ThresholdClass.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (GraphViewStyle); }
		}

		/// <summary>
		/// Wraps a Java object that already exists instead of creating one; transfer tells the
		/// wrapper whether it takes over the given reference or leaves it with the caller.
		/// </summary>
		protected GraphViewStyle (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Method ID of the Java constructor that takes three ints, looked up on the first
		/// exact-type construction and reused after that; zero means it has not been looked up yet.
		/// </summary>
		static IntPtr id_ctor_III;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/constructor[@name='GraphViewStyle' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[Register (".ctor", "(III)V", "")]
		public GraphViewStyle (int p0, int p1, int p2)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a Java object is already attached, the constructor stops here rather than create
			// and attach a second one with the same arguments.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// A managed subclass has to be created through its own runtime type so that Java
				// builds the subclass's Java type, whose overrides lead back to managed code. The
				// signature "(III)V" means three int parameters and a void return.
				if (GetType () != typeof (GraphViewStyle)) {
					// The Java object is allocated first and its local reference is handed to
					// SetHandle with TransferLocalRef, so the wrapper owns it. The handle must be
					// set before FinishCreateInstance, which works on Handle.
					SetHandle (JNIEnv.StartCreateInstance (GetType (), "(III)V", new JValue (p0), new JValue (p1), new JValue (p2)), JniHandleOwnership.TransferLocalRef);
					// Runs the Java constructor on the new object. The signature and the three
					// JValues must match those passed to StartCreateInstance, or the wrong
					// constructor would be looked up.
					JNIEnv.FinishCreateInstance (Handle, "(III)V", new JValue (p0), new JValue (p1), new JValue (p2));
					return;
				}

				// For the exact type, the constructor is looked up as "<init>" by its JNI
				// signature, once, and the cached ID is reused by every later instance.
				if (id_ctor_III == IntPtr.Zero)
					id_ctor_III = JNIEnv.GetMethodID (class_ref, "<init>", "(III)V");
				// Same two-step creation as the subclass branch, but against the fixed class
				// reference and the cached constructor ID, so GraphViewStyle itself is
				// instantiated.
				SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor_III, new JValue (p0), new JValue (p1), new JValue (p2)), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_III, new JValue (p0), new JValue (p1), new JValue (p2));
			} finally {
			}
		}

		/// <summary>
		/// Method ID of the parameterless Java constructor, cached separately from id_ctor_III
		/// because a different signature gives a different ID.
		/// </summary>
		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/constructor[@name='GraphViewStyle' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public GraphViewStyle ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// As in the three-int constructor, an already attached Java object means construction
			// has nothing left to do.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// "()V" takes no arguments, so no JValues follow the signature here; a managed
				// subclass still has to be created by its runtime type.
				if (GetType () != typeof (GraphViewStyle)) {
					SetHandle (JNIEnv.StartCreateInstance (GetType (), "()V"), JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				// Looked up lazily and kept static, so only the first parameterless construction
				// of this exact type pays for the lookup.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}

		/// <summary>
		/// Delegate handed to the runtime when Java calls getGraphColor on an object whose Java
		/// type routes to managed code. It is kept in a static field so it lives as long as Java
		/// can call it.
		/// </summary>
		static Delegate cb_getGraphColor;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on the getter names this method, so the runtime calls it to get
		/// the callback. CreateDelegate wraps n_GetGraphColor for calls arriving from Java, and the
		/// result is built only once.
		/// </summary>
		static Delegate GetGetGraphColorHandler ()
		{
			if (cb_getGraphColor == null)
				cb_getGraphColor = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetGraphColor);
			return cb_getGraphColor;
		}

		/// <summary>
		/// Entry point from Java: jnienv and native__this are raw JNI pointers. GetObject finds or
		/// makes the managed peer with DoNotTransfer because the reference belongs to the Java
		/// caller, then the property is read virtually so a managed override supplies the value.
		/// </summary>
		static int n_GetGraphColor (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Jalrevex.Graphview.GraphViewStyle __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphViewStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.GraphColor;
		}
#pragma warning restore 0169

		/// <summary>
		/// Setter-side callback cache; its delegate type takes an extra int because the Java setter
		/// takes one.
		/// </summary>
		static Delegate cb_setGraphColor_I;
#pragma warning disable 0169
		/// <summary>
		/// Built lazily like the getter handler and named in the setter's Register attribute, which
		/// is how the runtime finds it.
		/// </summary>
		static Delegate GetSetGraphColor_IHandler ()
		{
			if (cb_setGraphColor_I == null)
				cb_setGraphColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetGraphColor_I);
			return cb_setGraphColor_I;
		}

		/// <summary>
		/// The Java int arrives as p0 unchanged and is written through the managed property, so a
		/// subclass override of the setter sees it.
		/// </summary>
		static void n_SetGraphColor_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Jalrevex.Graphview.GraphViewStyle __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphViewStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.GraphColor = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Getter and setter need separate cached IDs because their names and signatures ("()I" and
		/// "(I)V") differ.
		/// </summary>
		static IntPtr id_getGraphColor;
		static IntPtr id_setGraphColor_I;
		// Metadata.xml XPath field reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/field[@name='graphColor']"
		public virtual unsafe int GraphColor {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/method[@name='getGraphColor' and count(parameter)=0]"
			[Register ("getGraphColor", "()I", "GetGetGraphColorHandler")]
			get {
				// GetMethodID matches by both name and signature; if either string stops matching
				// the Java method, the lookup fails at first use rather than when the class loads.
				if (id_getGraphColor == IntPtr.Zero)
					id_getGraphColor = JNIEnv.GetMethodID (class_ref, "getGraphColor", "()I");
				try {

					// Example: for a managed subclass that overrides GraphColor and calls
					// base.GraphColor, GetType() is not ThresholdType, so CallNonvirtualIntMethod
					// runs GraphViewStyle's own getGraphColor. A virtual call would go to the
					// subclass's Java override and back into the managed override.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod  (Handle, id_getGraphColor);
					else
						return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, id_getGraphColor);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/method[@name='setGraphColor' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setGraphColor", "(I)V", "GetSetGraphColor_IHandler")]
			set {
				// The setter uses its own lazily cached ID so that reading the colour never pays
				// for the setter lookup.
				if (id_setGraphColor_I == IntPtr.Zero)
					id_setGraphColor_I = JNIEnv.GetMethodID (class_ref, "setGraphColor", "(I)V");
				try {
					// One argument slot is allocated on the stack, which avoids a heap array and
					// is freed when the setter returns; this is why the property is declared
					// unsafe.
					JValue* __args = stackalloc JValue [1];
					// The int colour is packed into the JValue as a Java int, and the Java setter
					// receives the value unchanged.
					__args [0] = new JValue (value);
					// The same exact-type test as the getter decides virtual versus non-virtual
					// dispatch, so managed overrides of the setter do not loop through Java.
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod  (Handle, id_setGraphColor_I, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_setGraphColor_I, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// GridColor repeats the GraphColor wiring with different method names. When editing, the
		/// Java name, the JNI signature and the handler name in Register have to stay consistent
		/// with each other.
		/// </summary>
		static Delegate cb_getGridColor;
#pragma warning disable 0169
		/// <summary>
		/// Returns the cached delegate for getGridColor and builds it only on the first request.
		/// </summary>
		static Delegate GetGetGridColorHandler ()
		{
			if (cb_getGridColor == null)
				cb_getGridColor = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetGridColor);
			return cb_getGridColor;
		}

		/// <summary>
		/// Reads GridColor through the managed property of the peer that matches the Java object
		/// calling in.
		/// </summary>
		static int n_GetGridColor (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Jalrevex.Graphview.GraphViewStyle __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphViewStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.GridColor;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cache for the delegate Java invokes for setGridColor on a managed subclass.
		/// </summary>
		static Delegate cb_setGridColor_I;
#pragma warning disable 0169
		static Delegate GetSetGridColor_IHandler ()
		{
			if (cb_setGridColor_I == null)
				cb_setGridColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetGridColor_I);
			return cb_setGridColor_I;
		}

		/// <summary>
		/// Forwards the Java argument into the managed GridColor setter without conversion, since
		/// both sides use an int.
		/// </summary>
		static void n_SetGridColor_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Jalrevex.Graphview.GraphViewStyle __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphViewStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.GridColor = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method IDs for getGridColor and setGridColor, both zero until first use.
		/// </summary>
		static IntPtr id_getGridColor;
		static IntPtr id_setGridColor_I;
		// Metadata.xml XPath field reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/field[@name='gridColor']"
		public virtual unsafe int GridColor {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/method[@name='getGridColor' and count(parameter)=0]"
			[Register ("getGridColor", "()I", "GetGetGridColorHandler")]
			get {
				// Looks up getGridColor with signature "()I", meaning no parameters and an int
				// return.
				if (id_getGridColor == IntPtr.Zero)
					id_getGridColor = JNIEnv.GetMethodID (class_ref, "getGridColor", "()I");
				try {

					// CallIntMethod returns the Java int directly, so the getter needs no
					// conversion step.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod  (Handle, id_getGridColor);
					else
						return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, id_getGridColor);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/method[@name='setGridColor' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setGridColor", "(I)V", "GetSetGridColor_IHandler")]
			set {
				// Resolves setGridColor, "(I)V", the first time the property is assigned.
				if (id_setGridColor_I == IntPtr.Zero)
					id_setGridColor_I = JNIEnv.GetMethodID (class_ref, "setGridColor", "(I)V");
				try {
					// The single stack slot holds the new grid colour for the JNI call.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (value);
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod  (Handle, id_setGridColor_I, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_setGridColor_I, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Callback cache for getHorizontalLabelsColor, created on demand and kept static.
		/// </summary>
		static Delegate cb_getHorizontalLabelsColor;
#pragma warning disable 0169
		/// <summary>
		/// Lazily wraps n_GetHorizontalLabelsColor; later calls return the same delegate.
		/// </summary>
		static Delegate GetGetHorizontalLabelsColorHandler ()
		{
			if (cb_getHorizontalLabelsColor == null)
				cb_getHorizontalLabelsColor = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetHorizontalLabelsColor);
			return cb_getHorizontalLabelsColor;
		}

		/// <summary>
		/// Java-to-managed path for reading the horizontal label colour; the peer lookup leaves the
		/// Java reference owned by the caller.
		/// </summary>
		static int n_GetHorizontalLabelsColor (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Jalrevex.Graphview.GraphViewStyle __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphViewStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.HorizontalLabelsColor;
		}
#pragma warning restore 0169

		static Delegate cb_setHorizontalLabelsColor_I;
#pragma warning disable 0169
		/// <summary>
		/// Supplies the delegate behind setHorizontalLabelsColor for Java types that route to
		/// managed code.
		/// </summary>
		static Delegate GetSetHorizontalLabelsColor_IHandler ()
		{
			if (cb_setHorizontalLabelsColor_I == null)
				cb_setHorizontalLabelsColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetHorizontalLabelsColor_I);
			return cb_setHorizontalLabelsColor_I;
		}

		/// <summary>
		/// Passes the incoming int to the managed HorizontalLabelsColor setter.
		/// </summary>
		static void n_SetHorizontalLabelsColor_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Jalrevex.Graphview.GraphViewStyle __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphViewStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.HorizontalLabelsColor = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// The getter's and setter's method IDs are cached per class, not per instance.
		/// </summary>
		static IntPtr id_getHorizontalLabelsColor;
		static IntPtr id_setHorizontalLabelsColor_I;
		// Metadata.xml XPath field reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/field[@name='horizontalLabelsColor']"
		public virtual unsafe int HorizontalLabelsColor {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/method[@name='getHorizontalLabelsColor' and count(parameter)=0]"
			[Register ("getHorizontalLabelsColor", "()I", "GetGetHorizontalLabelsColorHandler")]
			get {
				// The first read resolves getHorizontalLabelsColor, and every later read reuses
				// the ID.
				if (id_getHorizontalLabelsColor == IntPtr.Zero)
					id_getHorizontalLabelsColor = JNIEnv.GetMethodID (class_ref, "getHorizontalLabelsColor", "()I");
				try {

					// The exact type calls the Java method virtually, while a subclass goes
					// through ThresholdClass to reach GraphViewStyle's own implementation.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod  (Handle, id_getHorizontalLabelsColor);
					else
						return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, id_getHorizontalLabelsColor);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/method[@name='setHorizontalLabelsColor' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setHorizontalLabelsColor", "(I)V", "GetSetHorizontalLabelsColor_IHandler")]
			set {
				// The first assignment resolves setHorizontalLabelsColor.
				if (id_setHorizontalLabelsColor_I == IntPtr.Zero)
					id_setHorizontalLabelsColor_I = JNIEnv.GetMethodID (class_ref, "setHorizontalLabelsColor", "(I)V");
				try {
					// One JValue carries the colour across JNI.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (value);
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod  (Handle, id_setHorizontalLabelsColor_I, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_setHorizontalLabelsColor_I, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Delegate cache for getLegendBorder, used only when Java calls into a managed type.
		/// </summary>
		static Delegate cb_getLegendBorder;
#pragma warning disable 0169
		/// <summary>
		/// Builds the getLegendBorder callback on first request and reuses it afterwards.
		/// </summary>
		static Delegate GetGetLegendBorderHandler ()
		{
			if (cb_getLegendBorder == null)
				cb_getLegendBorder = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetLegendBorder);
			return cb_getLegendBorder;
		}

		/// <summary>
		/// Reads LegendBorder from the managed peer of the calling Java object and returns it as a
		/// Java int.
		/// </summary>
		static int n_GetLegendBorder (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Jalrevex.Graphview.GraphViewStyle __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphViewStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.LegendBorder;
		}
#pragma warning restore 0169

		static Delegate cb_setLegendBorder_I;
#pragma warning disable 0169
		/// <summary>
		/// Handler getter named in the setLegendBorder Register attribute.
		/// </summary>
		static Delegate GetSetLegendBorder_IHandler ()
		{
			if (cb_setLegendBorder_I == null)
				cb_setLegendBorder_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetLegendBorder_I);
			return cb_setLegendBorder_I;
		}

		/// <summary>
		/// Writes the Java-supplied border value through the managed property.
		/// </summary>
		static void n_SetLegendBorder_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Jalrevex.Graphview.GraphViewStyle __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphViewStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.LegendBorder = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// IDs for getLegendBorder and setLegendBorder, resolved independently.
		/// </summary>
		static IntPtr id_getLegendBorder;
		static IntPtr id_setLegendBorder_I;
		// Metadata.xml XPath field reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/field[@name='legendBorder']"
		public virtual unsafe int LegendBorder {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/method[@name='getLegendBorder' and count(parameter)=0]"
			[Register ("getLegendBorder", "()I", "GetGetLegendBorderHandler")]
			get {
				// "()I" must match the Java getter exactly for the lookup to succeed.
				if (id_getLegendBorder == IntPtr.Zero)
					id_getLegendBorder = JNIEnv.GetMethodID (class_ref, "getLegendBorder", "()I");
				try {

					// The returned int is whatever the Java object holds; this wrapper does no
					// range checks.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod  (Handle, id_getLegendBorder);
					else
						return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, id_getLegendBorder);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/method[@name='setLegendBorder' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setLegendBorder", "(I)V", "GetSetLegendBorder_IHandler")]
			set {
				// The first assignment resolves setLegendBorder with signature "(I)V".
				if (id_setLegendBorder_I == IntPtr.Zero)
					id_setLegendBorder_I = JNIEnv.GetMethodID (class_ref, "setLegendBorder", "(I)V");
				try {
					// The stack-allocated argument avoids an allocation on each assignment.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (value);
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod  (Handle, id_setLegendBorder_I, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_setLegendBorder_I, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Callback cache for getLegendMarginBottom.
		/// </summary>
		static Delegate cb_getLegendMarginBottom;
#pragma warning disable 0169
		/// <summary>
		/// Lazy creation: a null cache is filled once and then returned on every call.
		/// </summary>
		static Delegate GetGetLegendMarginBottomHandler ()
		{
			if (cb_getLegendMarginBottom == null)
				cb_getLegendMarginBottom = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetLegendMarginBottom);
			return cb_getLegendMarginBottom;
		}

		/// <summary>
		/// Reads LegendMarginBottom on the managed peer for a call that starts in Java.
		/// </summary>
		static int n_GetLegendMarginBottom (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Jalrevex.Graphview.GraphViewStyle __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphViewStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.LegendMarginBottom;
		}
#pragma warning restore 0169

		static Delegate cb_setLegendMarginBottom_I;
#pragma warning disable 0169
		/// <summary>
		/// Provides the setLegendMarginBottom callback delegate.
		/// </summary>
		static Delegate GetSetLegendMarginBottom_IHandler ()
		{
			if (cb_setLegendMarginBottom_I == null)
				cb_setLegendMarginBottom_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetLegendMarginBottom_I);
			return cb_setLegendMarginBottom_I;
		}

		/// <summary>
		/// Forwards the int argument to the managed LegendMarginBottom setter.
		/// </summary>
		static void n_SetLegendMarginBottom_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Jalrevex.Graphview.GraphViewStyle __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphViewStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.LegendMarginBottom = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached IDs for the bottom-margin getter and setter.
		/// </summary>
		static IntPtr id_getLegendMarginBottom;
		static IntPtr id_setLegendMarginBottom_I;
		// Metadata.xml XPath field reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/field[@name='legendMarginBottom']"
		public virtual unsafe int LegendMarginBottom {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/method[@name='getLegendMarginBottom' and count(parameter)=0]"
			[Register ("getLegendMarginBottom", "()I", "GetGetLegendMarginBottomHandler")]
			get {
				// Resolves getLegendMarginBottom on first read.
				if (id_getLegendMarginBottom == IntPtr.Zero)
					id_getLegendMarginBottom = JNIEnv.GetMethodID (class_ref, "getLegendMarginBottom", "()I");
				try {

					// Dispatch follows the same exact-type rule as every other member here.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod  (Handle, id_getLegendMarginBottom);
					else
						return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, id_getLegendMarginBottom);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/method[@name='setLegendMarginBottom' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setLegendMarginBottom", "(I)V", "GetSetLegendMarginBottom_IHandler")]
			set {
				// Resolves setLegendMarginBottom on first assignment.
				if (id_setLegendMarginBottom_I == IntPtr.Zero)
					id_setLegendMarginBottom_I = JNIEnv.GetMethodID (class_ref, "setLegendMarginBottom", "(I)V");
				try {
					// Packs the margin into a single JValue for the call.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (value);
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod  (Handle, id_setLegendMarginBottom_I, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_setLegendMarginBottom_I, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Callback cache for getLegendSpacing.
		/// </summary>
		static Delegate cb_getLegendSpacing;
#pragma warning disable 0169
		/// <summary>
		/// Returns the lazily built getLegendSpacing delegate.
		/// </summary>
		static Delegate GetGetLegendSpacingHandler ()
		{
			if (cb_getLegendSpacing == null)
				cb_getLegendSpacing = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetLegendSpacing);
			return cb_getLegendSpacing;
		}

		/// <summary>
		/// Managed side of a Java call to getLegendSpacing; it returns the peer's LegendSpacing.
		/// </summary>
		static int n_GetLegendSpacing (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Jalrevex.Graphview.GraphViewStyle __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphViewStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.LegendSpacing;
		}
#pragma warning restore 0169

		static Delegate cb_setLegendSpacing_I;
#pragma warning disable 0169
		/// <summary>
		/// Provides the setLegendSpacing callback delegate, building it once.
		/// </summary>
		static Delegate GetSetLegendSpacing_IHandler ()
		{
			if (cb_setLegendSpacing_I == null)
				cb_setLegendSpacing_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetLegendSpacing_I);
			return cb_setLegendSpacing_I;
		}

		/// <summary>
		/// Passes the spacing value from Java into the managed setter.
		/// </summary>
		static void n_SetLegendSpacing_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Jalrevex.Graphview.GraphViewStyle __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphViewStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.LegendSpacing = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method IDs for the legend spacing accessors.
		/// </summary>
		static IntPtr id_getLegendSpacing;
		static IntPtr id_setLegendSpacing_I;
		// Metadata.xml XPath field reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/field[@name='legendSpacing']"
		public virtual unsafe int LegendSpacing {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/method[@name='getLegendSpacing' and count(parameter)=0]"
			[Register ("getLegendSpacing", "()I", "GetGetLegendSpacingHandler")]
			get {
				// The first read resolves getLegendSpacing.
				if (id_getLegendSpacing == IntPtr.Zero)
					id_getLegendSpacing = JNIEnv.GetMethodID (class_ref, "getLegendSpacing", "()I");
				try {

					// The int result comes straight from the JNI call.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod  (Handle, id_getLegendSpacing);
					else
						return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, id_getLegendSpacing);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/method[@name='setLegendSpacing' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setLegendSpacing", "(I)V", "GetSetLegendSpacing_IHandler")]
			set {
				// The first assignment resolves setLegendSpacing.
				if (id_setLegendSpacing_I == IntPtr.Zero)
					id_setLegendSpacing_I = JNIEnv.GetMethodID (class_ref, "setLegendSpacing", "(I)V");
				try {
					// One stack slot carries the spacing argument.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (value);
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod  (Handle, id_setLegendSpacing_I, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_setLegendSpacing_I, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Callback cache for getLegendWidth.
		/// </summary>
		static Delegate cb_getLegendWidth;
#pragma warning disable 0169
		/// <summary>
		/// Builds the getLegendWidth delegate once on demand.
		/// </summary>
		static Delegate GetGetLegendWidthHandler ()
		{
			if (cb_getLegendWidth == null)
				cb_getLegendWidth = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetLegendWidth);
			return cb_getLegendWidth;
		}

		/// <summary>
		/// Reads LegendWidth on the managed peer when Java calls getLegendWidth.
		/// </summary>
		static int n_GetLegendWidth (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Jalrevex.Graphview.GraphViewStyle __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphViewStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.LegendWidth;
		}
#pragma warning restore 0169

		static Delegate cb_setLegendWidth_I;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the callback for setLegendWidth.
		/// </summary>
		static Delegate GetSetLegendWidth_IHandler ()
		{
			if (cb_setLegendWidth_I == null)
				cb_setLegendWidth_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetLegendWidth_I);
			return cb_setLegendWidth_I;
		}

		/// <summary>
		/// Applies the Java-supplied width through the managed property.
		/// </summary>
		static void n_SetLegendWidth_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Jalrevex.Graphview.GraphViewStyle __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphViewStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.LegendWidth = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached IDs for the legend width getter and setter.
		/// </summary>
		static IntPtr id_getLegendWidth;
		static IntPtr id_setLegendWidth_I;
		// Metadata.xml XPath field reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/field[@name='legendWidth']"
		public virtual unsafe int LegendWidth {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/method[@name='getLegendWidth' and count(parameter)=0]"
			[Register ("getLegendWidth", "()I", "GetGetLegendWidthHandler")]
			get {
				// Resolves getLegendWidth, "()I", on first use.
				if (id_getLegendWidth == IntPtr.Zero)
					id_getLegendWidth = JNIEnv.GetMethodID (class_ref, "getLegendWidth", "()I");
				try {

					// A managed subclass reaches GraphViewStyle's getLegendWidth non-virtually.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod  (Handle, id_getLegendWidth);
					else
						return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, id_getLegendWidth);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/method[@name='setLegendWidth' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setLegendWidth", "(I)V", "GetSetLegendWidth_IHandler")]
			set {
				// Resolves setLegendWidth, "(I)V", on first use.
				if (id_setLegendWidth_I == IntPtr.Zero)
					id_setLegendWidth_I = JNIEnv.GetMethodID (class_ref, "setLegendWidth", "(I)V");
				try {
					// The width is passed as one JValue.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (value);
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod  (Handle, id_setLegendWidth_I, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_setLegendWidth_I, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Callback cache for getNumHorizontalLabels.
		/// </summary>
		static Delegate cb_getNumHorizontalLabels;
#pragma warning disable 0169
		/// <summary>
		/// Returns the getNumHorizontalLabels delegate and creates it on the first call.
		/// </summary>
		static Delegate GetGetNumHorizontalLabelsHandler ()
		{
			if (cb_getNumHorizontalLabels == null)
				cb_getNumHorizontalLabels = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetNumHorizontalLabels);
			return cb_getNumHorizontalLabels;
		}

		/// <summary>
		/// Reads the horizontal label count from the managed peer for a Java caller.
		/// </summary>
		static int n_GetNumHorizontalLabels (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Jalrevex.Graphview.GraphViewStyle __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphViewStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.NumHorizontalLabels;
		}
#pragma warning restore 0169

		static Delegate cb_setNumHorizontalLabels_I;
#pragma warning disable 0169
		/// <summary>
		/// Lazily supplies the setNumHorizontalLabels callback.
		/// </summary>
		static Delegate GetSetNumHorizontalLabels_IHandler ()
		{
			if (cb_setNumHorizontalLabels_I == null)
				cb_setNumHorizontalLabels_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetNumHorizontalLabels_I);
			return cb_setNumHorizontalLabels_I;
		}

		/// <summary>
		/// Passes the count from Java unchanged; zero or negative values are not filtered here.
		/// </summary>
		static void n_SetNumHorizontalLabels_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Jalrevex.Graphview.GraphViewStyle __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphViewStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.NumHorizontalLabels = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// IDs for the horizontal label count accessors.
		/// </summary>
		static IntPtr id_getNumHorizontalLabels;
		static IntPtr id_setNumHorizontalLabels_I;
		// Metadata.xml XPath field reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/field[@name='numHorizontalLabels']"
		public virtual unsafe int NumHorizontalLabels {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/method[@name='getNumHorizontalLabels' and count(parameter)=0]"
			[Register ("getNumHorizontalLabels", "()I", "GetGetNumHorizontalLabelsHandler")]
			get {
				// The first read resolves getNumHorizontalLabels.
				if (id_getNumHorizontalLabels == IntPtr.Zero)
					id_getNumHorizontalLabels = JNIEnv.GetMethodID (class_ref, "getNumHorizontalLabels", "()I");
				try {

					// Virtual for the exact type, non-virtual through ThresholdClass for
					// subclasses.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod  (Handle, id_getNumHorizontalLabels);
					else
						return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, id_getNumHorizontalLabels);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/method[@name='setNumHorizontalLabels' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setNumHorizontalLabels", "(I)V", "GetSetNumHorizontalLabels_IHandler")]
			set {
				// The first assignment resolves setNumHorizontalLabels.
				if (id_setNumHorizontalLabels_I == IntPtr.Zero)
					id_setNumHorizontalLabels_I = JNIEnv.GetMethodID (class_ref, "setNumHorizontalLabels", "(I)V");
				try {
					// One stack slot holds the new count.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (value);
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod  (Handle, id_setNumHorizontalLabels_I, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_setNumHorizontalLabels_I, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Callback cache for getNumVerticalLabels.
		/// </summary>
		static Delegate cb_getNumVerticalLabels;
#pragma warning disable 0169
		/// <summary>
		/// Creates the getNumVerticalLabels delegate once.
		/// </summary>
		static Delegate GetGetNumVerticalLabelsHandler ()
		{
			if (cb_getNumVerticalLabels == null)
				cb_getNumVerticalLabels = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetNumVerticalLabels);
			return cb_getNumVerticalLabels;
		}

		/// <summary>
		/// Reads the vertical label count from the managed peer for a Java caller.
		/// </summary>
		static int n_GetNumVerticalLabels (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Jalrevex.Graphview.GraphViewStyle __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphViewStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.NumVerticalLabels;
		}
#pragma warning restore 0169

		static Delegate cb_setNumVerticalLabels_I;
#pragma warning disable 0169
		/// <summary>
		/// Lazily supplies the setNumVerticalLabels callback.
		/// </summary>
		static Delegate GetSetNumVerticalLabels_IHandler ()
		{
			if (cb_setNumVerticalLabels_I == null)
				cb_setNumVerticalLabels_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetNumVerticalLabels_I);
			return cb_setNumVerticalLabels_I;
		}

		/// <summary>
		/// Forwards the Java int to the managed NumVerticalLabels setter.
		/// </summary>
		static void n_SetNumVerticalLabels_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Jalrevex.Graphview.GraphViewStyle __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphViewStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.NumVerticalLabels = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// IDs for the vertical label count accessors.
		/// </summary>
		static IntPtr id_getNumVerticalLabels;
		static IntPtr id_setNumVerticalLabels_I;
		// Metadata.xml XPath field reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/field[@name='numVerticalLabels']"
		public virtual unsafe int NumVerticalLabels {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/method[@name='getNumVerticalLabels' and count(parameter)=0]"
			[Register ("getNumVerticalLabels", "()I", "GetGetNumVerticalLabelsHandler")]
			get {
				// Resolves getNumVerticalLabels on first read.
				if (id_getNumVerticalLabels == IntPtr.Zero)
					id_getNumVerticalLabels = JNIEnv.GetMethodID (class_ref, "getNumVerticalLabels", "()I");
				try {

					// The count comes back as a plain Java int.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod  (Handle, id_getNumVerticalLabels);
					else
						return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, id_getNumVerticalLabels);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/method[@name='setNumVerticalLabels' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setNumVerticalLabels", "(I)V", "GetSetNumVerticalLabels_IHandler")]
			set {
				// Resolves setNumVerticalLabels on first assignment.
				if (id_setNumVerticalLabels_I == IntPtr.Zero)
					id_setNumVerticalLabels_I = JNIEnv.GetMethodID (class_ref, "setNumVerticalLabels", "(I)V");
				try {
					// The count travels in a single JValue.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (value);
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod  (Handle, id_setNumVerticalLabels_I, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_setNumVerticalLabels_I, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Callback cache for getTextSize. Unlike the int accessors, its delegate returns a float.
		/// </summary>
		static Delegate cb_getTextSize;
#pragma warning disable 0169
		/// <summary>
		/// The delegate type is Func&lt;IntPtr, IntPtr, float&gt; because the Java getter returns a
		/// float.
		/// </summary>
		static Delegate GetGetTextSizeHandler ()
		{
			if (cb_getTextSize == null)
				cb_getTextSize = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetTextSize);
			return cb_getTextSize;
		}

		/// <summary>
		/// Returns the peer's TextSize as a Java float for a call starting in Java.
		/// </summary>
		static float n_GetTextSize (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Jalrevex.Graphview.GraphViewStyle __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphViewStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.TextSize;
		}
#pragma warning restore 0169

		static Delegate cb_setTextSize_F;
#pragma warning disable 0169
		/// <summary>
		/// The setter callback takes a float, matching the Java signature "(F)V".
		/// </summary>
		static Delegate GetSetTextSize_FHandler ()
		{
			if (cb_setTextSize_F == null)
				cb_setTextSize_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetTextSize_F);
			return cb_setTextSize_F;
		}

		/// <summary>
		/// Forwards the float argument into the managed TextSize setter.
		/// </summary>
		static void n_SetTextSize_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::Com.Jalrevex.Graphview.GraphViewStyle __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphViewStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.TextSize = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// IDs for the float-typed text size accessors; the _F suffix follows the float parameter.
		/// </summary>
		static IntPtr id_getTextSize;
		static IntPtr id_setTextSize_F;
		// Metadata.xml XPath field reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/field[@name='textSize']"
		public virtual unsafe float TextSize {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/method[@name='getTextSize' and count(parameter)=0]"
			[Register ("getTextSize", "()F", "GetGetTextSizeHandler")]
			get {
				// "()F" means no parameters and a float return, so the lookup uses that signature.
				if (id_getTextSize == IntPtr.Zero)
					id_getTextSize = JNIEnv.GetMethodID (class_ref, "getTextSize", "()F");
				try {

					// CallFloatMethod is used instead of CallIntMethod because the Java return
					// type is float.
					if (GetType () == ThresholdType)
						return JNIEnv.CallFloatMethod  (Handle, id_getTextSize);
					else
						return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, id_getTextSize);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/method[@name='setTextSize' and count(parameter)=1 and parameter[1][@type='float']]"
			[Register ("setTextSize", "(F)V", "GetSetTextSize_FHandler")]
			set {
				// Resolves setTextSize with signature "(F)V".
				if (id_setTextSize_F == IntPtr.Zero)
					id_setTextSize_F = JNIEnv.GetMethodID (class_ref, "setTextSize", "(F)V");
				try {
					// JValue(float) stores the value as a Java float, so the size reaches Java
					// unconverted.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (value);
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod  (Handle, id_setTextSize_F, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_setTextSize_F, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Callback cache for getVerticalLabelsAlign. Its delegate returns an IntPtr because the
		/// Java result is an object reference.
		/// </summary>
		static Delegate cb_getVerticalLabelsAlign;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate once; the return type is a JNI handle instead of a primitive.
		/// </summary>
		static Delegate GetGetVerticalLabelsAlignHandler ()
		{
			if (cb_getVerticalLabelsAlign == null)
				cb_getVerticalLabelsAlign = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetVerticalLabelsAlign);
			return cb_getVerticalLabelsAlign;
		}

		/// <summary>
		/// The managed Align value has to go back to Java as a reference, so ToLocalJniHandle makes
		/// a new local reference for the Java caller to receive.
		/// </summary>
		static IntPtr n_GetVerticalLabelsAlign (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Jalrevex.Graphview.GraphViewStyle __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphViewStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.VerticalLabelsAlign);
		}
#pragma warning restore 0169

		static Delegate cb_setVerticalLabelsAlign_Landroid_graphics_Paint_Align_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the setVerticalLabelsAlign callback, whose argument arrives as a raw
		/// object handle.
		/// </summary>
		static Delegate GetSetVerticalLabelsAlign_Landroid_graphics_Paint_Align_Handler ()
		{
			if (cb_setVerticalLabelsAlign_Landroid_graphics_Paint_Align_ == null)
				cb_setVerticalLabelsAlign_Landroid_graphics_Paint_Align_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetVerticalLabelsAlign_Landroid_graphics_Paint_Align_);
			return cb_setVerticalLabelsAlign_Landroid_graphics_Paint_Align_;
		}

		/// <summary>
		/// The incoming handle is wrapped as a Paint.Align with DoNotTransfer, since the reference
		/// stays with the Java caller, and is then passed to the managed setter.
		/// </summary>
		static void n_SetVerticalLabelsAlign_Landroid_graphics_Paint_Align_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Jalrevex.Graphview.GraphViewStyle __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphViewStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Paint.Align p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Paint.Align> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.VerticalLabelsAlign = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// IDs for the alignment accessors; the long name encodes the Paint.Align parameter type.
		/// </summary>
		static IntPtr id_getVerticalLabelsAlign;
		static IntPtr id_setVerticalLabelsAlign_Landroid_graphics_Paint_Align_;
		// Metadata.xml XPath field reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/field[@name='verticalLabelsAlign']"
		public virtual unsafe global::Android.Graphics.Paint.Align VerticalLabelsAlign {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/method[@name='getVerticalLabelsAlign' and count(parameter)=0]"
			[Register ("getVerticalLabelsAlign", "()Landroid/graphics/Paint$Align;", "GetGetVerticalLabelsAlignHandler")]
			get {
				// In a JNI type name, "$" separates the nested Align class from Paint, and "L...;"
				// marks an object type.
				if (id_getVerticalLabelsAlign == IntPtr.Zero)
					id_getVerticalLabelsAlign = JNIEnv.GetMethodID (class_ref, "getVerticalLabelsAlign", "()Landroid/graphics/Paint$Align;");
				try {

					// CallObjectMethod returns a local reference, and GetObject with
					// TransferLocalRef makes the returned wrapper take that reference over.
					if (GetType () == ThresholdType)
						return global::Java.Lang.Object.GetObject<global::Android.Graphics.Paint.Align> (JNIEnv.CallObjectMethod  (Handle, id_getVerticalLabelsAlign), JniHandleOwnership.TransferLocalRef);
					else
						return global::Java.Lang.Object.GetObject<global::Android.Graphics.Paint.Align> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, id_getVerticalLabelsAlign), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/method[@name='setVerticalLabelsAlign' and count(parameter)=1 and parameter[1][@type='android.graphics.Paint.Align']]"
			[Register ("setVerticalLabelsAlign", "(Landroid/graphics/Paint$Align;)V", "GetSetVerticalLabelsAlign_Landroid_graphics_Paint_Align_Handler")]
			set {
				// Resolves setVerticalLabelsAlign with the object-typed signature on first
				// assignment.
				if (id_setVerticalLabelsAlign_Landroid_graphics_Paint_Align_ == IntPtr.Zero)
					id_setVerticalLabelsAlign_Landroid_graphics_Paint_Align_ = JNIEnv.GetMethodID (class_ref, "setVerticalLabelsAlign", "(Landroid/graphics/Paint$Align;)V");
				try {
					JValue* __args = stackalloc JValue [1];
					// Building a JValue from the Align wrapper passes its Java handle, so Java
					// receives the same object and not a copy of its fields.
					__args [0] = new JValue (value);
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod  (Handle, id_setVerticalLabelsAlign_Landroid_graphics_Paint_Align_, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_setVerticalLabelsAlign_Landroid_graphics_Paint_Align_, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Callback cache for getVerticalLabelsColor.
		/// </summary>
		static Delegate cb_getVerticalLabelsColor;
#pragma warning disable 0169
		/// <summary>
		/// Creates the getVerticalLabelsColor delegate on first request.
		/// </summary>
		static Delegate GetGetVerticalLabelsColorHandler ()
		{
			if (cb_getVerticalLabelsColor == null)
				cb_getVerticalLabelsColor = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetVerticalLabelsColor);
			return cb_getVerticalLabelsColor;
		}

		/// <summary>
		/// Reads the vertical label colour from the managed peer for a Java caller.
		/// </summary>
		static int n_GetVerticalLabelsColor (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Jalrevex.Graphview.GraphViewStyle __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphViewStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.VerticalLabelsColor;
		}
#pragma warning restore 0169

		static Delegate cb_setVerticalLabelsColor_I;
#pragma warning disable 0169
		/// <summary>
		/// Lazily supplies the setVerticalLabelsColor callback.
		/// </summary>
		static Delegate GetSetVerticalLabelsColor_IHandler ()
		{
			if (cb_setVerticalLabelsColor_I == null)
				cb_setVerticalLabelsColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetVerticalLabelsColor_I);
			return cb_setVerticalLabelsColor_I;
		}

		/// <summary>
		/// Passes the colour int from Java to the managed setter.
		/// </summary>
		static void n_SetVerticalLabelsColor_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Jalrevex.Graphview.GraphViewStyle __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphViewStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.VerticalLabelsColor = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// IDs for the vertical label colour accessors.
		/// </summary>
		static IntPtr id_getVerticalLabelsColor;
		static IntPtr id_setVerticalLabelsColor_I;
		// Metadata.xml XPath field reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/field[@name='verticalLabelsColor']"
		public virtual unsafe int VerticalLabelsColor {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/method[@name='getVerticalLabelsColor' and count(parameter)=0]"
			[Register ("getVerticalLabelsColor", "()I", "GetGetVerticalLabelsColorHandler")]
			get {
				// Resolves getVerticalLabelsColor on first read.
				if (id_getVerticalLabelsColor == IntPtr.Zero)
					id_getVerticalLabelsColor = JNIEnv.GetMethodID (class_ref, "getVerticalLabelsColor", "()I");
				try {

					// Same exact-type dispatch test as the other colour properties.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod  (Handle, id_getVerticalLabelsColor);
					else
						return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, id_getVerticalLabelsColor);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/method[@name='setVerticalLabelsColor' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setVerticalLabelsColor", "(I)V", "GetSetVerticalLabelsColor_IHandler")]
			set {
				// Resolves setVerticalLabelsColor on first assignment.
				if (id_setVerticalLabelsColor_I == IntPtr.Zero)
					id_setVerticalLabelsColor_I = JNIEnv.GetMethodID (class_ref, "setVerticalLabelsColor", "(I)V");
				try {
					// One JValue carries the colour.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (value);
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod  (Handle, id_setVerticalLabelsColor_I, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_setVerticalLabelsColor_I, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Callback cache for getVerticalLabelsWidth.
		/// </summary>
		static Delegate cb_getVerticalLabelsWidth;
#pragma warning disable 0169
		/// <summary>
		/// Builds the getVerticalLabelsWidth delegate once.
		/// </summary>
		static Delegate GetGetVerticalLabelsWidthHandler ()
		{
			if (cb_getVerticalLabelsWidth == null)
				cb_getVerticalLabelsWidth = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetVerticalLabelsWidth);
			return cb_getVerticalLabelsWidth;
		}

		/// <summary>
		/// Reads VerticalLabelsWidth from the managed peer for a Java caller.
		/// </summary>
		static int n_GetVerticalLabelsWidth (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Jalrevex.Graphview.GraphViewStyle __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphViewStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.VerticalLabelsWidth;
		}
#pragma warning restore 0169

		static Delegate cb_setVerticalLabelsWidth_I;
#pragma warning disable 0169
		/// <summary>
		/// Lazily supplies the setVerticalLabelsWidth callback.
		/// </summary>
		static Delegate GetSetVerticalLabelsWidth_IHandler ()
		{
			if (cb_setVerticalLabelsWidth_I == null)
				cb_setVerticalLabelsWidth_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetVerticalLabelsWidth_I);
			return cb_setVerticalLabelsWidth_I;
		}

		/// <summary>
		/// Forwards the width from Java to the managed setter unchanged.
		/// </summary>
		static void n_SetVerticalLabelsWidth_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Jalrevex.Graphview.GraphViewStyle __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphViewStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.VerticalLabelsWidth = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// IDs for the vertical label width accessors.
		/// </summary>
		static IntPtr id_getVerticalLabelsWidth;
		static IntPtr id_setVerticalLabelsWidth_I;
		// Metadata.xml XPath field reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/field[@name='verticalLabelsWidth']"
		public virtual unsafe int VerticalLabelsWidth {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/method[@name='getVerticalLabelsWidth' and count(parameter)=0]"
			[Register ("getVerticalLabelsWidth", "()I", "GetGetVerticalLabelsWidthHandler")]
			get {
				// Resolves getVerticalLabelsWidth on first read.
				if (id_getVerticalLabelsWidth == IntPtr.Zero)
					id_getVerticalLabelsWidth = JNIEnv.GetMethodID (class_ref, "getVerticalLabelsWidth", "()I");
				try {

					// The width comes back as a Java int without conversion.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod  (Handle, id_getVerticalLabelsWidth);
					else
						return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, id_getVerticalLabelsWidth);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/method[@name='setVerticalLabelsWidth' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setVerticalLabelsWidth", "(I)V", "GetSetVerticalLabelsWidth_IHandler")]
			set {
				// Resolves setVerticalLabelsWidth on first assignment.
				if (id_setVerticalLabelsWidth_I == IntPtr.Zero)
					id_setVerticalLabelsWidth_I = JNIEnv.GetMethodID (class_ref, "setVerticalLabelsWidth", "(I)V");
				try {
					// The width is passed in a single stack-allocated JValue.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (value);
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod  (Handle, id_setVerticalLabelsWidth_I, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_setVerticalLabelsWidth_I, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Callback cache for useTextColorFromTheme, the only plain method here; its delegate takes
		/// the Context handle as an IntPtr.
		/// </summary>
		static Delegate cb_useTextColorFromTheme_Landroid_content_Context_;
#pragma warning disable 0169
		/// <summary>
		/// Named in the method's Register attribute, so Java calls on a managed subclass reach
		/// n_UseTextColorFromTheme through this delegate.
		/// </summary>
		static Delegate GetUseTextColorFromTheme_Landroid_content_Context_Handler ()
		{
			if (cb_useTextColorFromTheme_Landroid_content_Context_ == null)
				cb_useTextColorFromTheme_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_UseTextColorFromTheme_Landroid_content_Context_);
			return cb_useTextColorFromTheme_Landroid_content_Context_;
		}

		/// <summary>
		/// Wraps the incoming Context handle without taking ownership and passes it to the virtual
		/// managed method, so an override receives a managed Context.
		/// </summary>
		static void n_UseTextColorFromTheme_Landroid_content_Context_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Jalrevex.Graphview.GraphViewStyle __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.GraphViewStyle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.UseTextColorFromTheme (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for useTextColorFromTheme, resolved on first call.
		/// </summary>
		static IntPtr id_useTextColorFromTheme_Landroid_content_Context_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.jalrevex.graphview']/class[@name='GraphViewStyle']/method[@name='useTextColorFromTheme' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("useTextColorFromTheme", "(Landroid/content/Context;)V", "GetUseTextColorFromTheme_Landroid_content_Context_Handler")]
		public virtual unsafe void UseTextColorFromTheme (global::Android.Content.Context p0)
		{
			// The signature "(Landroid/content/Context;)V" takes one Context object and returns
			// nothing.
			if (id_useTextColorFromTheme_Landroid_content_Context_ == IntPtr.Zero)
				id_useTextColorFromTheme_Landroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "useTextColorFromTheme", "(Landroid/content/Context;)V");
			try {
				// The Context is placed in one stack-allocated JValue, which carries its Java
				// handle across JNI.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// As with the property setters, a managed subclass reaches GraphViewStyle's own
				// method non-virtually, which keeps an override that calls base from looping
				// through Java.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_useTextColorFromTheme_Landroid_content_Context_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_useTextColorFromTheme_Landroid_content_Context_, __args);
			} finally {
			}
		}

	}
}
