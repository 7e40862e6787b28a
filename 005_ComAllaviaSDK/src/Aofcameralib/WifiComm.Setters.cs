/*
 * Exposes a set of void Java setter methods to C# callers and routes calls from Java back into C#
 * overrides of the same methods. Each setter has three parts that work together. The first is a
 * static field that caches the JNI method ID, filled the first time the wrapper runs. The second
 * is a public virtual wrapper that turns managed arguments into JNI values and calls the Java
 * method either virtually or nonvirtually, depending on the runtime type. The third is a static
 * handler, named in the Register attribute, that builds and caches a delegate to an n_ method,
 * which turns JNI arguments back into managed values and calls the virtual wrapper. String and
 * int-array arguments create JNI local references, which the wrapper frees after the Java call;
 * the array references are freed only when the managed array is non-null.
 */
using System;
using System.Text;

using Android.Runtime;

namespace Com.Allavia.SDK.Aofcameralib
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']"
	[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComm", DoNotGenerateAcw=true)]
	public partial class WifiComm : global::Java.Lang.Thread, global::Com.Allavia.SDK.Aofcameralib.IAllaviaCameraInterface {
		/// <summary>
		/// Holds the JNI method ID for the "(Ljava/lang/String;)V" overload. IntPtr.Zero means it
		/// has not been looked up yet. The ID is resolved against class_ref on first use and reused
		/// by later calls on any instance.
		/// </summary>
		static IntPtr id_SetDefaultAPPName_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='SetDefaultAPPName' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("SetDefaultAPPName", "(Ljava/lang/String;)V", "GetSetDefaultAPPName_Ljava_lang_String_Handler")]
		public virtual unsafe void SetDefaultAPPName (string p0)
		{
			// The signature string must match the Java declaration exactly, or GetMethodID cannot
			// find the method. Because the result is cached in a static, the lookup cost is paid
			// once per process, not once per call.
			if (id_SetDefaultAPPName_Ljava_lang_String_ == IntPtr.Zero)
				id_SetDefaultAPPName_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "SetDefaultAPPName", "(Ljava/lang/String;)V");
			// Copies the managed string into a new Java string and returns a local reference to
			// it, which is passed as the single JValue argument below.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			// When the object's runtime type is exactly the bound class, a normal virtual call
			// lets Java dispatch. When a managed subclass is the runtime type, the call is made
			// nonvirtually against ThresholdClass. A virtual call there would reach the Java peer
			// of the subclass, which forwards to the managed override, and an override calling
			// base would loop. On that path the method ID is looked up on each call and not
			// cached.
			if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_SetDefaultAPPName_Ljava_lang_String_, new JValue (native_p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetDefaultAPPName", "(Ljava/lang/String;)V"), new JValue (native_p0));
			// Frees the local reference made by NewString once Java has returned. Local references
			// otherwise stay alive until control returns to Java, so repeated calls from managed
			// code would keep filling the local reference table.
			JNIEnv.DeleteLocalRef (native_p0);
		}
#pragma warning disable 0169
		/// <summary>
		/// The runtime calls this handler, named as the third argument of the Register attribute,
		/// when it registers native methods for a managed subclass. It returns the delegate that
		/// Java will invoke.
		/// </summary>
		static Delegate GetSetDefaultAPPName_Ljava_lang_String_Handler ()
		{
			// Creates the delegate once and keeps it in a static field. That reference keeps the
			// delegate from being collected while native code still holds a pointer to it, and
			// later registrations reuse the same object.
			if (cb_SetDefaultAPPName_Ljava_lang_String_ == null)
				cb_SetDefaultAPPName_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetDefaultAPPName_Ljava_lang_String_);
			return cb_SetDefaultAPPName_Ljava_lang_String_;
		}

		/// <summary>
		/// Entry point for calls from Java. jnienv and native__this arrive from JNI, the string
		/// arrives as a handle, and the method ends by calling the virtual SetDefaultAPPName, so a
		/// managed override receives the call.
		/// </summary>
		static void n_SetDefaultAPPName_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// Finds or creates the managed peer for the Java object. DoNotTransfer leaves
			// ownership of the handle with the JNI caller, so this code never deletes it.
			WifiComm __this = global::Java.Lang.Object.GetObject<WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Copies the Java string's characters into a new managed string. The Java reference
			// itself is not released here because the caller owns it.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetDefaultAPPName (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Separate cache for the int overload. SetDeleteFle also has an int[] overload, and the
		/// two need distinct IDs because their JNI signatures differ: "(I)V" against "([I)V".
		/// </summary>
		static IntPtr id_SetDeleteFle_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='SetDeleteFle' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("SetDeleteFle", "(I)V", "GetSetDeleteFle_IHandler")]
		public virtual unsafe void SetDeleteFle (int p0)
		{
			if (id_SetDeleteFle_I == IntPtr.Zero)
				id_SetDeleteFle_I = JNIEnv.GetMethodID (class_ref, "SetDeleteFle", "(I)V");
			// A primitive int needs no conversion or cleanup. It is wrapped directly in a JValue,
			// so this wrapper creates no local reference to free.
			if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_SetDeleteFle_I, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetDeleteFle", "(I)V"), new JValue (p0));
		}
