/*
 * Wraps a Java object implementing the FileSystem interface and exposes its getters as managed
 * properties. Capacity, FreeSpace and OccupiedSpace are 64-bit values, ChunkSize is a 32-bit
 * value, RootDirectory is an IUsbFile wrapper and VolumeLabel is a string. Each property looks up
 * its Java method ID on first read and keeps it in an instance field tied to the object's own
 * class reference. It then calls the method on every read, so no value is stored. The constructor
 * validates the handle and takes a global class reference that Dispose frees. Each n_ method and
 * its Get...Handler form the reverse path, forwarding a Java getter call to a managed IFileSystem.
 */
using System;
using Android.Runtime;

namespace Com.Github.Pelsanex.Libaums.FS
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.github.pelsanex.libaums.fs']/interface[@name='FileSystem']"
	[global::Android.Runtime.Register("com/github/pelsanex/libaums/fs/FileSystem", DoNotGenerateAcw=true)]
	internal class IFileSystemInvoker : global::Java.Lang.Object, global::Com.Github.Pelsanex.Libaums.FS.IFileSystem {

		/// <summary>
		/// Class of the FileSystem interface, used only by Validate.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/github/pelsanex/libaums/fs/FileSystem");

		/// <summary>
		/// Global reference to the wrapped object's runtime class, used for every method lookup and
		/// freed in Dispose.
		/// </summary>
		global::System.IntPtr class_ref;

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IFileSystemInvoker); }
		}

	// This method is repeated here in order to ensure that the
	// JNI Object Reference parameter has the correct type.
	// See https://github.com/xamarin/xamarin-android/issues/1483 for details.
	public static new IFileSystem GetObject (IntPtr handle, JniHandleOwnership transfer)
{
return global::Java.Lang.Object.GetObject<Com.Github.Pelsanex.Libaums.FS.IFileSystem> (handle, transfer);
}

		static IntPtr Validate (IntPtr handle)
		{
			// Checked before the base constructor stores the handle, so a mismatched Java object
			// never becomes a wrapper.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.github.pelsanex.libaums.fs.FileSystem"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// The global class reference is deleted and zeroed before base disposal, so a repeated
			// Dispose does not delete it twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IFileSystemInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The local class reference is promoted to a global one so it outlives this JNI frame,
			// then the local one is freed.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		private static Delegate cb_getCapacity;
#pragma warning disable 0169
		static Delegate GetGetCapacityHandler ()
		{
			// Created once and reused. The Func shape (env, this) -> long matches the Java
			// signature ()J.
			if (cb_getCapacity == null)
				cb_getCapacity = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetCapacity);
			return cb_getCapacity;
		}

		static long n_GetCapacity (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Github.Pelsanex.Libaums.FS.IFileSystem __this = global::Java.Lang.Object.GetObject<global::Com.Github.Pelsanex.Libaums.FS.IFileSystem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Capacity;
		}
#pragma warning restore 0169

		IntPtr id_getCapacity;
		public long Capacity {
			get {
				if (id_getCapacity == IntPtr.Zero)
					id_getCapacity = JNIEnv.GetMethodID (class_ref, "getCapacity", "()J");
				// Each read makes a fresh JNI call; nothing is kept between reads.
				return JNIEnv.CallLongMethod (Handle, id_getCapacity);
			}
		}

		private static Delegate cb_getChunkSize;
#pragma warning disable 0169
		static Delegate GetGetChunkSizeHandler ()
		{
			if (cb_getChunkSize == null)
				cb_getChunkSize = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetChunkSize);
			return cb_getChunkSize;
		}

		static int n_GetChunkSize (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Github.Pelsanex.Libaums.FS.IFileSystem __this = global::Java.Lang.Object.GetObject<global::Com.Github.Pelsanex.Libaums.FS.IFileSystem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ChunkSize;
		}
#pragma warning restore 0169

		IntPtr id_getChunkSize;
		public int ChunkSize {
			get {
				if (id_getChunkSize == IntPtr.Zero)
					id_getChunkSize = JNIEnv.GetMethodID (class_ref, "getChunkSize", "()I");
				// The "()I" signature returns a Java int, so CallIntMethod is the matching call.
				return JNIEnv.CallIntMethod (Handle, id_getChunkSize);
			}
		}

		private static Delegate cb_getFreeSpace;
