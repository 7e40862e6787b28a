/*
 * Exposes, as C# constants, the parameter values of six Java nested classes inside WifiComPacket:
 * capture size, color filter, scene, self-capture mode, white balance and zoom type. Each set sits
 * in a managed wrapper that the Register attribute binds to its Java class. Every value is a
 * const, so reading one never calls into Java. The JNI members matter only when a wrapper instance
 * is created or wrapped. Each wrapper lazily caches its Java class reference in a static handle,
 * and the constructors cache the Java constructor's method ID. Creating a wrapper needs an
 * existing WifiComPacket, because the Java constructor takes the outer instance as its only
 * argument.
 */
using System;

using Android.Runtime;


namespace Com.Allavia.SDK.Aofcameralib {
	[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket", DoNotGenerateAcw=true)]
	public partial class WifiComPacket : global::Java.Lang.Object {

		/// <summary>
		/// Wrapper for the Java nested class WifiComPacket$cPARA_ID_CAPTURE_SIZE. Its 25 values are
		/// distinct powers of two from 1 to 16777216 (2^24), so each sets exactly one bit. The
		/// numbers do not follow the name order: CsR03m is 1, CsR1m is 2, CsR2m is 4 and CsR10m is
		/// 1024. Take a value from its named constant instead of working it out from the name.
		/// </summary>
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cPARA_ID_CAPTURE_SIZE", DoNotGenerateAcw=true)]
		public class CPARA_ID_CAPTURE_SIZE : global::Java.Lang.Object {

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_CAPTURE_SIZE']/field[@name='CS_R_03M']"
			[Register ("CS_R_03M")]
			public const int CsR03m = (int) 1;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_CAPTURE_SIZE']/field[@name='CS_R_10M']"
			[Register ("CS_R_10M")]
			public const int CsR10m = (int) 1024;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_CAPTURE_SIZE']/field[@name='CS_R_11M']"
			[Register ("CS_R_11M")]
			public const int CsR11m = (int) 2048;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_CAPTURE_SIZE']/field[@name='CS_R_12M']"
			[Register ("CS_R_12M")]
			public const int CsR12m = (int) 4096;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_CAPTURE_SIZE']/field[@name='CS_R_13M']"
			[Register ("CS_R_13M")]
			public const int CsR13m = (int) 8192;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_CAPTURE_SIZE']/field[@name='CS_R_14M']"
			[Register ("CS_R_14M")]
			public const int CsR14m = (int) 16384;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_CAPTURE_SIZE']/field[@name='CS_R_15M']"
			[Register ("CS_R_15M")]
			public const int CsR15m = (int) 32768;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_CAPTURE_SIZE']/field[@name='CS_R_16M']"
			[Register ("CS_R_16M")]
			public const int CsR16m = (int) 65536;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_CAPTURE_SIZE']/field[@name='CS_R_17M']"
			[Register ("CS_R_17M")]
			public const int CsR17m = (int) 131072;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_CAPTURE_SIZE']/field[@name='CS_R_18M']"
			[Register ("CS_R_18M")]
			public const int CsR18m = (int) 262144;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_CAPTURE_SIZE']/field[@name='CS_R_19M']"
			[Register ("CS_R_19M")]
			public const int CsR19m = (int) 524288;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_CAPTURE_SIZE']/field[@name='CS_R_1M']"
			[Register ("CS_R_1M")]
			public const int CsR1m = (int) 2;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_CAPTURE_SIZE']/field[@name='CS_R_20M']"
			[Register ("CS_R_20M")]
			public const int CsR20m = (int) 1048576;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_CAPTURE_SIZE']/field[@name='CS_R_21M']"
			[Register ("CS_R_21M")]
			public const int CsR21m = (int) 2097152;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_CAPTURE_SIZE']/field[@name='CS_R_22M']"
			[Register ("CS_R_22M")]
			public const int CsR22m = (int) 4194304;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_CAPTURE_SIZE']/field[@name='CS_R_23M']"
			[Register ("CS_R_23M")]
			public const int CsR23m = (int) 8388608;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_CAPTURE_SIZE']/field[@name='CS_R_24M']"
			[Register ("CS_R_24M")]
			public const int CsR24m = (int) 16777216;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_CAPTURE_SIZE']/field[@name='CS_R_2M']"
			[Register ("CS_R_2M")]
			public const int CsR2m = (int) 4;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_CAPTURE_SIZE']/field[@name='CS_R_3M']"
			[Register ("CS_R_3M")]
			public const int CsR3m = (int) 8;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_CAPTURE_SIZE']/field[@name='CS_R_4M']"
			[Register ("CS_R_4M")]
			public const int CsR4m = (int) 16;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_CAPTURE_SIZE']/field[@name='CS_R_5M']"
			[Register ("CS_R_5M")]
			public const int CsR5m = (int) 32;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_CAPTURE_SIZE']/field[@name='CS_R_6M']"
			[Register ("CS_R_6M")]
			public const int CsR6m = (int) 64;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_CAPTURE_SIZE']/field[@name='CS_R_7M']"
			[Register ("CS_R_7M")]
			public const int CsR7m = (int) 128;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_CAPTURE_SIZE']/field[@name='CS_R_8M']"
			[Register ("CS_R_8M")]
			public const int CsR8m = (int) 256;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_CAPTURE_SIZE']/field[@name='CS_R_9M']"
			[Register ("CS_R_9M")]
			public const int CsR9m = (int) 512;
			/// <summary>
			/// Cached JNI reference to this wrapper's Java class. It is IntPtr.Zero until class_ref
			/// first resolves it, and after that every read of class_ref reuses it.
			/// </summary>
			internal static IntPtr java_class_handle;
			/// <summary>
			/// Resolves the Java class on demand rather than in a static constructor, so a failed
			/// lookup shows up only when a member that needs the class is first used.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					// java_class_handle is passed by ref so FindClass can store the lookup result
					// there and skip the search on later calls. The name uses JNI form, with
					// slashes between package parts and $ before the nested class, and must match
					// the Register attribute on the class.
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cPARA_ID_CAPTURE_SIZE", ref java_class_handle);
				}
			}

			/// <summary>
			/// Tells the Java.Lang.Object base which Java class this wrapper binds to. Together
			/// with ThresholdType, it lets the base tell an exact wrapper instance apart from a
			/// managed subclass.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Returns the declared type rather than GetType(). A managed subclass therefore still
			/// reports CPARA_ID_CAPTURE_SIZE here, and the base can see that the runtime type
			/// differs.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (CPARA_ID_CAPTURE_SIZE); }
			}

