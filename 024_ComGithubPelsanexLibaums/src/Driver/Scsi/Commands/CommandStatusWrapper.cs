/*
 * Wraps a Java command status wrapper. C# code creates one, passes a ByteBuffer to Read, and
 * queries its status, data residue and tag, and each call is forwarded through JNI to the Java
 * object behind Handle. Class and method IDs are looked up on first use and cached in static
 * fields. Each virtual method has an n_ callback so Java calls reach C# overrides. The status
 * codes and the SIZE value are mirrored as C# constants.
 */
using System;
using Android.Runtime;

namespace Com.Github.Pelsanex.Libaums.Driver.Scsi.Commands {
	[Register ("com/github/pelsanex/libaums/driver/scsi/commands/CommandStatusWrapper", DoNotGenerateAcw = true)]
	public class CommandStatusWrapper : Java.Lang.Object {

		/// <summary>
		/// These are C# const values, so they are copied into any assembly that uses them when it
		/// is built. They do not follow later changes to the Java constants.
		/// </summary>
		[Register ("COMMAND_FAILED")]
		public const int CommandFailed = 1;

		[Register ("COMMAND_PASSED")]
		public const int CommandPassed = 0;

		[Register ("PHASE_ERROR")]
		public const int PhaseError = 2;

		[Register ("SIZE")]
		public const int Size = 13;

		/// <summary>
		/// FindClass fills this on the first class_ref read, and later reads reuse it.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/github/pelsanex/libaums/driver/scsi/commands/CommandStatusWrapper", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override Type ThresholdType {
			get { return typeof (CommandStatusWrapper); }
		}