#pragma warning disable 0169
		/// <summary>
		/// The delegate type Action&lt;IntPtr, IntPtr, int&gt; must match the parameter list of
		/// n_SetDeleteFle_I exactly, because the cast selects which method the delegate wraps.
		/// </summary>
		static Delegate GetSetDeleteFle_IHandler ()
		{
			if (cb_SetDeleteFle_I == null)
				cb_SetDeleteFle_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetDeleteFle_I);
			return cb_SetDeleteFle_I;
		}

		/// <summary>
		/// Receives the int by value straight from JNI and passes it on unchanged to the virtual
		/// method.
		/// </summary>
		static void n_SetDeleteFle_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			WifiComm __this = global::Java.Lang.Object.GetObject<WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetDeleteFle (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the "([I)V" overload, which takes a Java int array.
		/// </summary>
		static IntPtr id_SetDeleteFle_arrayI;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='SetDeleteFle' and count(parameter)=1 and parameter[1][@type='int[]']]"
		[Register ("SetDeleteFle", "([I)V", "GetSetDeleteFle_arrayIHandler")]
		public virtual unsafe void SetDeleteFle (int[] p0)
		{
			if (id_SetDeleteFle_arrayI == IntPtr.Zero)
				id_SetDeleteFle_arrayI = JNIEnv.GetMethodID (class_ref, "SetDeleteFle", "([I)V");
			// Copies every element of the managed array into a new Java int[] and returns a local
			// reference to it. For an empty managed array, the Java array is also empty.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_SetDeleteFle_arrayI, new JValue (native_p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetDeleteFle", "([I)V"), new JValue (native_p0));
			// The array is treated as in/out. After the Java call, the elements are copied back
			// into p0, so writes made by Java show up in the caller's array. For example, if p0 =
			// {1, 2} and the Java method sets element 0 to 5, p0 becomes {5, 2}. When p0 is null
			// there is nothing to copy back, and no local reference is deleted on that path.
			if (p0 != null) {
				JNIEnv.CopyArray (native_p0, p0);
				// The reference is deleted only after the copy-back, because CopyArray still reads
				// from native_p0.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}
#pragma warning disable 0169
		static Delegate GetSetDeleteFle_arrayIHandler ()
		{
			if (cb_SetDeleteFle_arrayI == null)
				cb_SetDeleteFle_arrayI = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetDeleteFle_arrayI);
			return cb_SetDeleteFle_arrayI;
		}

		static void n_SetDeleteFle_arrayI (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			WifiComm __this = global::Java.Lang.Object.GetObject<WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Builds a new managed int[] holding a copy of the Java array's elements. The override
			// works on this copy, not on the Java array itself.
			int[] p0 = (int[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (int));
			__this.SetDeleteFle (p0);
			// Writes the override's changes back into the Java array so the Java caller sees them.
			// This mirrors the copy-back in the managed wrapper, and it is skipped when no managed
			// array was produced.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for a method that takes no arguments. The wrappers below pass only the object
		/// handle and the ID.
		/// </summary>
		static IntPtr id_SetDownloadMode;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='SetDownloadMode' and count(parameter)=0]"
		[Register ("SetDownloadMode", "()V", "GetSetDownloadModeHandler")]
		public virtual unsafe void SetDownloadMode ()
		{
			if (id_SetDownloadMode == IntPtr.Zero)
				id_SetDownloadMode = JNIEnv.GetMethodID (class_ref, "SetDownloadMode", "()V");
			// With no parameters there are no JValue arguments and no local references to release.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_SetDownloadMode);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetDownloadMode", "()V"));
		}

#pragma warning disable 0169
		/// <summary>
		/// Because the Java method takes no arguments, the delegate carries only the two JNI
		/// pointers, the environment and the object handle.
		/// </summary>
		static Delegate GetSetDownloadModeHandler ()
		{
			if (cb_SetDownloadMode == null)
				cb_SetDownloadMode = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_SetDownloadMode);
			return cb_SetDownloadMode;
		}

		/// <summary>
		/// Resolves the managed peer and forwards the call with no argument conversion.
		/// </summary>
		static void n_SetDownloadMode (IntPtr jnienv, IntPtr native__this)
		{
			WifiComm __this = global::Java.Lang.Object.GetObject<WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetDownloadMode ();
		}
#pragma warning restore 0169

		static IntPtr id_SetDscPara_IJ;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='SetDscPara' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='long']]"
		[Register ("SetDscPara", "(IJ)V", "GetSetDscPara_IJHandler")]
		public virtual unsafe void SetDscPara (int p0, long p1)
		{
			if (id_SetDscPara_IJ == IntPtr.Zero)
				id_SetDscPara_IJ = JNIEnv.GetMethodID (class_ref, "SetDscPara", "(IJ)V");
			// The JValue arguments are passed positionally, so their order must follow the
			// signature: p0 as the int first, then p1 as the long.
			if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_SetDscPara_IJ, new JValue (p0), new JValue (p1));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetDscPara", "(IJ)V"), new JValue (p0), new JValue (p1));
		}
