/*
 * Binds a Java SCSI inquiry command that extends the command block wrapper, adding only a
 * constructor that takes one Java byte. Hiding class_ref and java_class_handle with new gives it
 * its own class handle. Inherited calls on an exact ScsiInquiry pass the ThresholdType check and
 * use Java dispatch, which reaches the Java subclass's versions.
 */
using System;
using Android.Runtime;

namespace Com.Github.Pelsanex.Libaums.Driver.Scsi.Commands {

	[Register ("com/github/pelsanex/libaums/driver/scsi/commands/ScsiInquiry", DoNotGenerateAcw = true)]
	public class ScsiInquiry : CommandBlockWrapper {

		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/github/pelsanex/libaums/driver/scsi/commands/ScsiInquiry", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override Type ThresholdType {
			get { return typeof (ScsiInquiry); }
		}

		protected ScsiInquiry (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor_B;
		[Register (".ctor", "(B)V", "")]
		public unsafe ScsiInquiry (sbyte p0)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// C# subclasses create their own Java peer by type and signature. Only exact
			// ScsiInquiry instances use this class's cached (B)V constructor ID.
			if (GetType () != typeof (ScsiInquiry)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(B)V", __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(B)V", __args);
				return;
			}

			if (id_ctor_B == IntPtr.Zero)
				id_ctor_B = JNIEnv.GetMethodID (class_ref, "<init>", "(B)V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_B, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_B, __args);
		}
	}
}
