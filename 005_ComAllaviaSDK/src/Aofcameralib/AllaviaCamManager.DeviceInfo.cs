/*
 * Exposes Java methods of the camera manager to C#, so managed code can read device and network
 * details, switch Wi-Fi, stop the camera, and check devices in and out. Each instance method looks
 * up its JNI method ID once and keeps it in an id_ field. It then calls the Java method virtually
 * when the object's runtime type is exactly ThresholdType. Otherwise it calls ThresholdClass
 * non-virtually, so a managed override that calls base does not loop back into itself. Overridable
 * methods also get a static delegate field, a Get...Handler factory and an n_ callback, which let
 * Java reach a managed override.
 */
using System;
using Android.Runtime;

#pragma warning disable 1591

namespace Com.Allavia.SDK.Aofcameralib {
	[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/AllaviaCamManager", DoNotGenerateAcw=true)]
	public partial class AllaviaCamManager : global::Java.Lang.Thread {


		/// <summary>
		/// Returns the firmware version string from the Java object. The returned local reference
		/// passes to JNIEnv.GetString with TransferLocalRef, so GetString releases it after copying
		/// the characters and no DeleteLocalRef is needed here.
		/// </summary>
		[global::Android.Runtime.Register ("Allavia_getFWVersion", "()Ljava/lang/String;", "GetAllavia_getFWVersionHandler")]
		public virtual unsafe string Allavia_getFWVersion ()
		{
			// IntPtr.Zero marks an ID that has not been looked up yet, so GetMethodID against
			// class_ref runs on the first call only and later calls reuse the stored ID.
			if (id_Allavia_getFWVersion == IntPtr.Zero)
				id_Allavia_getFWVersion = JNIEnv.GetMethodID (class_ref, "Allavia_getFWVersion", "()Ljava/lang/String;");

			// An exact type match means no managed subclass sits in between, so a plain virtual
			// call is correct. For a subclass, the non-virtual call reaches the ThresholdClass
			// body directly; a virtual call would dispatch back into the subclass override. That
			// branch looks up the method ID on every call rather than caching it.
			if (this.GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_Allavia_getFWVersion), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_getFWVersion", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Holds the callback delegate once it is built, so each later handler request returns the
		/// same instance instead of building a new wrapper.
		/// </summary>
		static Delegate cb_Allavia_getMACAddress;
#pragma warning disable 0169
		/// <summary>
		/// This factory's name is the third argument of the Register attribute on
		/// Allavia_getMACAddress, which is how the runtime finds the native callback for a managed
		/// override. The delegate is built on the first request and reused.
		/// </summary>
		static Delegate GetAllavia_getMACAddressHandler ()
		{
			if (cb_Allavia_getMACAddress == null)
				cb_Allavia_getMACAddress = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Allavia_getMACAddress);
			return cb_Allavia_getMACAddress;
		}

		/// <summary>
		/// Entry point when Java calls getMACAddress on an object with a managed implementation.
		/// DoNotTransfer is used because the this reference belongs to the JNI caller and must stay
		/// valid after the callback returns.
		/// </summary>
		static IntPtr n_Allavia_getMACAddress (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// NewString builds a new Java string from the managed result, and its handle becomes
			// the callback's return value for Java to use.
			return JNIEnv.NewString (__this.Allavia_getMACAddress ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Reads the MAC address string, following the same cached-ID and two-branch dispatch as
		/// the firmware getter.
		/// </summary>
		[global::Android.Runtime.Register ("Allavia_getMACAddress", "()Ljava/lang/String;", "GetAllavia_getMACAddressHandler")]
		public virtual unsafe string Allavia_getMACAddress ()
		{
			if (id_Allavia_getMACAddress == IntPtr.Zero)
				id_Allavia_getMACAddress = JNIEnv.GetMethodID (class_ref, "Allavia_getMACAddress", "()Ljava/lang/String;");

			if (this.GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_Allavia_getMACAddress), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_getMACAddress", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cache for the getMacName callback delegate; it stays null until the handler factory
		/// first runs.
		/// </summary>
		static Delegate cb_Allavia_getMacName;
#pragma warning disable 0169
		static Delegate GetAllavia_getMacNameHandler ()
		{
			if (cb_Allavia_getMacName == null)
				cb_Allavia_getMacName = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Allavia_getMacName);
			return cb_Allavia_getMacName;
		}

		/// <summary>
		/// Resolves the managed wrapper for the Java object, calls the possibly overridden
		/// Allavia_getMacName, and returns the result to Java as a new string reference.
		/// </summary>
		static IntPtr n_Allavia_getMacName (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Allavia_getMacName ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Returns a name string from the Java side. The string is copied into managed memory, and
		/// the Java local reference is released by GetString.
		/// </summary>
		[global::Android.Runtime.Register ("Allavia_getMacName", "()Ljava/lang/String;", "GetAllavia_getMacNameHandler")]
		public virtual unsafe string Allavia_getMacName ()
		{
			if (id_Allavia_getMacName == IntPtr.Zero)
				id_Allavia_getMacName = JNIEnv.GetMethodID (class_ref, "Allavia_getMacName", "()Ljava/lang/String;");

			if (this.GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_Allavia_getMacName), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_getMacName", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached delegate for the model-name callback, shared by all instances because the field
		/// is static.
		/// </summary>
		static Delegate cb_Allavia_getModelName;
#pragma warning disable 0169
		static Delegate GetAllavia_getModelNameHandler ()
		{
			if (cb_Allavia_getModelName == null)
				cb_Allavia_getModelName = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Allavia_getModelName);
			return cb_Allavia_getModelName;
		}

		/// <summary>
		/// Java-to-managed path for the model name, mirroring the other string callbacks: wrap
		/// this, call the virtual method, and hand back a new Java string.
		/// </summary>
		static IntPtr n_Allavia_getModelName (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Allavia_getModelName ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Returns the model name reported by the Java object.
		/// </summary>
		[global::Android.Runtime.Register ("Allavia_getModelName", "()Ljava/lang/String;", "GetAllavia_getModelNameHandler")]
		public virtual unsafe string Allavia_getModelName ()
		{
			if (id_Allavia_getModelName == IntPtr.Zero)
				id_Allavia_getModelName = JNIEnv.GetMethodID (class_ref, "Allavia_getModelName", "()Ljava/lang/String;");

			if (this.GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_Allavia_getModelName), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_getModelName", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached delegate for the product-name callback.
		/// </summary>
		static Delegate cb_Allavia_getProductName;
#pragma warning disable 0169
		static Delegate GetAllavia_getProductNameHandler ()
		{
			if (cb_Allavia_getProductName == null)
				cb_Allavia_getProductName = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Allavia_getProductName);
			return cb_Allavia_getProductName;
		}

		/// <summary>
		/// Callback Java uses to reach a managed override of Allavia_getProductName.
		/// </summary>
		static IntPtr n_Allavia_getProductName (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Allavia_getProductName ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Returns the product name string from the Java object.
		/// </summary>
		[global::Android.Runtime.Register ("Allavia_getProductName", "()Ljava/lang/String;", "GetAllavia_getProductNameHandler")]
		public virtual unsafe string Allavia_getProductName ()
		{
			if (id_Allavia_getProductName == IntPtr.Zero)
				id_Allavia_getProductName = JNIEnv.GetMethodID (class_ref, "Allavia_getProductName", "()Ljava/lang/String;");

			if (this.GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_Allavia_getProductName), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_getProductName", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached delegate for the SSID callback.
		/// </summary>
		static Delegate cb_Allavia_getSSID;
#pragma warning disable 0169
		static Delegate GetAllavia_getSSIDHandler ()
		{
			if (cb_Allavia_getSSID == null)
				cb_Allavia_getSSID = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Allavia_getSSID);
			return cb_Allavia_getSSID;
		}

		/// <summary>
		/// Java-to-managed bridge for the SSID query; the managed result becomes a new Java string
		/// reference.
		/// </summary>
		static IntPtr n_Allavia_getSSID (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Allavia_getSSID ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Returns the SSID string held by the Java object. Dispatch follows the ThresholdType
		/// check, like every other instance method here.
		/// </summary>
		[global::Android.Runtime.Register ("Allavia_getSSID", "()Ljava/lang/String;", "GetAllavia_getSSIDHandler")]
		public virtual unsafe string Allavia_getSSID ()
		{
			if (id_Allavia_getSSID == IntPtr.Zero)
				id_Allavia_getSSID = JNIEnv.GetMethodID (class_ref, "Allavia_getSSID", "()Ljava/lang/String;");

			if (this.GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_Allavia_getSSID), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_getSSID", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached delegate for the access-point password callback.
		/// </summary>
		static Delegate cb_Allavia_getWifiApPassword;
#pragma warning disable 0169
		static Delegate GetAllavia_getWifiApPasswordHandler ()
		{
			if (cb_Allavia_getWifiApPassword == null)
				cb_Allavia_getWifiApPassword = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Allavia_getWifiApPassword);
			return cb_Allavia_getWifiApPassword;
		}

		/// <summary>
		/// Bridges a Java call for the access-point password to the managed method and returns the
		/// string to Java.
		/// </summary>
		static IntPtr n_Allavia_getWifiApPassword (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Allavia_getWifiApPassword ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Returns the Wi-Fi access-point password as reported by the Java object.
		/// </summary>
		[global::Android.Runtime.Register ("Allavia_getWifiApPassword", "()Ljava/lang/String;", "GetAllavia_getWifiApPasswordHandler")]
		public virtual unsafe string Allavia_getWifiApPassword ()
		{
			if (id_Allavia_getWifiApPassword == IntPtr.Zero)
				id_Allavia_getWifiApPassword = JNIEnv.GetMethodID (class_ref, "Allavia_getWifiApPassword", "()Ljava/lang/String;");

			if (this.GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_Allavia_getWifiApPassword), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_getWifiApPassword", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached delegate for the access-point SSID callback.
		/// </summary>
		static Delegate cb_Allavia_getWifiApSSID;
#pragma warning disable 0169
		static Delegate GetAllavia_getWifiApSSIDHandler ()
		{
			if (cb_Allavia_getWifiApSSID == null)
				cb_Allavia_getWifiApSSID = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Allavia_getWifiApSSID);
			return cb_Allavia_getWifiApSSID;
		}

		/// <summary>
		/// Callback that returns the managed access-point SSID to Java as a new string reference.
		/// </summary>
		static IntPtr n_Allavia_getWifiApSSID (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Allavia_getWifiApSSID ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Returns the access-point SSID string from the Java object.
		/// </summary>
		[global::Android.Runtime.Register ("Allavia_getWifiApSSID", "()Ljava/lang/String;", "GetAllavia_getWifiApSSIDHandler")]
		public virtual unsafe string Allavia_getWifiApSSID ()
		{
			if (id_Allavia_getWifiApSSID == IntPtr.Zero)
				id_Allavia_getWifiApSSID = JNIEnv.GetMethodID (class_ref, "Allavia_getWifiApSSID", "()Ljava/lang/String;");

			if (this.GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_Allavia_getWifiApSSID), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_getWifiApSSID", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached delegate for the boolean access-point state callback; its delegate type returns
		/// bool, so no reference conversion is needed.
		/// </summary>
		static Delegate cb_Allavia_isWifiApEnabled;
#pragma warning disable 0169
		static Delegate GetAllavia_isWifiApEnabledHandler ()
		{
			if (cb_Allavia_isWifiApEnabled == null)
				cb_Allavia_isWifiApEnabled = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_Allavia_isWifiApEnabled);
			return cb_Allavia_isWifiApEnabled;
		}

		/// <summary>
		/// A Java boolean maps directly to a C# bool, so the managed result is returned with no
		/// wrapping or reference handling.
		/// </summary>
		static bool n_Allavia_isWifiApEnabled (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Allavia_isWifiApEnabled ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Asks Java whether the access point is enabled. The "()Z" signature marks a boolean
		/// return with no arguments.
		/// </summary>
		[global::Android.Runtime.Register ("Allavia_isWifiApEnabled", "()Z", "GetAllavia_isWifiApEnabledHandler")]
		public virtual unsafe bool Allavia_isWifiApEnabled ()
		{
			if (id_Allavia_isWifiApEnabled == IntPtr.Zero)
				id_Allavia_isWifiApEnabled = JNIEnv.GetMethodID (class_ref, "Allavia_isWifiApEnabled", "()Z");

			// CallBooleanMethod returns the primitive directly, so there is no local reference to
			// release, unlike the string getters.
			if (this.GetType () == ThresholdType)
				return JNIEnv.CallBooleanMethod (Handle, id_Allavia_isWifiApEnabled);
			else
				return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_isWifiApEnabled", "()Z"));
		}

		/// <summary>
		/// Cached delegate for the Wi-Fi-enabled callback.
		/// </summary>
		static Delegate cb_Allavia_isWifiEnabled;
#pragma warning disable 0169
		static Delegate GetAllavia_isWifiEnabledHandler ()
		{
			if (cb_Allavia_isWifiEnabled == null)
				cb_Allavia_isWifiEnabled = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_Allavia_isWifiEnabled);
			return cb_Allavia_isWifiEnabled;
		}

		/// <summary>
		/// Forwards Java's isWifiEnabled call to the managed method and returns its bool unchanged.
		/// </summary>
		static bool n_Allavia_isWifiEnabled (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Allavia_isWifiEnabled ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Asks the Java object whether Wi-Fi is enabled and returns the boolean result.
		/// </summary>
		[global::Android.Runtime.Register ("Allavia_isWifiEnabled", "()Z", "GetAllavia_isWifiEnabledHandler")]
		public virtual unsafe bool Allavia_isWifiEnabled ()
		{
			if (id_Allavia_isWifiEnabled == IntPtr.Zero)
				id_Allavia_isWifiEnabled = JNIEnv.GetMethodID (class_ref, "Allavia_isWifiEnabled", "()Z");

			if (this.GetType () == ThresholdType)
				return JNIEnv.CallBooleanMethod (Handle, id_Allavia_isWifiEnabled);
			else
				return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_isWifiEnabled", "()Z"));
		}

		/// <summary>
		/// Cached delegate for the setLocalIP callback; its Action type has three IntPtr
		/// parameters: the environment, this, and the string argument.
		/// </summary>
		static Delegate cb_Allavia_setLocalIP_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetAllavia_setLocalIP_Ljava_lang_String_Handler ()
		{
			if (cb_Allavia_setLocalIP_Ljava_lang_String_ == null)
				cb_Allavia_setLocalIP_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Allavia_setLocalIP_Ljava_lang_String_);
			return cb_Allavia_setLocalIP_Ljava_lang_String_;
		}

		/// <summary>
		/// Called from Java with a string argument. The argument is converted to managed text
		/// before the managed method runs, and nothing is returned.
		/// </summary>
		static void n_Allavia_setLocalIP_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// DoNotTransfer leaves the argument reference owned by the Java caller; releasing it
			// here would free a reference this callback does not own.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Allavia_setLocalIP (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Passes a local IP string to the Java object. The managed string is converted into a
		/// temporary Java string that lives only for this call.
		/// </summary>
		[global::Android.Runtime.Register ("Allavia_setLocalIP", "(Ljava/lang/String;)V", "GetAllavia_setLocalIP_Ljava_lang_String_Handler")]
		public virtual unsafe void Allavia_setLocalIP (string p0)
		{
			if (id_Allavia_setLocalIP_Ljava_lang_String_ == IntPtr.Zero)
				id_Allavia_setLocalIP_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "Allavia_setLocalIP", "(Ljava/lang/String;)V");
			// The local reference is created once, before the dispatch choice, so both branches
			// pass the same handle and one cleanup step covers both.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			if (this.GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_Allavia_setLocalIP_Ljava_lang_String_, new JValue (native_p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_setLocalIP", "(Ljava/lang/String;)V"), new JValue (native_p0));
			// Releases the temporary Java string once the call returns. Local references build up
			// per JNI frame, so repeated calls from a long-running managed thread would otherwise
			// hold them.
			JNIEnv.DeleteLocalRef (native_p0);
		}

		/// <summary>
		/// Cached delegate for setWifiEnabled; its Func type takes a bool and returns a bool,
		/// matching the "(Z)Z" signature.
		/// </summary>
		static Delegate cb_Allavia_setWifiEnabled_Z;
#pragma warning disable 0169
		static Delegate GetAllavia_setWifiEnabled_ZHandler ()
		{
			if (cb_Allavia_setWifiEnabled_Z == null)
				cb_Allavia_setWifiEnabled_Z = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool, bool>) n_Allavia_setWifiEnabled_Z);
			return cb_Allavia_setWifiEnabled_Z;
		}

		/// <summary>
		/// Hands Java's boolean argument straight to the managed method and returns its boolean
		/// result; primitives need no reference conversion.
		/// </summary>
		static bool n_Allavia_setWifiEnabled_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Allavia_setWifiEnabled (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Switches Wi-Fi on or off on the Java side and returns the boolean the Java method
		/// reports.
		/// </summary>
		[global::Android.Runtime.Register ("Allavia_setWifiEnabled", "(Z)Z", "GetAllavia_setWifiEnabled_ZHandler")]
		public virtual unsafe bool Allavia_setWifiEnabled (bool p0)
		{
			if (id_Allavia_setWifiEnabled_Z == IntPtr.Zero)
				id_Allavia_setWifiEnabled_Z = JNIEnv.GetMethodID (class_ref, "Allavia_setWifiEnabled", "(Z)Z");
			// The argument is wrapped in a JValue for the varargs JNI call. Nothing needs
			// releasing afterwards because both argument and result are primitives.
			if (this.GetType () == ThresholdType)
				return JNIEnv.CallBooleanMethod  (Handle, id_Allavia_setWifiEnabled_Z, new JValue (p0));
			else
				return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_setWifiEnabled", "(Z)Z"), new JValue (p0));
		}

		/// <summary>
		/// Cached delegate for the CameraIsActived callback.
		/// </summary>
		static Delegate cb_CameraIsActived;
#pragma warning disable 0169
		static Delegate GetCameraIsActivedHandler ()
		{
			if (cb_CameraIsActived == null)
				cb_CameraIsActived = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_CameraIsActived);
			return cb_CameraIsActived;
		}

		/// <summary>
		/// Lets Java call a managed override of the protected CameraIsActived method and returns
		/// its bool.
		/// </summary>
		static bool n_CameraIsActived (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.CameraIsActived ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Protected, so only subclasses call it from C#. It still goes through the same cached-ID
		/// and ThresholdType dispatch to read the Java boolean.
		/// </summary>
		[global::Android.Runtime.Register ("CameraIsActived", "()Z", "GetCameraIsActivedHandler")]
		protected virtual unsafe bool CameraIsActived ()
		{
			if (id_CameraIsActived == IntPtr.Zero)
				id_CameraIsActived = JNIEnv.GetMethodID (class_ref, "CameraIsActived", "()Z");

			if (this.GetType () == ThresholdType)
				return JNIEnv.CallBooleanMethod (Handle, id_CameraIsActived);
			else
				return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraIsActived", "()Z"));
		}

		/// <summary>
		/// Cached delegate for the CameraIsDscPhoneConnected callback.
		/// </summary>
		static Delegate cb_CameraIsDscPhoneConnected;
#pragma warning disable 0169
		static Delegate GetCameraIsDscPhoneConnectedHandler ()
		{
			if (cb_CameraIsDscPhoneConnected == null)
				cb_CameraIsDscPhoneConnected = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_CameraIsDscPhoneConnected);
			return cb_CameraIsDscPhoneConnected;
		}

		/// <summary>
		/// Java-to-managed bridge for the phone-connection query.
		/// </summary>
		static bool n_CameraIsDscPhoneConnected (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.CameraIsDscPhoneConnected ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Protected query returning the Java object's boolean connection state.
		/// </summary>
		[global::Android.Runtime.Register ("CameraIsDscPhoneConnected", "()Z", "GetCameraIsDscPhoneConnectedHandler")]
		protected virtual unsafe bool CameraIsDscPhoneConnected ()
		{
			if (id_CameraIsDscPhoneConnected == IntPtr.Zero)
				id_CameraIsDscPhoneConnected = JNIEnv.GetMethodID (class_ref, "CameraIsDscPhoneConnected", "()Z");

			if (this.GetType () == ThresholdType)
				return JNIEnv.CallBooleanMethod (Handle, id_CameraIsDscPhoneConnected);
			else
				return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraIsDscPhoneConnected", "()Z"));
		}

		/// <summary>
		/// Cached delegate for CameraStop; it is an Action because the Java method returns void.
		/// </summary>
		static Delegate cb_CameraStop;
#pragma warning disable 0169
		static Delegate GetCameraStopHandler ()
		{
			if (cb_CameraStop == null)
				cb_CameraStop = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_CameraStop);
			return cb_CameraStop;
		}

		/// <summary>
		/// Forwards Java's CameraStop call to the managed method; no value goes back.
		/// </summary>
		static void n_CameraStop (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.CameraStop ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Calls the Java CameraStop on this object. Neither CallVoidMethod nor the non-virtual
		/// form returns anything to release.
		/// </summary>
		[global::Android.Runtime.Register ("CameraStop", "()V", "GetCameraStopHandler")]
		protected virtual unsafe void CameraStop ()
		{
			if (id_CameraStop == IntPtr.Zero)
				id_CameraStop = JNIEnv.GetMethodID (class_ref, "CameraStop", "()V");

			if (this.GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_CameraStop);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "CameraStop", "()V"));
		}

		/// <summary>
		/// Static, with an empty handler string in Register, so it cannot be overridden and has no
		/// n_ callback. It calls through class_ref instead of Handle.
		/// </summary>
		[global::Android.Runtime.Register ("CheckInDevice", "(Ljava/lang/String;)Lcom/allavia/SDK/aofcameralib/AllaviaCamera;", "")]
		protected static unsafe global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera CheckInDevice (string p0)
		{
			// Static methods need GetStaticMethodID; an instance method ID would not work with
			// CallStaticObjectMethod.
			if (id_CheckInDevice_Ljava_lang_String_ == IntPtr.Zero)
				id_CheckInDevice_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "CheckInDevice", "(Ljava/lang/String;)Lcom/allavia/SDK/aofcameralib/AllaviaCamera;");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			// TransferLocalRef hands the returned reference to GetObject, which takes ownership
			// when it builds or finds the managed AllaviaCamera.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __ret = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (JNIEnv.CallStaticObjectMethod  (class_ref, id_CheckInDevice_Ljava_lang_String_, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
			// The argument string is released only after the call, since the Java method reads it
			// during the call.
			JNIEnv.DeleteLocalRef (native_p0);
			return __ret;
		}

		/// <summary>
		/// Static call that takes a Java InetAddress. The argument is already a Java object, so it
		/// is passed as is and there is no local reference to create or free.
		/// </summary>
		[global::Android.Runtime.Register ("CheckOutDevice", "(Ljava/net/InetAddress;)V", "")]
		protected static unsafe void CheckOutDevice (global::Java.Net.InetAddress p0)
		{
			if (id_CheckOutDevice_Ljava_net_InetAddress_ == IntPtr.Zero)
				id_CheckOutDevice_Ljava_net_InetAddress_ = JNIEnv.GetStaticMethodID (class_ref, "CheckOutDevice", "(Ljava/net/InetAddress;)V");
			// JValue wraps the InetAddress wrapper so its Java handle is passed as the single
			// object argument.
			JNIEnv.CallStaticVoidMethod  (class_ref, id_CheckOutDevice_Ljava_net_InetAddress_, new JValue (p0));
		}

		/// <summary>
		/// Static call with a string and a char. C# char and Java char are both 16-bit UTF-16
		/// units, so p1 passes without conversion.
		/// </summary>
		[global::Android.Runtime.Register ("DeviceRecognizing122", "(Ljava/lang/String;C)V", "")]
		protected static unsafe void DeviceRecognizing122 (string p0, char p1)
		{
			if (id_DeviceRecognizing122_Ljava_lang_String_C == IntPtr.Zero)
				id_DeviceRecognizing122_Ljava_lang_String_C = JNIEnv.GetStaticMethodID (class_ref, "DeviceRecognizing122", "(Ljava/lang/String;C)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			// Arguments go in the order of the "(Ljava/lang/String;C)V" signature; swapping the
			// JValues would not match the signature.
			JNIEnv.CallStaticVoidMethod  (class_ref, id_DeviceRecognizing122_Ljava_lang_String_C, new JValue (native_p0), new JValue (p1));
			JNIEnv.DeleteLocalRef (native_p0);
		}

		/// <summary>
		/// Static single-string variant; it creates, passes and releases one temporary Java string.
		/// </summary>
		[global::Android.Runtime.Register ("DeviceRecognizing", "(Ljava/lang/String;)V", "")]
		protected static unsafe void DeviceRecognizing (string p0)
		{
			if (id_DeviceRecognizing_Ljava_lang_String_ == IntPtr.Zero)
				id_DeviceRecognizing_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "DeviceRecognizing", "(Ljava/lang/String;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JNIEnv.CallStaticVoidMethod  (class_ref, id_DeviceRecognizing_Ljava_lang_String_, new JValue (native_p0));
			JNIEnv.DeleteLocalRef (native_p0);
		}

		/// <summary>
		/// Cached delegate for the GetDeleteUrl callback; its Func type returns IntPtr because Java
		/// receives a string reference.
		/// </summary>
		static Delegate cb_GetDeleteUrl_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetGetDeleteUrl_Ljava_lang_String_Handler ()
		{
			if (cb_GetDeleteUrl_Ljava_lang_String_ == null)
				cb_GetDeleteUrl_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetDeleteUrl_Ljava_lang_String_);
			return cb_GetDeleteUrl_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts Java's string argument without taking ownership, calls the managed
		/// GetDeleteUrl, and returns its result to Java as a new string reference.
		/// </summary>
		static IntPtr n_GetDeleteUrl_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.NewString (__this.GetDeleteUrl (p0));
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Sends a string to the Java GetDeleteUrl and returns the string it produces.
		/// </summary>
		[global::Android.Runtime.Register ("GetDeleteUrl", "(Ljava/lang/String;)Ljava/lang/String;", "GetGetDeleteUrl_Ljava_lang_String_Handler")]
		public virtual unsafe string GetDeleteUrl (string p0)
		{
			if (id_GetDeleteUrl_Ljava_lang_String_ == IntPtr.Zero)
				id_GetDeleteUrl_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "GetDeleteUrl", "(Ljava/lang/String;)Ljava/lang/String;");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			// The result is held in a local variable so the argument reference can be deleted
			// after either branch and before returning.
			string __ret;
			if (this.GetType () == ThresholdType)
				__ret = JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_GetDeleteUrl_Ljava_lang_String_, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
			else
				__ret = JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "GetDeleteUrl", "(Ljava/lang/String;)Ljava/lang/String;"), new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
			// Frees the temporary argument string. The result reference was already released by
			// GetString via TransferLocalRef.
			JNIEnv.DeleteLocalRef (native_p0);
			return __ret;
		}
	}
}
#pragma warning restore 1591
