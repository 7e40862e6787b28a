/*
 * Binds a Java listener adapter class so that managed code can create it, subclass it and receive
 * button events in managed overrides. For each of the eleven callbacks, Java reaches a static
 * native stub registered through the handler getter named in its Register attribute. The stub maps
 * the raw receiver and button handles to managed wrappers and calls the public virtual method.
 * That method calls the Java implementation, virtually for an exact instance and nonvirtually
 * through ThresholdClass for a subclass. The class handle, ids and stub delegates are static,
 * shared by all instances and filled on first use, and a Java peer must exist before any callback
 * method uses Handle.
 */
using System;
using Android.Runtime;

namespace IO.Telrivo.Poiclib {
	// Metadata.xml XPath class reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoButtonAdapter']"
	[global::Android.Runtime.Register ("io/telrivo/poiclib/TelrivoButtonAdapter", DoNotGenerateAcw=true)]
	public partial class TelrivoButtonAdapter : global::Java.Lang.Object, global::IO.Telrivo.Poiclib.ITelrivoButtonListener {

		/// <summary>
		/// Holds the Java class reference once class_ref has looked it up; it starts at
		/// IntPtr.Zero, is shared by every instance, and new hides the base member of the same
		/// name.
		/// </summary>
		internal static new IntPtr java_class_handle;
		/// <summary>
		/// The constructor and method id lookups and ThresholdClass all go through this property,
		/// so ids always resolve against the adapter's own Java class rather than a subclass's.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				// The cache field is passed by reference so FindClass can store the handle there
				// and later reads can reuse it.
				return JNIEnv.FindClass ("io/telrivo/poiclib/TelrivoButtonAdapter", ref java_class_handle);
			}
		}

		/// <summary>
		/// Names the Java class at which managed overrides stop; the callback methods pass it to
		/// CallNonvirtualVoidMethod so a subclass instance runs this class's Java code and not its
		/// own.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Each callback compares GetType() with this value: equal means the object is exactly this
		/// type and has no managed override to loop back into, so a plain virtual call is used.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (TelrivoButtonAdapter); }
		}

		/// <summary>
		/// Wraps a Java object that already exists instead of creating one; transfer tells the base
		/// class whether this wrapper takes over the given JNI reference or leaves it with the
		/// caller.
		/// </summary>
		protected TelrivoButtonAdapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Constructor method id for the exact-type path, shared by all instances; it stays
		/// IntPtr.Zero until the first such construction and is never read on the subclass path.
		/// </summary>
		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoButtonAdapter']/constructor[@name='TelrivoButtonAdapter' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public TelrivoButtonAdapter () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle here means a Java peer is already bound to this wrapper, so
			// returning early keeps a second Java object from being created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// A managed subclass needs a Java object of its own Java type so calls from Java
				// can reach its overrides, so creation goes through GetType() and the no-argument
				// signature instead of the cached class_ref and id_ctor.
				if (GetType () != typeof (TelrivoButtonAdapter)) {
					// TransferLocalRef hands the new local reference to this wrapper, which owns
					// it from then on.
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "()V"),
							JniHandleOwnership.TransferLocalRef);
					// The handle is set before FinishCreateInstance runs the Java constructor, so
					// the wrapper is already bound to its Java object while that constructor runs.
					JNIEnv.FinishCreateInstance (Handle, "()V");
					// Returning here skips the exact-type path below, which would otherwise create
					// a second Java object and replace the handle just set.
					return;
				}
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				// Only an exact TelrivoButtonAdapter reaches this point; its constructor id is looked
				// up once and cached in a static field for later instances.
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor),
						JniHandleOwnership.TransferLocalRef);
				// Same start, set, finish order as the subclass path, but with the cached class
				// and constructor id.
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}

		/// <summary>
		/// Holds the delegate for the native stub; keeping it in a static field keeps it reachable
		/// as long as Java may call through it, and it is null until the handler getter first runs.
		/// </summary>
		static Delegate cb_onBootCounterUpdated_Lio_telrivo_poiclib_TelrivoButton_II;