#pragma warning disable 0169
		static Delegate GetSetDscPara_IJHandler ()
		{
			// Action<IntPtr, IntPtr, int, long> mirrors the (IJ) signature after the two JNI
			// pointers. A mismatch here would break the marshalling of Java calls.
			if (cb_SetDscPara_IJ == null)
				cb_SetDscPara_IJ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, long>) n_SetDscPara_IJ);
			return cb_SetDscPara_IJ;
		}

		static void n_SetDscPara_IJ (IntPtr jnienv, IntPtr native__this, int p0, long p1)
		{
			WifiComm __this = global::Java.Lang.Object.GetObject<WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetDscPara (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Caches the ID for a method with eight int parameters, written as "(IIIIIIII)V".
		/// </summary>
		static IntPtr id_SetDscPara_Zoom_IIIIIIII;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='SetDscPara_Zoom' and count(parameter)=8 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='int'] and parameter[6][@type='int'] and parameter[7][@type='int'] and parameter[8][@type='int']]"
		[Register ("SetDscPara_Zoom", "(IIIIIIII)V", "GetSetDscPara_Zoom_IIIIIIIIHandler")]
		public virtual unsafe void SetDscPara_Zoom (int p0, int p1, int p2, int p3, int p4, int p5, int p6, int p7)
		{
			if (id_SetDscPara_Zoom_IIIIIIII == IntPtr.Zero)
				id_SetDscPara_Zoom_IIIIIIII = JNIEnv.GetMethodID (class_ref, "SetDscPara_Zoom", "(IIIIIIII)V");
			// Each of the eight ints becomes its own JValue, in the order p0 through p7. Swapping
			// two of them would still match the signature, so the Java method would silently
			// receive them in the wrong places.
			if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_SetDscPara_Zoom_IIIIIIII, new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3), new JValue (p4), new JValue (p5), new JValue (p6), new JValue (p7));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetDscPara_Zoom", "(IIIIIIII)V"), new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3), new JValue (p4), new JValue (p5), new JValue (p6), new JValue (p7));
		}
