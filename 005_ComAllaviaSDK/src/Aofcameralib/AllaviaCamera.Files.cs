/*
 * Exposes methods of a Java camera class to C# through JNI and lets C# subclasses override them so
 * that Java calls reach the override. Each public method looks up and caches a Java method ID,
 * turns its arguments into JNI values, and calls into Java. The call is virtual when the object is
 * exactly the bound type, and nonvirtual when it is a managed subclass. Each Get…Handler builds
 * and caches a delegate around a matching static n_ method, and that n_ method carries Java calls
 * back into the virtual C# method. Array arguments are copied both ways so that element changes
 * made on either side are kept.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Allavia.SDK.Aofcameralib {
	public partial class AllaviaCamera : global::Java.Lang.Object {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='Camera_SendAppNotify2DSC' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("Camera_SendAppNotify2DSC", "(I)V", "GetCamera_SendAppNotify2DSC_IHandler")]
		public virtual unsafe void Camera_SendAppNotify2DSC (int p0)
		{
			// The method ID is looked up by name and JNI signature on the first call only and
			// reused after that. "(I)V" means one int argument and a void return.
			if (id_Camera_SendAppNotify2DSC_I == IntPtr.Zero)
				id_Camera_SendAppNotify2DSC_I = JNIEnv.GetMethodID (class_ref, "Camera_SendAppNotify2DSC", "(I)V");
			// When the runtime type is exactly the bound type, a virtual Java call is used. For a
			// managed subclass, a virtual call would go back through the n_ callback into the C#
			// override, so the Java implementation on ThresholdClass is called nonvirtually.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_Camera_SendAppNotify2DSC_I, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Camera_SendAppNotify2DSC", "(I)V"), new JValue (p0));
		}

#pragma warning disable 0169
		/// <summary>
		/// Returns the delegate that the Register attribute on Camera_SetDeleteFile(int) names. It
		/// is created once and kept in cb_Camera_SetDeleteFile_I, so repeated registration reuses
		/// the same wrapper around n_Camera_SetDeleteFile_I.
		/// </summary>
		static Delegate GetCamera_SetDeleteFile_IHandler ()
		{
			if (cb_Camera_SetDeleteFile_I == null)
				cb_Camera_SetDeleteFile_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_Camera_SetDeleteFile_I);
			return cb_Camera_SetDeleteFile_I;
		}

		/// <summary>
		/// Entry point for Java calls to Camera_SetDeleteFile(int). jnienv and native__this arrive
		/// as raw pointers, and the int passes through unchanged.
		/// </summary>
		static void n_Camera_SetDeleteFile_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			// DoNotTransfer leaves the reference to this object with the caller, so the wrapper
			// that is found or made here does not release it.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Goes through the virtual method, so a C# override runs when one exists.
			__this.Camera_SetDeleteFile (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='Camera_SetDeleteFile' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("Camera_SetDeleteFile", "(I)V", "GetCamera_SetDeleteFile_IHandler")]
		public virtual unsafe void Camera_SetDeleteFile (int p0)
		{
			// Cached apart from the int overload because "([I)V" is a different Java method with
			// its own ID.
			if (id_Camera_SetDeleteFile_I == IntPtr.Zero)
				id_Camera_SetDeleteFile_I = JNIEnv.GetMethodID (class_ref, "Camera_SetDeleteFile", "(I)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_Camera_SetDeleteFile_I, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Camera_SetDeleteFile", "(I)V"), new JValue (p0));
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='Camera_SetDeleteFile' and count(parameter)=1 and parameter[1][@type='int[]']]"
		[Register ("Camera_SetDeleteFile", "([I)V", "GetCamera_SetDeleteFile_arrayIHandler")]
		public virtual unsafe void Camera_SetDeleteFile (int[] p0)
		{
			// "([I)V" takes a Java int array and returns void.
			if (id_Camera_SetDeleteFile_arrayI == IntPtr.Zero)
				id_Camera_SetDeleteFile_arrayI = JNIEnv.GetMethodID (class_ref, "Camera_SetDeleteFile", "([I)V");
			// Copies the managed elements into a new Java array. This must happen before the call
			// because Java cannot read the managed array directly.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_Camera_SetDeleteFile_arrayI, new JValue (native_p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Camera_SetDeleteFile", "([I)V"), new JValue (native_p0));
			// After the call, any element Java changed is copied back. For example, if p0 is {3,
			// 5} and Java sets index 1 to 7, p0 becomes {3, 7}. A null p0 skips both the copy and
			// the delete.
			if (p0 != null) {
				JNIEnv.CopyArray (native_p0, p0);
				// Frees the local reference made by NewArray so that it does not stay held until
				// control returns to Java.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Kept apart from the int overload's delegate because the native signature takes an array
		/// pointer (IntPtr) rather than an int.
		/// </summary>
		static Delegate GetCamera_SetDeleteFile_arrayIHandler ()
		{
			if (cb_Camera_SetDeleteFile_arrayI == null)
				cb_Camera_SetDeleteFile_arrayI = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Camera_SetDeleteFile_arrayI);
			return cb_Camera_SetDeleteFile_arrayI;
		}

		/// <summary>
		/// Runs when Java calls the array overload, including through the virtual call in the bound
		/// method of a subclass.
		/// </summary>
		static void n_Camera_SetDeleteFile_arrayI (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Builds a managed int array from the Java array. DoNotTransfer leaves native_p0 owned
			// by the Java caller.
			int[] p0 = (int[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (int));
			__this.Camera_SetDeleteFile (p0);
			// Copies the managed elements back into the Java array so that changes made by a C#
			// override are visible to the Java caller. This mirrors the copy-back in the outgoing
			// direction.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='Camera_SetPrivateProfile' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("Camera_SetPrivateProfile", "([B)V", "GetCamera_SetPrivateProfile_arrayBHandler")]
		public virtual unsafe void Camera_SetPrivateProfile (byte[] p0)
		{
			// "([B)V" takes a Java byte array and returns void.
			if (id_Camera_SetPrivateProfile_arrayB == IntPtr.Zero)
				id_Camera_SetPrivateProfile_arrayB = JNIEnv.GetMethodID (class_ref, "Camera_SetPrivateProfile", "([B)V");
			// The byte array is copied into a new Java byte array before the call.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_Camera_SetPrivateProfile_arrayB, new JValue (native_p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Camera_SetPrivateProfile", "([B)V"), new JValue (native_p0));
			// Copies Java's changes back into p0, then releases the local reference. A null p0
			// skips both.
			if (p0 != null) {
				JNIEnv.CopyArray (native_p0, p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Caches the delegate for the one-byte-array overload. The two-argument overload keeps its
		/// own field.
		/// </summary>
		static Delegate GetCamera_SetPrivateProfile_arrayBHandler ()
		{
			if (cb_Camera_SetPrivateProfile_arrayB == null)
				cb_Camera_SetPrivateProfile_arrayB = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Camera_SetPrivateProfile_arrayB);
			return cb_Camera_SetPrivateProfile_arrayB;
		}

		/// <summary>
		/// Java-to-managed entry for Camera_SetPrivateProfile(byte[]).
		/// </summary>
		static void n_Camera_SetPrivateProfile_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Makes a managed copy of the Java bytes. The Java array itself is not released here.
			byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.Camera_SetPrivateProfile (p0);
			// Writes any changes made by the override back into the Java array the caller passed.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='Camera_SetPrivateProfile' and count(parameter)=2 and parameter[1][@type='byte[]'] and parameter[2][@type='int']]"
		[Register ("Camera_SetPrivateProfile", "([BI)V", "GetCamera_SetPrivateProfile_arrayBIHandler")]
		public virtual unsafe void Camera_SetPrivateProfile (byte[] p0, int p1)
		{
			// "([BI)V" takes a byte array followed by an int, so this ID differs from the
			// one-argument overloads.
			if (id_Camera_SetPrivateProfile_arrayBI == IntPtr.Zero)
				id_Camera_SetPrivateProfile_arrayBI = JNIEnv.GetMethodID (class_ref, "Camera_SetPrivateProfile", "([BI)V");
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			// The argument order native_p0 then p1 must follow the signature. Only the array needs
			// conversion, and the int is passed as is.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_Camera_SetPrivateProfile_arrayBI, new JValue (native_p0), new JValue (p1));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Camera_SetPrivateProfile", "([BI)V"), new JValue (native_p0), new JValue (p1));
			// Same copy-back and release as the one-argument byte overload, and p1 needs no
			// cleanup.
			if (p0 != null) {
				JNIEnv.CopyArray (native_p0, p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// The delegate type carries the extra int, so this cache cannot be shared with the byte[]
		/// overload.
		/// </summary>
		static Delegate GetCamera_SetPrivateProfile_arrayBIHandler ()
		{
			if (cb_Camera_SetPrivateProfile_arrayBI == null)
				cb_Camera_SetPrivateProfile_arrayBI = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_Camera_SetPrivateProfile_arrayBI);
			return cb_Camera_SetPrivateProfile_arrayBI;
		}

		/// <summary>
		/// Receives the array pointer and the int in Java's argument order.
		/// </summary>
		static void n_Camera_SetPrivateProfile_arrayBI (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.Camera_SetPrivateProfile (p0, p1);
			// Copies back only the array, since the int is passed by value.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='Camera_SetPrivateProfile' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("Camera_SetPrivateProfile", "(I)V", "GetCamera_SetPrivateProfile_IHandler")]
		public virtual unsafe void Camera_SetPrivateProfile (int p0)
		{
			// Uses the "(I)V" form, which is a separate Java overload from the byte-array forms of
			// the same name.
			if (id_Camera_SetPrivateProfile_I == IntPtr.Zero)
				id_Camera_SetPrivateProfile_I = JNIEnv.GetMethodID (class_ref, "Camera_SetPrivateProfile", "(I)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_Camera_SetPrivateProfile_I, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Camera_SetPrivateProfile", "(I)V"), new JValue (p0));
		}

		/// <summary>
		/// Caches the delegate for the int overload of Camera_SetPrivateProfile.
		/// </summary>
		static Delegate GetCamera_SetPrivateProfile_IHandler ()
		{
			if (cb_Camera_SetPrivateProfile_I == null)
				cb_Camera_SetPrivateProfile_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_Camera_SetPrivateProfile_I);
			return cb_Camera_SetPrivateProfile_I;
		}

		/// <summary>
		/// Java-to-managed entry that forwards the int to the virtual C# method.
		/// </summary>
		static void n_Camera_SetPrivateProfile_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Camera_SetPrivateProfile (p0);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='Camera_SetPrivateProfileWifi' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("Camera_SetPrivateProfileWifi", "(I)V", "GetCamera_SetPrivateProfileWifi_IHandler")]
		public virtual unsafe void Camera_SetPrivateProfileWifi (int p0)
		{
			// Caches the ID for Camera_SetPrivateProfileWifi with signature "(I)V".
			if (id_Camera_SetPrivateProfileWifi_I == IntPtr.Zero)
				id_Camera_SetPrivateProfileWifi_I = JNIEnv.GetMethodID (class_ref, "Camera_SetPrivateProfileWifi", "(I)V");
			// Same exact-type test as the other methods, so a subclass override is not invoked
			// again by this call.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_Camera_SetPrivateProfileWifi_I, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Camera_SetPrivateProfileWifi", "(I)V"), new JValue (p0));
		}

		/// <summary>
		/// Delegate cache for Camera_SetPrivateProfileWifi.
		/// </summary>
		static Delegate GetCamera_SetPrivateProfileWifi_IHandler ()
		{
			if (cb_Camera_SetPrivateProfileWifi_I == null)
				cb_Camera_SetPrivateProfileWifi_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_Camera_SetPrivateProfileWifi_I);
			return cb_Camera_SetPrivateProfileWifi_I;
		}

		/// <summary>
		/// Forwards a Java call to Camera_SetPrivateProfileWifi to the managed object.
		/// </summary>
		static void n_Camera_SetPrivateProfileWifi_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Camera_SetPrivateProfileWifi (p0);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='Camera_SetRegenThmScnFle' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
		[Register ("Camera_SetRegenThmScnFle", "(II)V", "GetCamera_SetRegenThmScnFle_IIHandler")]
		public virtual unsafe void Camera_SetRegenThmScnFle (int p0, int p1)
		{
			// "(II)V" takes two ints and returns void.
			if (id_Camera_SetRegenThmScnFle_II == IntPtr.Zero)
				id_Camera_SetRegenThmScnFle_II = JNIEnv.GetMethodID (class_ref, "Camera_SetRegenThmScnFle", "(II)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_Camera_SetRegenThmScnFle_II, new JValue (p0), new JValue (p1));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Camera_SetRegenThmScnFle", "(II)V"), new JValue (p0), new JValue (p1));
		}

		/// <summary>
		/// The delegate type Action&lt;IntPtr, IntPtr, int, int&gt; matches the two-int native
		/// signature.
		/// </summary>
		static Delegate GetCamera_SetRegenThmScnFle_IIHandler ()
		{
			if (cb_Camera_SetRegenThmScnFle_II == null)
				cb_Camera_SetRegenThmScnFle_II = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, int>) n_Camera_SetRegenThmScnFle_II);
			return cb_Camera_SetRegenThmScnFle_II;
		}

		/// <summary>
		/// Passes both ints through unchanged.
		/// </summary>
		static void n_Camera_SetRegenThmScnFle_II (IntPtr jnienv, IntPtr native__this, int p0, int p1)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Camera_SetRegenThmScnFle (p0, p1);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='Camera_SetRegenThmScnFle' and count(parameter)=2 and parameter[1][@type='int[]'] and parameter[2][@type='int']]"
		[Register ("Camera_SetRegenThmScnFle", "([II)V", "GetCamera_SetRegenThmScnFle_arrayIIHandler")]
		public virtual unsafe void Camera_SetRegenThmScnFle (int[] p0, int p1)
		{
			// "([II)V" takes an int array and an int, and is distinct from the "(II)V" overload.
			if (id_Camera_SetRegenThmScnFle_arrayII == IntPtr.Zero)
				id_Camera_SetRegenThmScnFle_arrayII = JNIEnv.GetMethodID (class_ref, "Camera_SetRegenThmScnFle", "([II)V");
			// The Java array must exist before either branch, because both branches pass
			// native_p0.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_Camera_SetRegenThmScnFle_arrayII, new JValue (native_p0), new JValue (p1));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Camera_SetRegenThmScnFle", "([II)V"), new JValue (native_p0), new JValue (p1));
			// Copies Java's changes back into p0 and releases the array reference. A null p0 skips
			// both.
			if (p0 != null) {
				JNIEnv.CopyArray (native_p0, p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cached separately from the two-int overload's delegate.
		/// </summary>
		static Delegate GetCamera_SetRegenThmScnFle_arrayIIHandler ()
		{
			if (cb_Camera_SetRegenThmScnFle_arrayII == null)
				cb_Camera_SetRegenThmScnFle_arrayII = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_Camera_SetRegenThmScnFle_arrayII);
			return cb_Camera_SetRegenThmScnFle_arrayII;
		}

		/// <summary>
		/// Java-to-managed entry for the array-and-int overload.
		/// </summary>
		static void n_Camera_SetRegenThmScnFle_arrayII (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// DoNotTransfer keeps the Java caller as owner of native_p0, which is written to again
			// below.
			int[] p0 = (int[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (int));
			__this.Camera_SetRegenThmScnFle (p0, p1);
			// Pushes elements changed by the override back into the caller's Java array.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='GetCameraPara_value' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("GetCameraPara_value", "(I)J", "GetGetCameraPara_value_IHandler")]
		public virtual unsafe long GetCameraPara_value (int p0)
		{
			// "(I)J" takes an int and returns a Java long, which maps to C# long.
			if (id_GetCameraPara_value_I == IntPtr.Zero)
				id_GetCameraPara_value_I = JNIEnv.GetMethodID (class_ref, "GetCameraPara_value", "(I)J");
			// Both branches return the long directly, with no conversion or cleanup needed.
			if (GetType () == ThresholdType)
				return JNIEnv.CallLongMethod  (Handle, id_GetCameraPara_value_I, new JValue (p0));
			else
				return JNIEnv.CallNonvirtualLongMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "GetCameraPara_value", "(I)J"), new JValue (p0));
		}

		/// <summary>
		/// The delegate is a Func because the native method returns a value to Java.
		/// </summary>
		static Delegate GetGetCameraPara_value_IHandler ()
		{
			if (cb_GetCameraPara_value_I == null)
				cb_GetCameraPara_value_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, long>) n_GetCameraPara_value_I);
			return cb_GetCameraPara_value_I;
		}

		/// <summary>
		/// The long from the managed method becomes the return value that Java receives.
		/// </summary>
		static long n_GetCameraPara_value_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.GetCameraPara_value (p0);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='GetDeleteUrl' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("GetDeleteUrl", "(Ljava/lang/String;)Ljava/lang/String;", "GetGetDeleteUrl_Ljava_lang_String_Handler")]
		public virtual unsafe string GetDeleteUrl (string p0)
		{
			// Takes a Java String and returns a Java String.
			if (id_GetDeleteUrl_Ljava_lang_String_ == IntPtr.Zero)
				id_GetDeleteUrl_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "GetDeleteUrl", "(Ljava/lang/String;)Ljava/lang/String;");
			// Makes a Java string from p0. The local reference it creates is released after the
			// call.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			string __ret;
			// TransferLocalRef lets GetString read the returned Java string into a managed string
			// and then free its local reference.
			if (GetType () == ThresholdType)
				__ret = JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_GetDeleteUrl_Ljava_lang_String_, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
			else
				__ret = JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "GetDeleteUrl", "(Ljava/lang/String;)Ljava/lang/String;"), new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
			// Runs after either branch, so the argument reference is released whichever call was
			// made.
			JNIEnv.DeleteLocalRef (native_p0);
			return __ret;
		}

		/// <summary>
		/// The Func returns IntPtr because the Java result is handed back as a string reference.
		/// </summary>
		static Delegate GetGetDeleteUrl_Ljava_lang_String_Handler ()
		{
			if (cb_GetDeleteUrl_Ljava_lang_String_ == null)
				cb_GetDeleteUrl_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetDeleteUrl_Ljava_lang_String_);
			return cb_GetDeleteUrl_Ljava_lang_String_;
		}

		/// <summary>
		/// Turns the Java argument into a managed string, calls the virtual method, and returns a
		/// new Java string.
		/// </summary>
		static IntPtr n_GetDeleteUrl_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// DoNotTransfer leaves native_p0 owned by the Java caller.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			// The new Java string is not released here because it becomes the return value Java
			// receives.
			IntPtr __ret = JNIEnv.NewString (__this.GetDeleteUrl (p0));
			return __ret;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='GetDownloadUrl' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("GetDownloadUrl", "(Ljava/lang/String;)Ljava/lang/String;", "GetGetDownloadUrl_Ljava_lang_String_Handler")]
		public virtual unsafe string GetDownloadUrl (string p0)
		{
			// Same string-in, string-out signature as GetDeleteUrl, but cached in its own ID
			// field.
			if (id_GetDownloadUrl_Ljava_lang_String_ == IntPtr.Zero)
				id_GetDownloadUrl_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "GetDownloadUrl", "(Ljava/lang/String;)Ljava/lang/String;");
			// The argument string is created before the call and released after it.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			string __ret;
			// The Java result is read into a managed string and its local reference is freed.
			if (GetType () == ThresholdType)
				__ret = JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_GetDownloadUrl_Ljava_lang_String_, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
			else
				__ret = JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "GetDownloadUrl", "(Ljava/lang/String;)Ljava/lang/String;"), new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
			// Releases the argument reference once both the call and the read of the result are
			// done.
			JNIEnv.DeleteLocalRef (native_p0);
			return __ret;
		}

		/// <summary>
		/// Delegate cache for GetDownloadUrl.
		/// </summary>
		static Delegate GetGetDownloadUrl_Ljava_lang_String_Handler ()
		{
			if (cb_GetDownloadUrl_Ljava_lang_String_ == null)
				cb_GetDownloadUrl_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetDownloadUrl_Ljava_lang_String_);
			return cb_GetDownloadUrl_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed entry for GetDownloadUrl. It returns a Java string reference created
		/// from the managed result.
		/// </summary>
		static IntPtr n_GetDownloadUrl_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reads the Java argument without taking ownership of it.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.NewString (__this.GetDownloadUrl (p0));
			return __ret;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaCamera']/method[@name='GetDownloadUrl_XML' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("GetDownloadUrl_XML", "(I)Ljava/lang/String;", "GetGetDownloadUrl_XML_IHandler")]
		public virtual unsafe string GetDownloadUrl_XML (int p0)
		{
			// "(I)Ljava/lang/String;" takes an int and returns a string, so no argument reference
			// needs to be released.
			if (id_GetDownloadUrl_XML_I == IntPtr.Zero)
				id_GetDownloadUrl_XML_I = JNIEnv.GetMethodID (class_ref, "GetDownloadUrl_XML", "(I)Ljava/lang/String;");
			// Each branch returns the converted string straight away, with TransferLocalRef
			// freeing the Java result.
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_GetDownloadUrl_XML_I, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "GetDownloadUrl_XML", "(I)Ljava/lang/String;"), new JValue (p0)), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// The delegate returns IntPtr because the Java caller expects a string reference.
		/// </summary>
		static Delegate GetGetDownloadUrl_XML_IHandler ()
		{
			if (cb_GetDownloadUrl_XML_I == null)
				cb_GetDownloadUrl_XML_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_GetDownloadUrl_XML_I);
			return cb_GetDownloadUrl_XML_I;
		}

		/// <summary>
		/// Forwards the int and turns the managed string result into a Java string.
		/// </summary>
		static IntPtr n_GetDownloadUrl_XML_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The created Java string is returned to the caller without being released here.
			return JNIEnv.NewString (__this.GetDownloadUrl_XML (p0));
		}

		/// <summary>
		/// Holds the delegate for the three-string GetXMLFileList callback. It stays null until the
		/// handler below first runs.
		/// </summary>
		static Delegate cb_GetXMLFileList_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		/// <summary>
		/// Builds the delegate for n_GetXMLFileList… once and returns the same instance on later
		/// calls.
		/// </summary>
		static Delegate GetGetXMLFileList_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_GetXMLFileList_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_GetXMLFileList_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_GetXMLFileList_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_);
			return cb_GetXMLFileList_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Entry for Java calls to GetXMLFileList with three string arguments and no return value.
		/// </summary>
		static void n_GetXMLFileList_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCamera> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Each Java string is read into a managed string without taking ownership, so the
			// caller's references stay valid.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			string p2 = JNIEnv.GetString (native_p2, JniHandleOwnership.DoNotTransfer);
			// Calls the managed GetXMLFileList with the three converted strings in Java's argument
			// order.
			__this.GetXMLFileList (p0, p1, p2);
		}

	}
}
