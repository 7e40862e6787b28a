/*
 * Exposes a Java NFC manager class to managed code through JNI, where each member forwards to the
 * Java method with the same registered name and signature. The Java class reference and every
 * method ID are looked up on first use and then kept in static fields that all instances share. An
 * instance call compares GetType() with ThresholdType to choose between a virtual and a nonvirtual
 * JNI call. The n_ methods carry calls the other way, from Java into managed overrides, through
 * delegates that the handler getters named in the Register attributes hand to the runtime.
 */
using System;
using Android.Runtime;

namespace Com.Allavia.SDK.Allavia_nfc {

	/// <summary>
	/// DoNotGenerateAcw tells the build not to generate a Java wrapper type for this class, because
	/// the Java class named by the path already exists; the path must match it exactly or FindClass
	/// fails.
	/// </summary>
	[Register ("com/allavia/SDK/allavia_nfc/Allavia_Nfc_Manager", DoNotGenerateAcw = true)]
	public class Allavia_Nfc_Manager : Java.Lang.Object {

		/// <summary>
		/// FindClass fills this static slot on its first lookup, and class_ref passes the cached
		/// value back on later reads.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/allavia/SDK/allavia_nfc/Allavia_Nfc_Manager", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType mark where the binding stops: a GetType() result
		/// different from ThresholdType means a managed subclass may override a method.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override Type ThresholdType {
			get { return typeof (Allavia_Nfc_Manager); }
		}

		/// <summary>
		/// The runtime uses this constructor to wrap a Java object that already exists; transfer
		/// states whether the wrapper takes over the reference it is given.
		/// </summary>
		protected Allavia_Nfc_Manager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor;
		[Register (".ctor", "()V", "")]
		public Allavia_Nfc_Manager () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means a Java object is already attached, for example when Java
			// created the object and the runtime is wrapping it, so no second instance is made.
			if (Handle != IntPtr.Zero)
				return;

