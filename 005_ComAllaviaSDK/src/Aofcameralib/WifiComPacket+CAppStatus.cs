/*
 * Presents a Java status object with a gps object field, int mode and session fields, and a
 * jni_setGPS method bound in both directions. When managed code calls Jni_setGPS, the Java method
 * runs. When a managed subclass overrides it, Java calls arrive in the static n_ callback, which
 * looks up the managed peers and invokes the override. Field IDs, the method ID, the class handle
 * and the callback delegate are each cached in statics on first use.
 */
using System;
using Android.Runtime;

namespace Com.Allavia.SDK.Aofcameralib {
	public partial class WifiComPacket {
		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cAppStatus']"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cAppStatus", DoNotGenerateAcw=true)]
		public partial class CAppStatus : global::Java.Lang.Object {

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cAppStatus']/field[@name='gps']"
			[Register ("gps")]
			public global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CGPS Gps {
				get {
					if (id_gps == IntPtr.Zero)
						id_gps = JNIEnv.GetFieldID (class_ref, "gps", "Lcom/allavia/SDK/aofcameralib/WifiComPacket$cGPS;");
					// GetObjectField returns a new local reference; TransferLocalRef hands it to
					// the returned wrapper, so it is released there rather than leaked here.
					IntPtr __ret = JNIEnv.GetObjectField (Handle, id_gps);
					return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CGPS> (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set  {
					if (id_gps == IntPtr.Zero)
						id_gps = JNIEnv.GetFieldID (class_ref, "gps", "Lcom/allavia/SDK/aofcameralib/WifiComPacket$cGPS;");
					// The value becomes a local reference just long enough for SetField. The Java
					// field then refers to the object itself, so deleting the local reference only
					// frees the temporary slot and keeps repeated sets from filling the local
					// reference table.
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, id_gps, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cAppStatus']/field[@name='mode']"
			[Register ("mode")]
			public int Mode {
				get {
					if (id_mode == IntPtr.Zero)
						id_mode = JNIEnv.GetFieldID (class_ref, "mode", "I");
					// The value is read live on every access and is not cached on the managed
					// side.
					return JNIEnv.GetIntField (Handle, id_mode);
				}
				set  {
					if (id_mode == IntPtr.Zero)
						id_mode = JNIEnv.GetFieldID (class_ref, "mode", "I");
					JNIEnv.SetField (Handle, id_mode, value);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cAppStatus']/field[@name='session']"
			[Register ("session")]
			public int Session {
				get {
					if (id_session == IntPtr.Zero)
						id_session = JNIEnv.GetFieldID (class_ref, "session", "I");
					return JNIEnv.GetIntField (Handle, id_session);
				}
				set  {
					if (id_session == IntPtr.Zero)
						id_session = JNIEnv.GetFieldID (class_ref, "session", "I");
					JNIEnv.SetField (Handle, id_session, value);
				}
			}

			static IntPtr id_gps;
			static IntPtr id_mode;
			static IntPtr id_session;
			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cAppStatus", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CAppStatus); }
			}

			protected CAppStatus (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Holds the delegate registered as the native implementation of jni_setGPS; the
			/// handler below builds it once.
			/// </summary>
			static Delegate cb_jni_setGPS_Lcom_allavia_SDK_aofcameralib_WifiComPacket_cGPS_;
#pragma warning disable 0169
			/// <summary>
			/// Code reaches this handler by name, through the third argument of the Register
			/// attribute on Jni_setGPS, and not by direct calls.
			/// </summary>
			static Delegate GetJni_setGPS_Lcom_allavia_SDK_aofcameralib_WifiComPacket_cGPS_Handler ()
			{
				if (cb_jni_setGPS_Lcom_allavia_SDK_aofcameralib_WifiComPacket_cGPS_ == null)
					cb_jni_setGPS_Lcom_allavia_SDK_aofcameralib_WifiComPacket_cGPS_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Jni_setGPS_Lcom_allavia_SDK_aofcameralib_WifiComPacket_cGPS_);
				return cb_jni_setGPS_Lcom_allavia_SDK_aofcameralib_WifiComPacket_cGPS_;
			}

			static void n_Jni_setGPS_Lcom_allavia_SDK_aofcameralib_WifiComPacket_cGPS_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				// Both arguments use DoNotTransfer because their JNI references belong to the
				// calling Java frame and must not be released here.
				global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CAppStatus __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CAppStatus> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CGPS p0 = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CGPS> (native_p0, JniHandleOwnership.DoNotTransfer);
				// Calls the virtual Jni_setGPS, so a managed override handles the call that came
				// from Java.
				__this.Jni_setGPS (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Caches the method ID for the exact-type path; the subclass path below looks its ID
			/// up again on every call.
			/// </summary>
			static IntPtr id_jni_setGPS_Lcom_allavia_SDK_aofcameralib_WifiComPacket_cGPS_;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cAppStatus']/method[@name='jni_setGPS' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.WifiComPacket.cGPS']]"
			[Register ("jni_setGPS", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket$cGPS;)V", "GetJni_setGPS_Lcom_allavia_SDK_aofcameralib_WifiComPacket_cGPS_Handler")]
			public unsafe virtual void Jni_setGPS (global::Com.Allavia.SDK.Aofcameralib.WifiComPacket.CGPS p0)
			{
				if (id_jni_setGPS_Lcom_allavia_SDK_aofcameralib_WifiComPacket_cGPS_ == IntPtr.Zero)
					id_jni_setGPS_Lcom_allavia_SDK_aofcameralib_WifiComPacket_cGPS_ = JNIEnv.GetMethodID (class_ref, "jni_setGPS", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket$cGPS;)V");
				try {

					// An exact CAppStatus gets a virtual Java call. A managed subclass gets a
					// nonvirtual call on this Java class, so the Java implementation runs instead
					// of re-entering the managed override and looping back here.
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod (Handle, id_jni_setGPS_Lcom_allavia_SDK_aofcameralib_WifiComPacket_cGPS_, new JValue (p0));
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "jni_setGPS", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket$cGPS;)V"), new JValue (p0));
				} finally {
				}
			}

		}
	}
}
