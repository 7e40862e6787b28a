/*
 * Lets managed code call a Java object that implements the FileSystemCreator interface but has no
 * managed class of its own, by routing Read through JNI. The constructor first checks the handle
 * against the interface. It then keeps a global reference to the object's actual class. Method
 * lookups and ThresholdClass use that per-instance class, and Dispose releases it. The static
 * n_Read is the reverse path: it turns a Java call into a managed Read on whatever
 * IFileSystemCreator the Java object maps to.
 */
using System;
using Android.Runtime;

namespace Com.Github.Pelsanex.Libaums.FS
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.github.pelsanex.libaums.fs']/interface[@name='FileSystemCreator']"
	[global::Android.Runtime.Register("com/github/pelsanex/libaums/fs/FileSystemCreator", DoNotGenerateAcw=true)]
	internal class IFileSystemCreatorInvoker : global::Java.Lang.Object, global::Com.Github.Pelsanex.Libaums.FS.IFileSystemCreator {

		/// <summary>
		/// Class of the interface itself, used only by Validate and resolved once for the type.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/github/pelsanex/libaums/fs/FileSystemCreator");

		/// <summary>
		/// Global reference to the wrapped object's runtime class, owned by this instance until
		/// Dispose.
		/// </summary>
		global::System.IntPtr class_ref;

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IFileSystemCreatorInvoker); }
		}

	// This method is repeated here in order to ensure that the
	// JNI Object Reference parameter has the correct type.
	// See https://github.com/xamarin/xamarin-android/issues/1483 for details.
	public static new IFileSystemCreator GetObject (IntPtr handle, JniHandleOwnership transfer)
{
// Returns the managed IFileSystemCreator for the handle, following the ownership rule given by
// transfer.
return global::Java.Lang.Object.GetObject<Com.Github.Pelsanex.Libaums.FS.IFileSystemCreator> (handle, transfer);
}

		static IntPtr Validate (IntPtr handle)
		{
			// This runs before the base constructor takes the handle. A Java object of the wrong
			// type therefore fails with an InvalidCastException naming its actual class, instead
			// of producing a wrapper.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.github.pelsanex.libaums.fs.FileSystemCreator"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Zeroing after the delete means a second Dispose finds nothing to free.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IFileSystemCreatorInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass yields a local reference that is valid only in the current JNI frame.
			// Promoting it to a global reference lets it outlive this call, and the local one is
			// deleted at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		private static Delegate cb_read_Lcom_github_pelsanex_libaums_partition_PartitionTableEntry_Lcom_github_pelsanex_libaums_driver_BlockDeviceDriver_;
#pragma warning disable 0169
		/// <summary>
		/// Builds the native delegate for n_Read once and returns the same instance on later calls.
		/// </summary>
		static Delegate GetRead_Lcom_github_pelsanex_libaums_partition_PartitionTableEntry_Lcom_github_pelsanex_libaums_driver_BlockDeviceDriver_Handler ()
		{
			if (cb_read_Lcom_github_pelsanex_libaums_partition_PartitionTableEntry_Lcom_github_pelsanex_libaums_driver_BlockDeviceDriver_ == null)
				cb_read_Lcom_github_pelsanex_libaums_partition_PartitionTableEntry_Lcom_github_pelsanex_libaums_driver_BlockDeviceDriver_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_Read_Lcom_github_pelsanex_libaums_partition_PartitionTableEntry_Lcom_github_pelsanex_libaums_driver_BlockDeviceDriver_);
			return cb_read_Lcom_github_pelsanex_libaums_partition_PartitionTableEntry_Lcom_github_pelsanex_libaums_driver_BlockDeviceDriver_;
		}

		/// <summary>
		/// Arguments from Java are borrowed (DoNotTransfer). The returned file system is handed
		/// back as a new local reference.
		/// </summary>
		static IntPtr n_Read_Lcom_github_pelsanex_libaums_partition_PartitionTableEntry_Lcom_github_pelsanex_libaums_driver_BlockDeviceDriver_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Github.Pelsanex.Libaums.FS.IFileSystemCreator __this = global::Java.Lang.Object.GetObject<global::Com.Github.Pelsanex.Libaums.FS.IFileSystemCreator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Github.Pelsanex.Libaums.Partition.PartitionTableEntry p0 = global::Java.Lang.Object.GetObject<global::Com.Github.Pelsanex.Libaums.Partition.PartitionTableEntry> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Github.Pelsanex.Libaums.Driver.IBlockDeviceDriver p1 = global::Java.Lang.Object.GetObject<global::Com.Github.Pelsanex.Libaums.Driver.IBlockDeviceDriver> (native_p1, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle ( __this.Read (p0, p1));
		}
#pragma warning restore 0169

		/// <summary>
		/// An instance field, not a static one, because the ID is looked up on this object's own
		/// class_ref.
		/// </summary>
		IntPtr id_read_Lcom_github_pelsanex_libaums_partition_PartitionTableEntry_Lcom_github_pelsanex_libaums_driver_BlockDeviceDriver_;
		public unsafe global::Com.Github.Pelsanex.Libaums.FS.IFileSystem Read (global::Com.Github.Pelsanex.Libaums.Partition.PartitionTableEntry p0, global::Com.Github.Pelsanex.Libaums.Driver.IBlockDeviceDriver p1)
		{
			if (id_read_Lcom_github_pelsanex_libaums_partition_PartitionTableEntry_Lcom_github_pelsanex_libaums_driver_BlockDeviceDriver_ == IntPtr.Zero)
				id_read_Lcom_github_pelsanex_libaums_partition_PartitionTableEntry_Lcom_github_pelsanex_libaums_driver_BlockDeviceDriver_ = JNIEnv.GetMethodID (class_ref, "read", "(Lcom/github/pelsanex/libaums/partition/PartitionTableEntry;Lcom/github/pelsanex/libaums/driver/BlockDeviceDriver;)Lcom/github/pelsanex/libaums/fs/FileSystem;");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			// Always a virtual call, since there is no managed override to bypass. The wrapper
			// takes over the returned local reference.
			return global::Java.Lang.Object.GetObject<Com.Github.Pelsanex.Libaums.FS.IFileSystem> (JNIEnv.CallObjectMethod (Handle, id_read_Lcom_github_pelsanex_libaums_partition_PartitionTableEntry_Lcom_github_pelsanex_libaums_driver_BlockDeviceDriver_, __args), JniHandleOwnership.TransferLocalRef);
		}

	}
}
