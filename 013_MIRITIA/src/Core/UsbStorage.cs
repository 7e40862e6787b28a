/*
 * Copies a local file onto the first partition of the first attached USB mass-storage device
 * through the USB mass-storage FAT32 library. CopyFileToUSBStorage stores the source and
 * destination paths. It copies at once when USB permission is already held; otherwise it requests
 * permission with a broadcast PendingIntent. The nested UsbReciever, registered in the constructor
 * for that broadcast action, runs the copy once permission is granted and then closes the device.
 * Result reports whether the latest attempt finished writing.
 */
using System;
using System.IO;

using Android.App;
using Android.Content;
using Android.Hardware.Usb;
using Android.Runtime;

using Com.Github.Pelsanex.Libaums;
using Com.Github.Pelsanex.Libaums.FS;
using Com.Github.Pelsanex.Libaums.FS.Fat32;

using Java.IO;

namespace MIRITIA.Core
{
    public class UsbStorage
    {
        private UsbMassStorageDevice device;

        private UsbReciever m_usbReceiver;

        private string m_sourceFileName;
        private string m_destFileName;

        /// <summary>
        /// Set to true only after the file has been written and closed. It stays false if no device
        /// is found, permission is pending or denied, or any step throws.
        /// </summary>
        public bool Result;

        /// <summary>
        /// Package-specific action of the form "&lt;package&gt;.USB_PERMISSION". The PendingIntent
        /// and the receiver's filter share it, so only this permission reply is handled.
        /// </summary>
        internal string ACTION_USB_PERMISSION = "";

        public UsbStorage(Context context)
        {
            device = null;
            m_sourceFileName = "";
            m_destFileName = "";
            Result = false;

            ACTION_USB_PERMISSION = context.PackageName + ".USB_PERMISSION";

            var filter = new IntentFilter(ACTION_USB_PERMISSION);

            m_usbReceiver = new UsbReciever(this);

            // The receiver unregisters itself after its first broadcast, so each UsbStorage
            // instance handles one permission reply.
            context.RegisterReceiver(m_usbReceiver, filter);
        }

        /// <summary>
        /// Closes the device only if CopyFileToUSBStorage has already selected one.
        /// </summary>
        public void Dispose()
        {
            if (device != null)
            {
                device.Close();
            }
        }

        public static bool AllowUSBConnection
        {
            get
            {
                // Compares the platform SDK level against 12. Utils.CheckUsb also uses it to gate
                // its device-library fallback.
                return (int)Android.OS.Build.VERSION.SdkInt >= 12;
            }
        }

        public void CopyFileToUSBStorage(Context context, string sourceFileName, string destFileName)
        {
            Result = false;

            m_sourceFileName = sourceFileName;
            m_destFileName = destFileName;

            UsbManager usbManager = (UsbManager)context.GetSystemService(Context.UsbService);

            var devices = UsbMassStorageDevice.GetMassStorageDevices(context);

            if (devices.Length == 0)
            {
                return;
            }

            // Only the first detected device is used; any others are ignored.
            device = devices[0];

            var hasPermission = usbManager.HasPermission(device.UsbDevice);

            if (hasPermission)
            {
                // Passes false so the device stays open; it is closed later through Dispose.
                DoCopyFileToUSBStorage(false);
            }
            else
            {
                // When the user answers, the system sends the ACTION_USB_PERMISSION broadcast,
                // which UsbReciever handles.
                PendingIntent mPermissionIntent = PendingIntent.GetBroadcast(context, 0, new Intent(ACTION_USB_PERMISSION), 0);

                usbManager.RequestPermission(device.UsbDevice, mPermissionIntent);
            }
        }

        internal void DoCopyFileToUSBStorage(bool dispose)
        {
            try
            {
                // initialize the UsbMassStorageDevice
                // (which is actually a decorator for the
                //  raw usb device)
                device.Init();

                // we always use the first partition of the device
                Com.Github.Pelsanex.Libaums.Partition.Partition partition = device.Partitions[0];

                // this is the representation of the file system on the
                // partition
                IFileSystem fileSystem = partition.FileSystem;

                FatDirectory rootDir = (FatDirectory)fileSystem.RootDirectory;

                // Only the last folder name of the destination is used, and it is searched
                // directly under the root. For example, "/a/Export/out.txt" searches for "Export".
                // If that folder is absent, the file goes into the root.
                string dirPath = Path.GetDirectoryName(m_destFileName).TrimEnd(new char[] { '/' });
                dirPath = Path.GetFileName(dirPath);

                FatDirectory dir = (FatDirectory)rootDir.Search(dirPath);

                if (dir == null) dir = rootDir;

                if (dir != null)
                {
                    string fileName = Path.GetFileName(m_destFileName);

                    FatFile newFile = (FatFile)dir.Search(fileName);

                    // Any existing file with the same name is deleted and created again, so the
                    // copy always replaces it.
                    if (newFile != null)
                    {
                        newFile.Delete();
                    }

                    newFile = (FatFile)dir.CreateFile(fileName);

                    // The FAT file's length is set from the source file's size before any bytes
                    // are streamed.
                    newFile.Length = new FileInfo(m_sourceFileName).Length;

                    // copy the source file contents to the file

                    Java.IO.InputStream inputStream = new Java.IO.FileInputStream(m_sourceFileName);
                    Java.IO.OutputStream outputStream = UsbFileStreamFactory.CreateBufferedOutputStream(newFile, fileSystem);

                    // Copies in 4096-byte chunks. Read returns -1 at end of file, and only the
                    // count bytes actually read are written from each chunk.
                    byte[] data = new byte[4096];
                    int count;
                    while((count = inputStream.Read(data)) != -1)
                    {
                        outputStream.Write(data, 0, count);
                    }
                    // The output stream is closed before newFile.Close, so its buffered bytes
                    // reach the file first.
                    outputStream.Close();
                    inputStream.Close();

                    // close the file - writes all cached data to the usb device
                    newFile.Close();

                    Result = true;

                }
            }
            catch (Exception)
            {
            }

            // The receiver path passes true, so the device opened for the delayed copy is closed
            // here.
            if (dispose)
            {
                Dispose();
            }
        }

        internal class UsbReciever : BroadcastReceiver
        {
            private UsbStorage m_UsbStorage;

            public UsbReciever(UsbStorage UsbStorage)
            {
                m_UsbStorage = UsbStorage;
            }

            public override void OnReceive(Context context, Intent intent)
            {
                string action = intent.Action;

                // Whatever the action, the receiver ends by unregistering itself below.
                if (m_UsbStorage.ACTION_USB_PERMISSION.Equals(action))
                {
                    lock (this)
                    {
                        UsbDevice usbDevice = (UsbDevice)intent.GetParcelableExtra(UsbManager.ExtraDevice);

                        // Copies only when permission was granted and the intent names a device. A
                        // denial leaves Result false.
                        if (intent.GetBooleanExtra(UsbManager.ExtraPermissionGranted, false) && usbDevice != null)
                        {
                            m_UsbStorage.DoCopyFileToUSBStorage(true);
                        }
                    }
                }

                context.UnregisterReceiver(this);
            }
        }
    }
}
