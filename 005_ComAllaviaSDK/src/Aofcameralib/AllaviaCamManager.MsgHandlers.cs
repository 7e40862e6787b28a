/*
 * Binds members of a Java camera-manager class to C# through JNI, so managed code can ask for
 * download URLs, register or remove android.os.Handler message receivers, release or stop devices
 * and obtain an instance. Each wrapper looks up its Java method ID once, caches it in a static
 * field, converts arguments to JNI values, makes the call and turns any returned Java reference
 * into a managed string or object. Instance wrappers dispatch virtually only when the object's
 * runtime type is the bound type itself, and otherwise call the Java implementation non-virtually.
 * The n_ callbacks at the end run the other way: Java calls into them and they invoke the managed
 * virtual method, which lets a C# subclass override GetDownloadUrl, GetDownloadUrl_XML,
 * ReleaseDevice and StopAllDevices.
 */
using System;
using Android.Runtime;

namespace Com.Allavia.SDK.Aofcameralib
{
    /// <summary>
    /// ALLAVIA C# wrapper for com.allavia.SDK.aofcameralib
    /// </summary>
    public partial class AllaviaCamManager : global::Java.Lang.Thread
    {
		/// <summary>
		/// The third Register argument names the static method that supplies the native callback
		/// delegate, which is how an override in a managed subclass becomes reachable from Java.
		/// </summary>
		[global::Android.Runtime.Register ("GetDownloadUrl", "(Ljava/lang/String;)Ljava/lang/String;", "GetGetDownloadUrl_Ljava_lang_String_Handler")]
		public virtual unsafe string GetDownloadUrl (string p0)
		{
			// A zero ID means the method has not been looked up yet; the signature string must
			// match the Java method exactly or the lookup fails.
			if (id_GetDownloadUrl_Ljava_lang_String_ == IntPtr.Zero)
				id_GetDownloadUrl_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "GetDownloadUrl", "(Ljava/lang/String;)Ljava/lang/String;");
			// The managed string becomes a new JNI local reference, which must be freed after the
			// call.
			IntPtr j_str_p0 = JNIEnv.NewString(p0);
			IntPtr ret;
			// For a C# subclass, a virtual Java call would route back through
			// n_GetDownloadUrl_Ljava_lang_String_ into the override; calling the bound class
			// non-virtually runs the Java implementation instead, so an override that calls base
			// does not loop.
			if (GetType () == ThresholdType)
				ret = JNIEnv.CallObjectMethod (Handle, id_GetDownloadUrl_Ljava_lang_String_, new JValue (j_str_p0));
			else
				ret = JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "GetDownloadUrl", "(Ljava/lang/String;)Ljava/lang/String;"), new JValue (j_str_p0));
			// Local references pile up until the native frame ends, so this one is freed as soon
			// as Java has returned.
			JNIEnv.DeleteLocalRef (j_str_p0);
			// TransferLocalRef hands the returned reference to GetString, which releases it after
			// copying the characters into a managed string.
			return JNIEnv.GetString (ret, JniHandleOwnership.TransferLocalRef);
		}
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='GetDownloadUrl' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		
		[global::Android.Runtime.Register ("GetDownloadUrl_XML", "(I)Ljava/lang/String;", "GetGetDownloadUrl_XML_IHandler")]
		public virtual unsafe string GetDownloadUrl_XML (int p0)
		{
			if (id_GetDownloadUrl_XML_I == IntPtr.Zero)
				id_GetDownloadUrl_XML_I = JNIEnv.GetMethodID (class_ref, "GetDownloadUrl_XML", "(I)Ljava/lang/String;");
			// The int travels by value inside the JValue, so unlike GetDownloadUrl there is no
			// local reference to create or free.
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_GetDownloadUrl_XML_I, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "GetDownloadUrl_XML", "(I)Ljava/lang/String;"), new JValue (p0)), JniHandleOwnership.TransferLocalRef);
		}
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='GetDownloadUrl_XML' and count(parameter)=1 and parameter[1][@type='int']]"
		
		[global::Android.Runtime.Register ("MsgHandler_Register", "(Landroid/os/Handler;)V", "")]
		public static unsafe void MsgHandler_Register (global::Android.OS.Handler p0)
		{
			// Static methods are looked up with GetStaticMethodID and called through class_ref
			// rather than an instance Handle, so no object is needed.
			if (id_MsgHandler_Register_Landroid_os_Handler_ == IntPtr.Zero)
				id_MsgHandler_Register_Landroid_os_Handler_ = JNIEnv.GetStaticMethodID (class_ref, "MsgHandler_Register", "(Landroid/os/Handler;)V");
			try {
				// One stack-allocated JValue slot per Java parameter; the buffer lives only for
				// this call and needs no freeing.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				JNIEnv.CallStaticVoidMethod (class_ref, id_MsgHandler_Register_Landroid_os_Handler_, __args);
			} finally {
			}
		}
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='MsgHandler_Register' and count(parameter)=1 and parameter[1][@type='android.os.Handler']]"
		
		[global::Android.Runtime.Register ("MsgHandler_RemoveAll", "()V", "")]
		public static unsafe void MsgHandler_RemoveAll ()
		{
			// The "()V" signature takes nothing, so the call is made without an argument buffer.
			if (id_MsgHandler_RemoveAll == IntPtr.Zero)
				id_MsgHandler_RemoveAll = JNIEnv.GetStaticMethodID (class_ref, "MsgHandler_RemoveAll", "()V");
			try {
				JNIEnv.CallStaticVoidMethod  (class_ref, id_MsgHandler_RemoveAll);
			} finally {
			}
		}
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='MsgHandler_RemoveAll' and count(parameter)=0]"
		
		[global::Android.Runtime.Register ("MsgHandler_RemoveIndex", "(I)V", "")]
		protected static unsafe void MsgHandler_RemoveIndex (int p0)
		{
			// Protected, so only this class and its subclasses can remove a registered handler by
			// index; the int is passed to Java unchanged.
			if (id_MsgHandler_RemoveIndex_I == IntPtr.Zero)
				id_MsgHandler_RemoveIndex_I = JNIEnv.GetStaticMethodID (class_ref, "MsgHandler_RemoveIndex", "(I)V");
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				JNIEnv.CallStaticVoidMethod (class_ref, id_MsgHandler_RemoveIndex_I, __args);
			} finally {
			}
		}
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='MsgHandler_RemoveIndex' and count(parameter)=1 and parameter[1][@type='int']]"
		
		[global::Android.Runtime.Register ("MsgHandler_UnRegister", "(Landroid/os/Handler;)V", "")]
		public static unsafe void MsgHandler_UnRegister (global::Android.OS.Handler p0)
		{
			// Same argument handling as MsgHandler_Register; only the Java method name differs.
			if (id_MsgHandler_UnRegister_Landroid_os_Handler_ == IntPtr.Zero)
				id_MsgHandler_UnRegister_Landroid_os_Handler_ = JNIEnv.GetStaticMethodID (class_ref, "MsgHandler_UnRegister", "(Landroid/os/Handler;)V");
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				JNIEnv.CallStaticVoidMethod (class_ref, id_MsgHandler_UnRegister_Landroid_os_Handler_, __args);
			} finally {
			}
		}
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='MsgHandler_UnRegister' and count(parameter)=1 and parameter[1][@type='android.os.Handler']]"
		
		[global::Android.Runtime.Register ("ReleaseDevice", "(Ljava/lang/String;)V", "GetReleaseDevice_Ljava_lang_String_Handler")]
		protected virtual unsafe void ReleaseDevice (string p0)
		{
			// Same local-reference lifecycle as GetDownloadUrl, but the Java method returns void,
			// so there is no result to convert.
			if (id_ReleaseDevice_Ljava_lang_String_ == IntPtr.Zero)
				id_ReleaseDevice_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "ReleaseDevice", "(Ljava/lang/String;)V");
			IntPtr j_str_p0 = JNIEnv.NewString(p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_ReleaseDevice_Ljava_lang_String_, new JValue (j_str_p0));
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ReleaseDevice", "(Ljava/lang/String;)V"), new JValue (j_str_p0));
			JNIEnv.DeleteLocalRef (j_str_p0);
		}
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='ReleaseDevice' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		
		[global::Android.Runtime.Register ("StopAllDevices", "()V", "GetStopAllDevicesHandler")]
		protected virtual unsafe void StopAllDevices ()
		{
			// With no arguments, only the virtual or non-virtual choice remains.
			if (id_StopAllDevices == IntPtr.Zero)
				id_StopAllDevices = JNIEnv.GetMethodID (class_ref, "StopAllDevices", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_StopAllDevices);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "StopAllDevices", "()V"));
		}
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='StopAllDevices' and count(parameter)=0]"
		
		[global::Android.Runtime.Register ("instantiate", "(Landroid/content/Context;Landroid/os/Handler;)Lcom/allavia/SDK/aofcameralib/AllaviaCamManager;", "")]
		public static unsafe global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager Instantiate (global::Android.Content.Context p0, global::Android.OS.Handler p1)
		{
			// Static factory: the Java side builds the instance from a Context and a Handler.
			if (id_instantiate_Landroid_content_Context_Landroid_os_Handler_ == IntPtr.Zero)
				id_instantiate_Landroid_content_Context_Landroid_os_Handler_ = JNIEnv.GetStaticMethodID (class_ref, "instantiate", "(Landroid/content/Context;Landroid/os/Handler;)Lcom/allavia/SDK/aofcameralib/AllaviaCamManager;");
			try {
				// Two slots filled in JNI signature order, index 0 the Context and index 1 the
				// Handler; swapping them would pass objects of the wrong Java types.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				// GetObject takes ownership of the returned local reference and yields a managed
				// AllaviaCamManager wrapper for it.
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (JNIEnv.CallStaticObjectMethod (class_ref, id_instantiate_Landroid_content_Context_Landroid_os_Handler_, __args), JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='instantiate' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.os.Handler']]"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/AllaviaCamManager$cMsgHandler", DoNotGenerateAcw=true)]
		public class CMsgHandler : global::Android.OS.Handler {
			/// <summary>
			/// DoNotGenerateAcw means no new Java class is emitted for this binding, since the Java
			/// inner class already exists; this constructor lets the runtime wrap an existing Java
			/// instance.
			/// </summary>
			protected CMsgHandler (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}
		}
#pragma warning disable 0169
		/// <summary>
		/// Reached only by name from the Register attribute on GetDownloadUrl; the delegate is
		/// built once and cached so later registrations reuse it.
		/// </summary>
		private static Delegate GetGetDownloadUrl_Ljava_lang_String_Handler ()
		{
			// CreateDelegate wraps the static callback with the runtime's handling for managed
			// exceptions at the JNI boundary.
			if (cb_GetDownloadUrl_Ljava_lang_String_ == null)
				cb_GetDownloadUrl_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetDownloadUrl_Ljava_lang_String_);
			return cb_GetDownloadUrl_Ljava_lang_String_;
		}
		
		/// <summary>
		/// Called from Java when the Java side of a C# subclass runs GetDownloadUrl; the pointers
		/// are the JNI environment, the Java this and the string argument.
		/// </summary>
		static IntPtr n_GetDownloadUrl_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// DoNotTransfer because these references belong to the calling Java frame and must not
			// be released here.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			// The result returns as a fresh Java string local reference, which the JNI caller then
			// owns.
			IntPtr __ret = JNIEnv.NewString (__this.GetDownloadUrl (p0));
			return __ret;
		}
#pragma warning restore 0169
		
#pragma warning disable 0169
		private static Delegate GetGetDownloadUrl_XML_IHandler ()
		{
			if (cb_GetDownloadUrl_XML_I == null)
				cb_GetDownloadUrl_XML_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_GetDownloadUrl_XML_I);
			return cb_GetDownloadUrl_XML_I;
		}
		
		/// <summary>
		/// Same pattern as n_GetDownloadUrl_Ljava_lang_String_, with the int argument passed
		/// straight through.
		/// </summary>
		static IntPtr n_GetDownloadUrl_XML_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.GetDownloadUrl_XML (p0));
		}