#pragma warning disable 0169
		/// <summary>
		/// The runtime finds this getter by the name given as the third argument of the Register
		/// attribute on OnBootCounterUpdated, so renaming one without the other breaks registration
		/// of the stub.
		/// </summary>
		static Delegate GetOnBootCounterUpdated_Lio_telrivo_poiclib_TelrivoButton_IIHandler ()
		{
			// The delegate is built once; its type lists JNI environment, receiver and button,
			// then the two ints of (Lio/telrivo/poiclib/TelrivoButton;II)V, and must match the
			// stub's parameters exactly.
			if (cb_onBootCounterUpdated_Lio_telrivo_poiclib_TelrivoButton_II == null)
				cb_onBootCounterUpdated_Lio_telrivo_poiclib_TelrivoButton_II = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int, int>) n_OnBootCounterUpdated_Lio_telrivo_poiclib_TelrivoButton_II);
			return cb_onBootCounterUpdated_Lio_telrivo_poiclib_TelrivoButton_II;
		}

		/// <summary>
		/// Entry point from Java: it gets raw JNI handles, finds or creates the managed wrappers
		/// for them and dispatches to the virtual method so any managed override runs.
		/// </summary>
		static void n_OnBootCounterUpdated_Lio_telrivo_poiclib_TelrivoButton_II (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, int p2)
		{
			// DoNotTransfer leaves ownership of the incoming references with the Java caller; the
			// wrappers do not take them over.
			global::IO.Telrivo.Poiclib.TelrivoButtonAdapter __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButtonAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::IO.Telrivo.Poiclib.TelrivoButton p0 = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButton> (native_p0, JniHandleOwnership.DoNotTransfer);
			// If the subclass does not override this method, the base implementation below runs
			// and calls the Java method nonvirtually, so control does not come back into this
			// stub.
			__this.OnBootCounterUpdated (p0, p1, p2);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method id for the virtual call path, resolved against class_ref on first use and shared
		/// by all instances afterwards.
		/// </summary>
		static IntPtr id_onBootCounterUpdated_Lio_telrivo_poiclib_TelrivoButton_II;
		// Metadata.xml XPath method reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoButtonAdapter']/method[@name='onBootCounterUpdated' and count(parameter)=3 and parameter[1][@type='io.telrivo.poiclib.TelrivoButton'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[Register ("onBootCounterUpdated", "(Lio/telrivo/poiclib/TelrivoButton;II)V", "GetOnBootCounterUpdated_Lio_telrivo_poiclib_TelrivoButton_IIHandler")]
		public virtual unsafe void OnBootCounterUpdated (global::IO.Telrivo.Poiclib.TelrivoButton p0, int p1, int p2)
		{
			// Looked up only while the cached id is still IntPtr.Zero; every later call reuses it.
			if (id_onBootCounterUpdated_Lio_telrivo_poiclib_TelrivoButton_II == IntPtr.Zero)
				id_onBootCounterUpdated_Lio_telrivo_poiclib_TelrivoButton_II = JNIEnv.GetMethodID (class_ref, "onBootCounterUpdated", "(Lio/telrivo/poiclib/TelrivoButton;II)V");
			try {
				// The argument array lives on the stack and is gone when the method returns, so it
				// needs no cleanup; its size must equal the parameter count of the signature,
				// three here.
				JValue *__args = stackalloc JValue [3];
				// Slot order follows the signature: the button object first, then the two ints p1
				// and p2.
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (p2);
				// When a managed subclass overrides this callback, a virtual call would route back
				// into the override and recurse, so subclasses call the Java implementation
				// non-virtually through ThresholdClass; only an exact TelrivoButtonAdapter instance
				// uses the ordinary virtual call.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_onBootCounterUpdated_Lio_telrivo_poiclib_TelrivoButton_II, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onBootCounterUpdated", "(Lio/telrivo/poiclib/TelrivoButton;II)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Stub delegate for onButtonClickOrHold, cached and kept reachable the same way as the
		/// boot counter one.
		/// </summary>
		static Delegate cb_onButtonClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZ;
#pragma warning disable 0169
		/// <summary>
		/// Named by the Register attribute on OnButtonClickOrHold; the runtime calls it to obtain
		/// the stub delegate.
		/// </summary>
		static Delegate GetOnButtonClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZHandler ()
		{
			if (cb_onButtonClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZ == null)
				cb_onButtonClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, bool, int, bool, bool>) n_OnButtonClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZ);
			return cb_onButtonClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZ;
		}

		/// <summary>
		/// Parameter order matches the Java signature (TelrivoButton, boolean, int, boolean, boolean);
		/// changing it here without also changing the delegate type and Register signature would
		/// break the binding.
		/// </summary>
		static void n_OnButtonClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, bool p1, int p2, bool p3, bool p4)
		{
			// Maps the receiver handle to its managed wrapper without taking ownership of the
			// reference.
			global::IO.Telrivo.Poiclib.TelrivoButtonAdapter __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButtonAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::IO.Telrivo.Poiclib.TelrivoButton p0 = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButton> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Arguments pass through unchanged in signature order, so p1 stays the first boolean
			// and p2 the int.
			__this.OnButtonClickOrHold (p0, p1, p2, p3, p4);
		}
