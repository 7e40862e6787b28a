/*
 * Wraps a Java object that implements the camera callback interface so .NET code can call it, and
 * routes calls arriving from Java into a managed implementation. Outgoing calls go through the
 * public On… methods, which look up and cache a JNI method ID against class_ref, pack their
 * arguments into a JValue array and invoke the Java method on Handle. Incoming calls enter through
 * the static n_ methods, whose delegates the Get…Handler methods build lazily; they turn raw JNI
 * handles back into managed objects and dispatch to the managed target. class_ref is shared by
 * every method-ID lookup and released on Dispose, so a later call whose ID is still uncached would
 * look up against a zero class reference.
 */
using System;
using Android.Runtime;

namespace Com.Allavia.SDK.Aofcameralib {
	/// <summary>
	/// Maps this type to the Java interface name; DoNotGenerateAcw tells the build not to produce
	/// an Android callable wrapper for it.
	/// </summary>
	[Register ("com/allavia/SDK/aofcameralib/AllaviaCameraInterface", DoNotGenerateAcw = true)]
	internal class IAllaviaCameraInterfaceInvoker : Java.Lang.Object, IAllaviaCameraInterface, IJavaObject, IDisposable {

		/// <summary>
		/// Global reference to the runtime class of the wrapped object, which may be any
		/// implementing class, so method IDs are resolved against the actual class of this
		/// instance.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Static delegate caches stay null until their handler getter first runs and are then
		/// shared by all instances; the paired instance ID fields stay zero until their method is
		/// first called.
		/// </summary>
		static Delegate cb_onCameraDiscovered_Lcom_allavia_SDK_aofcameralib_AllaviaCameraDevice_;
		IntPtr id_onCameraDiscovered_Lcom_allavia_SDK_aofcameralib_AllaviaCameraDevice_;

		static Delegate cb_onCameraParamChange_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_I;
		IntPtr id_onCameraParamChange_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_I;

		static Delegate cb_onCameraStatusChange_Lcom_allavia_SDK_aofcameralib_AllaviaDSCStatus_I;
		IntPtr id_onCameraStatusChange_Lcom_allavia_SDK_aofcameralib_AllaviaDSCStatus_I;

		static Delegate cb_onCameraSystemMessage_I;
		IntPtr id_onCameraSystemMessage_I;

		static Delegate cb_onResponseFromCamera_IILjava_lang_Object_;
		IntPtr id_onResponseFromCamera_IILjava_lang_Object_;

		/// <summary>
		/// Returns the managed peer for the handle, with transfer deciding whether ownership of the
		/// JNI reference passes to it.
		/// </summary>
		public static IAllaviaCameraInterface GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<IAllaviaCameraInterface> (handle, transfer);
		}