			/// <summary>
			/// Wraps a Java object that already exists and creates none. The runtime uses it when
			/// handing a Java reference to managed code, and transfer says whether the wrapper
			/// takes over that reference or leaves it with the caller.
			/// </summary>
			protected CPARA_ID_CAPTURE_SIZE (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Static cache for the JNI method ID of the Java constructor with signature
			/// (Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V. It is shared by all instances of
			/// this wrapper, and IntPtr.Zero means it has not been looked up yet.
			/// </summary>
			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_CAPTURE_SIZE']/constructor[@name='WifiComPacket.cPARA_ID_CAPTURE_SIZE' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.WifiComPacket']]"
			[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", "")]
			public unsafe CPARA_ID_CAPTURE_SIZE (global::Com.Allavia.SDK.Aofcameralib.WifiComPacket __self)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// The base call passed IntPtr.Zero, so Handle is normally still zero here. A
				// nonzero Handle means a Java object is already bound to this wrapper, and
				// returning keeps a second Java object from being created for it.
				if (Handle != IntPtr.Zero)
					return;

				// A managed subclass needs a Java object of its own Java type rather than the
				// bound class. The object is therefore created from GetType(), and the signature
				// is built at run time from the JNI name of the runtime type's declaring type. For
				// a declaring type named a/B, the string is "(La/B;)V".
				if (GetType () != typeof (CPARA_ID_CAPTURE_SIZE)) {
					// StartCreateInstance allocates the Java object without running its
					// constructor. SetHandle binds it to this wrapper before the constructor runs,
					// and TransferLocalRef makes the wrapper take over the local reference that
					// the call returned.
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self)),
							JniHandleOwnership.TransferLocalRef);
					// FinishCreateInstance runs the Java constructor with the same signature and
					// __self as the argument. It has to come after SetHandle, because it works on
					// Handle, which is IntPtr.Zero until then.
					JNIEnv.FinishCreateInstance (Handle, "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self));
					// Leaving here skips the exact-type path below, which would otherwise allocate
					// a second Java object for the same wrapper.
					return;
				}

				// The constructor ID is looked up only while the static field is still
				// IntPtr.Zero. Later constructions reuse the stored ID instead of querying JNI
				// again.
				if (id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ == IntPtr.Zero)
					id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V");
				// Exact-type path: allocates an instance of the bound Java class from the cached
				// class reference and method ID. As in the subclass path, it binds the object to
				// this wrapper before the constructor runs.
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self)),
						JniHandleOwnership.TransferLocalRef);
				// Runs the Java constructor with __self as the outer instance. A Java inner class
				// constructor receives its enclosing object as its first argument, which is why
				// WifiComPacket is the only parameter in the signature.
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self));
			}
		}

		/// <summary>
		/// Wrapper for WifiComPacket$cPARA_ID_COLOR_FILTER, the only set whose constants are long
		/// rather than int, so an int compared with them is widened first. CfNormal is 0, and the
		/// other 18 values are the powers of two from 1 (CfVivid) to 131072 (CfItalian), each used
		/// once. Zero has no bit set, so CfNormal can only be recognized by comparing the whole
		/// value with 0, not by a bitwise AND.
		/// </summary>
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cPARA_ID_COLOR_FILTER", DoNotGenerateAcw=true)]
		public class CPARA_ID_COLOR_FILTER : global::Java.Lang.Object {

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_COLOR_FILTER']/field[@name='CF_BLACK_WHITE']"
			[Register ("CF_BLACK_WHITE")]
			public const long CfBlackWhite = (long) 2;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_COLOR_FILTER']/field[@name='CF_BLUE']"
			[Register ("CF_BLUE")]
			public const long CfBlue = (long) 256;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_COLOR_FILTER']/field[@name='CF_DREAMY']"
			[Register ("CF_DREAMY")]
			public const long CfDreamy = (long) 16;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_COLOR_FILTER']/field[@name='CF_FISH_EYE']"
			[Register ("CF_FISH_EYE")]
			public const long CfFishEye = (long) 4096;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_COLOR_FILTER']/field[@name='CF_FRENCH']"
			[Register ("CF_FRENCH")]
			public const long CfFrench = (long) 65536;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_COLOR_FILTER']/field[@name='CF_GREEN']"
			[Register ("CF_GREEN")]
			public const long CfGreen = (long) 512;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_COLOR_FILTER']/field[@name='CF_ITALIAN']"
			[Register ("CF_ITALIAN")]
			public const long CfItalian = (long) 131072;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_COLOR_FILTER']/field[@name='CF_JAPAN']"
			[Register ("CF_JAPAN")]
			public const long CfJapan = (long) 32768;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_COLOR_FILTER']/field[@name='CF_NEGATIVE']"
			[Register ("CF_NEGATIVE")]
			public const long CfNegative = (long) 32;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_COLOR_FILTER']/field[@name='CF_NORMAL']"
			[Register ("CF_NORMAL")]
			public const long CfNormal = (long) 0;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_COLOR_FILTER']/field[@name='CF_PUNK']"
			[Register ("CF_PUNK")]
			public const long CfPunk = (long) 8192;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_COLOR_FILTER']/field[@name='CF_RED']"
			[Register ("CF_RED")]
			public const long CfRed = (long) 64;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_COLOR_FILTER']/field[@name='CF_REFLECTION']"
			[Register ("CF_REFLECTION")]
			public const long CfReflection = (long) 16384;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_COLOR_FILTER']/field[@name='CF_SALON']"
			[Register ("CF_SALON")]
			public const long CfSalon = (long) 8;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_COLOR_FILTER']/field[@name='CF_SEPIA']"
			[Register ("CF_SEPIA")]
			public const long CfSepia = (long) 1024;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_COLOR_FILTER']/field[@name='CF_SKETCH']"
			[Register ("CF_SKETCH")]
			public const long CfSketch = (long) 2048;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_COLOR_FILTER']/field[@name='CF_VIGNETTING']"
			[Register ("CF_VIGNETTING")]
			public const long CfVignetting = (long) 4;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_COLOR_FILTER']/field[@name='CF_VIVID']"
			[Register ("CF_VIVID")]
			public const long CfVivid = (long) 1;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_COLOR_FILTER']/field[@name='CF_YELLOW']"
			[Register ("CF_YELLOW")]
			public const long CfYellow = (long) 128;
			/// <summary>
			/// Class handle cache for cPARA_ID_COLOR_FILTER. It is kept separate from the other
			/// wrappers' handles, because each nested class has its own Java class reference.
			/// </summary>
			internal static IntPtr java_class_handle;
			/// <summary>
			/// The first read stores the color-filter class in java_class_handle, and later reads
			/// return that stored handle.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					// This JNI name is plain text that is checked only at run time when FindClass
					// runs, so a mismatch with the Register attribute is not caught at compile
					// time.
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cPARA_ID_COLOR_FILTER", ref java_class_handle);
				}
			}

			/// <summary>
			/// Base-class hook that returns the Java class this wrapper stands for, resolved lazily
			/// through class_ref.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Fixed to CPARA_ID_COLOR_FILTER so that the base can compare it with the runtime type
			/// when it has to handle subclasses.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (CPARA_ID_COLOR_FILTER); }
			}

			/// <summary>
			/// Used only for wrapping an existing Java reference. The transfer argument decides who
			/// releases that reference.
			/// </summary>
			protected CPARA_ID_COLOR_FILTER (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Per-class cache of the constructor ID. It is not shared with the other wrappers even
			/// though their signatures match, because a JNI method ID is looked up against one
			/// particular class.
			/// </summary>
			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_COLOR_FILTER']/constructor[@name='WifiComPacket.cPARA_ID_COLOR_FILTER' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.WifiComPacket']]"
			[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", "")]
			public unsafe CPARA_ID_COLOR_FILTER (global::Com.Allavia.SDK.Aofcameralib.WifiComPacket __self)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A handle that is already set means the Java object is bound, so the constructor
				// does nothing more.
				if (Handle != IntPtr.Zero)
					return;

				// True only for a managed subclass of CPARA_ID_COLOR_FILTER. That case creates the
				// Java object from the subclass's own type.
				if (GetType () != typeof (CPARA_ID_COLOR_FILTER)) {
					// Binds the freshly allocated object to this wrapper. Without this step,
					// FinishCreateInstance below would receive IntPtr.Zero as its Handle.
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self)),
							JniHandleOwnership.TransferLocalRef);
					// Runs the Java constructor on the bound object, passing the outer
					// WifiComPacket.
					JNIEnv.FinishCreateInstance (Handle, "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self));
					// Ends the subclass path so that the bound-class creation below does not also
					// run.
					return;
				}

				// First construction of an exact CPARA_ID_COLOR_FILTER fetches the constructor ID,
				// and later ones reuse the cached value.
				if (id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ == IntPtr.Zero)
					id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V");
				// Allocates the bound Java class and hands its local reference to this wrapper
				// before the constructor runs.
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self)),
						JniHandleOwnership.TransferLocalRef);
				// Completes the two-step creation. Until this call returns, the Java object exists
				// but its constructor has not run.
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self));
			}
		}

		/// <summary>
		/// Wrapper for WifiComPacket$cPARA_ID_SCENE with int values: SceneOff is 0, and the other
		/// 14 are the powers of two from 1 to 8192, each used once. Because they are const, C#
		/// copies them into every assembly that uses them at compile time. A changed value here
		/// reaches callers only after those callers are rebuilt.
		/// </summary>
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cPARA_ID_SCENE", DoNotGenerateAcw=true)]
		public class CPARA_ID_SCENE : global::Java.Lang.Object {

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_SCENE']/field[@name='SCENE_CAT_DOG']"
			[Register ("SCENE_CAT_DOG")]
			public const int SceneCatDog = (int) 2048;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_SCENE']/field[@name='SCENE_CHILDREN']"
			[Register ("SCENE_CHILDREN")]
			public const int SceneChildren = (int) 64;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_SCENE']/field[@name='SCENE_FACE_BEUTIFIER']"
			[Register ("SCENE_FACE_BEUTIFIER")]
			public const int SceneFaceBeutifier = (int) 2;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_SCENE']/field[@name='SCENE_FIREWORKS']"
			[Register ("SCENE_FIREWORKS")]
			public const int SceneFireworks = (int) 16;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_SCENE']/field[@name='SCENE_HANDHELD_NIGHT']"
			[Register ("SCENE_HANDHELD_NIGHT")]
			public const int SceneHandheldNight = (int) 1;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_SCENE']/field[@name='SCENE_LANDSCAPE']"
			[Register ("SCENE_LANDSCAPE")]
			public const int SceneLandscape = (int) 512;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_SCENE']/field[@name='SCENE_MULTI_EXPOSURE']"
			[Register ("SCENE_MULTI_EXPOSURE")]
			public const int SceneMultiExposure = (int) 32;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_SCENE']/field[@name='SCENE_NIGHT_PORTRAIT']"
			[Register ("SCENE_NIGHT_PORTRAIT")]
			public const int SceneNightPortrait = (int) 128;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_SCENE']/field[@name='SCENE_OFF']"
			[Register ("SCENE_OFF")]
			public const int SceneOff = (int) 0;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_SCENE']/field[@name='SCENE_PANORAMA']"
			[Register ("SCENE_PANORAMA")]
			public const int ScenePanorama = (int) 1024;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_SCENE']/field[@name='SCENE_PARTY']"
			[Register ("SCENE_PARTY")]
			public const int SceneParty = (int) 8192;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_SCENE']/field[@name='SCENE_PORTRAIT']"
			[Register ("SCENE_PORTRAIT")]
			public const int ScenePortrait = (int) 256;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_SCENE']/field[@name='SCENE_SNOW']"
			[Register ("SCENE_SNOW")]
			public const int SceneSnow = (int) 4096;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_SCENE']/field[@name='SCENE_SPORT']"
			[Register ("SCENE_SPORT")]
			public const int SceneSport = (int) 4;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_SCENE']/field[@name='SCENE_SUNSET']"
			[Register ("SCENE_SUNSET")]
			public const int SceneSunset = (int) 8;
			/// <summary>
			/// Class handle cache for cPARA_ID_SCENE, filled by the first read of class_ref.
			/// </summary>
			internal static IntPtr java_class_handle;
			/// <summary>
			/// Passes the cache by ref, so the scene class is looked up once and then reused.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					// The "$cPARA_ID_SCENE" part selects the nested class inside WifiComPacket,
					// and it must match the Register attribute above.
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cPARA_ID_SCENE", ref java_class_handle);
				}
			}

			/// <summary>
			/// Gives the base the Java class of the scene wrapper.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Declared wrapper type that the base compares against the runtime type.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (CPARA_ID_SCENE); }
			}

			/// <summary>
			/// Wraps an existing Java reference without allocating a new Java object.
			/// </summary>
			protected CPARA_ID_SCENE (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Cached ID of the constructor that takes a WifiComPacket. IntPtr.Zero means it has
			/// not been fetched yet.
			/// </summary>
			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_SCENE']/constructor[@name='WifiComPacket.cPARA_ID_SCENE' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.WifiComPacket']]"
			[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", "")]
			public unsafe CPARA_ID_SCENE (global::Com.Allavia.SDK.Aofcameralib.WifiComPacket __self)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Stops if a Java object is already bound, so at most one Java object is created
				// per wrapper.
				if (Handle != IntPtr.Zero)
					return;

				// Only a managed subclass takes this branch, and it builds its constructor
				// signature from the JNI name of its declaring type.
				if (GetType () != typeof (CPARA_ID_SCENE)) {
					// Allocates the subclass's Java object and binds it with TransferLocalRef
					// before its constructor runs.
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self)),
							JniHandleOwnership.TransferLocalRef);
					// Runs the subclass's Java constructor on the object that was just bound.
					JNIEnv.FinishCreateInstance (Handle, "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self));
					// Returning here keeps the bound-class path below from running as well.
					return;
				}

				// Fetches the constructor ID only while the cache is empty.
				if (id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ == IntPtr.Zero)
					id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V");
				// Exact-type path: creates the bound Java class from the cached class and method
				// ID, then binds the result.
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self)),
						JniHandleOwnership.TransferLocalRef);
				// Runs the constructor with __self as the enclosing instance, which is the last
				// step of construction.
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self));
			}
		}

		/// <summary>
		/// Wrapper for WifiComPacket$cPARA_ID_SELF_CAP_MODE with four values: SelfCapModeTimerOff
		/// 0, SelfCapModeTimer2s 1, SelfCapModeTimer10s 2 and SelfCapModeSmile 4. The timer values
		/// are not seconds: the 10-second constant is 2, not 10.
		/// </summary>
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cPARA_ID_SELF_CAP_MODE", DoNotGenerateAcw=true)]
		public class CPARA_ID_SELF_CAP_MODE : global::Java.Lang.Object {

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_SELF_CAP_MODE']/field[@name='SELF_CAP_MODE_SMILE']"
			[Register ("SELF_CAP_MODE_SMILE")]
			public const int SelfCapModeSmile = (int) 4;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_SELF_CAP_MODE']/field[@name='SELF_CAP_MODE_TIMER_10S']"
			[Register ("SELF_CAP_MODE_TIMER_10S")]
			public const int SelfCapModeTimer10s = (int) 2;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_SELF_CAP_MODE']/field[@name='SELF_CAP_MODE_TIMER_2S']"
			[Register ("SELF_CAP_MODE_TIMER_2S")]
			public const int SelfCapModeTimer2s = (int) 1;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_SELF_CAP_MODE']/field[@name='SELF_CAP_MODE_TIMER_OFF']"
			[Register ("SELF_CAP_MODE_TIMER_OFF")]
			public const int SelfCapModeTimerOff = (int) 0;
			/// <summary>
			/// Class handle cache for cPARA_ID_SELF_CAP_MODE. It stays IntPtr.Zero until the first
			/// read of class_ref.
			/// </summary>
			internal static IntPtr java_class_handle;
			/// <summary>
			/// Lazy class lookup that stores its result in java_class_handle for every later read.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					// JNI-form name of the nested class. It must match the Register attribute.
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cPARA_ID_SELF_CAP_MODE", ref java_class_handle);
				}
			}

			/// <summary>
			/// Returns the self-capture-mode Java class to the base.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Declared wrapper type that the base uses to detect subclasses.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (CPARA_ID_SELF_CAP_MODE); }
			}

			/// <summary>
			/// Wraps a Java reference that already exists. The transfer argument decides whether
			/// this wrapper owns it.
			/// </summary>
			protected CPARA_ID_SELF_CAP_MODE (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Static cache of the constructor ID for this class only.
			/// </summary>
			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_SELF_CAP_MODE']/constructor[@name='WifiComPacket.cPARA_ID_SELF_CAP_MODE' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.WifiComPacket']]"
			[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", "")]
			public unsafe CPARA_ID_SELF_CAP_MODE (global::Com.Allavia.SDK.Aofcameralib.WifiComPacket __self)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// An already bound handle ends construction without creating anything.
				if (Handle != IntPtr.Zero)
					return;

				// Subclass path: the Java type to create comes from GetType() instead of
				// class_ref.
				if (GetType () != typeof (CPARA_ID_SELF_CAP_MODE)) {
					// Allocates the object and binds it before its constructor runs.
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self)),
							JniHandleOwnership.TransferLocalRef);
					// Runs the subclass constructor with the outer WifiComPacket as its argument.
					JNIEnv.FinishCreateInstance (Handle, "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self));
					// Skips the exact-type creation so that only one Java object is made.
					return;
				}

				// Looks up and caches the constructor ID only while the cache is still
				// IntPtr.Zero.
				if (id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ == IntPtr.Zero)
					id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V");
				// Allocates the bound class and transfers its local reference to this wrapper.
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self)),
						JniHandleOwnership.TransferLocalRef);
				// Finishes creation by running the Java constructor with __self.
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self));
			}
		}

		/// <summary>
		/// Wrapper for WifiComPacket$cPARA_ID_WB. Its 20 values include no zero: the powers of two
		/// from 1 to 131072, plus WbCustom at 2^30 and WbBkt at 2^31. The literal 0x80000000 is a
		/// uint (2147483648) above int.MaxValue (2147483647), so the int constant needs unchecked.
		/// WbBkt is therefore int.MinValue, -2147483648, which is negative and fails checks such as
		/// value &gt; 0.
		/// </summary>
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cPARA_ID_WB", DoNotGenerateAcw=true)]
		public class CPARA_ID_WB : global::Java.Lang.Object {

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_WB']/field[@name='WB_4500K']"
			[Register ("WB_4500K")]
			public const int Wb4500k = (int) 32768;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_WB']/field[@name='WB_AUTO']"
			[Register ("WB_AUTO")]
			public const int WbAuto = (int) 1;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_WB']/field[@name='WB_BKT']"
			[Register ("WB_BKT")]
			public const int WbBkt = unchecked((int) 0x80000000);

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_WB']/field[@name='WB_CLOUDY']"
			[Register ("WB_CLOUDY")]
			public const int WbCloudy = (int) 4;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_WB']/field[@name='WB_CTTABLE']"
			[Register ("WB_CTTABLE")]
			public const int WbCttable = (int) 16384;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_WB']/field[@name='WB_CUSTOM']"
			[Register ("WB_CUSTOM")]
			public const int WbCustom = (int) 1073741824;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_WB']/field[@name='WB_CWF']"
			[Register ("WB_CWF")]
			public const int WbCwf = (int) 16;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_WB']/field[@name='WB_CWF_II']"
			[Register ("WB_CWF_II")]
			public const int WbCwfIi = (int) 2048;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_WB']/field[@name='WB_CWF_III']"
			[Register ("WB_CWF_III")]
			public const int WbCwfIii = (int) 131072;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_WB']/field[@name='WB_DAYLIGHT']"
			[Register ("WB_DAYLIGHT")]
			public const int WbDaylight = (int) 2;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_WB']/field[@name='WB_DAYLIGHT_II']"
			[Register ("WB_DAYLIGHT_II")]
			public const int WbDaylightIi = (int) 256;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_WB']/field[@name='WB_EXD_6500']"
			[Register ("WB_EXD_6500")]
			public const int WbExd6500 = (int) 32;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_WB']/field[@name='WB_EXN_5000']"
			[Register ("WB_EXN_5000")]
			public const int WbExn5000 = (int) 64;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_WB']/field[@name='WB_REFERENCE']"
			[Register ("WB_REFERENCE")]
			public const int WbReference = (int) 1024;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_WB']/field[@name='WB_SHADE']"
			[Register ("WB_SHADE")]
			public const int WbShade = (int) 8;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_WB']/field[@name='WB_STROBE']"
			[Register ("WB_STROBE")]
			public const int WbStrobe = (int) 512;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_WB']/field[@name='WB_TUNGSTEN']"
			[Register ("WB_TUNGSTEN")]
			public const int WbTungsten = (int) 128;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_WB']/field[@name='WB_TUNGSTEN_II']"
			[Register ("WB_TUNGSTEN_II")]
			public const int WbTungstenIi = (int) 4096;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_WB']/field[@name='WB_TUNGSTEN_III']"
			[Register ("WB_TUNGSTEN_III")]
			public const int WbTungstenIii = (int) 65536;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_WB']/field[@name='WB_WATER']"
			[Register ("WB_WATER")]
			public const int WbWater = (int) 8192;
			/// <summary>
			/// Class handle cache for cPARA_ID_WB, empty until class_ref is first read.
			/// </summary>
			internal static IntPtr java_class_handle;
			/// <summary>
			/// Resolves the white-balance class once and then returns the stored handle.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					// Nested-class name in JNI form. It is checked against the Java side only when
					// FindClass runs.
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cPARA_ID_WB", ref java_class_handle);
				}
			}

			/// <summary>
			/// Hands the white-balance Java class to the base for its dispatch checks.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Declared wrapper type that the base compares with GetType().
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (CPARA_ID_WB); }
			}

			/// <summary>
			/// Wraps an existing Java reference. No new Java object is allocated.
			/// </summary>
			protected CPARA_ID_WB (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Static cache of this class's constructor ID. It starts as IntPtr.Zero.
			/// </summary>
			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_WB']/constructor[@name='WifiComPacket.cPARA_ID_WB' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.WifiComPacket']]"
			[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", "")]
			public unsafe CPARA_ID_WB (global::Com.Allavia.SDK.Aofcameralib.WifiComPacket __self)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A nonzero handle means the Java object is already bound, so nothing else runs.
				if (Handle != IntPtr.Zero)
					return;

				// Managed subclasses create their own Java type, using a signature built from
				// their declaring type.
				if (GetType () != typeof (CPARA_ID_WB)) {
					// Binds the newly allocated subclass object before its constructor executes.
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self)),
							JniHandleOwnership.TransferLocalRef);
					// Runs the subclass's Java constructor with __self.
					JNIEnv.FinishCreateInstance (Handle, "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self));
					// Prevents the exact-type path from creating a second object.
					return;
				}

				// The constructor ID is fetched once per class and reused afterwards.
				if (id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ == IntPtr.Zero)
					id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V");
				// Allocates the bound Java class through the cached IDs and binds it to this
				// wrapper.
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self)),
						JniHandleOwnership.TransferLocalRef);
				// Runs the Java constructor last, after the handle has been set.
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self));
			}
		}

		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cPARA_ID_ZOOM_TYPE", DoNotGenerateAcw=true)]
		public partial class CPARA_ID_ZOOM_TYPE : global::Java.Lang.Object {

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_ZOOM_TYPE']/field[@name='ZOOM_DIG']"
			[Register ("ZOOM_DIG")]
			public const int ZoomDig = (int) 2;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_ZOOM_TYPE']/field[@name='ZOOM_HYB']"
			[Register ("ZOOM_HYB")]
			public const int ZoomHyb = (int) 4;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_ZOOM_TYPE']/field[@name='ZOOM_OPT']"
			[Register ("ZOOM_OPT")]
			public const int ZoomOpt = (int) 1;
			/// <summary>
			/// Class handle cache for cPARA_ID_ZOOM_TYPE, whose values are ZoomOpt 1, ZoomDig 2 and
			/// ZoomHyb 4. Like the other handles, it starts at IntPtr.Zero and is filled on the
			/// first read of class_ref.
			/// </summary>
			internal static IntPtr java_class_handle;
			/// <summary>
			/// Lazy lookup of the zoom-type Java class, stored for reuse.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					// JNI-form name that has to match the Register attribute on this partial
					// class.
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cPARA_ID_ZOOM_TYPE", ref java_class_handle);
				}
			}

			/// <summary>
			/// Supplies the zoom-type Java class to the base.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Declared type that the base compares with the runtime type of an instance.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (CPARA_ID_ZOOM_TYPE); }
			}

			/// <summary>
			/// Wraps an existing Java reference. The transfer argument sets whether this wrapper
			/// takes ownership of it.
			/// </summary>
			protected CPARA_ID_ZOOM_TYPE (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Static slot for the JNI method ID of the constructor that takes a WifiComPacket.
			/// IntPtr.Zero means no ID has been stored.
			/// </summary>
			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_;
		}
	}
}
