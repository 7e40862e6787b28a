/*
 * Exposes a set of Java camera-manager methods to managed code and lets managed subclasses
 * override them from the Java side. Each Java method has a public virtual wrapper that calls into
 * Java through JNI, a static handler getter that builds and caches the delegate the runtime
 * registers for that Java method, and a static n_ callback that Java invokes, which finds the
 * managed object and calls the virtual wrapper. Method IDs are cached lazily in id_ fields and
 * delegates in cb_ fields. Strings and byte arrays are converted at the boundary, and byte arrays
 * are copied back after the call.
 */
using System;
using Com.Allavia.SDK.Aofcameralib;
using Android.Runtime;

namespace Com.Allavia.SDK.Aofcameralib
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']"
	public partial class AllaviaCamManager : global::Java.Lang.Thread
	{
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_Camera_GetPassword' and count(parameter)=0]"
		[Register ("Allavia_Camera_GetPassword", "()Ljava/lang/String;", "GetAllavia_Camera_GetPasswordHandler")]
		public virtual unsafe string Allavia_Camera_GetPassword ()
		{
			// The JNI method ID is resolved once from class_ref and kept in the static field.
			// IntPtr.Zero means it has not been looked up yet, so the first call pays for the
			// lookup and later calls reuse it. The name and signature strings must match the Java
			// method exactly, or the lookup fails.
			if (id_Allavia_Camera_GetPassword == IntPtr.Zero)
				id_Allavia_Camera_GetPassword = JNIEnv.GetMethodID (class_ref, "Allavia_Camera_GetPassword", "()Ljava/lang/String;");
			try {
				// An instance whose runtime type is exactly ThresholdType gets a normal virtual
				// Java call with the cached ID. A managed subclass gets a nonvirtual call against
				// ThresholdClass instead, because its GetType() differs from ThresholdType. That
				// call runs the Java implementation directly, whereas a virtual call could route
				// back through the registered callback into the managed override. The nonvirtual
				// branch resolves its method ID on every call instead of caching it. The string's
				// local reference is given to GetString with TransferLocalRef, so it is released
				// once converted.
				if (((global::Java.Lang.Object) this).GetType () == ThresholdType)
					return global::Android.Runtime.JNIEnv.GetString (global::Android.Runtime.JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_Allavia_Camera_GetPassword), JniHandleOwnership.TransferLocalRef);
				else
					return global::Android.Runtime.JNIEnv.GetString (global::Android.Runtime.JNIEnv.CallNonvirtualObjectMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_Camera_GetPassword", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		#pragma warning disable 0169
		/// <summary>
		/// The Register attribute names this method as the connector for
		/// Allavia_Camera_GetPassword. The delegate is built only while
		/// cb_Allavia_Camera_GetPassword is null and is reused afterwards. Because a static field
		/// holds it, the delegate stays reachable for the garbage collector as long as the type is
		/// loaded.
		/// </summary>
		static Delegate GetAllavia_Camera_GetPasswordHandler ()
		{
			if (cb_Allavia_Camera_GetPassword == null)
				cb_Allavia_Camera_GetPassword = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Allavia_Camera_GetPassword);
			return cb_Allavia_Camera_GetPassword;
		}

		/// <summary>
		/// Java calls this when the method is overridden in managed code. native__this belongs to
		/// the JNI caller, so DoNotTransfer finds the managed peer without taking over that
		/// reference.
		/// </summary>
		static IntPtr n_Allavia_Camera_GetPassword (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed result becomes a new Java string local reference, which Java receives as
			// the return value.
			return JNIEnv.NewString (__this.Allavia_Camera_GetPassword ());
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_Camera_GetPowerSavingInfo' and count(parameter)=0]"
		[Register ("Allavia_Camera_GetPowerSavingInfo", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;", "GetAllavia_Camera_GetPowerSavingInfoHandler")]
		public virtual unsafe global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo Allavia_Camera_GetPowerSavingInfo ()
		{
			// Uses the same lazy ID caching as the password getter, with the object-returning
			// signature.
			if (id_Allavia_Camera_GetPowerSavingInfo == IntPtr.Zero)
				id_Allavia_Camera_GetPowerSavingInfo = JNIEnv.GetMethodID (class_ref, "Allavia_Camera_GetPowerSavingInfo", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;");
			try {
				// TransferLocalRef lets the returned Allavia_ParaInfo wrapper take ownership of
				// the result's local reference, so the reference does not stay behind in the JNI
				// frame.
				if (((global::Java.Lang.Object) this).GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (global::Android.Runtime.JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_Allavia_Camera_GetPowerSavingInfo), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (global::Android.Runtime.JNIEnv.CallNonvirtualObjectMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_Camera_GetPowerSavingInfo", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;")), JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		#pragma warning disable 0169
		/// <summary>
		/// Caches the delegate for n_Allavia_Camera_GetPowerSavingInfo. The Func&lt;IntPtr, IntPtr,
		/// IntPtr&gt; shape matches a no-argument Java method that returns an object reference.
		/// </summary>
		static Delegate GetAllavia_Camera_GetPowerSavingInfoHandler ()
		{
			if (cb_Allavia_Camera_GetPowerSavingInfo == null)
				cb_Allavia_Camera_GetPowerSavingInfo = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Allavia_Camera_GetPowerSavingInfo);
			return cb_Allavia_Camera_GetPowerSavingInfo;
		}

		static IntPtr n_Allavia_Camera_GetPowerSavingInfo (IntPtr jnienv, IntPtr native__this)
		{
			// The Java caller owns the object reference, so the managed peer is looked up without
			// taking ownership.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle gives Java a local reference to the Java object behind the returned
			// wrapper, which is what the Java caller receives.
			return JNIEnv.ToLocalJniHandle (__this.Allavia_Camera_GetPowerSavingInfo ());
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_Camera_GetPrivateProfile' and count(parameter)=0]"
		[Register ("Allavia_Camera_GetPrivateProfile", "()V", "GetAllavia_Camera_GetPrivateProfileHandler")]
		public virtual unsafe void Allavia_Camera_GetPrivateProfile ()
		{
			// The ID is cached the same way, here with the void, no-argument signature ()V.
			if (id_Allavia_Camera_GetPrivateProfile == IntPtr.Zero)
				id_Allavia_Camera_GetPrivateProfile = JNIEnv.GetMethodID (class_ref, "Allavia_Camera_GetPrivateProfile", "()V");
			try {
				// This call has no arguments and no return value, so no JValue buffer is built.
				// Only the choice between the cached virtual ID and the nonvirtual call through
				// ThresholdClass remains.
				if (((global::Java.Lang.Object) this).GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_Allavia_Camera_GetPrivateProfile);
				else
					JNIEnv.CallNonvirtualVoidMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_Camera_GetPrivateProfile", "()V"));
			} finally {
			}
		}

		#pragma warning disable 0169
		/// <summary>
		/// This delegate has an Action shape because the Java method returns nothing.
		/// </summary>
		static Delegate GetAllavia_Camera_GetPrivateProfileHandler ()
		{
			if (cb_Allavia_Camera_GetPrivateProfile == null)
				cb_Allavia_Camera_GetPrivateProfile = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Allavia_Camera_GetPrivateProfile);
			return cb_Allavia_Camera_GetPrivateProfile;
		}

		static void n_Allavia_Camera_GetPrivateProfile (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed override's side effects are the only outcome; nothing is returned to
			// Java.
			__this.Allavia_Camera_GetPrivateProfile ();
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_Camera_GetPrivateProfileData' and count(parameter)=0]"
		[Register ("Allavia_Camera_GetPrivateProfileData", "()Lcom/allavia/SDK/aofcameralib/AllaviaPrivateProfile;", "GetAllavia_Camera_GetPrivateProfileDataHandler")]
		public virtual unsafe global::Com.Allavia.SDK.Aofcameralib.AllaviaPrivateProfile Allavia_Camera_GetPrivateProfileData ()
		{
			// Unlike Allavia_Camera_GetPrivateProfile, which returns nothing, this call hands an
			// AllaviaPrivateProfile object back to the caller.
			if (id_Allavia_Camera_GetPrivateProfileData == IntPtr.Zero)
				id_Allavia_Camera_GetPrivateProfileData = JNIEnv.GetMethodID (class_ref, "Allavia_Camera_GetPrivateProfileData", "()Lcom/allavia/SDK/aofcameralib/AllaviaPrivateProfile;");
			try {
				// As with the other object getters, TransferLocalRef gives the wrapper ownership
				// of the returned local reference.
				if (((global::Java.Lang.Object) this).GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaPrivateProfile> (global::Android.Runtime.JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_Allavia_Camera_GetPrivateProfileData), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaPrivateProfile> (global::Android.Runtime.JNIEnv.CallNonvirtualObjectMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_Camera_GetPrivateProfileData", "()Lcom/allavia/SDK/aofcameralib/AllaviaPrivateProfile;")), JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		#pragma warning disable 0169
		/// <summary>
		/// Caches the connector delegate for the profile-data callback and returns the same
		/// instance on later requests.
		/// </summary>
		static Delegate GetAllavia_Camera_GetPrivateProfileDataHandler ()
		{
			if (cb_Allavia_Camera_GetPrivateProfileData == null)
				cb_Allavia_Camera_GetPrivateProfileData = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Allavia_Camera_GetPrivateProfileData);
			return cb_Allavia_Camera_GetPrivateProfileData;
		}

		static IntPtr n_Allavia_Camera_GetPrivateProfileData (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns a local reference for the profile object's Java instance as the Java
			// method's result.
			return JNIEnv.ToLocalJniHandle (__this.Allavia_Camera_GetPrivateProfileData ());
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_Camera_GetWifiPowerSavingInfo' and count(parameter)=0]"
		[Register ("Allavia_Camera_GetWifiPowerSavingInfo", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;", "GetAllavia_Camera_GetWifiPowerSavingInfoHandler")]
		public virtual unsafe global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo Allavia_Camera_GetWifiPowerSavingInfo ()
		{
			// The ID is cached lazily and keyed by its own id_ field, separate from the plain
			// power-saving query even though both share a return type.
			if (id_Allavia_Camera_GetWifiPowerSavingInfo == IntPtr.Zero)
				id_Allavia_Camera_GetWifiPowerSavingInfo = JNIEnv.GetMethodID (class_ref, "Allavia_Camera_GetWifiPowerSavingInfo", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;");
			try {
				// Returns the same Allavia_ParaInfo type as the plain power-saving query, and
				// follows the same ownership rules.
				if (((global::Java.Lang.Object) this).GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (global::Android.Runtime.JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_Allavia_Camera_GetWifiPowerSavingInfo), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.Allavia_ParaInfo> (global::Android.Runtime.JNIEnv.CallNonvirtualObjectMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_Camera_GetWifiPowerSavingInfo", "()Lcom/allavia/SDK/aofcameralib/Allavia_ParaInfo;")), JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate only while the cache field is null and returns the stored instance
		/// afterwards.
		/// </summary>
		static Delegate GetAllavia_Camera_GetWifiPowerSavingInfoHandler ()
		{
			if (cb_Allavia_Camera_GetWifiPowerSavingInfo == null)
				cb_Allavia_Camera_GetWifiPowerSavingInfo = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Allavia_Camera_GetWifiPowerSavingInfo);
			return cb_Allavia_Camera_GetWifiPowerSavingInfo;
		}

		static IntPtr n_Allavia_Camera_GetWifiPowerSavingInfo (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The returned Allavia_ParaInfo goes back to Java as a local reference, in the same
			// way as the plain power-saving callback.
			return JNIEnv.ToLocalJniHandle (__this.Allavia_Camera_GetWifiPowerSavingInfo ());
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_Camera_SendAppNotify2DSC' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("Allavia_Camera_SendAppNotify2DSC", "(I)V", "GetAllavia_Camera_SendAppNotify2DSC_IHandler")]
		public virtual unsafe void Allavia_Camera_SendAppNotify2DSC (int p0)
		{
			// The (I)V signature selects the int-taking Java method.
			if (id_Allavia_Camera_SendAppNotify2DSC_I == IntPtr.Zero)
				id_Allavia_Camera_SendAppNotify2DSC_I = JNIEnv.GetMethodID (class_ref, "Allavia_Camera_SendAppNotify2DSC", "(I)V");
			try {
				// One stack-allocated JValue slot carries the argument. The memory only needs to
				// last for this method, since the JNI call finishes before the method returns.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				if (((global::Java.Lang.Object) this).GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_Allavia_Camera_SendAppNotify2DSC_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_Camera_SendAppNotify2DSC", "(I)V"), __args);
			} finally {
			}
		}

		#pragma warning disable 0169
		static Delegate GetAllavia_Camera_SendAppNotify2DSC_IHandler ()
		{
			// The Action<IntPtr, IntPtr, int> shape matches (I)V: the JNI environment, the object
			// reference and the int, with no return value.
			if (cb_Allavia_Camera_SendAppNotify2DSC_I == null)
				cb_Allavia_Camera_SendAppNotify2DSC_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_Allavia_Camera_SendAppNotify2DSC_I);
			return cb_Allavia_Camera_SendAppNotify2DSC_I;
		}

		static void n_Allavia_Camera_SendAppNotify2DSC_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Java's int is passed through unchanged to the managed override.
			__this.Allavia_Camera_SendAppNotify2DSC (p0);
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_Camera_SetPrivateProfile' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("Allavia_Camera_SetPrivateProfile", "([B)V", "GetAllavia_Camera_SetPrivateProfile_arrayBHandler")]
		public virtual unsafe void Allavia_Camera_SetPrivateProfile (byte[] p0)
		{
			// This ID belongs to the byte[] overload; the "([B)V" signature tells it apart from
			// the two other overloads with the same Java name.
			if (id_Allavia_Camera_SetPrivateProfile_arrayB == IntPtr.Zero)
				id_Allavia_Camera_SetPrivateProfile_arrayB = JNIEnv.GetMethodID (class_ref, "Allavia_Camera_SetPrivateProfile", "([B)V");
			try {
				JValue* __args = stackalloc JValue [1];
				// A null managed array is passed to Java as a null reference (IntPtr.Zero).
				// Otherwise NewArray creates a Java byte[] filled with p0's contents; for example,
				// a 4-byte managed array becomes a new 4-element Java array.
				__args [0] = new JValue (p0 == null ? IntPtr.Zero : JNIEnv.NewArray (p0));
				if (((global::Java.Lang.Object) this).GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_Allavia_Camera_SetPrivateProfile_arrayB, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_Camera_SetPrivateProfile", "([B)V"), __args);
				// After the call, the bytes Java left in its array are copied back into p0, so the
				// managed caller sees Java's final contents. The temporary array's local reference
				// is then deleted. The null check mirrors the IntPtr.Zero case, where there is
				// nothing to copy or release.
				if (p0 != null) {
					JNIEnv.CopyArray (__args [0].L, p0);
					JNIEnv.DeleteLocalRef (__args [0].L);
				}
			} finally {
			}
		}

		#pragma warning disable 0169
		/// <summary>
		/// The Action&lt;IntPtr, IntPtr, IntPtr&gt; shape means the array arrives from Java as a
		/// raw reference, not as a managed array.
		/// </summary>
		static Delegate GetAllavia_Camera_SetPrivateProfile_arrayBHandler ()
		{
			if (cb_Allavia_Camera_SetPrivateProfile_arrayB == null)
				cb_Allavia_Camera_SetPrivateProfile_arrayB = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Allavia_Camera_SetPrivateProfile_arrayB);
			return cb_Allavia_Camera_SetPrivateProfile_arrayB;
		}

		static void n_Allavia_Camera_SetPrivateProfile_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// GetArray copies the Java array into a new managed byte[]. DoNotTransfer leaves
			// native_p0 owned by the Java caller.
			byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.Allavia_Camera_SetPrivateProfile (p0);
			// Copies any changes the managed override made back into the Java array so the Java
			// caller sees them. This is skipped when no managed array was produced.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_Camera_SetPrivateProfile' and count(parameter)=2 and parameter[1][@type='byte[]'] and parameter[2][@type='int']]"
		[Register ("Allavia_Camera_SetPrivateProfile", "([BI)V", "GetAllavia_Camera_SetPrivateProfile_arrayBIHandler")]
		public virtual unsafe void Allavia_Camera_SetPrivateProfile (byte[] p0, int p1)
		{
			// This ID belongs to the (byte[], int) overload, matched by the "([BI)V" signature.
			if (id_Allavia_Camera_SetPrivateProfile_arrayBI == IntPtr.Zero)
				id_Allavia_Camera_SetPrivateProfile_arrayBI = JNIEnv.GetMethodID (class_ref, "Allavia_Camera_SetPrivateProfile", "([BI)V");
			try {
				// There are two slots: index 0 holds the array reference and index 1 holds the
				// int, in the order the signature gives.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0 == null ? IntPtr.Zero : JNIEnv.NewArray (p0));
				__args [1] = new JValue (p1);
				if (((global::Java.Lang.Object) this).GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_Allavia_Camera_SetPrivateProfile_arrayBI, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_Camera_SetPrivateProfile", "([BI)V"), __args);
				// The copy-back and release work the same way as in the single-array overload.
				if (p0 != null) {
					JNIEnv.CopyArray (__args [0].L, p0);
					JNIEnv.DeleteLocalRef (__args [0].L);
				}
			} finally {
			}
		}

		#pragma warning disable 0169
		/// <summary>
		/// Its delegate adds the int after the array reference, matching ([BI)V.
		/// </summary>
		static Delegate GetAllavia_Camera_SetPrivateProfile_arrayBIHandler ()
		{
			if (cb_Allavia_Camera_SetPrivateProfile_arrayBI == null)
				cb_Allavia_Camera_SetPrivateProfile_arrayBI = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_Allavia_Camera_SetPrivateProfile_arrayBI);
			return cb_Allavia_Camera_SetPrivateProfile_arrayBI;
		}

		static void n_Allavia_Camera_SetPrivateProfile_arrayBI (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// As in the single-array callback, the array is copied in and is not owned.
			byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.Allavia_Camera_SetPrivateProfile (p0, p1);
			// Copies the override's edits back into the Java array.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_Camera_SetPrivateProfile' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("Allavia_Camera_SetPrivateProfile", "(I)V", "GetAllavia_Camera_SetPrivateProfile_IHandler")]
		public virtual unsafe void Allavia_Camera_SetPrivateProfile (int p0)
		{
			// This is the int-only overload of the same Java name. Each of the three overloads has
			// its own distinct id_ and cb_ fields, so the cached IDs and delegates never mix.
			if (id_Allavia_Camera_SetPrivateProfile_I == IntPtr.Zero)
				id_Allavia_Camera_SetPrivateProfile_I = JNIEnv.GetMethodID (class_ref, "Allavia_Camera_SetPrivateProfile", "(I)V");
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				if (((global::Java.Lang.Object) this).GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_Allavia_Camera_SetPrivateProfile_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_Camera_SetPrivateProfile", "(I)V"), __args);
			} finally {
			}
		}

		#pragma warning disable 0169
		static Delegate GetAllavia_Camera_SetPrivateProfile_IHandler ()
		{
			// Builds the int-overload delegate only when its cache is empty.
			if (cb_Allavia_Camera_SetPrivateProfile_I == null)
				cb_Allavia_Camera_SetPrivateProfile_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_Allavia_Camera_SetPrivateProfile_I);
			return cb_Allavia_Camera_SetPrivateProfile_I;
		}

		static void n_Allavia_Camera_SetPrivateProfile_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Overload resolution picks the int version here, so it does not end up in a byte[]
			// override.
			__this.Allavia_Camera_SetPrivateProfile (p0);
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_Camera_SetPrivateProfileWifiPowerOff' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("Allavia_Camera_SetPrivateProfileWifiPowerOff", "(I)V", "GetAllavia_Camera_SetPrivateProfileWifiPowerOff_IHandler")]
		public virtual unsafe void Allavia_Camera_SetPrivateProfileWifiPowerOff (int p0)
		{
			// The method ID is looked up lazily for the (I)V Wi-Fi power-off method.
			if (id_Allavia_Camera_SetPrivateProfileWifiPowerOff_I == IntPtr.Zero)
				id_Allavia_Camera_SetPrivateProfileWifiPowerOff_I = JNIEnv.GetMethodID (class_ref, "Allavia_Camera_SetPrivateProfileWifiPowerOff", "(I)V");
			try {
				JValue* __args = stackalloc JValue [1];
				// The int value goes unchanged into the single argument slot.
				__args [0] = new JValue (p0);
				if (((global::Java.Lang.Object) this).GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_Allavia_Camera_SetPrivateProfileWifiPowerOff_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_Camera_SetPrivateProfileWifiPowerOff", "(I)V"), __args);
			} finally {
			}
		}

		#pragma warning disable 0169
		static Delegate GetAllavia_Camera_SetPrivateProfileWifiPowerOff_IHandler ()
		{
			// Builds this delegate once the cache is found null, then reuses it.
			if (cb_Allavia_Camera_SetPrivateProfileWifiPowerOff_I == null)
				cb_Allavia_Camera_SetPrivateProfileWifiPowerOff_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_Allavia_Camera_SetPrivateProfileWifiPowerOff_I);
			return cb_Allavia_Camera_SetPrivateProfileWifiPowerOff_I;
		}

		static void n_Allavia_Camera_SetPrivateProfileWifiPowerOff_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Forwards Java's int to the managed override.
			__this.Allavia_Camera_SetPrivateProfileWifiPowerOff (p0);
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_Connect' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='long']]"
		[Register ("Allavia_Connect", "(Ljava/lang/String;Ljava/lang/String;J)V", "GetAllavia_Connect_Ljava_lang_String_Ljava_lang_String_JHandler")]
		public virtual unsafe void Allavia_Connect (string p0, string p1, long p2)
		{
			// The ID is keyed by the full signature: two strings and a long.
			if (id_Allavia_Connect_Ljava_lang_String_Ljava_lang_String_J == IntPtr.Zero)
				id_Allavia_Connect_Ljava_lang_String_Ljava_lang_String_J = JNIEnv.GetMethodID (class_ref, "Allavia_Connect", "(Ljava/lang/String;Ljava/lang/String;J)V");
			// Both strings are turned into Java string local references before the try block. This
			// way the finally block can release them whether the Java call returns normally or
			// throws.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (native_p0);
				__args [1] = new JValue (native_p1);
				// The long goes in the third slot, matching J in the signature. For example,
				// Allavia_Connect("x", "y", 5000) fills the slots with two string references and
				// 5000.
				__args [2] = new JValue (p2);
				if (((global::Java.Lang.Object) this).GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_Allavia_Connect_Ljava_lang_String_Ljava_lang_String_J, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_Connect", "(Ljava/lang/String;Ljava/lang/String;J)V"), __args);
			} finally {
				// Releases the two string references created above. Without this, they would pile
				// up in the current JNI frame until the frame ends.
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		#pragma warning disable 0169
		static Delegate GetAllavia_Connect_Ljava_lang_String_Ljava_lang_String_JHandler ()
		{
			// The Action<IntPtr, IntPtr, IntPtr, IntPtr, long> shape means the strings arrive as
			// raw references and the long as a 64-bit value.
			if (cb_Allavia_Connect_Ljava_lang_String_Ljava_lang_String_J == null)
				cb_Allavia_Connect_Ljava_lang_String_Ljava_lang_String_J = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, long>) n_Allavia_Connect_Ljava_lang_String_Ljava_lang_String_J);
			return cb_Allavia_Connect_Ljava_lang_String_Ljava_lang_String_J;
		}

		static void n_Allavia_Connect_Ljava_lang_String_Ljava_lang_String_J (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, long p2)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The strings are read without taking ownership, since the Java caller owns those
			// references.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.Allavia_Connect (p0, p1, p2);
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_DeviceSearching' and count(parameter)=0]"
		[Register ("Allavia_DeviceSearching", "()V", "GetAllavia_DeviceSearchingHandler")]
		public virtual unsafe void Allavia_DeviceSearching ()
		{
			// The ID is cached for the void, no-argument search method.
			if (id_Allavia_DeviceSearching == IntPtr.Zero)
				id_Allavia_DeviceSearching = JNIEnv.GetMethodID (class_ref, "Allavia_DeviceSearching", "()V");
			try {
				// The virtual or nonvirtual dispatch choice follows the same rule as every other
				// wrapper here.
				if (((global::Java.Lang.Object) this).GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_Allavia_DeviceSearching);
				else
					JNIEnv.CallNonvirtualVoidMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_DeviceSearching", "()V"));
			} finally {
			}
		}

		#pragma warning disable 0169
		static Delegate GetAllavia_DeviceSearchingHandler ()
		{
			// Caches the search callback delegate.
			if (cb_Allavia_DeviceSearching == null)
				cb_Allavia_DeviceSearching = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Allavia_DeviceSearching);
			return cb_Allavia_DeviceSearching;
		}

		static void n_Allavia_DeviceSearching (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Forwards the Java call to the managed override with no arguments.
			__this.Allavia_DeviceSearching ();
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_EnableManualMode' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("Allavia_EnableManualMode", "(Z)V", "GetAllavia_EnableManualMode_ZHandler")]
		public virtual unsafe void Allavia_EnableManualMode (bool p0)
		{
			// The ID is cached for the (Z)V method, which takes one Java boolean.
			if (id_Allavia_EnableManualMode_Z == IntPtr.Zero)
				id_Allavia_EnableManualMode_Z = JNIEnv.GetMethodID (class_ref, "Allavia_EnableManualMode", "(Z)V");
			try {
				JValue* __args = stackalloc JValue [1];
				// The bool is stored as a Java boolean, matching Z in the signature.
				__args [0] = new JValue (p0);
				if (((global::Java.Lang.Object) this).GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_Allavia_EnableManualMode_Z, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_EnableManualMode", "(Z)V"), __args);
			} finally {
			}
		}

		#pragma warning disable 0169
		static Delegate GetAllavia_EnableManualMode_ZHandler ()
		{
			// Action<IntPtr, IntPtr, bool> receives the boolean already converted to a managed
			// bool.
			if (cb_Allavia_EnableManualMode_Z == null)
				cb_Allavia_EnableManualMode_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_Allavia_EnableManualMode_Z);
			return cb_Allavia_EnableManualMode_Z;
		}

		static void n_Allavia_EnableManualMode_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Passes Java's flag unchanged to the managed override.
			__this.Allavia_EnableManualMode (p0);
		}
		#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamManager']/method[@name='Allavia_GetCameraFocus_Result' and count(parameter)=0]"
		[Register ("Allavia_GetCameraFocus_Result", "()I", "GetAllavia_GetCameraFocus_ResultHandler")]
		public virtual unsafe int Allavia_GetCameraFocus_Result ()
		{
			if (id_Allavia_GetCameraFocus_Result == IntPtr.Zero)
				id_Allavia_GetCameraFocus_Result = JNIEnv.GetMethodID (class_ref, "Allavia_GetCameraFocus_Result", "()I");
			try {
				// The int comes straight back from the JNI call, so no reference ownership needs
				// handling, unlike the string and object getters.
				if (((global::Java.Lang.Object) this).GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (((global::Java.Lang.Object) this).Handle, id_Allavia_GetCameraFocus_Result);
				else
					return JNIEnv.CallNonvirtualIntMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_GetCameraFocus_Result", "()I"));
			} finally {
			}
		}

		#pragma warning disable 0169
		static Delegate GetAllavia_GetCameraFocus_ResultHandler ()
		{
			// The Func<IntPtr, IntPtr, int> shape returns an int to Java.
			if (cb_Allavia_GetCameraFocus_Result == null)
				cb_Allavia_GetCameraFocus_Result = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_Allavia_GetCameraFocus_Result);
			return cb_Allavia_GetCameraFocus_Result;
		}

		static int n_Allavia_GetCameraFocus_Result (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The override's int result is returned to Java as it is.
			return __this.Allavia_GetCameraFocus_Result ();
		}
		#pragma warning restore 0169

		#pragma warning disable 0169
		/// <summary>
		/// Caches the delegate for n_Allavia_GetCameraFocus_Xvalue. Its Func&lt;IntPtr, IntPtr,
		/// int&gt; shape means the callback takes no arguments beyond the JNI environment and the
		/// object, and returns an int to Java. The delegate is built when
		/// cb_Allavia_GetCameraFocus_Xvalue is null, and the stored one is returned after that.
		/// </summary>
		static Delegate GetAllavia_GetCameraFocus_XvalueHandler ()
		{
			if (cb_Allavia_GetCameraFocus_Xvalue == null)
				cb_Allavia_GetCameraFocus_Xvalue = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_Allavia_GetCameraFocus_Xvalue);
			return cb_Allavia_GetCameraFocus_Xvalue;
		}
		#pragma warning restore 0169
	}
}