		/// <summary>
		/// Runs inside the base-constructor argument, so a handle of the wrong Java type throws
		/// InvalidCastException, naming both classes, before the base stores it or any global
		/// reference is taken.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.allavia.SDK.aofcameralib.AllaviaCameraInterface"));
			return handle;
		}

		/// <summary>
		/// Deletes the global class reference once and zeroes it, so a repeated Dispose skips the
		/// delete before the base releases the object handle.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// GetObjectClass yields a local reference, which is promoted to a global one to outlive
		/// this JNI frame and then deleted so it does not occupy the local reference table.
		/// </summary>
		public IAllaviaCameraInterfaceInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr localClass = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (localClass);
			JNIEnv.DeleteLocalRef (localClass);
		}

		/// <summary>
		/// Supplies class_ref and this invoker type to the Java.Lang.Object base.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override Type ThresholdType {
			get { return typeof (IAllaviaCameraInterfaceInvoker); }
		}

		/// <summary>
		/// The first call wraps the static n_ method in a JNI-callable delegate and stores it;
		/// later calls return the same instance, and the static field keeps it from being
		/// collected.
		/// </summary>
		static Delegate GetOnCameraDiscovered_Lcom_allavia_SDK_aofcameralib_AllaviaCameraDevice_Handler ()
		{
			if (cb_onCameraDiscovered_Lcom_allavia_SDK_aofcameralib_AllaviaCameraDevice_ == null)
				cb_onCameraDiscovered_Lcom_allavia_SDK_aofcameralib_AllaviaCameraDevice_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnCameraDiscovered_Lcom_allavia_SDK_aofcameralib_AllaviaCameraDevice_);
			return cb_onCameraDiscovered_Lcom_allavia_SDK_aofcameralib_AllaviaCameraDevice_;
		}

		/// <summary>
		/// jnienv and native__this come from the Java caller; DoNotTransfer leaves those references
		/// owned by the caller's frame, and the call is forwarded to the managed target's own
		/// implementation.
		/// </summary>
		static void n_OnCameraDiscovered_Lcom_allavia_SDK_aofcameralib_AllaviaCameraDevice_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var target = Java.Lang.Object.GetObject<IAllaviaCameraInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var device = Java.Lang.Object.GetObject<AllaviaCameraDevice> (native_p0, JniHandleOwnership.DoNotTransfer);
			target.OnCameraDiscovered (device);
		}

		/// <summary>
		/// On the first call the ID is looked up by name and signature, one object argument
		/// returning void, and reused on every later call on this instance.
		/// </summary>
		public void OnCameraDiscovered (AllaviaCameraDevice p0)
		{
			if (id_onCameraDiscovered_Lcom_allavia_SDK_aofcameralib_AllaviaCameraDevice_ == IntPtr.Zero)
				id_onCameraDiscovered_Lcom_allavia_SDK_aofcameralib_AllaviaCameraDevice_ = JNIEnv.GetMethodID (class_ref, "onCameraDiscovered", "(Lcom/allavia/SDK/aofcameralib/AllaviaCameraDevice;)V");
			JValue[] args = new JValue[1];
			args [0] = new JValue ((IJavaObject) p0);
			JNIEnv.CallVoidMethod (Handle, id_onCameraDiscovered_Lcom_allavia_SDK_aofcameralib_AllaviaCameraDevice_, args);
		}

		static Delegate GetOnCameraParamChange_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_IHandler ()
		{
			if (cb_onCameraParamChange_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_I == null)
				cb_onCameraParamChange_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_OnCameraParamChange_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_I);
			return cb_onCameraParamChange_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_I;
		}

		static void n_OnCameraParamChange_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
		{
			var target = Java.Lang.Object.GetObject<IAllaviaCameraInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var wifiInfo = Java.Lang.Object.GetObject<AllaviaWiFiInfo> (native_p0, JniHandleOwnership.DoNotTransfer);
			target.OnCameraParamChange (wifiInfo, p1);
		}

		/// <summary>
		/// Arguments go into the array in signature order, object then int; any other order would
		/// not match the method ID's signature.
		/// </summary>
		public void OnCameraParamChange (AllaviaWiFiInfo p0, int p1)
		{
			if (id_onCameraParamChange_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_I == IntPtr.Zero)
				id_onCameraParamChange_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_I = JNIEnv.GetMethodID (class_ref, "onCameraParamChange", "(Lcom/allavia/SDK/aofcameralib/AllaviaWiFiInfo;I)V");
			JValue[] args = new JValue[2];
			args [0] = new JValue ((IJavaObject) p0);
			args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod (Handle, id_onCameraParamChange_Lcom_allavia_SDK_aofcameralib_AllaviaWiFiInfo_I, args);
		}

		static Delegate GetOnCameraStatusChange_Lcom_allavia_SDK_aofcameralib_AllaviaDSCStatus_IHandler ()
		{
			if (cb_onCameraStatusChange_Lcom_allavia_SDK_aofcameralib_AllaviaDSCStatus_I == null)
				cb_onCameraStatusChange_Lcom_allavia_SDK_aofcameralib_AllaviaDSCStatus_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_OnCameraStatusChange_Lcom_allavia_SDK_aofcameralib_AllaviaDSCStatus_I);
			return cb_onCameraStatusChange_Lcom_allavia_SDK_aofcameralib_AllaviaDSCStatus_I;
		}

		/// <summary>
		/// The status handle is wrapped as a managed peer without taking ownership, and the int is
		/// passed through unchanged.
		/// </summary>
		static void n_OnCameraStatusChange_Lcom_allavia_SDK_aofcameralib_AllaviaDSCStatus_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
		{
			var target = Java.Lang.Object.GetObject<IAllaviaCameraInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var status = Java.Lang.Object.GetObject<AllaviaDSCStatus> (native_p0, JniHandleOwnership.DoNotTransfer);
			target.OnCameraStatusChange (status, p1);
		}

		public void OnCameraStatusChange (AllaviaDSCStatus p0, int p1)
		{
			if (id_onCameraStatusChange_Lcom_allavia_SDK_aofcameralib_AllaviaDSCStatus_I == IntPtr.Zero)
				id_onCameraStatusChange_Lcom_allavia_SDK_aofcameralib_AllaviaDSCStatus_I = JNIEnv.GetMethodID (class_ref, "onCameraStatusChange", "(Lcom/allavia/SDK/aofcameralib/AllaviaDSCStatus;I)V");
			JValue[] args = new JValue[2];
			args [0] = new JValue ((IJavaObject) p0);
			args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod (Handle, id_onCameraStatusChange_Lcom_allavia_SDK_aofcameralib_AllaviaDSCStatus_I, args);
		}

		static Delegate GetOnCameraSystemMessage_IHandler ()
		{
			if (cb_onCameraSystemMessage_I == null)
				cb_onCameraSystemMessage_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_OnCameraSystemMessage_I);
			return cb_onCameraSystemMessage_I;
		}

		/// <summary>
		/// Only an int crosses the boundary here, so no handle conversion is needed before
		/// dispatch.
		/// </summary>
		static void n_OnCameraSystemMessage_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			var target = Java.Lang.Object.GetObject<IAllaviaCameraInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			target.OnCameraSystemMessage (p0);
		}

		public void OnCameraSystemMessage (int p0)
		{
			if (id_onCameraSystemMessage_I == IntPtr.Zero)
				id_onCameraSystemMessage_I = JNIEnv.GetMethodID (class_ref, "onCameraSystemMessage", "(I)V");
			JValue[] args = new JValue[1];
			args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_onCameraSystemMessage_I, args);
		}

		static Delegate GetOnResponseFromCamera_IILjava_lang_Object_Handler ()
		{
			if (cb_onResponseFromCamera_IILjava_lang_Object_ == null)
				cb_onResponseFromCamera_IILjava_lang_Object_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, int, IntPtr>) n_OnResponseFromCamera_IILjava_lang_Object_);
			return cb_onResponseFromCamera_IILjava_lang_Object_;
		}

		/// <summary>
		/// The third argument arrives as an untyped Java object and is handed on as a plain
		/// Java.Lang.Object; the receiver must cast it to whatever type it expects.
		/// </summary>
		static void n_OnResponseFromCamera_IILjava_lang_Object_ (IntPtr jnienv, IntPtr native__this, int p0, int p1, IntPtr native_p2)
		{
			var target = Java.Lang.Object.GetObject<IAllaviaCameraInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var response = Java.Lang.Object.GetObject<Java.Lang.Object> (native_p2, JniHandleOwnership.DoNotTransfer);
			target.OnResponseFromCamera (p0, p1, response);
		}

		/// <summary>
		/// The signature "(IILjava/lang/Object;)V" means two ints then an object, so args holds p0,
		/// p1 and p2 at indices 0, 1 and 2.
		/// </summary>
		public void OnResponseFromCamera (int p0, int p1, Java.Lang.Object p2)
		{
			if (id_onResponseFromCamera_IILjava_lang_Object_ == IntPtr.Zero)
				id_onResponseFromCamera_IILjava_lang_Object_ = JNIEnv.GetMethodID (class_ref, "onResponseFromCamera", "(IILjava/lang/Object;)V");
			JValue[] args = new JValue[3];
			args [0] = new JValue (p0);
			args [1] = new JValue (p1);
			args [2] = new JValue ((IJavaObject) p2);
			JNIEnv.CallVoidMethod (Handle, id_onResponseFromCamera_IILjava_lang_Object_, args);
		}

		/// <summary>
		/// Resolved once for the interface itself; only Validate reads it, to check that an
		/// incoming handle implements the interface.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/AllaviaCameraInterface");
	}
}
