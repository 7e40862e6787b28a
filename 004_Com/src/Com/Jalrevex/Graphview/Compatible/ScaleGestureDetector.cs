/*
 * Exposes a Java scale-gesture detector class and its nested listener interface to managed code
 * through JNI. The public constructor creates the Java object. IsInProgress, ScaleFactor and
 * OnTouchEvent forward to Java methods whose IDs are looked up on first use and cached in static
 * fields. Each n_ method is the reverse path: Java calls it through the delegate its Get...Handler
 * builds, and it finds the managed peer and calls the same member, so managed overrides run. A
 * listener reaches managed code either as a Java object wrapped by
 * ISimpleOnScaleGestureListenerInvoker or as an ISimpleOnScaleGestureListenerImplementor that
 * turns each onScale into a managed event.
 */
using System;

using Android.Runtime;
using Java.Interop;
using Android.Views;
using Android.Content;

namespace Com.Jalrevex.Graphview.Compatible
{
	[global::Android.Runtime.Register ("com/jalrevex/graphview/compatible/ScaleGestureDetector", DoNotGenerateAcw=true)]
	public class ScaleGestureDetector : global::Java.Lang.Object
	{
		/// <summary>
		/// Holds the JNI class reference once class_ref has found it; it stays zero until the first
		/// lookup.
		/// </summary>
		new internal static IntPtr java_class_handle;