#pragma warning disable 0169
		static Delegate GetSetDscPara_Zoom_IIIIIIIIHandler ()
		{
			// The delegate type lists ten parameters: the JNI environment, the object handle, and
			// the eight ints, in the same order as n_SetDscPara_Zoom_IIIIIIII.
			if (cb_SetDscPara_Zoom_IIIIIIII == null)
				cb_SetDscPara_Zoom_IIIIIIII = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, int, int, int, int, int, int, int>) n_SetDscPara_Zoom_IIIIIIII);
			return cb_SetDscPara_Zoom_IIIIIIII;
		}

		/// <summary>
		/// Forwards all eight ints unchanged. None of them need a conversion or a cleanup step.
		/// </summary>
		static void n_SetDscPara_Zoom_IIIIIIII (IntPtr jnienv, IntPtr native__this, int p0, int p1, int p2, int p3, int p4, int p5, int p6, int p7)
		{
			WifiComm __this = global::Java.Lang.Object.GetObject<WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetDscPara_Zoom (p0, p1, p2, p3, p4, p5, p6, p7);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the no-argument SetFormatSD, resolved once and then shared by all
		/// instances.
		/// </summary>
		static IntPtr id_SetFormatSD;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='SetFormatSD' and count(parameter)=0]"
		[Register ("SetFormatSD", "()V", "GetSetFormatSDHandler")]
		public virtual unsafe void SetFormatSD ()
		{
			if (id_SetFormatSD == IntPtr.Zero)
				id_SetFormatSD = JNIEnv.GetMethodID (class_ref, "SetFormatSD", "()V");
			// Uses the same dispatch split as the other setters: a virtual call for the bound type
			// itself, and a nonvirtual call on ThresholdClass for managed subclasses.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_SetFormatSD);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetFormatSD", "()V"));
		}

#pragma warning disable 0169
		static Delegate GetSetFormatSDHandler ()
		{
			// The delegate is created lazily, so subclasses that never register this method never
			// pay for it.
			if (cb_SetFormatSD == null)
				cb_SetFormatSD = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_SetFormatSD);
			return cb_SetFormatSD;
		}

		static void n_SetFormatSD (IntPtr jnienv, IntPtr native__this)
		{
			// The object handle belongs to the JNI caller, so the managed peer is looked up
			// without taking ownership.
			WifiComm __this = global::Java.Lang.Object.GetObject<WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetFormatSD ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Caches the ID for the overload whose parameter is the nested Java class written as
		/// AllaviaCameraController$AllaviaGPSInfo. The $ is the JNI spelling of a nested class.
		/// </summary>
		static IntPtr id_SetGPS2DSC_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_AllaviaGPSInfo_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='SetGPS2DSC' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.AllaviaCameraController.AllaviaGPSInfo']]"
		[Register ("SetGPS2DSC", "(Lcom/allavia/SDK/aofcameralib/AllaviaCameraController$AllaviaGPSInfo;)V", "GetSetGPS2DSC_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_AllaviaGPSInfo_Handler")]
		public virtual unsafe void SetGPS2DSC (global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController.AllaviaGPSInfo p0)
		{
			if (id_SetGPS2DSC_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_AllaviaGPSInfo_ == IntPtr.Zero)
				id_SetGPS2DSC_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_AllaviaGPSInfo_ = JNIEnv.GetMethodID (class_ref, "SetGPS2DSC", "(Lcom/allavia/SDK/aofcameralib/AllaviaCameraController$AllaviaGPSInfo;)V");
			// A bound Java object is passed as a JValue built from the object's existing handle.
			// Unlike the string setters, no new local reference is created, so none is deleted
			// afterward.
			if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_SetGPS2DSC_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_AllaviaGPSInfo_, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetGPS2DSC", "(Lcom/allavia/SDK/aofcameralib/AllaviaCameraController$AllaviaGPSInfo;)V"), new JValue (p0));
		}
#pragma warning disable 0169
		static Delegate GetSetGPS2DSC_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_AllaviaGPSInfo_Handler ()
		{
			// The argument arrives as a plain IntPtr handle, which is why the delegate type is
			// Action<IntPtr, IntPtr, IntPtr>.
			if (cb_SetGPS2DSC_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_AllaviaGPSInfo_ == null)
				cb_SetGPS2DSC_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_AllaviaGPSInfo_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetGPS2DSC_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_AllaviaGPSInfo_);
			return cb_SetGPS2DSC_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_AllaviaGPSInfo_;
		}

		static void n_SetGPS2DSC_Lcom_allavia_SDK_aofcameralib_AllaviaCameraController_AllaviaGPSInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			WifiComm __this = global::Java.Lang.Object.GetObject<WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the incoming Java object handle in its managed binding type, reusing an
			// existing peer if there is one. DoNotTransfer keeps the caller as owner of the
			// reference.
			global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController.AllaviaGPSInfo p0 = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaCameraController.AllaviaGPSInfo> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetGPS2DSC (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the SetLens(int) overload, whose signature is "(I)V".
		/// </summary>
		static IntPtr id_SetLens_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='SetLens' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("SetLens", "(I)V", "GetSetLens_IHandler")]
		public virtual unsafe void SetLens (int p0)
		{
			if (id_SetLens_I == IntPtr.Zero)
				id_SetLens_I = JNIEnv.GetMethodID (class_ref, "SetLens", "(I)V");
			// The single int goes across as one JValue. Nothing is allocated, so nothing needs
			// releasing.
			if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_SetLens_I, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetLens", "(I)V"), new JValue (p0));
		}