#pragma warning restore 0169

		/// <summary>
		/// Resolved against class_ref on the first call to OnButtonClickOrHold and reused after
		/// that.
		/// </summary>
		static IntPtr id_onButtonClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZ;
		// Metadata.xml XPath method reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoButtonAdapter']/method[@name='onButtonClickOrHold' and count(parameter)=5 and parameter[1][@type='io.telrivo.poiclib.TelrivoButton'] and parameter[2][@type='boolean'] and parameter[3][@type='int'] and parameter[4][@type='boolean'] and parameter[5][@type='boolean']]"
		[Register ("onButtonClickOrHold", "(Lio/telrivo/poiclib/TelrivoButton;ZIZZ)V", "GetOnButtonClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZHandler")]
		public virtual unsafe void OnButtonClickOrHold (global::IO.Telrivo.Poiclib.TelrivoButton p0, bool p1, int p2, bool p3, bool p4)
		{
			if (id_onButtonClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZ == IntPtr.Zero)
				id_onButtonClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZ = JNIEnv.GetMethodID (class_ref, "onButtonClickOrHold", "(Lio/telrivo/poiclib/TelrivoButton;ZIZZ)V");
			try {
				// Five slots: button, boolean, int, boolean, boolean.
				JValue *__args = stackalloc JValue [5];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (p2);
				__args [3] = new JValue (p3);
				__args [4] = new JValue (p4);
				// Example: for an instance of a subclass, GetType() returns the subclass, which
				// differs from ThresholdType, so the Java method is called nonvirtually by an id
				// looked up on ThresholdClass in that call rather than by the cached id.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_onButtonClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZ, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onButtonClickOrHold", "(Lio/telrivo/poiclib/TelrivoButton;ZIZZ)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// onButtonSingleOrDoubleClick has the same ZIZZ shape as onButtonClickOrHold but keeps its
		/// own delegate, id and Register entries, so each callback is bound and overridden
		/// separately.
		/// </summary>
		static Delegate cb_onButtonSingleOrDoubleClick_Lio_telrivo_poiclib_TelrivoButton_ZIZZ;
#pragma warning disable 0169
		static Delegate GetOnButtonSingleOrDoubleClick_Lio_telrivo_poiclib_TelrivoButton_ZIZZHandler ()
		{
			// Same delegate type as the click-or-hold stub; only the target method differs.
			if (cb_onButtonSingleOrDoubleClick_Lio_telrivo_poiclib_TelrivoButton_ZIZZ == null)
				cb_onButtonSingleOrDoubleClick_Lio_telrivo_poiclib_TelrivoButton_ZIZZ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, bool, int, bool, bool>) n_OnButtonSingleOrDoubleClick_Lio_telrivo_poiclib_TelrivoButton_ZIZZ);
			return cb_onButtonSingleOrDoubleClick_Lio_telrivo_poiclib_TelrivoButton_ZIZZ;
		}

		static void n_OnButtonSingleOrDoubleClick_Lio_telrivo_poiclib_TelrivoButton_ZIZZ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, bool p1, int p2, bool p3, bool p4)
		{
			// Both handles arrive as JNI references owned by the caller, hence DoNotTransfer on
			// each lookup.
			global::IO.Telrivo.Poiclib.TelrivoButtonAdapter __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButtonAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::IO.Telrivo.Poiclib.TelrivoButton p0 = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButton> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Virtual dispatch sends the call to a subclass override when one exists.
			__this.OnButtonSingleOrDoubleClick (p0, p1, p2, p3, p4);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached on the first call to OnButtonSingleOrDoubleClick.
		/// </summary>
		static IntPtr id_onButtonSingleOrDoubleClick_Lio_telrivo_poiclib_TelrivoButton_ZIZZ;
		// Metadata.xml XPath method reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoButtonAdapter']/method[@name='onButtonSingleOrDoubleClick' and count(parameter)=5 and parameter[1][@type='io.telrivo.poiclib.TelrivoButton'] and parameter[2][@type='boolean'] and parameter[3][@type='int'] and parameter[4][@type='boolean'] and parameter[5][@type='boolean']]"
		[Register ("onButtonSingleOrDoubleClick", "(Lio/telrivo/poiclib/TelrivoButton;ZIZZ)V", "GetOnButtonSingleOrDoubleClick_Lio_telrivo_poiclib_TelrivoButton_ZIZZHandler")]
		public virtual unsafe void OnButtonSingleOrDoubleClick (global::IO.Telrivo.Poiclib.TelrivoButton p0, bool p1, int p2, bool p3, bool p4)
		{
			if (id_onButtonSingleOrDoubleClick_Lio_telrivo_poiclib_TelrivoButton_ZIZZ == IntPtr.Zero)
				id_onButtonSingleOrDoubleClick_Lio_telrivo_poiclib_TelrivoButton_ZIZZ = JNIEnv.GetMethodID (class_ref, "onButtonSingleOrDoubleClick", "(Lio/telrivo/poiclib/TelrivoButton;ZIZZ)V");
			try {
				// Five slots matching (Lio/telrivo/poiclib/TelrivoButton;ZIZZ)V.
				JValue *__args = stackalloc JValue [5];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (p2);
				__args [3] = new JValue (p3);
				__args [4] = new JValue (p4);
				// Exact type calls virtually with the cached id; a subclass goes nonvirtually
				// through ThresholdClass.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_onButtonSingleOrDoubleClick_Lio_telrivo_poiclib_TelrivoButton_ZIZZ, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onButtonSingleOrDoubleClick", "(Lio/telrivo/poiclib/TelrivoButton;ZIZZ)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// The only callback with three trailing booleans; its signature ends ZIZZZ.
		/// </summary>
		static Delegate cb_onButtonSingleOrDoubleClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZZ;
#pragma warning disable 0169
		static Delegate GetOnButtonSingleOrDoubleClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZZHandler ()
		{
			// Eight type arguments: environment, receiver, button, then bool, int, bool, bool,
			// bool.
			if (cb_onButtonSingleOrDoubleClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZZ == null)
				cb_onButtonSingleOrDoubleClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZZ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, bool, int, bool, bool, bool>) n_OnButtonSingleOrDoubleClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZZ);
			return cb_onButtonSingleOrDoubleClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZZ;
		}

		/// <summary>
		/// p5 is the third trailing boolean; the stub forwards all six values in signature order.
		/// </summary>
		static void n_OnButtonSingleOrDoubleClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZZ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, bool p1, int p2, bool p3, bool p4, bool p5)
		{
			global::IO.Telrivo.Poiclib.TelrivoButtonAdapter __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButtonAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::IO.Telrivo.Poiclib.TelrivoButton p0 = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButton> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnButtonSingleOrDoubleClickOrHold (p0, p1, p2, p3, p4, p5);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached against class_ref on first use, like the other method ids.
		/// </summary>
		static IntPtr id_onButtonSingleOrDoubleClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZZ;
		// Metadata.xml XPath method reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoButtonAdapter']/method[@name='onButtonSingleOrDoubleClickOrHold' and count(parameter)=6 and parameter[1][@type='io.telrivo.poiclib.TelrivoButton'] and parameter[2][@type='boolean'] and parameter[3][@type='int'] and parameter[4][@type='boolean'] and parameter[5][@type='boolean'] and parameter[6][@type='boolean']]"
		[Register ("onButtonSingleOrDoubleClickOrHold", "(Lio/telrivo/poiclib/TelrivoButton;ZIZZZ)V", "GetOnButtonSingleOrDoubleClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZZHandler")]
		public virtual unsafe void OnButtonSingleOrDoubleClickOrHold (global::IO.Telrivo.Poiclib.TelrivoButton p0, bool p1, int p2, bool p3, bool p4, bool p5)
		{
			if (id_onButtonSingleOrDoubleClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZZ == IntPtr.Zero)
				id_onButtonSingleOrDoubleClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZZ = JNIEnv.GetMethodID (class_ref, "onButtonSingleOrDoubleClickOrHold", "(Lio/telrivo/poiclib/TelrivoButton;ZIZZZ)V");
			try {
				// Six slots for signature (Lio/telrivo/poiclib/TelrivoButton;ZIZZZ)V.
				JValue *__args = stackalloc JValue [6];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (p2);
				__args [3] = new JValue (p3);
				__args [4] = new JValue (p4);
				__args [5] = new JValue (p5);
				// Dispatch rule as in the other callbacks; only the id and signature string
				// change.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_onButtonSingleOrDoubleClickOrHold_Lio_telrivo_poiclib_TelrivoButton_ZIZZZ, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onButtonSingleOrDoubleClickOrHold", "(Lio/telrivo/poiclib/TelrivoButton;ZIZZZ)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Stub delegate for onButtonUpOrDown, another ZIZZ callback.
		/// </summary>
		static Delegate cb_onButtonUpOrDown_Lio_telrivo_poiclib_TelrivoButton_ZIZZ;
#pragma warning disable 0169
		static Delegate GetOnButtonUpOrDown_Lio_telrivo_poiclib_TelrivoButton_ZIZZHandler ()
		{
			// Delegate type is bool, int, bool, bool after the three handles, matching ZIZZ.
			if (cb_onButtonUpOrDown_Lio_telrivo_poiclib_TelrivoButton_ZIZZ == null)
				cb_onButtonUpOrDown_Lio_telrivo_poiclib_TelrivoButton_ZIZZ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, bool, int, bool, bool>) n_OnButtonUpOrDown_Lio_telrivo_poiclib_TelrivoButton_ZIZZ);
			return cb_onButtonUpOrDown_Lio_telrivo_poiclib_TelrivoButton_ZIZZ;
		}

		/// <summary>
		/// Resolves receiver and button, then forwards the four values unchanged.
		/// </summary>
		static void n_OnButtonUpOrDown_Lio_telrivo_poiclib_TelrivoButton_ZIZZ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, bool p1, int p2, bool p3, bool p4)
		{
			global::IO.Telrivo.Poiclib.TelrivoButtonAdapter __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButtonAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::IO.Telrivo.Poiclib.TelrivoButton p0 = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButton> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnButtonUpOrDown (p0, p1, p2, p3, p4);
		}
