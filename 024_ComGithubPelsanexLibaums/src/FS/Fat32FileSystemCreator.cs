/*
 * Wraps the Java class com/github/pelsanex/libaums/fs/Fat32FileSystemCreator so managed code can
 * create it and call its read method. That method takes a partition table entry and a block device
 * driver and returns a file system. The Java class handle and each JNI method ID are looked up on
 * first use and kept in static fields. Read is the managed-to-Java path. n_Read is the reverse
 * path: it is reached through the handler named in Read's Register attribute and forwards a Java
 * call into the managed Read override.
 */
using System;
using Android.Runtime;
using Com.Github.Pelsanex.Libaums.Driver;
using Com.Github.Pelsanex.Libaums.Partition;

namespace Com.Github.Pelsanex.Libaums.FS
{
	[global::Android.Runtime.Register ("com/github/pelsanex/libaums/fs/Fat32FileSystemCreator", DoNotGenerateAcw=true)]
	public class Fat32FileSystemCreator : Java.Lang.Object, IFileSystemCreator
    {
		/// <summary>
		/// Cached Java class handle, filled by JNIEnv.FindClass on the first read of class_ref and
		/// reused after that.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/github/pelsanex/libaums/fs/Fat32FileSystemCreator", ref java_class_handle);
			}
		}

		/// <summary>
		/// Together with ThresholdType, this tells Read which Java class to call non-virtually when
		/// the instance is a managed subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (Fat32FileSystemCreator); }
		}

		/// <summary>
		/// Wraps a Java object that already exists; transfer decides whether the wrapper takes over
		/// the given reference.
		/// </summary>
		protected Fat32FileSystemCreator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor;
		[Register (".ctor", "()V", "")]
		public Fat32FileSystemCreator ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle that is already set means the Java object exists, so no second Java
			// instance is created.
			if (Handle != IntPtr.Zero)
				return;

			// A managed subclass needs a Java instance of its own Java type, so the constructor is
			// resolved from GetType() rather than from the cached id_ctor.
			if (GetType () != typeof (Fat32FileSystemCreator)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "()V"),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "()V");
				return;
			}

			// The constructor ID is looked up once and reused by every later construction of this
			// exact type.
			if (id_ctor == IntPtr.Zero)
				id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
		}

		static Delegate cb_read_Lcom_github_pelsanex_libaums_partition_PartitionTableEntry_Lcom_github_pelsanex_libaums_driver_BlockDeviceDriver_;
#pragma warning disable 0169
		/// <summary>
		/// Handler named in the Register attribute on Read; it builds the native delegate once and
		/// keeps it in the static field.
		/// </summary>
		static Delegate GetRead_Lcom_github_pelsanex_libaums_partition_PartitionTableEntry_Lcom_github_pelsanex_libaums_driver_BlockDeviceDriver_Handler ()
		{
			if (cb_read_Lcom_github_pelsanex_libaums_partition_PartitionTableEntry_Lcom_github_pelsanex_libaums_driver_BlockDeviceDriver_ == null)
				cb_read_Lcom_github_pelsanex_libaums_partition_PartitionTableEntry_Lcom_github_pelsanex_libaums_driver_BlockDeviceDriver_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_Read_Lcom_github_pelsanex_libaums_partition_PartitionTableEntry_Lcom_github_pelsanex_libaums_driver_BlockDeviceDriver_);
			return cb_read_Lcom_github_pelsanex_libaums_partition_PartitionTableEntry_Lcom_github_pelsanex_libaums_driver_BlockDeviceDriver_;
		}

		/// <summary>
		/// Handles passed in from Java stay owned by Java (DoNotTransfer). The result goes back as
		/// a new local JNI reference for the Java caller.
		/// </summary>
		static IntPtr n_Read_Lcom_github_pelsanex_libaums_partition_PartitionTableEntry_Lcom_github_pelsanex_libaums_driver_BlockDeviceDriver_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			Fat32FileSystemCreator __this = global::Java.Lang.Object.GetObject<Fat32FileSystemCreator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			PartitionTableEntry p0 = global::Java.Lang.Object.GetObject<PartitionTableEntry> (native_p0, JniHandleOwnership.DoNotTransfer);
			IBlockDeviceDriver p1 = global::Java.Lang.Object.GetObject<IBlockDeviceDriver> (native_p1, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Read (p0, p1));
		}
#pragma warning restore 0169

		static IntPtr id_read_Lcom_github_pelsanex_libaums_partition_PartitionTableEntry_Lcom_github_pelsanex_libaums_driver_BlockDeviceDriver_;
		[Register ("read", "(Lcom/github/pelsanex/libaums/partition/PartitionTableEntry;Lcom/github/pelsanex/libaums/driver/BlockDeviceDriver;)Lcom/github/pelsanex/libaums/fs/FileSystem;", "GetRead_Lcom_github_pelsanex_libaums_partition_PartitionTableEntry_Lcom_github_pelsanex_libaums_driver_BlockDeviceDriver_Handler")]
        public virtual unsafe IFileSystem Read(PartitionTableEntry p0, IBlockDeviceDriver p1)
        {
			if (id_read_Lcom_github_pelsanex_libaums_partition_PartitionTableEntry_Lcom_github_pelsanex_libaums_driver_BlockDeviceDriver_ == IntPtr.Zero)
				id_read_Lcom_github_pelsanex_libaums_partition_PartitionTableEntry_Lcom_github_pelsanex_libaums_driver_BlockDeviceDriver_ = JNIEnv.GetMethodID (class_ref, "read", "(Lcom/github/pelsanex/libaums/partition/PartitionTableEntry;Lcom/github/pelsanex/libaums/driver/BlockDeviceDriver;)Lcom/github/pelsanex/libaums/fs/FileSystem;");
			// Two slots, one per Java argument, in declaration order.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);

			IFileSystem __ret;
			// An exact Fat32FileSystemCreator uses a virtual call. For a managed subclass, this
			// class's Java method is called non-virtually. A virtual call would reach the Java
			// peer and come back through n_Read into the subclass override, and if that override
			// calls base.Read it would loop.
			if (GetType () == ThresholdType)
				__ret = global::Java.Lang.Object.GetObject<IFileSystem> (JNIEnv.CallObjectMethod (Handle, id_read_Lcom_github_pelsanex_libaums_partition_PartitionTableEntry_Lcom_github_pelsanex_libaums_driver_BlockDeviceDriver_, __args), JniHandleOwnership.TransferLocalRef);
			else
				__ret = global::Java.Lang.Object.GetObject<IFileSystem> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "read", "(Lcom/github/pelsanex/libaums/partition/PartitionTableEntry;Lcom/github/pelsanex/libaums/driver/BlockDeviceDriver;)Lcom/github/pelsanex/libaums/fs/FileSystem;"), __args), JniHandleOwnership.TransferLocalRef);
			return __ret;
        }
    }
}
