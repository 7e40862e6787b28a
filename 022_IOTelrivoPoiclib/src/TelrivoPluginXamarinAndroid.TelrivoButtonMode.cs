/*
 * Wraps a Java class through JNI so managed code can read four integer mode constants and create
 * instances. The values run from 0 for UltraPowerSave up to 3 for SuperActive, though they are
 * declared out of numeric order. The public parameterless constructor builds the matching Java
 * object, either by a direct constructor call or through the runtime's subclass path.
 */
using System;
using Android.Runtime;

namespace IO.Telrivo.Poiclib {

	// Metadata.xml XPath class reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoButtonMode']"
	[global::Android.Runtime.Register ("io/telrivo/poiclib/TelrivoButtonMode", DoNotGenerateAcw=true)]
	public partial class TelrivoButtonMode : global::Java.Lang.Object {


		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoButtonMode']/field[@name='Active']"
		[Register ("Active")]
		public const int Active = (int) 2;

		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoButtonMode']/field[@name='PowerSave']"
		[Register ("PowerSave")]
		public const int PowerSave = (int) 1;

		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoButtonMode']/field[@name='SuperActive']"
		[Register ("SuperActive")]
		public const int SuperActive = (int) 3;

		// Metadata.xml XPath field reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoButtonMode']/field[@name='UltraPowerSave']"
		[Register ("UltraPowerSave")]
		public const int UltraPowerSave = (int) 0;
		/// <summary>
		/// Filled in by JNIEnv.FindClass the first time class_ref is read, then returned on later
		/// reads without a new lookup.
		/// </summary>
		static IntPtr java_class_handle;

		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("io/telrivo/poiclib/TelrivoButtonMode", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (TelrivoButtonMode); }
		}

		protected TelrivoButtonMode (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Java constructor ID, looked up on the first direct construction and reused afterwards.
		/// </summary>
		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='io.telrivo.poiclib']/class[@name='TelrivoButtonMode']/constructor[@name='TelrivoButtonMode' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public TelrivoButtonMode () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The handle was just set to zero by the base call, so a non-zero handle means a Java
			// object is already bound and no second one is made.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// A managed subclass needs its own Java peer type, so creation goes through the
				// type-based runtime path rather than this class's cached constructor ID.
				if (GetType () != typeof (TelrivoButtonMode)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "()V"),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}

	}
}