#pragma warning disable 0169
		static Delegate GetSetLens_IHandler ()
		{
			if (cb_SetLens_I == null)
				cb_SetLens_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetLens_I);
			return cb_SetLens_I;
		}

		/// <summary>
		/// Called from Java with the int already unpacked by JNI, and passes it to the virtual
		/// SetLens.
		/// </summary>
		static void n_SetLens_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			WifiComm __this = global::Java.Lang.Object.GetObject<WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetLens (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the no-argument SetLiveModeCapture, resolved lazily on first use.
		/// </summary>
		static IntPtr id_SetLiveModeCapture;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='SetLiveModeCapture' and count(parameter)=0]"
		[Register ("SetLiveModeCapture", "()V", "GetSetLiveModeCaptureHandler")]
		public virtual unsafe void SetLiveModeCapture ()
		{
			if (id_SetLiveModeCapture == IntPtr.Zero)
				id_SetLiveModeCapture = JNIEnv.GetMethodID (class_ref, "SetLiveModeCapture", "()V");
			// With no arguments, the two dispatch branches differ only in which class resolves the
			// method.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_SetLiveModeCapture);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetLiveModeCapture", "()V"));
		}

#pragma warning disable 0169
		static Delegate GetSetLiveModeCaptureHandler ()
		{
			if (cb_SetLiveModeCapture == null)
				cb_SetLiveModeCapture = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_SetLiveModeCapture);
			return cb_SetLiveModeCapture;
		}

		/// <summary>
		/// Java-to-managed bridge with no parameters beyond the environment and the object handle.
		/// </summary>
		static void n_SetLiveModeCapture (IntPtr jnienv, IntPtr native__this)
		{
			WifiComm __this = global::Java.Lang.Object.GetObject<WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetLiveModeCapture ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the no-argument SetLiveModeLoopRecord.
		/// </summary>
		static IntPtr id_SetLiveModeLoopRecord;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='SetLiveModeLoopRecord' and count(parameter)=0]"
		[Register ("SetLiveModeLoopRecord", "()V", "GetSetLiveModeLoopRecordHandler")]
		public virtual unsafe void SetLiveModeLoopRecord ()
		{
			if (id_SetLiveModeLoopRecord == IntPtr.Zero)
				id_SetLiveModeLoopRecord = JNIEnv.GetMethodID (class_ref, "SetLiveModeLoopRecord", "()V");
			// Same virtual-or-nonvirtual split. It keeps managed overrides from re-entering
			// themselves through the Java peer.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_SetLiveModeLoopRecord);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetLiveModeLoopRecord", "()V"));
		}

