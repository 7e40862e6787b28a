// Binding of the Java class io.telrivo.poiclib.TelrivoScanWizard, the type of TelrivoManager.ScanWizard, which
// the part did not ship; written in the generated form, with the members that are used.
using System;
using Android.Runtime;

namespace IO.Telrivo.Poiclib {
	[global::Android.Runtime.Register ("io/telrivo/poiclib/TelrivoScanWizard", DoNotGenerateAcw=true)]
	public partial class TelrivoScanWizard : global::Java.Lang.Object {
		static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get { return JNIEnv.FindClass ("io/telrivo/poiclib/TelrivoScanWizard", ref java_class_handle); }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (TelrivoScanWizard); }
		}

		protected TelrivoScanWizard (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