		/// <summary>
		/// Passing java_class_handle by ref lets FindClass store the class on the first call and
		/// reuse it on later calls.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/jalrevex/graphview/compatible/ScaleGestureDetector", ref java_class_handle);
			}
		}

		/// <summary>
		/// Members compare GetType() with ThresholdType to choose between a virtual Java call and a
		/// non-virtual call on this class.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (ScaleGestureDetector); }
		}

		/// <summary>
		/// Used to wrap an existing Java object; transfer says whether this wrapper takes ownership
		/// of the JNI reference.
		/// </summary>
		protected ScaleGestureDetector (IntPtr javaReference, JniHandleOwnership transfer)
				: base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Cached constructor method ID, set the first time an exact ScaleGestureDetector is
		/// constructed.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_Lcom_jalrevex_graphview_compatible_ScaleGestureDetector_SimpleOnScaleGestureListener_;
		[Register (".ctor", "(Landroid/content/Context;Lcom/jalrevex/graphview/compatible/ScaleGestureDetector$SimpleOnScaleGestureListener;)V", "")]
		public unsafe ScaleGestureDetector (global::Android.Content.Context p0, global::Com.Jalrevex.Graphview.Compatible.ScaleGestureDetector.ISimpleOnScaleGestureListener p1)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means a Java object is already attached, so no second one is
			// created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// For a managed subclass, the Java object is built from the subclass's own Java
				// type, found from GetType() and matched by constructor signature, so Java calls
				// reach the subclass's overrides.
				if (GetType () != typeof (ScaleGestureDetector)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Lcom/jalrevex/graphview/compatible/ScaleGestureDetector$SimpleOnScaleGestureListener;)V", new JValue (p0), new JValue (p1)),
							JniHandleOwnership.TransferLocalRef);
					// StartCreateInstance allocates the Java object and FinishCreateInstance runs
					// its constructor with the same arguments; both must run, in this order,
					// before the object is used.
					JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Lcom/jalrevex/graphview/compatible/ScaleGestureDetector$SimpleOnScaleGestureListener;)V", new JValue (p0), new JValue (p1));
					return;
				}

				// For the exact type, the class's own constructor ID is used, looked up only once.
				if (id_ctor_Landroid_content_Context_Lcom_jalrevex_graphview_compatible_ScaleGestureDetector_SimpleOnScaleGestureListener_ == IntPtr.Zero)
					id_ctor_Landroid_content_Context_Lcom_jalrevex_graphview_compatible_ScaleGestureDetector_SimpleOnScaleGestureListener_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Lcom/jalrevex/graphview/compatible/ScaleGestureDetector$SimpleOnScaleGestureListener;)V");
				// TransferLocalRef hands the new local reference to SetHandle, so this wrapper
				// becomes the owner of the Java object.
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Lcom_jalrevex_graphview_compatible_ScaleGestureDetector_SimpleOnScaleGestureListener_, new JValue (p0), new JValue (p1)),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Lcom_jalrevex_graphview_compatible_ScaleGestureDetector_SimpleOnScaleGestureListener_, new JValue (p0), new JValue (p1));
			} finally {
			}
		}

		/// <summary>
		/// Delegate that Java uses to call isInProgress on a managed object; it is built on first
		/// request and reused after that.
		/// </summary>
		static Delegate cb_isInProgress;
		#pragma warning disable 0169
		static Delegate GetIsInProgressHandler ()
		{
			if (cb_isInProgress == null)
				cb_isInProgress = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsInProgress);
			return cb_isInProgress;
		}

		/// <summary>
		/// Called from Java: finds the managed object behind native__this without taking ownership
		/// of the reference and returns its IsInProgress, so a subclass override gives the answer.
		/// </summary>
		static bool n_IsInProgress (IntPtr jnienv, IntPtr native__this)
		{
			ScaleGestureDetector __this = global::Java.Lang.Object.GetObject<ScaleGestureDetector> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsInProgress;
		}
		#pragma warning restore 0169

		static IntPtr id_isInProgress;
		public virtual unsafe bool IsInProgress {
			[Register ("isInProgress", "()Z", "GetIsInProgressHandler")]
			get {
				if (id_isInProgress == IntPtr.Zero)
					id_isInProgress = JNIEnv.GetMethodID (class_ref, "isInProgress", "()Z");
				// When the runtime type is exactly this class, a virtual call lets Java choose the
				// method. For a subclass, a non-virtual call to this class's version stops Java
				// from calling back into the managed override, which would land here again without
				// end.
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_isInProgress);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, id_isInProgress);
			}
		}

		static Delegate cb_getScaleFactor;
		#pragma warning disable 0169
		static Delegate GetGetScaleFactorHandler ()
		{
			if (cb_getScaleFactor == null)
				cb_getScaleFactor = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, double>) n_GetScaleFactor);
			return cb_getScaleFactor;
		}

		/// <summary>
		/// Java-side entry for getScaleFactor; it returns the managed ScaleFactor, including any
		/// override.
		/// </summary>
		static double n_GetScaleFactor (IntPtr jnienv, IntPtr native__this)
		{
			ScaleGestureDetector __this = global::Java.Lang.Object.GetObject<ScaleGestureDetector> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ScaleFactor;
		}
		#pragma warning restore 0169

		static IntPtr id_getScaleFactor;
		public virtual unsafe double ScaleFactor {
			[Register ("getScaleFactor", "()D", "GetGetScaleFactorHandler")]
			get {
				if (id_getScaleFactor == IntPtr.Zero)
					id_getScaleFactor = JNIEnv.GetMethodID (class_ref, "getScaleFactor", "()D");
				// Same threshold rule as IsInProgress, returning the Java double unchanged.
				if (GetType () == ThresholdType)
					return JNIEnv.CallDoubleMethod  (Handle, id_getScaleFactor);
				else
					return JNIEnv.CallNonvirtualDoubleMethod  (Handle, ThresholdClass, id_getScaleFactor);
			}
		}

		static Delegate cb_onTouchEvent_Landroid_view_MotionEvent_;
		#pragma warning disable 0169
		static Delegate GetOnTouchEvent_Landroid_view_MotionEvent_Handler ()
		{
			if (cb_onTouchEvent_Landroid_view_MotionEvent_ == null)
				cb_onTouchEvent_Landroid_view_MotionEvent_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnTouchEvent_Landroid_view_MotionEvent_);
			return cb_onTouchEvent_Landroid_view_MotionEvent_;
		}

		/// <summary>
		/// Wraps both the detector and the MotionEvent without taking ownership, then runs the
		/// managed OnTouchEvent.
		/// </summary>
		static void n_OnTouchEvent_Landroid_view_MotionEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			ScaleGestureDetector __this = global::Java.Lang.Object.GetObject<ScaleGestureDetector> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Views.MotionEvent p0 = global::Java.Lang.Object.GetObject<global::Android.Views.MotionEvent> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnTouchEvent (p0);
		}
		#pragma warning restore 0169

		static IntPtr id_onTouchEvent_Landroid_view_MotionEvent_;
		[Register ("onTouchEvent", "(Landroid/view/MotionEvent;)V", "GetOnTouchEvent_Landroid_view_MotionEvent_Handler")]
		public virtual unsafe void OnTouchEvent (global::Android.Views.MotionEvent p0)
		{
			if (id_onTouchEvent_Landroid_view_MotionEvent_ == IntPtr.Zero)
				id_onTouchEvent_Landroid_view_MotionEvent_ = JNIEnv.GetMethodID (class_ref, "onTouchEvent", "(Landroid/view/MotionEvent;)V");
			// Same threshold rule as IsInProgress; the MotionEvent is passed to Java as its JNI
			// reference.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_onTouchEvent_Landroid_view_MotionEvent_, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_onTouchEvent_Landroid_view_MotionEvent_, new JValue (p0));
		}

		/// <summary>
		/// Wraps a Java object that implements SimpleOnScaleGestureListener but has no managed
		/// peer, so managed code can call its onScale.
		/// </summary>
		[global::Android.Runtime.Register ("com/jalrevex/graphview/compatible/ScaleGestureDetector$SimpleOnScaleGestureListener", DoNotGenerateAcw=true)]
		internal class ISimpleOnScaleGestureListenerInvoker : global::Java.Lang.Object, global::Com.Jalrevex.Graphview.Compatible.ScaleGestureDetector.ISimpleOnScaleGestureListener {
			/// <summary>
			/// Class reference of the interface, used only to check that a handle implements it.
			/// </summary>
			static IntPtr java_class_ref = JNIEnv.FindClass ("com/jalrevex/graphview/compatible/ScaleGestureDetector$SimpleOnScaleGestureListener");
			IntPtr class_ref;

			public static global::Com.Jalrevex.Graphview.Compatible.ScaleGestureDetector.ISimpleOnScaleGestureListener GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.Compatible.ScaleGestureDetector.ISimpleOnScaleGestureListener> (handle, transfer);
			}

			static IntPtr Validate (IntPtr handle)
			{
				// Runs before the base constructor takes the handle; if the object does not
				// implement the interface, it throws InvalidCastException naming the object's
				// actual Java class.
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
								JNIEnv.GetClassNameFromInstance (handle), "com.jalrevex.graphview.compatible.ScaleGestureDetector.SimpleOnScaleGestureListener"));
				return handle;
			}

			/// <summary>
			/// Releases the global class reference before the base disposes the object; zeroing it
			/// keeps a second Dispose from deleting it twice.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			public ISimpleOnScaleGestureListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// The local reference from GetObjectClass is valid only during this call, so a
				// global reference to the object's actual class is kept and the local one is
				// deleted at once.
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			protected override IntPtr ThresholdClass {
				get { return this.class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (ISimpleOnScaleGestureListenerInvoker); }
			}

			static Delegate cb_onScale_Lcom_jalrevex_graphview_compatible_ScaleGestureDetector_;
			#pragma warning disable 0169
			static Delegate GetOnScale_Lcom_jalrevex_graphview_compatible_ScaleGestureDetector_Handler ()
			{
				if (cb_onScale_Lcom_jalrevex_graphview_compatible_ScaleGestureDetector_ == null)
					cb_onScale_Lcom_jalrevex_graphview_compatible_ScaleGestureDetector_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_OnScale_Lcom_jalrevex_graphview_compatible_ScaleGestureDetector_);
				return cb_onScale_Lcom_jalrevex_graphview_compatible_ScaleGestureDetector_;
			}

			/// <summary>
			/// Called from Java with the listener and the detector; both are wrapped without taking
			/// ownership, and the managed OnScale result is returned to Java.
			/// </summary>
			static bool n_OnScale_Lcom_jalrevex_graphview_compatible_ScaleGestureDetector_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Jalrevex.Graphview.Compatible.ScaleGestureDetector.ISimpleOnScaleGestureListener __this = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.Compatible.ScaleGestureDetector.ISimpleOnScaleGestureListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Com.Jalrevex.Graphview.Compatible.ScaleGestureDetector p0 = global::Java.Lang.Object.GetObject<global::Com.Jalrevex.Graphview.Compatible.ScaleGestureDetector> (native_p0, JniHandleOwnership.DoNotTransfer);
				bool __ret = __this.OnScale (p0);
				return __ret;
			}
			#pragma warning restore 0169

			/// <summary>
			/// This is an instance field, not static, because the ID is looked up from this
			/// object's own class_ref, which can differ between instances.
			/// </summary>
			IntPtr id_onScale_Lcom_jalrevex_graphview_compatible_ScaleGestureDetector_;
			[Register ("onScale", "(Lcom/jalrevex/graphview/compatible/ScaleGestureDetector;)Z", "GetOnScale_Lcom_jalrevex_graphview_compatible_ScaleGestureDetector_Handler:Com.Jalrevex.Graphview.Compatible.ScaleGestureDetector/ISimpleOnScaleGestureListenerInvoker, GraphView")]
			public unsafe bool OnScale (global::Com.Jalrevex.Graphview.Compatible.ScaleGestureDetector p0)
			{
				if (id_onScale_Lcom_jalrevex_graphview_compatible_ScaleGestureDetector_ == IntPtr.Zero)
					id_onScale_Lcom_jalrevex_graphview_compatible_ScaleGestureDetector_ = JNIEnv.GetMethodID (class_ref, "onScale", "(Lcom/jalrevex/graphview/compatible/ScaleGestureDetector;)Z");

				// A virtual call, so the Java object's own onScale implementation runs.
				return JNIEnv.CallBooleanMethod (Handle, id_onScale_Lcom_jalrevex_graphview_compatible_ScaleGestureDetector_, new JValue (p0));
			}

		}

		/// <summary>
		/// Carries the detector that fired onScale and a Handled flag whose final value becomes
		/// onScale's return value.
		/// </summary>
		public class SimpleOnScaleGestureEventArgs : global::System.EventArgs {
			
			public SimpleOnScaleGestureEventArgs (bool handled, global::Com.Jalrevex.Graphview.Compatible.ScaleGestureDetector p0) : base ()
			{
				this.handled = handled;
				this.p0 = p0;
			}

			
			bool handled;
			
			public bool Handled {
				get { return handled; }
				set { handled = value; }
			}
			
			global::Com.Jalrevex.Graphview.Compatible.ScaleGestureDetector p0;
			public global::Com.Jalrevex.Graphview.Compatible.ScaleGestureDetector P0 {
				get { return p0; }
			}
		}

			/// <summary>
			/// Java-side object that forwards onScale to the managed Handler event; sender is the
			/// object passed to each handler.
			/// </summary>
			[global::Android.Runtime.Register ("mono/com/jalrevex/graphview/compatible/ScaleGestureDetector_SimpleOnScaleGestureListenerImplementor")]
			internal sealed class ISimpleOnScaleGestureListenerImplementor : global::Java.Lang.Object, global::Com.Jalrevex.Graphview.Compatible.ScaleGestureDetector.ISimpleOnScaleGestureListener {
				
			object sender;

			/// <summary>
			/// Creates the Java peer with its no-argument constructor, then stores sender.
			/// </summary>
			public ISimpleOnScaleGestureListenerImplementor (object sender)
				: base (
					global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/jalrevex/graphview/compatible/ScaleGestureDetector_SimpleOnScaleGestureListenerImplementor", "()V"),
					JniHandleOwnership.TransferLocalRef)
			{
				global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
				this.sender = sender;
			}

			public EventHandler<global::Com.Jalrevex.Graphview.Compatible.ScaleGestureDetector.SimpleOnScaleGestureEventArgs> Handler;
			
			/// <summary>
			/// With no handler attached it returns false. Otherwise Handled starts as true, and its
			/// value after the handlers run is returned. For example, a handler that sets Handled =
			/// false makes onScale return false. All handlers share one args object, so the last
			/// one to set Handled decides.
			/// </summary>
			public bool OnScale (global::Com.Jalrevex.Graphview.Compatible.ScaleGestureDetector p0)
			{
				// Copying Handler first means a handler removed between the null check and the
				// call cannot lead to a call through null.
				var __h = Handler;
				if (__h == null)
					return default (bool);

				var __e = new global::Com.Jalrevex.Graphview.Compatible.ScaleGestureDetector.SimpleOnScaleGestureEventArgs (true, p0);
				__h (sender, __e);

				return __e.Handled;
			}
			
				/// <summary>
				/// True when no handler is attached, which is exactly when OnScale returns false
				/// without raising anything.
				/// </summary>
				internal static bool __IsEmpty (ISimpleOnScaleGestureListenerImplementor value)
				{
					return value.Handler == null;
				}
	}

		/// <summary>
		/// The Register attribute names ISimpleOnScaleGestureListenerInvoker as the wrapper for
		/// Java objects that implement this interface.
		/// </summary>
		[Register ("com/jalrevex/graphview/compatible/ScaleGestureDetector$SimpleOnScaleGestureListener", "", "Com.Jalrevex.Graphview.Compatible.ScaleGestureDetector/ISimpleOnScaleGestureListenerInvoker")]
		public interface ISimpleOnScaleGestureListener : IJavaObject {
			
			[Register ("onScale", "(Lcom/jalrevex/graphview/compatible/ScaleGestureDetector;)Z", "GetOnScale_Lcom_jalrevex_graphview_compatible_ScaleGestureDetector_Handler:Com.Jalrevex.Graphview.Compatible.ScaleGestureDetector/ISimpleOnScaleGestureListenerInvoker, GraphView")]
			bool OnScale (global::Com.Jalrevex.Graphview.Compatible.ScaleGestureDetector p0);
			
		}

		
	}
}
