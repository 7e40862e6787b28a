/*
 * Exposes to C# five nested classes of the Java class WifiComPacket through JNI, and also carries
 * their Java constants: 36 long single-bit movie-size flags, 41 negative int message codes, eight
 * notification key strings, three G-sensor modes and two sbyte burst-capture switches. Every
 * nested class uses the same pattern: a static class handle filled on first use, a protected
 * constructor that wraps an existing Java object, and a public constructor that takes the outer
 * WifiComPacket, matching the JNI signature (Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V of a
 * Java inner-class constructor. The constants are C# const values, so reading one needs no JNI
 * call and no instance.
 */
using System;
using Android.Runtime;
using Java.Lang;
namespace Com.Allavia.SDK.Aofcameralib
{
	[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket", DoNotGenerateAcw=true)]
	public partial class WifiComPacket : global::Java.Lang.Object
	{

		/// <summary>
		/// Holds 36 long constants. Each uses exactly one bit, from bit 0 (MovQvgaFps15 = 0x1) up
		/// to bit 35 (MovHvgawFps120 = 0x800000000), and no bit is used twice, so any set of sizes
		/// can be ORed into one value and each size tested back with AND. The five values at bits
		/// 31 to 35 are the reason the type is long: cast to int, 0x80000000 becomes -2147483648
		/// and 0x100000000 becomes 0, so those sizes would be corrupted or lost. The declarations
		/// are not in bit order.
		/// </summary>
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cMovieSize", DoNotGenerateAcw=true)]
		public class CMovieSize : global::Java.Lang.Object {

			/// <summary>
			/// JNI reference to the Java class, cached for this nested class alone. It stays
			/// IntPtr.Zero until class_ref is first read and is passed by ref so that FindClass can
			/// store the reference it finds and reuse it on later reads.
			/// </summary>
			internal static IntPtr java_class_handle;
			/// <summary>
			/// Declared with new to hide the class_ref of the Java.Lang.Object base, so code in
			/// this class resolves the nested Java class itself. The '$' in the name is the JVM
			/// binary-name form for a nested class.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					// The string has to match the Java class name exactly, including case. A
					// mismatch makes the lookup fail the first time the class is used, not at
					// compile time.
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cMovieSize", ref java_class_handle);
				}
			}

			/// <summary>
			/// ThresholdClass and ThresholdType give the Java.Lang.Object base the exact bound Java
			/// class and managed type, so binding code can tell an instance of this type from an
			/// instance of a managed subclass.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Returns the type itself and never GetType(), so a subclass still reports CMovieSize
			/// here.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (CMovieSize); }
			}