		/// <summary>
		/// Wraps an existing Java object. The transfer argument decides whether this wrapper takes
		/// over the JNI reference.
		/// </summary>
		protected CommandStatusWrapper (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor;
		[Register (".ctor", "()V", "")]
		public CommandStatusWrapper ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Returns early if a peer already exists, so activation from Java does not create a
			// second Java object.
			if (Handle != IntPtr.Zero)
				return;

			// A C# subclass needs its own Java peer class instantiated. Creation therefore uses
			// the runtime type and the no-argument signature rather than this class's cached
			// constructor ID.
			if (GetType () != typeof (CommandStatusWrapper)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "()V", new JValue [0]),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "()V", new JValue [0]);
				return;
			}

			// Only exact CommandStatusWrapper instances reach this point. The constructor ID is
			// looked up once and reused after that.
			if (id_ctor == IntPtr.Zero)
				id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor, new JValue [0]),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor, new JValue [0]);
		}

		static Delegate cb_getbCswStatus;
		static Delegate GetGetbCswStatusHandler ()
		{
			// Built once and kept. The runtime uses it to register n_GetbCswStatus as the native
			// entry point for Java's getbCswStatus.
			if (cb_getbCswStatus == null)
				cb_getbCswStatus = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, sbyte> (n_GetbCswStatus));
			return cb_getbCswStatus;
		}

		static sbyte n_GetbCswStatus (IntPtr jnienv, IntPtr native__this)
		{
			// Called from Java on objects that have a C# peer. The borrowed this reference is not
			// taken over, and the virtual call lets a C# override answer.
			CommandStatusWrapper __this = Java.Lang.Object.GetObject<CommandStatusWrapper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.GetbCswStatus ();
		}

		static IntPtr id_getbCswStatus;
		[Register ("getbCswStatus", "()B", "GetGetbCswStatusHandler")]
		public virtual sbyte GetbCswStatus ()
		{
			if (id_getbCswStatus == IntPtr.Zero)
				id_getbCswStatus = JNIEnv.GetMethodID (class_ref, "getbCswStatus", "()B");

			// Java byte is signed, so a status above 127 comes back negative. The pass, fail and
			// phase error constants (0, 1, 2) still compare directly. Exact-type instances use
			// Java dispatch, while subclasses call this class's Java method non-virtually so they
			// do not re-enter their own override.
			if (GetType () == ThresholdType)
				return JNIEnv.CallByteMethod (Handle, id_getbCswStatus);
			else
				return JNIEnv.CallNonvirtualByteMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getbCswStatus", "()B"));
		}

		static Delegate cb_getdCswDataResidue;
		static Delegate GetGetdCswDataResidueHandler ()
		{
			if (cb_getdCswDataResidue == null)
				cb_getdCswDataResidue = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, int> (n_GetdCswDataResidue));
			return cb_getdCswDataResidue;
		}

		static int n_GetdCswDataResidue (IntPtr jnienv, IntPtr native__this)
		{
			CommandStatusWrapper __this = Java.Lang.Object.GetObject<CommandStatusWrapper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.GetdCswDataResidue ();
		}

		static IntPtr id_getdCswDataResidue;
		[Register ("getdCswDataResidue", "()I", "GetGetdCswDataResidueHandler")]
		public virtual int GetdCswDataResidue ()
		{
			if (id_getdCswDataResidue == IntPtr.Zero)
				id_getdCswDataResidue = JNIEnv.GetMethodID (class_ref, "getdCswDataResidue", "()I");

			// The non-virtual branch resolves the method ID again on every call, and only the
			// virtual branch's ID is cached.
			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod (Handle, id_getdCswDataResidue);
			else
				return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getdCswDataResidue", "()I"));
		}

		static Delegate cb_getdCswTag;
		static Delegate GetGetdCswTagHandler ()
		{
			if (cb_getdCswTag == null)
				cb_getdCswTag = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, int> (n_GetdCswTag));
			return cb_getdCswTag;
		}

		static int n_GetdCswTag (IntPtr jnienv, IntPtr native__this)
		{
			CommandStatusWrapper __this = Java.Lang.Object.GetObject<CommandStatusWrapper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.GetdCswTag ();
		}

		static IntPtr id_getdCswTag;
		[Register ("getdCswTag", "()I", "GetGetdCswTagHandler")]
		public virtual int GetdCswTag ()
		{
			if (id_getdCswTag == IntPtr.Zero)
				id_getdCswTag = JNIEnv.GetMethodID (class_ref, "getdCswTag", "()I");

			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod (Handle, id_getdCswTag);
			else
				return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getdCswTag", "()I"));
		}

		static Delegate cb_read_Ljava_nio_ByteBuffer_;
		static Delegate GetRead_Ljava_nio_ByteBuffer_Handler ()
		{
			if (cb_read_Ljava_nio_ByteBuffer_ == null)
				cb_read_Ljava_nio_ByteBuffer_ = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, IntPtr> (n_Read_Ljava_nio_ByteBuffer_));
			return cb_read_Ljava_nio_ByteBuffer_;
		}

		static void n_Read_Ljava_nio_ByteBuffer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			CommandStatusWrapper __this = Java.Lang.Object.GetObject<CommandStatusWrapper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The buffer belongs to the Java caller, so DoNotTransfer leaves its reference alone.
			Java.Nio.ByteBuffer p0 = Java.Lang.Object.GetObject<Java.Nio.ByteBuffer> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Read (p0);
		}

		static IntPtr id_read_Ljava_nio_ByteBuffer_;
		[Register ("read", "(Ljava/nio/ByteBuffer;)V", "GetRead_Ljava_nio_ByteBuffer_Handler")]
		public virtual unsafe void Read (Java.Nio.ByteBuffer p0)
		{
			if (id_read_Ljava_nio_ByteBuffer_ == IntPtr.Zero)
				id_read_Ljava_nio_ByteBuffer_ = JNIEnv.GetMethodID (class_ref, "read", "(Ljava/nio/ByteBuffer;)V");
			JValue* __args = stackalloc JValue [1];
			// The buffer goes in by its Java handle, so the Java read method works on the caller's
			// own buffer object rather than a copy.
			__args [0] = new JValue (p0);

			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_read_Ljava_nio_ByteBuffer_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "read", "(Ljava/nio/ByteBuffer;)V"), __args);
		}
	}
}
