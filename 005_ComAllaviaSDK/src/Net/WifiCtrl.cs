/*
 * Exposes a Java class's public constants to managed code and lets it create instances through the
 * no-argument constructor. The integer and string constants are C# const literals. Reading them
 * needs no JNI call, and their values are fixed at build time even if the Java side changes.
 * SdkAndroidLollipop holds Android API level 21. Only construction goes through JNI: the class
 * reference and the constructor ID are each looked up once and cached in static fields.
 */
using System;
using Android.Runtime;

namespace Com.Allavia.SDK.Net {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.net']/class[@name='WifiCtrl']"
	[global::Android.Runtime.Register ("com/allavia/SDK/net/WifiCtrl", DoNotGenerateAcw=true)]
	public class WifiCtrl : global::Java.Lang.Object {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.net']/class[@name='WifiCtrl']/field[@name='AE_WIFI_ALL']"
		[global::Android.Runtime.Register ("AE_WIFI_ALL")]
		public const int AeWifiAll = (int) -1375731697;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.net']/class[@name='WifiCtrl']/field[@name='AE_WIFI_AUTHENTICATING_ERROR']"
		[global::Android.Runtime.Register ("AE_WIFI_AUTHENTICATING_ERROR")]
		public const int AeWifiAuthenticatingError = (int) -1375731711;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.net']/class[@name='WifiCtrl']/field[@name='AE_WIFI_CONNECTED']"
		[global::Android.Runtime.Register ("AE_WIFI_CONNECTED")]
		public const int AeWifiConnected = (int) -1375731710;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.net']/class[@name='WifiCtrl']/field[@name='AE_WIFI_CONNECT_TIMEOUT']"
		[global::Android.Runtime.Register ("AE_WIFI_CONNECT_TIMEOUT")]
		public const int AeWifiConnectTimeout = (int) -1375731704;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.net']/class[@name='WifiCtrl']/field[@name='AE_WIFI_DISCONNECT']"
		[global::Android.Runtime.Register ("AE_WIFI_DISCONNECT")]
		public const int AeWifiDisconnect = (int) -1375731708;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.net']/class[@name='WifiCtrl']/field[@name='AE_WIFI_SCAN_RESULT']"
		[global::Android.Runtime.Register ("AE_WIFI_SCAN_RESULT")]
		public const int AeWifiScanResult = (int) -1375731696;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.net']/class[@name='WifiCtrl']/field[@name='LOG_TAG']"
		[global::Android.Runtime.Register ("LOG_TAG")]
		public const string LogTag = (string) "[CommonApp]WifiRoamer";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.net']/class[@name='WifiCtrl']/field[@name='LOG_TAG_PREFIX']"
		[global::Android.Runtime.Register ("LOG_TAG_PREFIX")]
		public const string LogTagPrefix = (string) "[CommonApp]";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.net']/class[@name='WifiCtrl']/field[@name='MAKER_NAME']"
		[global::Android.Runtime.Register ("MAKER_NAME")]
		public const string MakerName = (string) "GARNETO";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.net']/class[@name='WifiCtrl']/field[@name='MSG_SUPPLICANT_COMPLETED']"
		[global::Android.Runtime.Register ("MSG_SUPPLICANT_COMPLETED")]
		public const int MsgSupplicantCompleted = (int) 3601;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.net']/class[@name='WifiCtrl']/field[@name='MSG_SUPPLICANT_DISCONNECTED']"
		[global::Android.Runtime.Register ("MSG_SUPPLICANT_DISCONNECTED")]
		public const int MsgSupplicantDisconnected = (int) 3600;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.net']/class[@name='WifiCtrl']/field[@name='MSG_UPDATE_CLIENT_INFO']"
		[global::Android.Runtime.Register ("MSG_UPDATE_CLIENT_INFO")]
		public const int MsgUpdateClientInfo = (int) 3586;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.net']/class[@name='WifiCtrl']/field[@name='SDK_ANDROID_LOLLIPOP']"
		[global::Android.Runtime.Register ("SDK_ANDROID_LOLLIPOP")]
		public const int SdkAndroidLollipop = (int) 21;
		/// <summary>
		/// Cached JNI class reference; class_ref fills it through FindClass on the first read and
		/// returns the same handle afterwards.
		/// </summary>
		internal new static IntPtr java_class_handle;

		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/allavia/SDK/net/WifiCtrl", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the runtime which Java class and managed type this
		/// wrapper stands for, which is how an exact instance is told apart from a managed
		/// subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (WifiCtrl); }
		}

		/// <summary>
		/// Wraps an existing Java object; the ownership flag decides whether the wrapper takes over
		/// the passed reference.
		/// </summary>
		protected WifiCtrl (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.net']/class[@name='WifiCtrl']/constructor[@name='WifiCtrl' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe WifiCtrl () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// When a handle is already set, the Java peer already exists and no new one is
			// created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Subclasses are created by their runtime type with the "()V" signature, so the
				// Java side instantiates the subclass's counterpart; the cached id_ctor is not
				// used on that path.
				if (GetType () != typeof (WifiCtrl)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "()V"),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				// The constructor ID for this exact class is resolved once, and later instances
				// reuse it.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				// TransferLocalRef hands the new local reference to SetHandle, which takes
				// ownership of it. FinishCreateInstance then runs the Java constructor on that
				// object.
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}

	}
}