			/// <summary>
			/// Wraps a Java object that already exists, for example one handed back from Java,
			/// without calling any Java constructor. transfer says whether this wrapper takes over
			/// the JNI reference or leaves it with the caller.
			/// </summary>
			protected CMovieSize (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Method ID of the Java constructor. It is looked up lazily on the first exact-type
			/// construction and reused by every later one; the subclass branch below never uses it.
			/// </summary>
			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cMovieSize']/constructor[@name='WifiComPacket.cMovieSize' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.WifiComPacket']]"
			[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", "")]
			public unsafe CMovieSize (global::Com.Allavia.SDK.Aofcameralib.WifiComPacket __self)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// The base call passes IntPtr.Zero, so in the ordinary case Handle is still zero
				// here. If it is not zero, a Java object is already attached, and the constructor
				// stops rather than create and attach a second one.
				if (Handle != IntPtr.Zero)
					return;

				// Taken when the object is a managed subclass of CMovieSize. The Java object must
				// then be an instance of that subclass's own Java peer, so creation is keyed by
				// GetType(). The signature is built at run time from the JNI name of the runtime
				// type's declaring type, with __self as the single argument.
				if (GetType () != typeof (CMovieSize)) {
					// Creation runs in two phases. StartCreateInstance returns a local reference
					// to the new Java object, and TransferLocalRef makes this wrapper its owner,
					// so that reference must not be released anywhere else.
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self)),
							JniHandleOwnership.TransferLocalRef);
					// Completes construction only after SetHandle has bound the handle to this
					// wrapper, so the Java object is already paired with its managed peer while
					// construction finishes. It gets the same signature and argument as the first
					// phase.
					JNIEnv.FinishCreateInstance (Handle, "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self));
					// Without this return, the exact-type path below would run as well and create
					// a second Java object for the same wrapper.
					return;
				}

				// The lookup uses the JNI constructor name <init> and a signature that takes one
				// WifiComPacket and returns void. It must agree with the Register attribute above,
				// or the lookup fails.
				if (id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ == IntPtr.Zero)
					id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V");
				// The same two-phase creation as the subclass branch, but using the cached class
				// reference and method ID. No signature string is built and no class lookup is
				// repeated.
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self)),
						JniHandleOwnership.TransferLocalRef);
				// Both phases get the same __self argument, so whichever phase runs the Java
				// constructor gives it the outer instance.
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self));
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cMovieSize']/field[@name='MOV_1072x1072_FPS30']"
			[Register ("MOV_1072x1072_FPS30")]
			public const long MOV1072x1072FPS30 = (long) 0x100000000;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cMovieSize']/field[@name='MOV_1280x960_FPS30']"
			[Register ("MOV_1280x960_FPS30")]
			public const long MOV1280x960FPS30 = (long) 0x200000000;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cMovieSize']/field[@name='MOV_1280x960_FPS50']"
			[Register ("MOV_1280x960_FPS50")]
			public const long MOV1280x960FPS50 = (long) 0x400000000;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cMovieSize']/field[@name='MOV_1440x1440_FPS30']"
			[Register ("MOV_1440x1440_FPS30")]
			public const long MOV1440x1440FPS30 = (long) 0x80000000;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cMovieSize']/field[@name='MOV_2K']"
			[Register ("MOV_2K")]
			public const long Mov2k = (long) 0x20000000;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cMovieSize']/field[@name='MOV_4K']"
			[Register ("MOV_4K")]
			public const long Mov4k = (long) 0x40000000;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cMovieSize']/field[@name='MOV_FULL_HD_4_3_FPS120']"
			[Register ("MOV_FULL_HD_4_3_FPS120")]
			public const long MovFullHd43Fps120 = (long) 0x10000000;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cMovieSize']/field[@name='MOV_FULL_HD_4_3_FPS15']"
			[Register ("MOV_FULL_HD_4_3_FPS15")]
			public const long MovFullHd43Fps15 = (long) 0x2000000;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cMovieSize']/field[@name='MOV_FULL_HD_4_3_FPS30']"
			[Register ("MOV_FULL_HD_4_3_FPS30")]
			public const long MovFullHd43Fps30 = (long) 0x4000000;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cMovieSize']/field[@name='MOV_FULL_HD_4_3_FPS60']"
			[Register ("MOV_FULL_HD_4_3_FPS60")]
			public const long MovFullHd43Fps60 = (long) 0x8000000;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cMovieSize']/field[@name='MOV_FULL_HD_FPS120']"
			[Register ("MOV_FULL_HD_FPS120")]
			public const long MovFullHdFps120 = (long) 0x1000000;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cMovieSize']/field[@name='MOV_FULL_HD_FPS15']"
			[Register ("MOV_FULL_HD_FPS15")]
			public const long MovFullHdFps15 = (long) 0x200000;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cMovieSize']/field[@name='MOV_FULL_HD_FPS30']"
			[Register ("MOV_FULL_HD_FPS30")]
			public const long MovFullHdFps30 = (long) 0x400000;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cMovieSize']/field[@name='MOV_FULL_HD_FPS60']"
			[Register ("MOV_FULL_HD_FPS60")]
			public const long MovFullHdFps60 = (long) 0x800000;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cMovieSize']/field[@name='MOV_HD_FPS120']"
			[Register ("MOV_HD_FPS120")]
			public const long MovHdFps120 = (long) 0x100000;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cMovieSize']/field[@name='MOV_HD_FPS15']"
			[Register ("MOV_HD_FPS15")]
			public const long MovHdFps15 = (long) 0x20000;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cMovieSize']/field[@name='MOV_HD_FPS30']"
			[Register ("MOV_HD_FPS30")]
			public const long MovHdFps30 = (long) 0x40000;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cMovieSize']/field[@name='MOV_HD_FPS60']"
			[Register ("MOV_HD_FPS60")]
			public const long MovHdFps60 = (long) 0x80000;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cMovieSize']/field[@name='MOV_HVGAW_FPS120']"
			[Register ("MOV_HVGAW_FPS120")]
			public const long MovHvgawFps120 = (long) 0x800000000;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cMovieSize']/field[@name='MOV_QVGA_FPS120']"
			[Register ("MOV_QVGA_FPS120")]
			public const long MovQvgaFps120 = (long) 0x8;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cMovieSize']/field[@name='MOV_QVGA_FPS15']"
			[Register ("MOV_QVGA_FPS15")]
			public const long MovQvgaFps15 = (long) 0x1;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cMovieSize']/field[@name='MOV_QVGA_FPS240']"
			[Register ("MOV_QVGA_FPS240")]
			public const long MovQvgaFps240 = (long) 0x10;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cMovieSize']/field[@name='MOV_QVGA_FPS30']"
			[Register ("MOV_QVGA_FPS30")]
			public const long MovQvgaFps30 = (long) 0x2;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cMovieSize']/field[@name='MOV_QVGA_FPS60']"
			[Register ("MOV_QVGA_FPS60")]
			public const long MovQvgaFps60 = (long) 0x4;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cMovieSize']/field[@name='MOV_SD_FPS120']"
			[Register ("MOV_SD_FPS120")]
			public const long MovSdFps120 = (long) 0x1000;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cMovieSize']/field[@name='MOV_SD_FPS15']"
			[Register ("MOV_SD_FPS15")]
			public const long MovSdFps15 = (long) 0x200;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cMovieSize']/field[@name='MOV_SD_FPS30']"
			[Register ("MOV_SD_FPS30")]
			public const long MovSdFps30 = (long) 0x400;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cMovieSize']/field[@name='MOV_SD_FPS60']"
			[Register ("MOV_SD_FPS60")]
			public const long MovSdFps60 = (long) 0x800;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cMovieSize']/field[@name='MOV_VGA_FPS120']"
			[Register ("MOV_VGA_FPS120")]
			public const long MovVgaFps120 = (long) 0x100;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cMovieSize']/field[@name='MOV_VGA_FPS15']"
			[Register ("MOV_VGA_FPS15")]
			public const long MovVgaFps15 = (long) 0x20;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cMovieSize']/field[@name='MOV_VGA_FPS30']"
			[Register ("MOV_VGA_FPS30")]
			public const long MovVgaFps30 = (long) 0x40;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cMovieSize']/field[@name='MOV_VGA_FPS60']"
			[Register ("MOV_VGA_FPS60")]
			public const long MovVgaFps60 = (long) 0x80;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cMovieSize']/field[@name='MOV_WGA_FPS120']"
			[Register ("MOV_WGA_FPS120")]
			public const long MovWgaFps120 = (long) 0x10000;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cMovieSize']/field[@name='MOV_WGA_FPS15']"
			[Register ("MOV_WGA_FPS15")]
			public const long MovWgaFps15 = (long) 0x2000;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cMovieSize']/field[@name='MOV_WGA_FPS30']"
			[Register ("MOV_WGA_FPS30")]
			public const long MovWgaFps30 = (long) 0x4000;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cMovieSize']/field[@name='MOV_WGA_FPS60']"
			[Register ("MOV_WGA_FPS60")]
			public const long MovWgaFps60 = (long) 0x8000;
		}

		/// <summary>
		/// Holds 41 int constants, all negative and all different from one another, so a received
		/// code matches exactly one name by equality. Unlike CMovieSize, these are not single bits,
		/// so each value names one message rather than forming part of a set. Because they are
		/// const, the numbers are compiled into calling assemblies, and a value changed here takes
		/// effect there only after those assemblies are rebuilt.
		/// </summary>
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cNOTIFY_DSC_SYSTEM_MSG", DoNotGenerateAcw=true)]
		public class CNOTIFY_DSC_SYSTEM_MSG : global::Java.Lang.Object {

			/// <summary>
			/// A separate cache from the one in CMovieSize, because a static field belongs to its
			/// own class. Each nested binding looks up its own Java class once.
			/// </summary>
			internal static IntPtr java_class_handle;
			/// <summary>
			/// Hides the base member with new, as in CMovieSize, and resolves
			/// WifiComPacket$cNOTIFY_DSC_SYSTEM_MSG. The underscores and capitals must match the
			/// Java name exactly.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cNOTIFY_DSC_SYSTEM_MSG", ref java_class_handle);
				}
			}

			/// <summary>
			/// Reports this class's Java class so the base can tell this exact binding from a
			/// managed subclass.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Returns typeof(CNOTIFY_DSC_SYSTEM_MSG) rather than GetType(), for the same reason as
			/// in CMovieSize.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (CNOTIFY_DSC_SYSTEM_MSG); }
			}

			/// <summary>
			/// Used when an existing Java instance of this class is wrapped; no Java constructor
			/// runs on this path.
			/// </summary>
			protected CNOTIFY_DSC_SYSTEM_MSG (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Constructor ID for this class only. JNI method IDs belong to a class, so the ID
			/// cached in CMovieSize cannot be shared even though the signature text is identical.
			/// </summary>
			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/constructor[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.WifiComPacket']]"
			[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", "")]
			public unsafe CNOTIFY_DSC_SYSTEM_MSG (global::Com.Allavia.SDK.Aofcameralib.WifiComPacket __self)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A nonzero Handle means a Java object is already attached; nothing more is
				// created.
				if (Handle != IntPtr.Zero)
					return;

				// For a managed subclass, the Java peer of GetType() is constructed instead, with
				// the signature assembled as (L, then the declaring type's JNI name, then ;)V.
				if (GetType () != typeof (CNOTIFY_DSC_SYSTEM_MSG)) {
					// This wrapper takes ownership of the local reference from
					// StartCreateInstance.
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self)),
							JniHandleOwnership.TransferLocalRef);
					// Runs after SetHandle, so the handle is already bound to this wrapper when
					// construction completes.
					JNIEnv.FinishCreateInstance (Handle, "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self));
					// Keeps the exact-type path below from building another Java object.
					return;
				}

				// Looked up on the first direct construction of exactly this type, then kept in
				// the static field.
				if (id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ == IntPtr.Zero)
					id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V");
				// Allocation with the cached class and ID, followed by the transfer of the local
				// reference to this wrapper.
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self)),
						JniHandleOwnership.TransferLocalRef);
				// The second phase gets the same outer instance as the first.
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self));
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_ACTION_CAP_FINAL']"
			[Register ("DSC_ACTION_CAP_FINAL")]
			public const int DscActionCapFinal = (int) -1879048169;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_ACTION_CAP_READY']"
			[Register ("DSC_ACTION_CAP_READY")]
			public const int DscActionCapReady = (int) -1879048171;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_ACTION_CAP_START']"
			[Register ("DSC_ACTION_CAP_START")]
			public const int DscActionCapStart = (int) -1879048173;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_ACTION_FINAL']"
			[Register ("DSC_ACTION_FINAL")]
			public const int DscActionFinal = (int) -1879048167;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_ACTION_REC_FINAL']"
			[Register ("DSC_ACTION_REC_FINAL")]
			public const int DscActionRecFinal = (int) -1879048168;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_ACTION_REC_READY']"
			[Register ("DSC_ACTION_REC_READY")]
			public const int DscActionRecReady = (int) -1879048170;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_ACTION_REC_START']"
			[Register ("DSC_ACTION_REC_START")]
			public const int DscActionRecStart = (int) -1879048172;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_ERR_AV_IN']"
			[Register ("DSC_ERR_AV_IN")]
			public const int DscErrAvIn = (int) -1879048185;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_ERR_AV_OUT']"
			[Register ("DSC_ERR_AV_OUT")]
			public const int DscErrAvOut = (int) -1879048184;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_ERR_BATTERY_END_LEVEL']"
			[Register ("DSC_ERR_BATTERY_END_LEVEL")]
			public const int DscErrBatteryEndLevel = (int) -1879048176;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_ERR_BATTERY_TEMPER']"
			[Register ("DSC_ERR_BATTERY_TEMPER")]
			public const int DscErrBatteryTemper = (int) -1879035903;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_ERR_BUSY_REJECT']"
			[Register ("DSC_ERR_BUSY_REJECT")]
			public const int DscErrBusyReject = (int) -1879048174;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_ERR_CARD_IN']"
			[Register ("DSC_ERR_CARD_IN")]
			public const int DscErrCardIn = (int) -1879048183;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_ERR_CARD_IS_NOT_FORMAT']"
			[Register ("DSC_ERR_CARD_IS_NOT_FORMAT")]
			public const int DscErrCardIsNotFormat = (int) -1879044095;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_ERR_CARD_OUT']"
			[Register ("DSC_ERR_CARD_OUT")]
			public const int DscErrCardOut = (int) -1879048182;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_ERR_DC_IN']"
			[Register ("DSC_ERR_DC_IN")]
			public const int DscErrDcIn = (int) -1879048177;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_ERR_DC_OUT']"
			[Register ("DSC_ERR_DC_OUT")]
			public const int DscErrDcOut = (int) -1879048157;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_ERR_DISK_FAIL']"
			[Register ("DSC_ERR_DISK_FAIL")]
			public const int DscErrDiskFail = (int) -1879048191;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_ERR_DISK_FULL']"
			[Register ("DSC_ERR_DISK_FULL")]
			public const int DscErrDiskFull = (int) -1879048190;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_ERR_DISK_PROTECT']"
			[Register ("DSC_ERR_DISK_PROTECT")]
			public const int DscErrDiskProtect = (int) -1879048188;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_ERR_HDMI_IN']"
			[Register ("DSC_ERR_HDMI_IN")]
			public const int DscErrHdmiIn = (int) -1879048181;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_ERR_HDMI_OUT']"
			[Register ("DSC_ERR_HDMI_OUT")]
			public const int DscErrHdmiOut = (int) -1879048180;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_ERR_HIGH_FPS']"
			[Register ("DSC_ERR_HIGH_FPS")]
			public const int DscErrHighFps = (int) -1879048158;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_ERR_LENS_ERROR']"
			[Register ("DSC_ERR_LENS_ERROR")]
			public const int DscErrLensError = (int) -1879048186;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_ERR_LENS_PARKING']"
			[Register ("DSC_ERR_LENS_PARKING")]
			public const int DscErrLensParking = (int) -1879039999;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_ERR_LENS_REINSTALL']"
			[Register ("DSC_ERR_LENS_REINSTALL")]
			public const int DscErrLensReinstall = (int) -1879039997;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_ERR_LENS_UNSUPPORT']"
			[Register ("DSC_ERR_LENS_UNSUPPORT")]
			public const int DscErrLensUnsupport = (int) -1879039998;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_ERR_MAX_FOLDER']"
			[Register ("DSC_ERR_MAX_FOLDER")]
			public const int DscErrMaxFolder = (int) -1879048187;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_ERR_MDL']"
			[Register ("DSC_ERR_MDL")]
			public const int DscErrMdl = (int) -1879048175;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_ERR_NAND_FULL']"
			[Register ("DSC_ERR_NAND_FULL")]
			public const int DscErrNandFull = (int) -1879048189;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_ERR_POWER_SAVING']"
			[Register ("DSC_ERR_POWER_SAVING")]
			public const int DscErrPowerSaving = (int) -1879035902;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_ERR_SIZE_LIMIT']"
			[Register ("DSC_ERR_SIZE_LIMIT")]
			public const int DscErrSizeLimit = (int) -1879048162;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_ERR_SLOW_CARD']"
			[Register ("DSC_ERR_SLOW_CARD")]
			public const int DscErrSlowCard = (int) -1879048163;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_ERR_TIME_LIMIT']"
			[Register ("DSC_ERR_TIME_LIMIT")]
			public const int DscErrTimeLimit = (int) -1879048164;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_ERR_USB_IN']"
			[Register ("DSC_ERR_USB_IN")]
			public const int DscErrUsbIn = (int) -1879048179;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_ERR_USB_OUT']"
			[Register ("DSC_ERR_USB_OUT")]
			public const int DscErrUsbOut = (int) -1879048178;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_INTERRUPT_EVENT']"
			[Register ("DSC_INTERRUPT_EVENT")]
			public const int DscInterruptEvent = (int) -1879048165;
			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_MSG_FW_UPDATE_FAIL']"
			[Register ("DSC_MSG_FW_UPDATE_FAIL")]
			public const int DscMsgFwUpdateFail = (int) -1879048159;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_MSG_FW_UPDATE_SUCCESS']"
			[Register ("DSC_MSG_FW_UPDATE_SUCCESS")]
			public const int DscMsgFwUpdateSuccess = (int) -1879048160;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_MSG_POWER_OFF']"
			[Register ("DSC_MSG_POWER_OFF")]
			public const int DscMsgPowerOff = (int) -1879048166;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNOTIFY_DSC_SYSTEM_MSG']/field[@name='DSC_NOTIFY_POSITION_RESULT']"
			[Register ("DSC_NOTIFY_POSITION_RESULT")]
			public const int DscNotifyPositionResult = (int) -1879048161;
		}

		/// <summary>
		/// Holds eight string constants, each the prefix "dv " followed by a different word, so
		/// telling them apart requires comparing the whole string, not just the prefix. C# string
		/// equality compares by value, so incoming text equal to one of these matches it even as a
		/// separate instance, while any difference in case or spacing does not.
		/// </summary>
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cNotify", DoNotGenerateAcw=true)]
		public class CNotify : global::Java.Lang.Object {

			/// <summary>
			/// Class cache for WifiComPacket$cNotify. It stays empty until class_ref is first read.
			/// </summary>
			internal static IntPtr java_class_handle;
			/// <summary>
			/// Hides the inherited class_ref so lookups in this class target the nested Java class.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					// Passes the cache by ref so the first successful lookup is stored and reused
					// by later reads.
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cNotify", ref java_class_handle);
				}
			}

			/// <summary>
			/// Identifies this binding's own Java class to the base.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// A fixed typeof rather than GetType(), so a subclass still reports CNotify here.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (CNotify); }
			}

			/// <summary>
			/// Wraps an existing Java object; the ownership rule in transfer decides who releases
			/// the reference.
			/// </summary>
			protected CNotify (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Constructor ID cached for this class alone, filled on the first exact-type
			/// construction.
			/// </summary>
			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNotify']/constructor[@name='WifiComPacket.cNotify' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.WifiComPacket']]"
			[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", "")]
			public unsafe CNotify (global::Com.Allavia.SDK.Aofcameralib.WifiComPacket __self)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Stops when the wrapper already has a Java object, so no second object is
				// attached.
				if (Handle != IntPtr.Zero)
					return;

				// Managed subclasses take this branch and construct their own Java peer, passing
				// the outer WifiComPacket as the only constructor argument.
				if (GetType () != typeof (CNotify)) {
					// The local reference from StartCreateInstance becomes owned by this wrapper.
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self)),
							JniHandleOwnership.TransferLocalRef);
					// Finishes construction once the handle is bound to this managed object.
					JNIEnv.FinishCreateInstance (Handle, "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self));
					return;
				}

				// Lazy lookup of <init> with the one-WifiComPacket signature, done once per
				// process for this class.
				if (id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ == IntPtr.Zero)
					id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V");
				// Reuses the cached class and constructor ID instead of building a signature
				// string.
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self)),
						JniHandleOwnership.TransferLocalRef);
				// Passes the same __self as the allocation phase.
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self));
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNotify']/field[@name='DV_BATTERY']"
			[Register ("DV_BATTERY")]
			public const string DvBattery = (string) "dv battery";

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNotify']/field[@name='DV_CAPFOV']"
			[Register ("DV_CAPFOV")]
			public const string DvCapfov = (string) "dv capFOV";

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNotify']/field[@name='DV_CAPFOVMASK']"
			[Register ("DV_CAPFOVMASK")]
			public const string DvCapfovmask = (string) "dv capFOVMask";

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNotify']/field[@name='DV_FREEPICNUM']"
			[Register ("DV_FREEPICNUM")]
			public const string DvFreepicnum = (string) "dv freePicNum";

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNotify']/field[@name='DV_MAXRECTIME']"
			[Register ("DV_MAXRECTIME")]
			public const string DvMaxrectime = (string) "dv maxRecTime";

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNotify']/field[@name='DV_MOVIEFOV']"
			[Register ("DV_MOVIEFOV")]
			public const string DvMoviefov = (string) "dv movieFOV";

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNotify']/field[@name='DV_MOVIEFOVMASK']"
			[Register ("DV_MOVIEFOVMASK")]
			public const string DvMoviefovmask = (string) "dv movieFOVMask";

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNotify']/field[@name='DV_STATUS']"
			[Register ("DV_STATUS")]
			public const string DvStatus = (string) "dv status";
		}

		/// <summary>
		/// Holds three int modes: NotifyGSensorOff = 0, NotifyGSensorAngleOn = 1,
		/// NotifyGSensorAccOn = 2. Because off is 0, an int left at its default value compares
		/// equal to NotifyGSensorOff.
		/// </summary>
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cNotify_G_Sensor", DoNotGenerateAcw=true)]
		public class CNotify_G_Sensor : global::Java.Lang.Object {

			/// <summary>
			/// Class cache for WifiComPacket$cNotify_G_Sensor, independent of the other nested
			/// classes' caches.
			/// </summary>
			internal static IntPtr java_class_handle;
			/// <summary>
			/// Hides the base member; the Java name below keeps the lowercase c and the
			/// underscores.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cNotify_G_Sensor", ref java_class_handle);
				}
			}

			/// <summary>
			/// Names this binding's Java class for the base's exact-type check.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Stays typeof(CNotify_G_Sensor) even for subclass instances.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (CNotify_G_Sensor); }
			}

			/// <summary>
			/// Wraps an existing Java object without running a Java constructor.
			/// </summary>
			protected CNotify_G_Sensor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Per-class constructor ID, empty until the first exact-type construction.
			/// </summary>
			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNotify_G_Sensor']/constructor[@name='WifiComPacket.cNotify_G_Sensor' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.WifiComPacket']]"
			[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", "")]
			public unsafe CNotify_G_Sensor (global::Com.Allavia.SDK.Aofcameralib.WifiComPacket __self)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A handle that is already set means construction is done; return without creating
				// another object.
				if (Handle != IntPtr.Zero)
					return;

				// A managed subclass is built as its own Java peer, with a signature derived from
				// its declaring type.
				if (GetType () != typeof (CNotify_G_Sensor)) {
					// Ownership of the new local reference passes to this wrapper.
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self)),
							JniHandleOwnership.TransferLocalRef);
					// Completes the Java object after the wrapper and handle are paired.
					JNIEnv.FinishCreateInstance (Handle, "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self));
					return;
				}

				// Fills the cached ID the first time this exact type is constructed.
				if (id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ == IntPtr.Zero)
					id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V");
				// The exact-type path allocates with the cached class and ID.
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self)),
						JniHandleOwnership.TransferLocalRef);
				// Gets the same __self argument as the allocation phase.
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self));
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNotify_G_Sensor']/field[@name='NOTIFY_G_SENSOR_ACC_ON']"
			[Register ("NOTIFY_G_SENSOR_ACC_ON")]
			public const int NotifyGSensorAccOn = (int) 2;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNotify_G_Sensor']/field[@name='NOTIFY_G_SENSOR_ANGLE_ON']"
			[Register ("NOTIFY_G_SENSOR_ANGLE_ON")]
			public const int NotifyGSensorAngleOn = (int) 1;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cNotify_G_Sensor']/field[@name='NOTIFY_G_SENSOR_OFF']"
			[Register ("NOTIFY_G_SENSOR_OFF")]
			public const int NotifyGSensorOff = (int) 0;
		}

		/// <summary>
		/// Holds two sbyte switches, BcOff = 0 and BcOn = 1. The sbyte type matches Java's signed
		/// byte. Any byte value other than 0 or 1 equals neither constant, so code that checks only
		/// against BcOn treats such a value as not on.
		/// </summary>
		[global::Android.Runtime.Register ("com/allavia/SDK/aofcameralib/WifiComPacket$cPARA_ID_BURST_CAPTURE", DoNotGenerateAcw=true)]
		public class CPARA_ID_BURST_CAPTURE : global::Java.Lang.Object {

			/// <summary>
			/// Class cache for WifiComPacket$cPARA_ID_BURST_CAPTURE, filled on the first read of
			/// class_ref.
			/// </summary>
			internal static IntPtr java_class_handle;
			/// <summary>
			/// Hides the base member so this class resolves its own nested Java class.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/allavia/SDK/aofcameralib/WifiComPacket$cPARA_ID_BURST_CAPTURE", ref java_class_handle);
				}
			}

			/// <summary>
			/// Gives the base this class's Java class for its exact-type check.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// A fixed typeof, so subclasses report the bound type here.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (CPARA_ID_BURST_CAPTURE); }
			}

			/// <summary>
			/// Wraps an existing Java object; transfer decides who owns the reference.
			/// </summary>
			protected CPARA_ID_BURST_CAPTURE (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Constructor ID cached for this class alone.
			/// </summary>
			static IntPtr id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_BURST_CAPTURE']/constructor[@name='WifiComPacket.cPARA_ID_BURST_CAPTURE' and count(parameter)=1 and parameter[1][@type='com.allavia.SDK.aofcameralib.WifiComPacket']]"
			[Register (".ctor", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V", "")]
			public unsafe CPARA_ID_BURST_CAPTURE (global::Com.Allavia.SDK.Aofcameralib.WifiComPacket __self)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Returns at once when a Java object is already attached.
				if (Handle != IntPtr.Zero)
					return;

				// A managed subclass constructs its own Java peer, with the outer WifiComPacket as
				// the single argument.
				if (GetType () != typeof (CPARA_ID_BURST_CAPTURE)) {
					// This wrapper takes ownership of the local reference.
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self)),
							JniHandleOwnership.TransferLocalRef);
					// Finishes construction after SetHandle, as in the other nested classes.
					JNIEnv.FinishCreateInstance (Handle, "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", new JValue (__self));
					return;
				}

				// Lazily resolves the one-argument <init> on first exact-type use.
				if (id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ == IntPtr.Zero)
					id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/allavia/SDK/aofcameralib/WifiComPacket;)V");
				// Allocation with the cached class and ID; the local reference moves to this
				// wrapper.
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self)),
						JniHandleOwnership.TransferLocalRef);
				// The outer instance is passed again so whichever phase runs the constructor
				// receives it.
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_allavia_SDK_aofcameralib_WifiComPacket_, new JValue (__self));
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_BURST_CAPTURE']/field[@name='BC_OFF']"
			[Register ("BC_OFF")]
			public const sbyte BcOff = (sbyte) 0;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.allavia.SDK.aofcameralib']/class[@name='WifiComPacket.cPARA_ID_BURST_CAPTURE']/field[@name='BC_ON']"
			[Register ("BC_ON")]
			public const sbyte BcOn = (sbyte) 1;
		}
	}
}