#pragma warning restore 0169
		
#pragma warning disable 0169
		private static Delegate GetReleaseDevice_Ljava_lang_String_Handler ()
		{
			if (cb_ReleaseDevice_Ljava_lang_String_ == null)
				cb_ReleaseDevice_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_ReleaseDevice_Ljava_lang_String_);
			return cb_ReleaseDevice_Ljava_lang_String_;
		}
		
		/// <summary>
		/// Void counterpart: converts the string argument and calls the managed ReleaseDevice,
		/// which reaches any override.
		/// </summary>
		static void n_ReleaseDevice_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.ReleaseDevice (p0);
		}
#pragma warning restore 0169
		
#pragma warning disable 0169
		/// <summary>
		/// Cached like the other delegate getters; the Action type matches the two-pointer
		/// signature of n_StopAllDevices.
		/// </summary>
		private static Delegate GetStopAllDevicesHandler ()
		{
			if (cb_StopAllDevices == null)
				cb_StopAllDevices = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_StopAllDevices);
			return cb_StopAllDevices;
		}
		
		static void n_StopAllDevices (IntPtr jnienv, IntPtr native__this)
		{
			// Resolving the managed wrapper lets the call reach an overriding StopAllDevices in a
			// subclass.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.StopAllDevices ();
		}
#pragma warning restore 0169
	}
}