#pragma warning restore 0169

		/// <summary>
		/// Filled on the first call to OnButtonUpOrDown.
		/// </summary>
		static IntPtr id_onButtonUpOrDown_Lio_telrivo_poiclib_TelrivoButton_ZIZZ;
		// Metadata.xml XPath method reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoButtonAdapter']/method[@name='onButtonUpOrDown' and count(parameter)=5 and parameter[1][@type='io.telrivo.poiclib.TelrivoButton'] and parameter[2][@type='boolean'] and parameter[3][@type='int'] and parameter[4][@type='boolean'] and parameter[5][@type='boolean']]"
		[Register ("onButtonUpOrDown", "(Lio/telrivo/poiclib/TelrivoButton;ZIZZ)V", "GetOnButtonUpOrDown_Lio_telrivo_poiclib_TelrivoButton_ZIZZHandler")]
		public virtual unsafe void OnButtonUpOrDown (global::IO.Telrivo.Poiclib.TelrivoButton p0, bool p1, int p2, bool p3, bool p4)
		{
			if (id_onButtonUpOrDown_Lio_telrivo_poiclib_TelrivoButton_ZIZZ == IntPtr.Zero)
				id_onButtonUpOrDown_Lio_telrivo_poiclib_TelrivoButton_ZIZZ = JNIEnv.GetMethodID (class_ref, "onButtonUpOrDown", "(Lio/telrivo/poiclib/TelrivoButton;ZIZZ)V");
			try {
				// Five slots, in the same order as the parameters.
				JValue *__args = stackalloc JValue [5];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (p2);
				__args [3] = new JValue (p3);
				__args [4] = new JValue (p4);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_onButtonUpOrDown_Lio_telrivo_poiclib_TelrivoButton_ZIZZ, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onButtonUpOrDown", "(Lio/telrivo/poiclib/TelrivoButton;ZIZZ)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// onConnect carries only the button, so its delegate type has just the three IntPtr
		/// parameters.
		/// </summary>
		static Delegate cb_onConnect_Lio_telrivo_poiclib_TelrivoButton_;
#pragma warning disable 0169
		static Delegate GetOnConnect_Lio_telrivo_poiclib_TelrivoButton_Handler ()
		{
			// Built on first request and kept for every later registration lookup.
			if (cb_onConnect_Lio_telrivo_poiclib_TelrivoButton_ == null)
				cb_onConnect_Lio_telrivo_poiclib_TelrivoButton_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnConnect_Lio_telrivo_poiclib_TelrivoButton_);
			return cb_onConnect_Lio_telrivo_poiclib_TelrivoButton_;
		}

		/// <summary>
		/// Only the receiver and button handles arrive; both are mapped with DoNotTransfer.
		/// </summary>
		static void n_OnConnect_Lio_telrivo_poiclib_TelrivoButton_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::IO.Telrivo.Poiclib.TelrivoButtonAdapter __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButtonAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::IO.Telrivo.Poiclib.TelrivoButton p0 = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButton> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnConnect (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Resolved against class_ref with signature (Lio/telrivo/poiclib/TelrivoButton;)V.
		/// </summary>
		static IntPtr id_onConnect_Lio_telrivo_poiclib_TelrivoButton_;
		// Metadata.xml XPath method reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoButtonAdapter']/method[@name='onConnect' and count(parameter)=1 and parameter[1][@type='io.telrivo.poiclib.TelrivoButton']]"
		[Register ("onConnect", "(Lio/telrivo/poiclib/TelrivoButton;)V", "GetOnConnect_Lio_telrivo_poiclib_TelrivoButton_Handler")]
		public virtual unsafe void OnConnect (global::IO.Telrivo.Poiclib.TelrivoButton p0)
		{
			if (id_onConnect_Lio_telrivo_poiclib_TelrivoButton_ == IntPtr.Zero)
				id_onConnect_Lio_telrivo_poiclib_TelrivoButton_ = JNIEnv.GetMethodID (class_ref, "onConnect", "(Lio/telrivo/poiclib/TelrivoButton;)V");
			try {
				// One slot, for the button alone.
				JValue *__args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// Example: a subclass that overrides OnConnect and calls base.OnConnect(button)
				// has GetType() different from ThresholdType, so the nonvirtual branch runs the
				// Java adapter's own onConnect instead of reaching the Java subclass and this
				// override again.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_onConnect_Lio_telrivo_poiclib_TelrivoButton_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onConnect", "(Lio/telrivo/poiclib/TelrivoButton;)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// onConnectionFailed passes the button and a single int.
		/// </summary>
		static Delegate cb_onConnectionFailed_Lio_telrivo_poiclib_TelrivoButton_I;
#pragma warning disable 0169
		static Delegate GetOnConnectionFailed_Lio_telrivo_poiclib_TelrivoButton_IHandler ()
		{
			// Delegate type ends with one int to match (Lio/telrivo/poiclib/TelrivoButton;I)V.
			if (cb_onConnectionFailed_Lio_telrivo_poiclib_TelrivoButton_I == null)
				cb_onConnectionFailed_Lio_telrivo_poiclib_TelrivoButton_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_OnConnectionFailed_Lio_telrivo_poiclib_TelrivoButton_I);
			return cb_onConnectionFailed_Lio_telrivo_poiclib_TelrivoButton_I;
		}

		/// <summary>
		/// Forwards the button and p1 unchanged to the virtual method.
		/// </summary>
		static void n_OnConnectionFailed_Lio_telrivo_poiclib_TelrivoButton_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
		{
			global::IO.Telrivo.Poiclib.TelrivoButtonAdapter __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButtonAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::IO.Telrivo.Poiclib.TelrivoButton p0 = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButton> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnConnectionFailed (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached on the first call to OnConnectionFailed.
		/// </summary>
		static IntPtr id_onConnectionFailed_Lio_telrivo_poiclib_TelrivoButton_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoButtonAdapter']/method[@name='onConnectionFailed' and count(parameter)=2 and parameter[1][@type='io.telrivo.poiclib.TelrivoButton'] and parameter[2][@type='int']]"
		[Register ("onConnectionFailed", "(Lio/telrivo/poiclib/TelrivoButton;I)V", "GetOnConnectionFailed_Lio_telrivo_poiclib_TelrivoButton_IHandler")]
		public virtual unsafe void OnConnectionFailed (global::IO.Telrivo.Poiclib.TelrivoButton p0, int p1)
		{
			if (id_onConnectionFailed_Lio_telrivo_poiclib_TelrivoButton_I == IntPtr.Zero)
				id_onConnectionFailed_Lio_telrivo_poiclib_TelrivoButton_I = JNIEnv.GetMethodID (class_ref, "onConnectionFailed", "(Lio/telrivo/poiclib/TelrivoButton;I)V");
			try {
				// Two slots: the button and the int p1.
				JValue *__args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_onConnectionFailed_Lio_telrivo_poiclib_TelrivoButton_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onConnectionFailed", "(Lio/telrivo/poiclib/TelrivoButton;I)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// onDisconnect passes the button, an int and a boolean.
		/// </summary>
		static Delegate cb_onDisconnect_Lio_telrivo_poiclib_TelrivoButton_IZ;
#pragma warning disable 0169
		static Delegate GetOnDisconnect_Lio_telrivo_poiclib_TelrivoButton_IZHandler ()
		{
			// Delegate type ends int, bool to match the IZ part of the signature.
			if (cb_onDisconnect_Lio_telrivo_poiclib_TelrivoButton_IZ == null)
				cb_onDisconnect_Lio_telrivo_poiclib_TelrivoButton_IZ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int, bool>) n_OnDisconnect_Lio_telrivo_poiclib_TelrivoButton_IZ);
			return cb_onDisconnect_Lio_telrivo_poiclib_TelrivoButton_IZ;
		}

		/// <summary>
		/// p1 is the int and p2 the boolean, in that order.
		/// </summary>
		static void n_OnDisconnect_Lio_telrivo_poiclib_TelrivoButton_IZ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, bool p2)
		{
			global::IO.Telrivo.Poiclib.TelrivoButtonAdapter __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButtonAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::IO.Telrivo.Poiclib.TelrivoButton p0 = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButton> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnDisconnect (p0, p1, p2);
		}
#pragma warning restore 0169

		static IntPtr id_onDisconnect_Lio_telrivo_poiclib_TelrivoButton_IZ;
		// Metadata.xml XPath method reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoButtonAdapter']/method[@name='onDisconnect' and count(parameter)=3 and parameter[1][@type='io.telrivo.poiclib.TelrivoButton'] and parameter[2][@type='int'] and parameter[3][@type='boolean']]"
		[Register ("onDisconnect", "(Lio/telrivo/poiclib/TelrivoButton;IZ)V", "GetOnDisconnect_Lio_telrivo_poiclib_TelrivoButton_IZHandler")]
		public virtual unsafe void OnDisconnect (global::IO.Telrivo.Poiclib.TelrivoButton p0, int p1, bool p2)
		{
			// Filled once, then reused by every later OnDisconnect call.
			if (id_onDisconnect_Lio_telrivo_poiclib_TelrivoButton_IZ == IntPtr.Zero)
				id_onDisconnect_Lio_telrivo_poiclib_TelrivoButton_IZ = JNIEnv.GetMethodID (class_ref, "onDisconnect", "(Lio/telrivo/poiclib/TelrivoButton;IZ)V");
			try {
				// Three slots in order: button, int, boolean, matching
				// (Lio/telrivo/poiclib/TelrivoButton;IZ)V.
				JValue *__args = stackalloc JValue [3];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (p2);
				// Same dispatch rule as the other callbacks, with the IZ signature.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_onDisconnect_Lio_telrivo_poiclib_TelrivoButton_IZ, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onDisconnect", "(Lio/telrivo/poiclib/TelrivoButton;IZ)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// onGotRevision has the same button-plus-int shape as onConnectionFailed but its own stub
		/// and id.
		/// </summary>
		static Delegate cb_onGotRevision_Lio_telrivo_poiclib_TelrivoButton_I;
#pragma warning disable 0169
		static Delegate GetOnGotRevision_Lio_telrivo_poiclib_TelrivoButton_IHandler ()
		{
			if (cb_onGotRevision_Lio_telrivo_poiclib_TelrivoButton_I == null)
				cb_onGotRevision_Lio_telrivo_poiclib_TelrivoButton_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_OnGotRevision_Lio_telrivo_poiclib_TelrivoButton_I);
			return cb_onGotRevision_Lio_telrivo_poiclib_TelrivoButton_I;
		}

		/// <summary>
		/// Forwards the button and the int to the virtual method.
		/// </summary>
		static void n_OnGotRevision_Lio_telrivo_poiclib_TelrivoButton_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
		{
			global::IO.Telrivo.Poiclib.TelrivoButtonAdapter __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButtonAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::IO.Telrivo.Poiclib.TelrivoButton p0 = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButton> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnGotRevision (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached on the first call to OnGotRevision.
		/// </summary>
		static IntPtr id_onGotRevision_Lio_telrivo_poiclib_TelrivoButton_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoButtonAdapter']/method[@name='onGotRevision' and count(parameter)=2 and parameter[1][@type='io.telrivo.poiclib.TelrivoButton'] and parameter[2][@type='int']]"
		[Register ("onGotRevision", "(Lio/telrivo/poiclib/TelrivoButton;I)V", "GetOnGotRevision_Lio_telrivo_poiclib_TelrivoButton_IHandler")]
		public virtual unsafe void OnGotRevision (global::IO.Telrivo.Poiclib.TelrivoButton p0, int p1)
		{
			if (id_onGotRevision_Lio_telrivo_poiclib_TelrivoButton_I == IntPtr.Zero)
				id_onGotRevision_Lio_telrivo_poiclib_TelrivoButton_I = JNIEnv.GetMethodID (class_ref, "onGotRevision", "(Lio/telrivo/poiclib/TelrivoButton;I)V");
			try {
				// Two slots: button, then p1.
				JValue *__args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				// Exact type uses the cached id; a subclass looks up the id on ThresholdClass in
				// each call.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_onGotRevision_Lio_telrivo_poiclib_TelrivoButton_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onGotRevision", "(Lio/telrivo/poiclib/TelrivoButton;I)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// onReadRemoteRssi passes the button and two ints, the same shape as the boot counter
		/// callback.
		/// </summary>
		static Delegate cb_onReadRemoteRssi_Lio_telrivo_poiclib_TelrivoButton_II;
#pragma warning disable 0169
		static Delegate GetOnReadRemoteRssi_Lio_telrivo_poiclib_TelrivoButton_IIHandler ()
		{
			// Delegate type ends with two ints, matching II.
			if (cb_onReadRemoteRssi_Lio_telrivo_poiclib_TelrivoButton_II == null)
				cb_onReadRemoteRssi_Lio_telrivo_poiclib_TelrivoButton_II = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int, int>) n_OnReadRemoteRssi_Lio_telrivo_poiclib_TelrivoButton_II);
			return cb_onReadRemoteRssi_Lio_telrivo_poiclib_TelrivoButton_II;
		}

		/// <summary>
		/// Both ints pass through unchanged in signature order.
		/// </summary>
		static void n_OnReadRemoteRssi_Lio_telrivo_poiclib_TelrivoButton_II (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, int p2)
		{
			global::IO.Telrivo.Poiclib.TelrivoButtonAdapter __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButtonAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::IO.Telrivo.Poiclib.TelrivoButton p0 = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButton> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnReadRemoteRssi (p0, p1, p2);
		}
#pragma warning restore 0169

		/// <summary>
		/// Resolved against class_ref on the first call.
		/// </summary>
		static IntPtr id_onReadRemoteRssi_Lio_telrivo_poiclib_TelrivoButton_II;
		// Metadata.xml XPath method reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoButtonAdapter']/method[@name='onReadRemoteRssi' and count(parameter)=3 and parameter[1][@type='io.telrivo.poiclib.TelrivoButton'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[Register ("onReadRemoteRssi", "(Lio/telrivo/poiclib/TelrivoButton;II)V", "GetOnReadRemoteRssi_Lio_telrivo_poiclib_TelrivoButton_IIHandler")]
		public virtual unsafe void OnReadRemoteRssi (global::IO.Telrivo.Poiclib.TelrivoButton p0, int p1, int p2)
		{
			if (id_onReadRemoteRssi_Lio_telrivo_poiclib_TelrivoButton_II == IntPtr.Zero)
				id_onReadRemoteRssi_Lio_telrivo_poiclib_TelrivoButton_II = JNIEnv.GetMethodID (class_ref, "onReadRemoteRssi", "(Lio/telrivo/poiclib/TelrivoButton;II)V");
			try {
				// Three slots: button, p1, p2.
				JValue *__args = stackalloc JValue [3];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (p2);
				// Dispatch rule unchanged from the other callbacks.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_onReadRemoteRssi_Lio_telrivo_poiclib_TelrivoButton_II, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onReadRemoteRssi", "(Lio/telrivo/poiclib/TelrivoButton;II)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// onReady, like onConnect, carries only the button.
		/// </summary>
		static Delegate cb_onReady_Lio_telrivo_poiclib_TelrivoButton_;
#pragma warning disable 0169
		static Delegate GetOnReady_Lio_telrivo_poiclib_TelrivoButton_Handler ()
		{
			// Three IntPtr parameters: environment, receiver and button.
			if (cb_onReady_Lio_telrivo_poiclib_TelrivoButton_ == null)
				cb_onReady_Lio_telrivo_poiclib_TelrivoButton_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnReady_Lio_telrivo_poiclib_TelrivoButton_);
			return cb_onReady_Lio_telrivo_poiclib_TelrivoButton_;
		}

		/// <summary>
		/// Maps both handles with DoNotTransfer and forwards the button.
		/// </summary>
		static void n_OnReady_Lio_telrivo_poiclib_TelrivoButton_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::IO.Telrivo.Poiclib.TelrivoButtonAdapter __this = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButtonAdapter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::IO.Telrivo.Poiclib.TelrivoButton p0 = global::Java.Lang.Object.GetObject<global::IO.Telrivo.Poiclib.TelrivoButton> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnReady (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached on the first call to OnReady.
		/// </summary>
		static IntPtr id_onReady_Lio_telrivo_poiclib_TelrivoButton_;
		// Metadata.xml XPath method reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoButtonAdapter']/method[@name='onReady' and count(parameter)=1 and parameter[1][@type='io.telrivo.poiclib.TelrivoButton']]"
		[Register ("onReady", "(Lio/telrivo/poiclib/TelrivoButton;)V", "GetOnReady_Lio_telrivo_poiclib_TelrivoButton_Handler")]
		public virtual unsafe void OnReady (global::IO.Telrivo.Poiclib.TelrivoButton p0)
		{
			if (id_onReady_Lio_telrivo_poiclib_TelrivoButton_ == IntPtr.Zero)
				id_onReady_Lio_telrivo_poiclib_TelrivoButton_ = JNIEnv.GetMethodID (class_ref, "onReady", "(Lio/telrivo/poiclib/TelrivoButton;)V");
			try {
				// One slot, for the button alone.
				JValue *__args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// Exact type calls virtually with the cached id; a subclass goes nonvirtually
				// through ThresholdClass, as in every other callback here.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_onReady_Lio_telrivo_poiclib_TelrivoButton_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onReady", "(Lio/telrivo/poiclib/TelrivoButton;)V"), __args);
			} finally {
			}
		}

	}
}