			// For a managed subclass, the Java object is built from the subclass's own Java type
			// so that Java calls reach its overrides; calling the base constructor ID would build
			// a plain Allavia_Nfc_Manager instead.
			if (GetType () != typeof (Allavia_Nfc_Manager)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "()V", new JValue [0]),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "()V", new JValue [0]);
				return;
			}

			// For the exact type, the Java no-argument constructor is called and its method ID is
			// cached; with TransferLocalRef the wrapper takes ownership of the new local
			// reference.
			if (id_ctor == IntPtr.Zero)
				id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor, new JValue [0]),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor, new JValue [0]);
		}

		static IntPtr id_getInstance;
		/// <summary>
		/// Each read calls the static Java getInstance again, with no cache on the managed side;
		/// GetObject wraps the returned local reference and takes ownership of it.
		/// </summary>
		public static Allavia_Nfc_Manager Instance {
			[Register ("getInstance", "()Lcom/allavia/SDK/allavia_nfc/Allavia_Nfc_Manager;", "GetGetInstanceHandler")]
			get {
				if (id_getInstance == IntPtr.Zero)
					id_getInstance = JNIEnv.GetStaticMethodID (class_ref, "getInstance", "()Lcom/allavia/SDK/allavia_nfc/Allavia_Nfc_Manager;");
				return Java.Lang.Object.GetObject<Allavia_Nfc_Manager> (
						JNIEnv.CallStaticObjectMethod (class_ref, id_getInstance),
						JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Built once from n_Allavia_GetTagInfo and returned by the handler getter named in the
		/// Register attribute, so a Java call can reach a managed override.
		/// </summary>
		static Delegate cb_Allavia_GetTagInfo_Landroid_content_Intent_;
		static Delegate GetAllavia_GetTagInfo_Landroid_content_Intent_Handler ()
		{
			if (cb_Allavia_GetTagInfo_Landroid_content_Intent_ == null)
				cb_Allavia_GetTagInfo_Landroid_content_Intent_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_Allavia_GetTagInfo_Landroid_content_Intent_);
			return cb_Allavia_GetTagInfo_Landroid_content_Intent_;
		}

		static IntPtr n_Allavia_GetTagInfo_Landroid_content_Intent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// DoNotTransfer is used because the JNI caller owns the argument references;
			// ToLocalJniHandle then gives Java a new local reference to the managed result.
			var __this = Java.Lang.Object.GetObject<Allavia_Nfc_Manager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = Java.Lang.Object.GetObject<Android.Content.Intent> (native_p0, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.Allavia_GetTagInfo (p0));
			return __ret;
		}

		static IntPtr id_Allavia_GetTagInfo_Landroid_content_Intent_;
		[Register ("Allavia_GetTagInfo", "(Landroid/content/Intent;)Lcom/allavia/SDK/allavia_nfc/Allavia_Dsc_Info;", "GetAllavia_GetTagInfo_Landroid_content_Intent_Handler")]
		public virtual Allavia_Dsc_Info Allavia_GetTagInfo (Android.Content.Intent p0)
		{
			if (id_Allavia_GetTagInfo_Landroid_content_Intent_ == IntPtr.Zero)
				id_Allavia_GetTagInfo_Landroid_content_Intent_ = JNIEnv.GetMethodID (class_ref, "Allavia_GetTagInfo", "(Landroid/content/Intent;)Lcom/allavia/SDK/allavia_nfc/Allavia_Dsc_Info;");

			JValue[] __args = new JValue [1];
			__args [0] = new JValue (p0);

			IntPtr __result;
			// For the exact type, a normal virtual call is made. For a subclass that overrides
			// this method and calls base, a virtual call would dispatch back into the override and
			// recurse, so the nonvirtual call runs the Java body directly. The method ID in that
			// branch is looked up on every call and not cached.
			if (GetType () == ThresholdType)
				__result = JNIEnv.CallObjectMethod (Handle, id_Allavia_GetTagInfo_Landroid_content_Intent_, __args);
			else
				__result = JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_GetTagInfo", "(Landroid/content/Intent;)Lcom/allavia/SDK/allavia_nfc/Allavia_Dsc_Info;"), __args);

			// The wrapper takes ownership of the returned local reference.
			return Java.Lang.Object.GetObject<Allavia_Dsc_Info> (__result, JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_Allavia_Get_DscInfo;
		static Delegate GetAllavia_Get_DscInfoHandler ()
		{
			if (cb_Allavia_Get_DscInfo == null)
				cb_Allavia_Get_DscInfo = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Allavia_Get_DscInfo);
			return cb_Allavia_Get_DscInfo;
		}

		static IntPtr n_Allavia_Get_DscInfo (IntPtr jnienv, IntPtr native__this)
		{
			// Works like the GetTagInfo callback but has no arguments to wrap.
			var __this = Java.Lang.Object.GetObject<Allavia_Nfc_Manager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Allavia_Get_DscInfo ());
		}

		static IntPtr id_Allavia_Get_DscInfo;
		[Register ("Allavia_Get_DscInfo", "()Lcom/allavia/SDK/allavia_nfc/Allavia_Dsc_Info;", "GetAllavia_Get_DscInfoHandler")]
		public virtual Allavia_Dsc_Info Allavia_Get_DscInfo ()
		{
			if (id_Allavia_Get_DscInfo == IntPtr.Zero)
				id_Allavia_Get_DscInfo = JNIEnv.GetMethodID (class_ref, "Allavia_Get_DscInfo", "()Lcom/allavia/SDK/allavia_nfc/Allavia_Dsc_Info;");

			// Uses the same virtual or nonvirtual choice as Allavia_GetTagInfo.
			if (GetType () == ThresholdType)
				return Java.Lang.Object.GetObject<Allavia_Dsc_Info> (JNIEnv.CallObjectMethod (Handle, id_Allavia_Get_DscInfo), JniHandleOwnership.TransferLocalRef);
			else
				return Java.Lang.Object.GetObject<Allavia_Dsc_Info> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_Get_DscInfo", "()Lcom/allavia/SDK/allavia_nfc/Allavia_Dsc_Info;")), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Both WritePhoneInfoToTag overloads share one Java name, so each keeps its own delegate
		/// and method-ID fields, which are keyed by signature.
		/// </summary>
		static Delegate cb_Allavia_WritePhoneInfoToTag_Landroid_content_Intent_Lcom_allavia_SDK_allavia_nfc_Allavia_Mobile_Info_;
		static Delegate GetAllavia_WritePhoneInfoToTag_Landroid_content_Intent_Lcom_allavia_SDK_allavia_nfc_Allavia_Mobile_Info_Handler ()
		{
			if (cb_Allavia_WritePhoneInfoToTag_Landroid_content_Intent_Lcom_allavia_SDK_allavia_nfc_Allavia_Mobile_Info_ == null)
				cb_Allavia_WritePhoneInfoToTag_Landroid_content_Intent_Lcom_allavia_SDK_allavia_nfc_Allavia_Mobile_Info_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, bool>) n_Allavia_WritePhoneInfoToTag_Landroid_content_Intent_Lcom_allavia_SDK_allavia_nfc_Allavia_Mobile_Info_);
			return cb_Allavia_WritePhoneInfoToTag_Landroid_content_Intent_Lcom_allavia_SDK_allavia_nfc_Allavia_Mobile_Info_;
		}

		static bool n_Allavia_WritePhoneInfoToTag_Landroid_content_Intent_Lcom_allavia_SDK_allavia_nfc_Allavia_Mobile_Info_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			var __this = Java.Lang.Object.GetObject<Allavia_Nfc_Manager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = Java.Lang.Object.GetObject<Android.Content.Intent> (native_p0, JniHandleOwnership.DoNotTransfer);
			var p1 = Java.Lang.Object.GetObject<Allavia_Mobile_Info> (native_p1, JniHandleOwnership.DoNotTransfer);
			// A Java boolean result crosses JNI as a bool, so no reference handling is needed.
			bool __ret = __this.Allavia_WritePhoneInfoToTag (p0, p1);
			return __ret;
		}

		static IntPtr id_Allavia_WritePhoneInfoToTag_Landroid_content_Intent_Lcom_allavia_SDK_allavia_nfc_Allavia_Mobile_Info_;
		[Register ("Allavia_WritePhoneInfoToTag", "(Landroid/content/Intent;Lcom/allavia/SDK/allavia_nfc/Allavia_Mobile_Info;)Z", "GetAllavia_WritePhoneInfoToTag_Landroid_content_Intent_Lcom_allavia_SDK_allavia_nfc_Allavia_Mobile_Info_Handler")]
		public virtual bool Allavia_WritePhoneInfoToTag (Android.Content.Intent p0, Allavia_Mobile_Info p1)
		{
			if (id_Allavia_WritePhoneInfoToTag_Landroid_content_Intent_Lcom_allavia_SDK_allavia_nfc_Allavia_Mobile_Info_ == IntPtr.Zero)
				id_Allavia_WritePhoneInfoToTag_Landroid_content_Intent_Lcom_allavia_SDK_allavia_nfc_Allavia_Mobile_Info_ = JNIEnv.GetMethodID (class_ref, "Allavia_WritePhoneInfoToTag", "(Landroid/content/Intent;Lcom/allavia/SDK/allavia_nfc/Allavia_Mobile_Info;)Z");

			JValue[] __args = new JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);

			if (GetType () == ThresholdType)
				return JNIEnv.CallBooleanMethod (Handle, id_Allavia_WritePhoneInfoToTag_Landroid_content_Intent_Lcom_allavia_SDK_allavia_nfc_Allavia_Mobile_Info_, __args);
			else
				return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_WritePhoneInfoToTag", "(Landroid/content/Intent;Lcom/allavia/SDK/allavia_nfc/Allavia_Mobile_Info;)Z"), __args);
		}

		static Delegate cb_Allavia_WritePhoneInfoToTag_Landroid_nfc_Tag_Lcom_allavia_SDK_allavia_nfc_Allavia_Mobile_Info_;
		static Delegate GetAllavia_WritePhoneInfoToTag_Landroid_nfc_Tag_Lcom_allavia_SDK_allavia_nfc_Allavia_Mobile_Info_Handler ()
		{
			if (cb_Allavia_WritePhoneInfoToTag_Landroid_nfc_Tag_Lcom_allavia_SDK_allavia_nfc_Allavia_Mobile_Info_ == null)
				cb_Allavia_WritePhoneInfoToTag_Landroid_nfc_Tag_Lcom_allavia_SDK_allavia_nfc_Allavia_Mobile_Info_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, bool>) n_Allavia_WritePhoneInfoToTag_Landroid_nfc_Tag_Lcom_allavia_SDK_allavia_nfc_Allavia_Mobile_Info_);
			return cb_Allavia_WritePhoneInfoToTag_Landroid_nfc_Tag_Lcom_allavia_SDK_allavia_nfc_Allavia_Mobile_Info_;
		}

		static bool n_Allavia_WritePhoneInfoToTag_Landroid_nfc_Tag_Lcom_allavia_SDK_allavia_nfc_Allavia_Mobile_Info_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			var __this = Java.Lang.Object.GetObject<Allavia_Nfc_Manager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = Java.Lang.Object.GetObject<Android.Nfc.Tag> (native_p0, JniHandleOwnership.DoNotTransfer);
			var p1 = Java.Lang.Object.GetObject<Allavia_Mobile_Info> (native_p1, JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.Allavia_WritePhoneInfoToTag (p0, p1);
			return __ret;
		}

		static IntPtr id_Allavia_WritePhoneInfoToTag_Landroid_nfc_Tag_Lcom_allavia_SDK_allavia_nfc_Allavia_Mobile_Info_;
		[Register ("Allavia_WritePhoneInfoToTag", "(Landroid/nfc/Tag;Lcom/allavia/SDK/allavia_nfc/Allavia_Mobile_Info;)Z", "GetAllavia_WritePhoneInfoToTag_Landroid_nfc_Tag_Lcom_allavia_SDK_allavia_nfc_Allavia_Mobile_Info_Handler")]
		public virtual bool Allavia_WritePhoneInfoToTag (Android.Nfc.Tag p0, Allavia_Mobile_Info p1)
		{
			// Only the Tag signature separates this method ID from the Intent overload's ID.
			if (id_Allavia_WritePhoneInfoToTag_Landroid_nfc_Tag_Lcom_allavia_SDK_allavia_nfc_Allavia_Mobile_Info_ == IntPtr.Zero)
				id_Allavia_WritePhoneInfoToTag_Landroid_nfc_Tag_Lcom_allavia_SDK_allavia_nfc_Allavia_Mobile_Info_ = JNIEnv.GetMethodID (class_ref, "Allavia_WritePhoneInfoToTag", "(Landroid/nfc/Tag;Lcom/allavia/SDK/allavia_nfc/Allavia_Mobile_Info;)Z");

			JValue[] __args = new JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);

			if (GetType () == ThresholdType)
				return JNIEnv.CallBooleanMethod (Handle, id_Allavia_WritePhoneInfoToTag_Landroid_nfc_Tag_Lcom_allavia_SDK_allavia_nfc_Allavia_Mobile_Info_, __args);
			else
				return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_WritePhoneInfoToTag", "(Landroid/nfc/Tag;Lcom/allavia/SDK/allavia_nfc/Allavia_Mobile_Info;)Z"), __args);
		}

		static IntPtr id_DeInit_NfcManager;
		/// <summary>
		/// This is a static Java call with an empty connector string, so managed code cannot
		/// override it and no callback delegate exists.
		/// </summary>
		[Register ("DeInit_NfcManager", "()V", "")]
		public static void DeInit_NfcManager ()
		{
			if (id_DeInit_NfcManager == IntPtr.Zero)
				id_DeInit_NfcManager = JNIEnv.GetStaticMethodID (class_ref, "DeInit_NfcManager", "()V");
			JNIEnv.CallStaticVoidMethod (class_ref, id_DeInit_NfcManager);
		}

		static IntPtr id_isNDEFTag_Landroid_content_Intent_;
		/// <summary>
		/// A static Java call that returns the Java boolean result directly.
		/// </summary>
		[Register ("isNDEFTag", "(Landroid/content/Intent;)Z", "")]
		public static bool IsNDEFTag (Android.Content.Intent p0)
		{
			if (id_isNDEFTag_Landroid_content_Intent_ == IntPtr.Zero)
				id_isNDEFTag_Landroid_content_Intent_ = JNIEnv.GetStaticMethodID (class_ref, "isNDEFTag", "(Landroid/content/Intent;)Z");

			JValue[] __args = new JValue [1];
			__args [0] = new JValue (p0);
			return JNIEnv.CallStaticBooleanMethod (class_ref, id_isNDEFTag_Landroid_content_Intent_, __args);
		}
	}
}