#pragma warning disable 0169
		static Delegate GetSetLiveModeLoopRecordHandler ()
		{
			if (cb_SetLiveModeLoopRecord == null)
				cb_SetLiveModeLoopRecord = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_SetLiveModeLoopRecord);
			return cb_SetLiveModeLoopRecord;
		}

		/// <summary>
		/// Forwards the Java call to the virtual method, so a managed override runs when one
		/// exists.
		/// </summary>
		static void n_SetLiveModeLoopRecord (IntPtr jnienv, IntPtr native__this)
		{
			WifiComm __this = global::Java.Lang.Object.GetObject<WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetLiveModeLoopRecord ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the no-argument SetLiveModeRecord.
		/// </summary>
		static IntPtr id_SetLiveModeRecord;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='SetLiveModeRecord' and count(parameter)=0]"
		[Register ("SetLiveModeRecord", "()V", "GetSetLiveModeRecordHandler")]
		public virtual unsafe void SetLiveModeRecord ()
		{
			if (id_SetLiveModeRecord == IntPtr.Zero)
				id_SetLiveModeRecord = JNIEnv.GetMethodID (class_ref, "SetLiveModeRecord", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_SetLiveModeRecord);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetLiveModeRecord", "()V"));
		}

#pragma warning disable 0169
		/// <summary>
		/// Returns the cached delegate for registration with the Java peer of a subclass.
		/// </summary>
		static Delegate GetSetLiveModeRecordHandler ()
		{
			if (cb_SetLiveModeRecord == null)
				cb_SetLiveModeRecord = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_SetLiveModeRecord);
			return cb_SetLiveModeRecord;
		}

		static void n_SetLiveModeRecord (IntPtr jnienv, IntPtr native__this)
		{
			WifiComm __this = global::Java.Lang.Object.GetObject<WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetLiveModeRecord ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for SetNFC_AAR, which takes a single Java string.
		/// </summary>
		static IntPtr id_SetNFC_AAR_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='SetNFC_AAR' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("SetNFC_AAR", "(Ljava/lang/String;)V", "GetSetNFC_AAR_Ljava_lang_String_Handler")]
		public virtual unsafe void SetNFC_AAR (string p0)
		{
			if (id_SetNFC_AAR_Ljava_lang_String_ == IntPtr.Zero)
				id_SetNFC_AAR_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "SetNFC_AAR", "(Ljava/lang/String;)V");
			// Like SetDefaultAPPName, the string becomes a new local reference that must outlive
			// the call and is freed afterward.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_SetNFC_AAR_Ljava_lang_String_, new JValue (native_p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetNFC_AAR", "(Ljava/lang/String;)V"), new JValue (native_p0));
			// The local reference from NewString is released only after both dispatch branches
			// have returned.
			JNIEnv.DeleteLocalRef (native_p0);
		}
#pragma warning disable 0169
		static Delegate GetSetNFC_AAR_Ljava_lang_String_Handler ()
		{
			if (cb_SetNFC_AAR_Ljava_lang_String_ == null)
				cb_SetNFC_AAR_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetNFC_AAR_Ljava_lang_String_);
			return cb_SetNFC_AAR_Ljava_lang_String_;
		}

		static void n_SetNFC_AAR_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			WifiComm __this = global::Java.Lang.Object.GetObject<WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed string is a copy. Changes made to it by the override do not reach the
			// Java string.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetNFC_AAR (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the no-argument SetPbDscMode. SetPbDscModeMovie and SetPbDscModeStill,
		/// which follow, are separate Java methods with their own caches.
		/// </summary>
		static IntPtr id_SetPbDscMode;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='SetPbDscMode' and count(parameter)=0]"
		[Register ("SetPbDscMode", "()V", "GetSetPbDscModeHandler")]
		public virtual unsafe void SetPbDscMode ()
		{
			if (id_SetPbDscMode == IntPtr.Zero)
				id_SetPbDscMode = JNIEnv.GetMethodID (class_ref, "SetPbDscMode", "()V");
			// The nonvirtual branch needs ThresholdClass because the call must reach the bound
			// class's implementation, not the subclass's.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_SetPbDscMode);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetPbDscMode", "()V"));
		}

