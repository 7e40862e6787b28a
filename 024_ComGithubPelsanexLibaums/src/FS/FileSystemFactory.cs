/*
 * Exposes the two static methods of the Java FileSystemFactory to managed code. CreateFileSystem
 * hands a partition table entry and a block device driver to Java and wraps the file system that
 * comes back. RegisterFileSystem passes a creator, such as Fat32FileSystemCreator, to Java. Both
 * cache their static method IDs on the first call, and both need class_ref to resolve first. A
 * nested wrapper maps the Java FileSystemFactory$UnsupportedFileSystemException, so managed code
 * can construct it or wrap instances that come from Java.
 */
using System;
using Android.Runtime;
using Com.Github.Pelsanex.Libaums.Driver;
using Com.Github.Pelsanex.Libaums.Partition;

namespace Com.Github.Pelsanex.Libaums.FS
{
	[global::Android.Runtime.Register ("com/github/pelsanex/libaums/fs/FileSystemFactory", DoNotGenerateAcw=true)]
	public class FileSystemFactory : Java.Lang.Object
    {
		/// <summary>
		/// Cached Java class handle, filled on the first read of class_ref and reused after that.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/github/pelsanex/libaums/fs/FileSystemFactory", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (FileSystemFactory); }
		}

		/// <summary>
		/// Wraps a Java object that already exists, with reference ownership decided by transfer.
		/// </summary>
		protected FileSystemFactory (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor;
		[Register (".ctor", "()V", "")]
		public FileSystemFactory ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle that is already set means the Java object exists, so construction stops
			// here.
			if (Handle != IntPtr.Zero)
				return;

			// A managed subclass gets a Java instance of its own Java type, found through
			// GetType(), instead of using id_ctor.
			if (GetType () != typeof (FileSystemFactory)) {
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
		}

		static IntPtr id_createFileSystem_Lcom_github_pelsanex_libaums_partition_PartitionTableEntry_Lcom_github_pelsanex_libaums_driver_BlockDeviceDriver_;
		[Register ("createFileSystem", "(Lcom/github/pelsanex/libaums/partition/PartitionTableEntry;Lcom/github/pelsanex/libaums/driver/BlockDeviceDriver;)Lcom/github/pelsanex/libaums/fs/FileSystem;", "")]
		public static unsafe IFileSystem CreateFileSystem (PartitionTableEntry p0, IBlockDeviceDriver p1)
		{
			// Static Java methods need GetStaticMethodID. The ID is fetched once and reused for
			// every later call.
			if (id_createFileSystem_Lcom_github_pelsanex_libaums_partition_PartitionTableEntry_Lcom_github_pelsanex_libaums_driver_BlockDeviceDriver_ == IntPtr.Zero)
				id_createFileSystem_Lcom_github_pelsanex_libaums_partition_PartitionTableEntry_Lcom_github_pelsanex_libaums_driver_BlockDeviceDriver_ = JNIEnv.GetStaticMethodID (class_ref, "createFileSystem", "(Lcom/github/pelsanex/libaums/partition/PartitionTableEntry;Lcom/github/pelsanex/libaums/driver/BlockDeviceDriver;)Lcom/github/pelsanex/libaums/fs/FileSystem;");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			// Static calls do not dispatch on a subclass, so no virtual or non-virtual choice is
			// needed. TransferLocalRef hands the returned local reference to the wrapper, which
			// then owns it.
			return global::Java.Lang.Object.GetObject<IFileSystem> (JNIEnv.CallStaticObjectMethod (class_ref, id_createFileSystem_Lcom_github_pelsanex_libaums_partition_PartitionTableEntry_Lcom_github_pelsanex_libaums_driver_BlockDeviceDriver_, __args), JniHandleOwnership.TransferLocalRef);
		}

		static IntPtr id_registerFileSystem_Lcom_github_pelsanex_libaums_fs_FileSystemCreator_;
		[Register ("registerFileSystem", "(Lcom/github/pelsanex/libaums/fs/FileSystemCreator;)V", "")]
		public static unsafe void RegisterFileSystem (IFileSystemCreator p0)
		{
			// Looked up on the first call only, like the ID for CreateFileSystem.
			if (id_registerFileSystem_Lcom_github_pelsanex_libaums_fs_FileSystemCreator_ == IntPtr.Zero)
				id_registerFileSystem_Lcom_github_pelsanex_libaums_fs_FileSystemCreator_ = JNIEnv.GetStaticMethodID (class_ref, "registerFileSystem", "(Lcom/github/pelsanex/libaums/fs/FileSystemCreator;)V");
			// One slot for the single creator argument; a managed creator is passed as its Java
			// handle.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallStaticVoidMethod (class_ref, id_registerFileSystem_Lcom_github_pelsanex_libaums_fs_FileSystemCreator_, __args);
		}

		[global::Android.Runtime.Register ("com/github/pelsanex/libaums/fs/FileSystemFactory$UnsupportedFileSystemException", DoNotGenerateAcw=true)]
        public class UnsupportedFileSystemException : global::Java.Lang.Exception
        {
			/// <summary>
			/// The new modifier hides the same-named static members inherited from the exception
			/// base, so this type resolves its own nested Java class.
			/// </summary>
			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/github/pelsanex/libaums/fs/FileSystemFactory$UnsupportedFileSystemException", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (UnsupportedFileSystemException); }
			}

			/// <summary>
			/// Used to wrap an exception object that already exists on the Java side.
			/// </summary>
			protected UnsupportedFileSystemException (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static IntPtr id_ctor;
			[Register (".ctor", "()V", "")]
			public UnsupportedFileSystemException ()
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A handle that is already set means the Java exception exists, so nothing more is
				// created.
				if (Handle != IntPtr.Zero)
					return;

				// A managed subclass needs a Java instance of its own type, so the constructor
				// comes from GetType() and not from id_ctor.
				if (GetType () != typeof (UnsupportedFileSystemException)) {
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
			}
        }
    }
}
