/*
 * Exposes a Java tag-model class through JNI so managed code can read and write blocks of an NFC
 * tag. It follows the usual binding pattern: the class and method IDs are cached on first use,
 * GetType() is compared with ThresholdType to choose a virtual or nonvirtual call, and n_
 * callbacks route Java calls into managed overrides. The two methods differ in how they handle
 * arrays. A byte array returned from Java is copied into a new managed array. A byte array passed
 * in is copied into a new Java array, and after the call it is copied back so that changes made on
 * the Java side show up in the caller's array.
 */
using System;
using Android.Runtime;

namespace Com.Allavia.SDK.Allavia_nfc.Tagmodel {

	[Register ("com/allavia/SDK/allavia_nfc/tagmodel/Pana_MN63Y1213_FeliCa", DoNotGenerateAcw = true)]
	public class Pana_MN63Y1213_FeliCa : Java.Lang.Object {

		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/allavia/SDK/allavia_nfc/tagmodel/Pana_MN63Y1213_FeliCa", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override Type ThresholdType {
			get { return typeof (Pana_MN63Y1213_FeliCa); }
		}

		protected Pana_MN63Y1213_FeliCa (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Takes the same three constructor paths as the other bindings: an existing handle, a
		/// managed subclass, or the exact type.
		/// </summary>
		static IntPtr id_ctor;
		[Register (".ctor", "()V", "")]
		public Pana_MN63Y1213_FeliCa () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			if (GetType () != typeof (Pana_MN63Y1213_FeliCa)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "()V", new JValue [0]),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "()V", new JValue [0]);
				return;
			}

			if (id_ctor == IntPtr.Zero)
				id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor, new JValue [0]),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor, new JValue [0]);
		}

		/// <summary>
		/// Built once from n_Allavia_ReadABlockDataAt; the sbyte in the delegate type matches the
		/// Java byte parameter.
		/// </summary>
		static Delegate cb_Allavia_ReadABlockDataAt_Landroid_nfc_Tag_B;
		static Delegate GetAllavia_ReadABlockDataAt_Landroid_nfc_Tag_BHandler ()
		{
			if (cb_Allavia_ReadABlockDataAt_Landroid_nfc_Tag_B == null)
				cb_Allavia_ReadABlockDataAt_Landroid_nfc_Tag_B = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, sbyte, IntPtr>) n_Allavia_ReadABlockDataAt_Landroid_nfc_Tag_B);
			return cb_Allavia_ReadABlockDataAt_Landroid_nfc_Tag_B;
		}

		static IntPtr n_Allavia_ReadABlockDataAt_Landroid_nfc_Tag_B (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, sbyte p1)
		{
			var __this = Java.Lang.Object.GetObject<Pana_MN63Y1213_FeliCa> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = Java.Lang.Object.GetObject<Android.Nfc.Tag> (native_p0, JniHandleOwnership.DoNotTransfer);
			// NewArray copies the managed result into a new Java byte array and returns it to Java
			// as a local reference.
			IntPtr __ret = JNIEnv.NewArray (__this.Allavia_ReadABlockDataAt (p0, p1));
			return __ret;
		}

		static IntPtr id_Allavia_ReadABlockDataAt_Landroid_nfc_Tag_B;
		/// <summary>
		/// The sbyte parameter matches the signed Java byte in the signature, so it covers -128 to
		/// 127; a value such as 200 has to be passed as unchecked((sbyte)200), which is -56.
		/// </summary>
		[Register ("Allavia_ReadABlockDataAt", "(Landroid/nfc/Tag;B)[B", "GetAllavia_ReadABlockDataAt_Landroid_nfc_Tag_BHandler")]
		public virtual byte[] Allavia_ReadABlockDataAt (Android.Nfc.Tag p0, sbyte p1)
		{
			if (id_Allavia_ReadABlockDataAt_Landroid_nfc_Tag_B == IntPtr.Zero)
				id_Allavia_ReadABlockDataAt_Landroid_nfc_Tag_B = JNIEnv.GetMethodID (class_ref, "Allavia_ReadABlockDataAt", "(Landroid/nfc/Tag;B)[B");

			JValue[] __args = new JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);

			IntPtr __result;
			if (GetType () == ThresholdType)
				__result = JNIEnv.CallObjectMethod (Handle, id_Allavia_ReadABlockDataAt_Landroid_nfc_Tag_B, __args);
			else
				__result = JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_ReadABlockDataAt", "(Landroid/nfc/Tag;B)[B"), __args);

			// GetArray copies the Java array into a new managed byte[], and with TransferLocalRef
			// it also releases the local reference.
			return (byte[]) JNIEnv.GetArray (__result, JniHandleOwnership.TransferLocalRef, typeof (byte));
		}

		static Delegate cb_Allavia_WritePhoneInfo_Landroid_nfc_Tag_arrayB;
		static Delegate GetAllavia_WritePhoneInfo_Landroid_nfc_Tag_arrayBHandler ()
		{
			if (cb_Allavia_WritePhoneInfo_Landroid_nfc_Tag_arrayB == null)
				cb_Allavia_WritePhoneInfo_Landroid_nfc_Tag_arrayB = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, bool>) n_Allavia_WritePhoneInfo_Landroid_nfc_Tag_arrayB);
			return cb_Allavia_WritePhoneInfo_Landroid_nfc_Tag_arrayB;
		}

		static bool n_Allavia_WritePhoneInfo_Landroid_nfc_Tag_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			var __this = Java.Lang.Object.GetObject<Pana_MN63Y1213_FeliCa> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = Java.Lang.Object.GetObject<Android.Nfc.Tag> (native_p0, JniHandleOwnership.DoNotTransfer);
			// The Java array is copied into a managed array without taking ownership; after the
			// managed call, any changes are copied back into the same Java array so the Java
			// caller sees them.
			var p1 = (byte[]) JNIEnv.GetArray (native_p1, JniHandleOwnership.DoNotTransfer, typeof (byte));
			bool __ret = __this.Allavia_WritePhoneInfo (p0, p1);
			if (p1 != null)
				JNIEnv.CopyArray (p1, native_p1);
			return __ret;
		}

		static IntPtr id_Allavia_WritePhoneInfo_Landroid_nfc_Tag_arrayB;
		[Register ("Allavia_WritePhoneInfo", "(Landroid/nfc/Tag;[B)Z", "GetAllavia_WritePhoneInfo_Landroid_nfc_Tag_arrayBHandler")]
		public virtual bool Allavia_WritePhoneInfo (Android.Nfc.Tag p0, byte[] p1)
		{
			if (id_Allavia_WritePhoneInfo_Landroid_nfc_Tag_arrayB == IntPtr.Zero)
				id_Allavia_WritePhoneInfo_Landroid_nfc_Tag_arrayB = JNIEnv.GetMethodID (class_ref, "Allavia_WritePhoneInfo", "(Landroid/nfc/Tag;[B)Z");

			// This is a separate Java copy of p1, so the Java method never works on the managed
			// array itself.
			IntPtr native_p1 = JNIEnv.NewArray (p1);

			JValue[] __args = new JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (native_p1);

			bool __ret;
			if (GetType () == ThresholdType)
				__ret = JNIEnv.CallBooleanMethod (Handle, id_Allavia_WritePhoneInfo_Landroid_nfc_Tag_arrayB, __args);
			else
				__ret = JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "Allavia_WritePhoneInfo", "(Landroid/nfc/Tag;[B)Z"), __args);

			// Changes made in Java are copied back into p1 before the local reference is deleted;
			// both steps are skipped when p1 is null.
			if (p1 != null) {
				JNIEnv.CopyArray (native_p1, p1);
				JNIEnv.DeleteLocalRef (native_p1);
			}
			return __ret;
		}
	}
}