#pragma warning disable 0169
		static Delegate GetSetPbDscModeHandler ()
		{
			if (cb_SetPbDscMode == null)
				cb_SetPbDscMode = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_SetPbDscMode);
			return cb_SetPbDscMode;
		}

		static void n_SetPbDscMode (IntPtr jnienv, IntPtr native__this)
		{
			// The managed peer is resolved before the virtual call so that dispatch reaches the
			// correct managed type.
			WifiComm __this = global::Java.Lang.Object.GetObject<WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetPbDscMode ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the no-argument SetPbDscModeMovie.
		/// </summary>
		static IntPtr id_SetPbDscModeMovie;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='SetPbDscModeMovie' and count(parameter)=0]"
		[Register ("SetPbDscModeMovie", "()V", "GetSetPbDscModeMovieHandler")]
		public virtual unsafe void SetPbDscModeMovie ()
		{
			if (id_SetPbDscModeMovie == IntPtr.Zero)
				id_SetPbDscModeMovie = JNIEnv.GetMethodID (class_ref, "SetPbDscModeMovie", "()V");
			// Uses the same dispatch rule as the other no-argument setters, and no arguments are
			// marshalled.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_SetPbDscModeMovie);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetPbDscModeMovie", "()V"));
		}

#pragma warning disable 0169
		static Delegate GetSetPbDscModeMovieHandler ()
		{
			if (cb_SetPbDscModeMovie == null)
				cb_SetPbDscModeMovie = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_SetPbDscModeMovie);
			return cb_SetPbDscModeMovie;
		}

		static void n_SetPbDscModeMovie (IntPtr jnienv, IntPtr native__this)
		{
			WifiComm __this = global::Java.Lang.Object.GetObject<WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetPbDscModeMovie ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the no-argument SetPbDscModeStill.
		/// </summary>
		static IntPtr id_SetPbDscModeStill;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='SetPbDscModeStill' and count(parameter)=0]"
		[Register ("SetPbDscModeStill", "()V", "GetSetPbDscModeStillHandler")]
		public virtual unsafe void SetPbDscModeStill ()
		{
			if (id_SetPbDscModeStill == IntPtr.Zero)
				id_SetPbDscModeStill = JNIEnv.GetMethodID (class_ref, "SetPbDscModeStill", "()V");
			// Virtual call for the bound type, and a nonvirtual call through ThresholdClass
			// otherwise.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_SetPbDscModeStill);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetPbDscModeStill", "()V"));
		}

#pragma warning disable 0169
		static Delegate GetSetPbDscModeStillHandler ()
		{
			if (cb_SetPbDscModeStill == null)
				cb_SetPbDscModeStill = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_SetPbDscModeStill);
			return cb_SetPbDscModeStill;
		}

		static void n_SetPbDscModeStill (IntPtr jnienv, IntPtr native__this)
		{
			WifiComm __this = global::Java.Lang.Object.GetObject<WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetPbDscModeStill ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the no-argument SetPbMobileMode, the last setter bound here.
		/// </summary>
		static IntPtr id_SetPbMobileMode;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComm']/method[@name='SetPbMobileMode' and count(parameter)=0]"
		[Register ("SetPbMobileMode", "()V", "GetSetPbMobileModeHandler")]
		public virtual unsafe void SetPbMobileMode ()
		{
			if (id_SetPbMobileMode == IntPtr.Zero)
				id_SetPbMobileMode = JNIEnv.GetMethodID (class_ref, "SetPbMobileMode", "()V");
			// The nonvirtual branch looks up its method ID on every call, while the virtual branch
			// reuses the cached one.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_SetPbMobileMode);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetPbMobileMode", "()V"));
		}

#pragma warning disable 0169
		static Delegate GetSetPbMobileModeHandler ()
		{
			if (cb_SetPbMobileMode == null)
				cb_SetPbMobileMode = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_SetPbMobileMode);
			return cb_SetPbMobileMode;
		}

		/// <summary>
		/// Java-to-managed bridge for SetPbMobileMode. It only resolves the peer and invokes the
		/// virtual method.
		/// </summary>
		static void n_SetPbMobileMode (IntPtr jnienv, IntPtr native__this)
		{
			WifiComm __this = global::Java.Lang.Object.GetObject<WifiComm> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetPbMobileMode ();
		}
#pragma warning restore 0169

	}
}
