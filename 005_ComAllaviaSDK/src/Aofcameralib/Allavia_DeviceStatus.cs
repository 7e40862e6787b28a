/*
 * Exposes the public fields of a Java device-status object to C# through JNI, with one property
 * per field that reads or writes the value on the Java instance behind Handle. Each property looks
 * up its JNI field ID the first time it is used and keeps it in a static IntPtr, and the getter
 * and setter share that ID. The IDs are resolved against class_ref, which finds and caches the
 * Java class handle. Values are never copied into managed state, so every get and set is a live
 * JNI call on the wrapped Java object. The constructors either wrap an existing Java reference or
 * create a new Java instance through its no-argument constructor.
 */
using System;
using System.Text;
using Android.Runtime;

namespace Com.Allavia.SDK.Aofcameralib
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_DeviceStatus']"
	[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/Allavia_DeviceStatus", DoNotGenerateAcw=true)]
	public class Allavia_DeviceStatus : global::Java.Lang.Object {
		/// <summary>
		/// Cached JNI field ID shared by every instance and by both accessors. IntPtr.Zero means it
		/// has not been looked up yet. A field ID stays valid for the class, so if two threads both
		/// see zero on a first call, each looks it up and stores the same value.
		/// </summary>
		static IntPtr BatteryStatus_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_DeviceStatus']/field[@name='BatteryStatus']"
		[Register ("BatteryStatus")]
		public short BatteryStatus {
			get {
				// The "S" signature is the JNI descriptor for a Java short, which is 16-bit signed
				// like C# short. If the descriptor did not match the Java field's declared type,
				// the lookup would fail.
				if (BatteryStatus_jfieldId == IntPtr.Zero)
					BatteryStatus_jfieldId = JNIEnv.GetFieldID (class_ref, "BatteryStatus", "S");
				// The static ID is combined with this object's Handle, so each wrapper reads its
				// own Java instance's value.
				return JNIEnv.GetShortField (Handle, BatteryStatus_jfieldId);
			}
			set {
				if (BatteryStatus_jfieldId == IntPtr.Zero)
					BatteryStatus_jfieldId = JNIEnv.GetFieldID (class_ref, "BatteryStatus", "S");
				// The value goes straight into the Java field with no range check; any short is
				// valid on both sides.
				JNIEnv.SetField (Handle, BatteryStatus_jfieldId, value);
			}
		}

		/// <summary>
		/// Uses the same lazy-ID pattern as BatteryStatus, also with a 16-bit "S" field.
		/// </summary>
		static IntPtr BatteryUsage_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_DeviceStatus']/field[@name='BatteryUsage']"
		[Register ("BatteryUsage")]
		public short BatteryUsage {
			get {
				if (BatteryUsage_jfieldId == IntPtr.Zero)
					BatteryUsage_jfieldId = JNIEnv.GetFieldID (class_ref, "BatteryUsage", "S");
				return JNIEnv.GetShortField (Handle, BatteryUsage_jfieldId);
			}
			set {
				if (BatteryUsage_jfieldId == IntPtr.Zero)
					BatteryUsage_jfieldId = JNIEnv.GetFieldID (class_ref, "BatteryUsage", "S");
				JNIEnv.SetField (Handle, BatteryUsage_jfieldId, value);
			}
		}

		static IntPtr CaptureNumber_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_DeviceStatus']/field[@name='CaptureNumber']"
		[Register ("CaptureNumber")]
		public long CaptureNumber {
			// "J" is the JNI descriptor for a Java long, a 64-bit value matching C# long, so no
			// widening or truncation happens.
			get {
				if (CaptureNumber_jfieldId == IntPtr.Zero)
					CaptureNumber_jfieldId = JNIEnv.GetFieldID (class_ref, "CaptureNumber", "J");
				return JNIEnv.GetLongField (Handle, CaptureNumber_jfieldId);
			}
			set {
				if (CaptureNumber_jfieldId == IntPtr.Zero)
					CaptureNumber_jfieldId = JNIEnv.GetFieldID (class_ref, "CaptureNumber", "J");
				JNIEnv.SetField (Handle, CaptureNumber_jfieldId, value);
			}
		}

		/// <summary>
		/// The C# property is EisDepression but the field ID is looked up by the Java name
		/// Eis_Depression, so only that string must match the Java class. "F" marks a 32-bit float.
		/// </summary>
		static IntPtr Eis_Depression_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_DeviceStatus']/field[@name='Eis_Depression']"
		[Register ("Eis_Depression")]
		public float EisDepression {
			get {
				if (Eis_Depression_jfieldId == IntPtr.Zero)
					Eis_Depression_jfieldId = JNIEnv.GetFieldID (class_ref, "Eis_Depression", "F");
				return JNIEnv.GetFloatField (Handle, Eis_Depression_jfieldId);
			}
			set {
				if (Eis_Depression_jfieldId == IntPtr.Zero)
					Eis_Depression_jfieldId = JNIEnv.GetFieldID (class_ref, "Eis_Depression", "F");
				JNIEnv.SetField (Handle, Eis_Depression_jfieldId, value);
			}
		}

		/// <summary>
		/// The same pattern is used for the Java float field Eis_Margin, surfaced as EisMargin.
		/// </summary>
		static IntPtr Eis_Margin_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_DeviceStatus']/field[@name='Eis_Margin']"
		[Register ("Eis_Margin")]
		public float EisMargin {
			get {
				if (Eis_Margin_jfieldId == IntPtr.Zero)
					Eis_Margin_jfieldId = JNIEnv.GetFieldID (class_ref, "Eis_Margin", "F");
				return JNIEnv.GetFloatField (Handle, Eis_Margin_jfieldId);
			}
			set {
				if (Eis_Margin_jfieldId == IntPtr.Zero)
					Eis_Margin_jfieldId = JNIEnv.GetFieldID (class_ref, "Eis_Margin", "F");
				JNIEnv.SetField (Handle, Eis_Margin_jfieldId, value);
			}
		}

		/// <summary>
		/// A 64-bit "J" field, read and written with the long overloads of GetLongField and
		/// SetField.
		/// </summary>
		static IntPtr FlashStatus_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_DeviceStatus']/field[@name='FlashStatus']"
		[Register ("FlashStatus")]
		public long FlashStatus {
			get {
				if (FlashStatus_jfieldId == IntPtr.Zero)
					FlashStatus_jfieldId = JNIEnv.GetFieldID (class_ref, "FlashStatus", "J");
				return JNIEnv.GetLongField (Handle, FlashStatus_jfieldId);
			}
			set {
				if (FlashStatus_jfieldId == IntPtr.Zero)
					FlashStatus_jfieldId = JNIEnv.GetFieldID (class_ref, "FlashStatus", "J");
				JNIEnv.SetField (Handle, FlashStatus_jfieldId, value);
			}
		}

		static IntPtr HeightAngle_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_DeviceStatus']/field[@name='HeightAngle']"
		[Register ("HeightAngle")]
		public int HeightAngle {
			// "I" is the JNI descriptor for a 32-bit Java int, matching C# int.
			get {
				if (HeightAngle_jfieldId == IntPtr.Zero)
					HeightAngle_jfieldId = JNIEnv.GetFieldID (class_ref, "HeightAngle", "I");
				return JNIEnv.GetIntField (Handle, HeightAngle_jfieldId);
			}
			set {
				if (HeightAngle_jfieldId == IntPtr.Zero)
					HeightAngle_jfieldId = JNIEnv.GetFieldID (class_ref, "HeightAngle", "I");
				JNIEnv.SetField (Handle, HeightAngle_jfieldId, value);
			}
		}

		static IntPtr HorizontalAngle_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_DeviceStatus']/field[@name='HorizontalAngle']"
		[Register ("HorizontalAngle")]
		public int HorizontalAngle {
			get {
				if (HorizontalAngle_jfieldId == IntPtr.Zero)
					HorizontalAngle_jfieldId = JNIEnv.GetFieldID (class_ref, "HorizontalAngle", "I");
				return JNIEnv.GetIntField (Handle, HorizontalAngle_jfieldId);
			}
			set {
				if (HorizontalAngle_jfieldId == IntPtr.Zero)
					HorizontalAngle_jfieldId = JNIEnv.GetFieldID (class_ref, "HorizontalAngle", "I");
				JNIEnv.SetField (Handle, HorizontalAngle_jfieldId, value);
			}
		}

		static IntPtr OperatingMode_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_DeviceStatus']/field[@name='OperatingMode']"
		[Register ("OperatingMode")]
		public long OperatingMode {
			get {
				if (OperatingMode_jfieldId == IntPtr.Zero)
					OperatingMode_jfieldId = JNIEnv.GetFieldID (class_ref, "OperatingMode", "J");
				return JNIEnv.GetLongField (Handle, OperatingMode_jfieldId);
			}
			set {
				if (OperatingMode_jfieldId == IntPtr.Zero)
					OperatingMode_jfieldId = JNIEnv.GetFieldID (class_ref, "OperatingMode", "J");
				JNIEnv.SetField (Handle, OperatingMode_jfieldId, value);
			}
		}

		/// <summary>
		/// Orientation is a 16-bit "S" field, and the short overloads keep the width unchanged.
		/// </summary>
		static IntPtr Orientation_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_DeviceStatus']/field[@name='Orientation']"
		[Register ("Orientation")]
		public short Orientation {
			get {
				if (Orientation_jfieldId == IntPtr.Zero)
					Orientation_jfieldId = JNIEnv.GetFieldID (class_ref, "Orientation", "S");
				return JNIEnv.GetShortField (Handle, Orientation_jfieldId);
			}
			set {
				if (Orientation_jfieldId == IntPtr.Zero)
					Orientation_jfieldId = JNIEnv.GetFieldID (class_ref, "Orientation", "S");
				JNIEnv.SetField (Handle, Orientation_jfieldId, value);
			}
		}

		/// <summary>
		/// For an object-typed field the descriptor names the class, here java.lang.String, rather
		/// than a primitive letter.
		/// </summary>
		static IntPtr ProtocolVersion_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_DeviceStatus']/field[@name='ProtocolVersion']"
		[Register ("ProtocolVersion")]
		public string ProtocolVersion {
			get {
				if (ProtocolVersion_jfieldId == IntPtr.Zero)
					ProtocolVersion_jfieldId = JNIEnv.GetFieldID (class_ref, "ProtocolVersion", "Ljava/lang/String;");
				// GetObjectField returns a new local JNI reference to the Java string, not a
				// managed value.
				IntPtr __ret = JNIEnv.GetObjectField (Handle, ProtocolVersion_jfieldId);
				// TransferLocalRef hands that local reference to GetString, which builds the .NET
				// string and takes over releasing the reference. Repeated reads therefore do not
				// pile up local references.
				return JNIEnv.GetString (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (ProtocolVersion_jfieldId == IntPtr.Zero)
					ProtocolVersion_jfieldId = JNIEnv.GetFieldID (class_ref, "ProtocolVersion", "Ljava/lang/String;");
				// A new Java string is created from the managed value, which yields a local
				// reference owned by this setter.
				IntPtr native_value = JNIEnv.NewString (value);
				JNIEnv.SetField (Handle, ProtocolVersion_jfieldId, native_value);
				// Once the field holds the string, the local reference is no longer needed.
				// Deleting it keeps the setter from leaking local references when it is called
				// repeatedly from one native frame.
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// RecordingTime is a 64-bit "J" field, and the value is passed through unchanged in both
		/// directions.
		/// </summary>
		static IntPtr RecordingTime_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_DeviceStatus']/field[@name='RecordingTime']"
		[Register ("RecordingTime")]
		public long RecordingTime {
			get {
				if (RecordingTime_jfieldId == IntPtr.Zero)
					RecordingTime_jfieldId = JNIEnv.GetFieldID (class_ref, "RecordingTime", "J");
				return JNIEnv.GetLongField (Handle, RecordingTime_jfieldId);
			}
			set {
				if (RecordingTime_jfieldId == IntPtr.Zero)
					RecordingTime_jfieldId = JNIEnv.GetFieldID (class_ref, "RecordingTime", "J");
				JNIEnv.SetField (Handle, RecordingTime_jfieldId, value);
			}
		}

		/// <summary>
		/// RemainingRecordTime is also a 64-bit "J" field with its own cached ID.
		/// </summary>
		static IntPtr RemainingRecordTime_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_DeviceStatus']/field[@name='RemainingRecordTime']"
		[Register ("RemainingRecordTime")]
		public long RemainingRecordTime {
			get {
				if (RemainingRecordTime_jfieldId == IntPtr.Zero)
					RemainingRecordTime_jfieldId = JNIEnv.GetFieldID (class_ref, "RemainingRecordTime", "J");
				return JNIEnv.GetLongField (Handle, RemainingRecordTime_jfieldId);
			}
			set {
				if (RemainingRecordTime_jfieldId == IntPtr.Zero)
					RemainingRecordTime_jfieldId = JNIEnv.GetFieldID (class_ref, "RemainingRecordTime", "J");
				JNIEnv.SetField (Handle, RemainingRecordTime_jfieldId, value);
			}
		}

		/// <summary>
		/// SensorAccX, SensorAccY and SensorAccZ are separate int fields read by separate JNI
		/// calls. Reading all three is three independent reads, and nothing here makes them one
		/// snapshot.
		/// </summary>
		static IntPtr SensorAccX_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_DeviceStatus']/field[@name='SensorAccX']"
		[Register ("SensorAccX")]
		public int SensorAccX {
			get {
				if (SensorAccX_jfieldId == IntPtr.Zero)
					SensorAccX_jfieldId = JNIEnv.GetFieldID (class_ref, "SensorAccX", "I");
				return JNIEnv.GetIntField (Handle, SensorAccX_jfieldId);
			}
			set {
				if (SensorAccX_jfieldId == IntPtr.Zero)
					SensorAccX_jfieldId = JNIEnv.GetFieldID (class_ref, "SensorAccX", "I");
				JNIEnv.SetField (Handle, SensorAccX_jfieldId, value);
			}
		}

		static IntPtr SensorAccY_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_DeviceStatus']/field[@name='SensorAccY']"
		[Register ("SensorAccY")]
		public int SensorAccY {
			get {
				if (SensorAccY_jfieldId == IntPtr.Zero)
					SensorAccY_jfieldId = JNIEnv.GetFieldID (class_ref, "SensorAccY", "I");
				return JNIEnv.GetIntField (Handle, SensorAccY_jfieldId);
			}
			set {
				if (SensorAccY_jfieldId == IntPtr.Zero)
					SensorAccY_jfieldId = JNIEnv.GetFieldID (class_ref, "SensorAccY", "I");
				JNIEnv.SetField (Handle, SensorAccY_jfieldId, value);
			}
		}

		static IntPtr SensorAccZ_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_DeviceStatus']/field[@name='SensorAccZ']"
		[Register ("SensorAccZ")]
		public int SensorAccZ {
			get {
				if (SensorAccZ_jfieldId == IntPtr.Zero)
					SensorAccZ_jfieldId = JNIEnv.GetFieldID (class_ref, "SensorAccZ", "I");
				return JNIEnv.GetIntField (Handle, SensorAccZ_jfieldId);
			}
			set {
				if (SensorAccZ_jfieldId == IntPtr.Zero)
					SensorAccZ_jfieldId = JNIEnv.GetFieldID (class_ref, "SensorAccZ", "I");
				JNIEnv.SetField (Handle, SensorAccZ_jfieldId, value);
			}
		}

		/// <summary>
		/// StorageType is a 16-bit "S" field. No mapping to named values is done here; callers get
		/// the raw short.
		/// </summary>
		static IntPtr StorageType_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_DeviceStatus']/field[@name='StorageType']"
		[Register ("StorageType")]
		public short StorageType {
			get {
				if (StorageType_jfieldId == IntPtr.Zero)
					StorageType_jfieldId = JNIEnv.GetFieldID (class_ref, "StorageType", "S");
				return JNIEnv.GetShortField (Handle, StorageType_jfieldId);
			}
			set {
				if (StorageType_jfieldId == IntPtr.Zero)
					StorageType_jfieldId = JNIEnv.GetFieldID (class_ref, "StorageType", "S");
				JNIEnv.SetField (Handle, StorageType_jfieldId, value);
			}
		}

		/// <summary>
		/// VerticalAngle is a 32-bit "I" field, the last of the field bindings in this class.
		/// </summary>
		static IntPtr VerticalAngle_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='Allavia_DeviceStatus']/field[@name='VerticalAngle']"
		[Register ("VerticalAngle")]
		public int VerticalAngle {
			get {
				if (VerticalAngle_jfieldId == IntPtr.Zero)
					VerticalAngle_jfieldId = JNIEnv.GetFieldID (class_ref, "VerticalAngle", "I");
				return JNIEnv.GetIntField (Handle, VerticalAngle_jfieldId);
			}
			set {
				if (VerticalAngle_jfieldId == IntPtr.Zero)
					VerticalAngle_jfieldId = JNIEnv.GetFieldID (class_ref, "VerticalAngle", "I");
				JNIEnv.SetField (Handle, VerticalAngle_jfieldId, value);
			}
		}

		/// <summary>
		/// Holds the Java class handle that FindClass fills in through the ref argument. Later
		/// calls to class_ref can then return it without searching again.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				// Every field-ID lookup and the constructor lookup go through here, so all of them
				// resolve against this one Java class name.
				return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/Allavia_DeviceStatus", ref java_class_handle);
			}
		}

		/// <summary>
		/// Gives the base Java.Lang.Object the Java class this binding corresponds to, paired with
		/// ThresholdType below.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// The managed type matched to ThresholdClass. The constructor compares GetType() with this
		/// same type to tell a managed subclass from the bound class itself.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (Allavia_DeviceStatus); }
		}

		/// <summary>
		/// Wraps a Java reference that already exists instead of creating one. transfer says
		/// whether this wrapper takes ownership of the reference or only borrows it.
		/// </summary>
		protected Allavia_DeviceStatus (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Cached method ID of the Java no-argument constructor, looked up only on the
		/// direct-construction path below.
		/// </summary>
		static IntPtr id_ctor;

		[Register (".ctor", "()V", "")]
		public Allavia_DeviceStatus () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle can already be set once the base constructor returns. In that case a Java
			// peer exists, and creating a second one would orphan it.
			if (Handle != IntPtr.Zero)
				return;

			// For a managed subclass, the Java instance is created from the subclass's own type,
			// so its Java peer is built instead of a plain Allavia_DeviceStatus.
			if (GetType () != typeof (Allavia_DeviceStatus)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "()V", new JValue [0]),
						JniHandleOwnership.TransferLocalRef);
				// Creation is split into a start and a finish call, and the start call's local
				// reference is transferred to SetHandle. Returning here skips the
				// direct-construction path below.
				JNIEnv.FinishCreateInstance (Handle, "()V", new JValue [0]);
				return;
			}

			// The "<init>" / "()V" pair names the Java constructor that takes no arguments. Its ID
			// is cached like the field IDs.
			if (id_ctor == IntPtr.Zero)
				id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor, new JValue [0]),
					JniHandleOwnership.TransferLocalRef);
			// Finishes construction with the same class and constructor ID that were passed to
			// StartCreateInstance, so the two calls refer to the same constructor.
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor, new JValue [0]);
		}
	}
}