#pragma warning disable 0169
		static Delegate GetGetFreeSpaceHandler ()
		{
			if (cb_getFreeSpace == null)
				cb_getFreeSpace = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetFreeSpace);
			return cb_getFreeSpace;
		}

		static long n_GetFreeSpace (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Github.Pelsanex.Libaums.FS.IFileSystem __this = global::Java.Lang.Object.GetObject<global::Com.Github.Pelsanex.Libaums.FS.IFileSystem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed value is returned directly; a Java long needs no reference handling.
			return __this.FreeSpace;
		}
#pragma warning restore 0169

		IntPtr id_getFreeSpace;
		public long FreeSpace {
			get {
				if (id_getFreeSpace == IntPtr.Zero)
					id_getFreeSpace = JNIEnv.GetMethodID (class_ref, "getFreeSpace", "()J");
				// Fetched independently of Capacity and OccupiedSpace, so the three values come
				// from separate calls.
				return JNIEnv.CallLongMethod (Handle, id_getFreeSpace);
			}
		}

		private static Delegate cb_getOccupiedSpace;
#pragma warning disable 0169
		static Delegate GetGetOccupiedSpaceHandler ()
		{
			if (cb_getOccupiedSpace == null)
				cb_getOccupiedSpace = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetOccupiedSpace);
			return cb_getOccupiedSpace;
		}

		static long n_GetOccupiedSpace (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Github.Pelsanex.Libaums.FS.IFileSystem __this = global::Java.Lang.Object.GetObject<global::Com.Github.Pelsanex.Libaums.FS.IFileSystem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.OccupiedSpace;
		}
#pragma warning restore 0169

		IntPtr id_getOccupiedSpace;
		public long OccupiedSpace {
			get {
				if (id_getOccupiedSpace == IntPtr.Zero)
					id_getOccupiedSpace = JNIEnv.GetMethodID (class_ref, "getOccupiedSpace", "()J");
				// Read apart from FreeSpace, so the two numbers are not taken in one call and need
				// not be from the same moment.
				return JNIEnv.CallLongMethod (Handle, id_getOccupiedSpace);
			}
		}

		private static Delegate cb_getRootDirectory;
#pragma warning disable 0169
		static Delegate GetGetRootDirectoryHandler ()
		{
			if (cb_getRootDirectory == null)
				cb_getRootDirectory = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetRootDirectory);
			return cb_getRootDirectory;
		}

		static IntPtr n_GetRootDirectory (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Github.Pelsanex.Libaums.FS.IFileSystem __this = global::Java.Lang.Object.GetObject<global::Com.Github.Pelsanex.Libaums.FS.IFileSystem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The root directory goes back as a new local reference that the Java caller then
			// owns.
			return JNIEnv.ToLocalJniHandle (__this.RootDirectory);
		}
#pragma warning restore 0169

		IntPtr id_getRootDirectory;
		public global::Com.Github.Pelsanex.Libaums.FS.IUsbFile RootDirectory {
			get {
				if (id_getRootDirectory == IntPtr.Zero)
					id_getRootDirectory = JNIEnv.GetMethodID (class_ref, "getRootDirectory", "()Lcom/github/pelsanex/libaums/fs/UsbFile;");
				// The wrapper takes over the returned local reference and presents it as an
				// IUsbFile.
				return global::Java.Lang.Object.GetObject<global::Com.Github.Pelsanex.Libaums.FS.IUsbFile> (JNIEnv.CallObjectMethod (Handle, id_getRootDirectory), JniHandleOwnership.TransferLocalRef);
			}
		}

		private static Delegate cb_getVolumeLabel;
#pragma warning disable 0169
		static Delegate GetGetVolumeLabelHandler ()
		{
			if (cb_getVolumeLabel == null)
				cb_getVolumeLabel = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetVolumeLabel);
			return cb_getVolumeLabel;
		}

		static IntPtr n_GetVolumeLabel (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Github.Pelsanex.Libaums.FS.IFileSystem __this = global::Java.Lang.Object.GetObject<global::Com.Github.Pelsanex.Libaums.FS.IFileSystem> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed string is copied into a new Java string for the caller.
			return JNIEnv.NewString (__this.VolumeLabel);
		}
#pragma warning restore 0169

		IntPtr id_getVolumeLabel;
		public string VolumeLabel {
			get {
				if (id_getVolumeLabel == IntPtr.Zero)
					id_getVolumeLabel = JNIEnv.GetMethodID (class_ref, "getVolumeLabel", "()Ljava/lang/String;");
				// GetString converts the Java string, and with TransferLocalRef it also releases
				// the local reference it was handed.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getVolumeLabel), JniHandleOwnership.TransferLocalRef);
			}
		}

	}
}
