/*
 * Exposes the fields of a Java profile object, and of a nested Java class that it holds twice, to
 * C# as properties that read and write those Java fields directly through JNI. Nothing is stored
 * on the managed side. Each property looks up its field ID once, caches it in a static, and then
 * gets or sets the value on the instance Handle. Strings and objects cross as local references,
 * which are released after use. Constructors create the Java instance and choose their path by
 * whether the runtime type is exactly this class or a managed subclass.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Com.Allavia.SDK.Aofcameralib {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaPrivateProfile']"
	[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/AllaviaPrivateProfile", DoNotGenerateAcw=true)]
	public class AllaviaPrivateProfile : global::Java.Lang.Object {

		/// <summary>
		/// Field IDs are shared by every instance of the class, and IntPtr.Zero means not yet
		/// looked up. The lazy look-ups are not locked, so two threads may both fetch an ID, but
		/// they store the same value.
		/// </summary>
		static IntPtr cmd_type_jfieldId;
		static IntPtr passwd_jfieldId;
		static IntPtr power_saving_time_jfieldId;
		static IntPtr ssid_jfieldId;
		static IntPtr wifi_saving_time_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaPrivateProfile']/field[@name='cmd_type']"
		[Register ("cmd_type")]
		public int CmdType {
			get {
				// "I" is the JNI signature for a Java int. Whichever of the getter or setter runs
				// first fetches the ID, and both reuse it afterwards.
				if (cmd_type_jfieldId == IntPtr.Zero)
					cmd_type_jfieldId = JNIEnv.GetFieldID (class_ref, "cmd_type", "I");
				// The value is read from the Java object on every access, so a change made on the
				// Java side shows on the next read.
				return JNIEnv.GetIntField (Handle, cmd_type_jfieldId);
			}
			set {
				if (cmd_type_jfieldId == IntPtr.Zero)
					cmd_type_jfieldId = JNIEnv.GetFieldID (class_ref, "cmd_type", "I");
				JNIEnv.SetField (Handle, cmd_type_jfieldId, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaPrivateProfile']/field[@name='passwd']"
		[Register ("passwd")]
		public string Passwd {
			get {
				if (passwd_jfieldId == IntPtr.Zero)
					passwd_jfieldId = JNIEnv.GetFieldID (class_ref, "passwd", "Ljava/lang/String;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, passwd_jfieldId);
				// TransferLocalRef lets GetString convert the Java string to a C# string and take
				// over freeing the local reference.
				return JNIEnv.GetString (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (passwd_jfieldId == IntPtr.Zero)
					passwd_jfieldId = JNIEnv.GetFieldID (class_ref, "passwd", "Ljava/lang/String;");
				// NewString creates a local reference. Once SetField has stored the string in the
				// Java field, the field keeps it alive, so the local reference is deleted to keep
				// references from piling up.
				IntPtr native_value = JNIEnv.NewString (value);
				JNIEnv.SetField (Handle, passwd_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaPrivateProfile']/field[@name='power_saving_time']"
		[Register ("power_saving_time")]
		public global::Com.Allavia.SDK.Aofcameralib.AllaviaPrivateProfile.CPower_Saving_Time PowerSavingTime {
			get {
				if (power_saving_time_jfieldId == IntPtr.Zero)
					power_saving_time_jfieldId = JNIEnv.GetFieldID (class_ref, "power_saving_time", "Lcom/allavia/SDK/aofcameralib/AllaviaPrivateProfile$cPower_Saving_Time;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, power_saving_time_jfieldId);
				// GetObject returns a managed wrapper for the Java object and takes over the local
				// reference from GetObjectField.
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaPrivateProfile.CPower_Saving_Time> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (power_saving_time_jfieldId == IntPtr.Zero)
					power_saving_time_jfieldId = JNIEnv.GetFieldID (class_ref, "power_saving_time", "Lcom/allavia/SDK/aofcameralib/AllaviaPrivateProfile$cPower_Saving_Time;");
				// ToLocalJniHandle makes a fresh local reference to the wrapped Java object so it
				// can be passed to SetField. That reference is released right after.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, power_saving_time_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaPrivateProfile']/field[@name='MAX_WIFI_PASSWORD_LENGTH']"
		[Register ("MAX_WIFI_PASSWORD_LENGTH")]
		public const int MaxWifiPasswordLength = (int) 64;
		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaPrivateProfile']/field[@name='MAX_WIFI_SSID_LENGTH']"
		[Register ("MAX_WIFI_SSID_LENGTH")]
		public const int MaxWifiSsidLength = (int) 32;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaPrivateProfile']/field[@name='ssid']"
		[Register ("ssid")]
		public string Ssid {
			get {
				if (ssid_jfieldId == IntPtr.Zero)
					ssid_jfieldId = JNIEnv.GetFieldID (class_ref, "ssid", "Ljava/lang/String;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, ssid_jfieldId);
				return JNIEnv.GetString (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (ssid_jfieldId == IntPtr.Zero)
					ssid_jfieldId = JNIEnv.GetFieldID (class_ref, "ssid", "Ljava/lang/String;");
				IntPtr native_value = JNIEnv.NewString (value);
				JNIEnv.SetField (Handle, ssid_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaPrivateProfile']/field[@name='wifi_saving_time']"
		[Register ("wifi_saving_time")]
		public global::Com.Allavia.SDK.Aofcameralib.AllaviaPrivateProfile.CPower_Saving_Time WifiSavingTime {
			// This property has the same nested type as PowerSavingTime but is backed by a
			// separate Java field and field ID.
			get {
				if (wifi_saving_time_jfieldId == IntPtr.Zero)
					wifi_saving_time_jfieldId = JNIEnv.GetFieldID (class_ref, "wifi_saving_time", "Lcom/allavia/SDK/aofcameralib/AllaviaPrivateProfile$cPower_Saving_Time;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, wifi_saving_time_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaPrivateProfile.CPower_Saving_Time> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (wifi_saving_time_jfieldId == IntPtr.Zero)
					wifi_saving_time_jfieldId = JNIEnv.GetFieldID (class_ref, "wifi_saving_time", "Lcom/allavia/SDK/aofcameralib/AllaviaPrivateProfile$cPower_Saving_Time;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, wifi_saving_time_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// This holds the Java class reference filled in by FindClass on the first use of
		/// class_ref, and later calls return the cached handle.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/AllaviaPrivateProfile", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the base wrapper which Java class and managed type
		/// this binding maps. InitAllaviaPrivateProfile compares GetType() with ThresholdType to
		/// choose how to call Java.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (AllaviaPrivateProfile); }
		}

		/// <summary>
		/// The runtime uses this constructor to wrap a Java object that already exists. The
		/// transfer value says whether the wrapper takes ownership of javaReference.
		/// </summary>
		protected AllaviaPrivateProfile (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaPrivateProfile']/constructor[@name='AllaviaPrivateProfile' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe AllaviaPrivateProfile () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means this instance is already bound to a Java object, so no new
			// Java object is made.
			if (Handle != IntPtr.Zero)
				return;

			// For a managed subclass, the instance is created from the subclass type so that its
			// own Java class and constructor are used, rather than a plain instance of the base
			// Java class.
			if (GetType () != typeof (AllaviaPrivateProfile)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "()V"),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "()V");
				return;
			}

			// When the type is exactly this class, the cached "<init>" method ID with signature
			// "()V" (no arguments, returns void) is used directly.
			if (id_ctor == IntPtr.Zero)
				id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor),
					JniHandleOwnership.TransferLocalRef);
			// The create step is split in two. StartCreateInstance allocates the object and
			// SetHandle binds it before FinishCreateInstance runs the Java constructor.
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
		}

		static Delegate cb_InitAllaviaPrivateProfile;
		/// <summary>
		/// Builds the delegate once and caches it; Java calls it through the
		/// "GetInitAllaviaPrivateProfileHandler" name given in the Register attribute when a
		/// managed subclass overrides the method.
		/// </summary>
		static Delegate GetInitAllaviaPrivateProfileHandler ()
		{
			if (cb_InitAllaviaPrivateProfile == null)
				cb_InitAllaviaPrivateProfile = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_InitAllaviaPrivateProfile);
			return cb_InitAllaviaPrivateProfile;
		}

		/// <summary>
		/// Java calls this when it invokes the method on an object whose class was created from a
		/// managed subclass that overrides it. The lookup uses DoNotTransfer because native__this
		/// belongs to the JNI call and must not be freed here. The call then goes to the C# virtual
		/// method, so the override runs.
		/// </summary>
		static void n_InitAllaviaPrivateProfile (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Allavia.SDK.Aofcameralib.AllaviaPrivateProfile __this = global::Java.Lang.Object.GetObject<global::Com.Allavia.SDK.Aofcameralib.AllaviaPrivateProfile> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.InitAllaviaPrivateProfile ();
		}

		static IntPtr id_InitAllaviaPrivateProfile;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaPrivateProfile']/method[@name='InitAllaviaPrivateProfile' and count(parameter)=0]"
		[Register ("InitAllaviaPrivateProfile", "()V", "GetInitAllaviaPrivateProfileHandler")]
		public virtual unsafe void InitAllaviaPrivateProfile ()
		{
			if (id_InitAllaviaPrivateProfile == IntPtr.Zero)
				id_InitAllaviaPrivateProfile = JNIEnv.GetMethodID (class_ref, "InitAllaviaPrivateProfile", "()V");
			// When the object is exactly this type, a normal virtual JNI call is enough. For a
			// subclass, a virtual call would reach the Java override, come back through
			// n_InitAllaviaPrivateProfile into the C# override, and loop. So the base Java method
			// is called nonvirtually, with its method ID looked up on each call.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_InitAllaviaPrivateProfile);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "InitAllaviaPrivateProfile", "()V"));
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaPrivateProfile.cPower_Saving_Time']"
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/AllaviaPrivateProfile$cPower_Saving_Time", DoNotGenerateAcw=true)]
		public class CPower_Saving_Time : global::Java.Lang.Object {

			/// <summary>
			/// These IDs are separate from the outer class's statics because they refer to fields
			/// of the nested Java class.
			/// </summary>
			static IntPtr count_jfieldId;
			static IntPtr items_jfieldId;
			static IntPtr reserved_jfieldId;
			static IntPtr value_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaPrivateProfile.cPower_Saving_Time']/field[@name='count']"
			[Register ("count")]
			public int Count {
				get {
					if (count_jfieldId == IntPtr.Zero)
						count_jfieldId = JNIEnv.GetFieldID (class_ref, "count", "I");
					return JNIEnv.GetIntField (Handle, count_jfieldId);
				}
				set {
					if (count_jfieldId == IntPtr.Zero)
						count_jfieldId = JNIEnv.GetFieldID (class_ref, "count", "I");
					JNIEnv.SetField (Handle, count_jfieldId, value);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaPrivateProfile.cPower_Saving_Time']/field[@name='items']"
			[Register ("items")]
			public IList<int> Items {
				get {
					if (items_jfieldId == IntPtr.Zero)
						items_jfieldId = JNIEnv.GetFieldID (class_ref, "items", "[I");
					IntPtr __ret = JNIEnv.GetObjectField (Handle, items_jfieldId);
					// "[I" is the JNI signature for int[]. FromJniHandle turns the array into an
					// IList<int> and takes over the local reference.
					return JavaArray<int>.FromJniHandle (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (items_jfieldId == IntPtr.Zero)
						items_jfieldId = JNIEnv.GetFieldID (class_ref, "items", "[I");
					// The list is turned into a Java int[] local reference, which is stored in the
					// field and then deleted.
					IntPtr native_value = JavaArray<int>.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, items_jfieldId, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaPrivateProfile.cPower_Saving_Time']/field[@name='MAX_POWER_SAVING_TIME_ITEM_NUM']"
			[Register ("MAX_POWER_SAVING_TIME_ITEM_NUM")]
			public const int MaxPowerSavingTimeItemNum = (int) 10;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaPrivateProfile.cPower_Saving_Time']/field[@name='reserved']"
			[Register ("reserved")]
			public IList<byte> Reserved {
				get {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					// "[B" is the JNI signature for byte[], and the array is handled the same way
					// as Items.
					IntPtr __ret = JNIEnv.GetObjectField (Handle, reserved_jfieldId);
					return JavaArray<byte>.FromJniHandle (__ret, JniHandleOwnership.TransferLocalRef);
				}
				set {
					if (reserved_jfieldId == IntPtr.Zero)
						reserved_jfieldId = JNIEnv.GetFieldID (class_ref, "reserved", "[B");
					IntPtr native_value = JavaArray<byte>.ToLocalJniHandle (value);
					JNIEnv.SetField (Handle, reserved_jfieldId, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaPrivateProfile.cPower_Saving_Time']/field[@name='value']"
			[Register ("value")]
			public int Value {
				get {
					if (value_jfieldId == IntPtr.Zero)
						value_jfieldId = JNIEnv.GetFieldID (class_ref, "value", "I");
					return JNIEnv.GetIntField (Handle, value_jfieldId);
				}
				set {
					if (value_jfieldId == IntPtr.Zero)
						value_jfieldId = JNIEnv.GetFieldID (class_ref, "value", "I");
					JNIEnv.SetField (Handle, value_jfieldId, value);
				}
			}

			/// <summary>
			/// The nested class keeps its own cached class reference, separate from the outer
			/// java_class_handle.
			/// </summary>
			internal static IntPtr java_class_handle;
			/// <summary>
			/// "new" hides the outer class_ref, which would otherwise resolve to the enclosing
			/// AllaviaPrivateProfile class.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					// The "$" name is the JVM name of the nested class.
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/AllaviaPrivateProfile$cPower_Saving_Time", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CPower_Saving_Time); }
			}

			protected CPower_Saving_Time (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_AllaviaPrivateProfile_;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='AllaviaPrivateProfile.cPower_Saving_Time']/constructor[@name='AllaviaPrivateProfile_cPower_Saving_Time' and count(parameter)=1 and parameter[1][@type='AllaviaPrivateProfile']]"
			[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/AllaviaPrivateProfile;)V", "")]
			public unsafe CPower_Saving_Time (global::Com.Allavia.SDK.Aofcameralib.AllaviaPrivateProfile __self) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// An instance that is already bound to a Java object skips creation, just as the
				// outer constructor does.
				if (Handle != IntPtr.Zero)
					return;

				// A Java inner class constructor takes the enclosing instance as its first
				// argument, so __self is passed on every path. For a subclass, the signature is
				// built from the JNI name of the type that encloses the subclass. For example, a
				// subclass nested in AllaviaPrivateProfile gives
				// "(Lcom/allavia/SDK/aofcameralib/AllaviaPrivateProfile;)V".
				if (GetType () != typeof (CPower_Saving_Time)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self)),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self));
					return;
				}

				// For the exact type, the constructor ID for the fixed outer-class signature is
				// cached once and reused.
				if (id_ctor_Lcom_allavia_SDK_aofcameralib_AllaviaPrivateProfile_ == IntPtr.Zero)
					id_ctor_Lcom_allavia_SDK_aofcameralib_AllaviaPrivateProfile_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/AllaviaPrivateProfile;)V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_AllaviaPrivateProfile_, new JValue (__self)),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_AllaviaPrivateProfile_, new JValue (__self));
			}

		}

	}
}
