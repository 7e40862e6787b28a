/*
 * Builds and checks a device-bound license on Android by extending CryptoLicense.
 * GetLocalMachineCode collects identifiers (a secure setting, a Bluetooth address or telephony
 * device id, and the OS serial) and packs them into length-prefixed fields. IsMachineCodeValid
 * unpacks both the license's stored MachineCode and the local code with the Unpack overloads and
 * compares the fields with Match. Which fields must agree depends on the SDK level and on whether
 * Bluetooth is enabled. Evaluation data is kept in a length-prefixed file on external storage, but
 * only while the storage flag is on; the constructor sets that flag and EnableStorage can replace
 * it.
 */
namespace Surveying
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using Java.Interop;
    using Android.Runtime;
    using LogicNP.CryptoLicensing;
    using Android.Telephony;
    using Android.Content;
    using Android.Content.PM;
    using MIRITIA.Core;
    using Android.App;
    using System.IO;
    using Android.OS;
    using Android.Bluetooth;
    using Android.Provider;
    public class AndroidLicense : CryptoLicense
    {
        private const string physicalMediaPath = "system._nj";

        /// <summary>
        /// Gates both LoadEvaluationInfo_PDA and SaveEvaluationInfo_PDA: when false, loading yields
        /// null and saving writes nothing.
        /// </summary>
        bool CryptoLicense_physicalMediaMessageStorageEnabled;

        public AndroidLicense()
        {
            // The default for evaluation-file storage comes from a resource integer, and any
            // nonzero value turns it on.
            CryptoLicense_physicalMediaMessageStorageEnabled = (ResourceIds.GetInt(209827) != 0);
        }

        /// <summary>
        /// Returns a per-device string whose source depends on the SDK level. At or below one
        /// threshold it is the default Bluetooth adapter's address. At or above another it is the
        /// telephony device id, or manufacturer plus model in upper case when that id is null or
        /// empty. Between the two it is a secure setting string. GetLocalMachineCode uses the
        /// result as its second field.
        /// </summary>
        string GetAndroidId()
        {
            if ((int)Android.OS.Build.VERSION.SdkInt <= ResourceIds.GetInt(209387))
            {
                return BluetoothAdapter.DefaultAdapter.Address;
            }
            if ((int)Android.OS.Build.VERSION.SdkInt >= ResourceIds.GetInt(209391))
            {
                String result = GetDeviceSerial();
                // GetDeviceSerial returns an empty string when the permission is not granted, so
                // the manufacturer-plus-model fallback covers that case as well as a null id.
                if (result == null || result.Length == 0)
                    result = Android.OS.Build.Manufacturer.ToUpper() + Android.OS.Build.Model.ToUpper();
                return result;
            }
            return Android.Provider.Settings.Secure.GetString(Application.Context.ContentResolver, StringTable.GetString2(38341));
        }

        string GetDeviceSerial()
        {
            // TelephonyManager is only queried after the permission check succeeds, and the empty
            // string is returned otherwise.
            if (Application.Context.CheckSelfPermission(StringTable.GetString2(4933)) == Permission.Granted)
            {
                TelephonyManager tmgr = (TelephonyManager)Application.Context.GetSystemService(StringTable.GetString2(38376));
                return tmgr.DeviceId;
            }
            return "";
        }

        string GetOsSerial()
        {
            return Android.OS.Build.Serial.ToUpper();
        }

        /// <summary>
        /// Produces the local machine code that IsMachineCodeValid compares with the license's
        /// stored code. Each identifier is ASCII-encoded and written as a one-byte length followed
        /// by its bytes.
        /// </summary>
        public override byte[] GetLocalMachineCode()
        {
            string androidId = Android.Provider.Settings.Secure.GetString(Application.Context.ContentResolver, StringTable.GetString2(38387)).ToUpper();
            string bluetooth = GetAndroidId();
            string deviceSerial = GetOsSerial();

            // Both the secure-setting string and the GetAndroidId value must be longer than their
            // resource-given minimum lengths. If either is too short, the method skips packing and
            // returns the fixed-size zero buffer at the end.
            if (androidId != null && androidId.Length > ResourceIds.GetInt(209395) && bluetooth != null && bluetooth.Length > ResourceIds.GetInt(209399))
            {
                byte[] buffer1 = System.Text.Encoding.ASCII.GetBytes(androidId);
                byte[] buffer2;
                if (bluetooth != null)
                    buffer2 = System.Text.Encoding.ASCII.GetBytes(bluetooth);
                else
                    buffer2 = new byte[ResourceIds.GetInt(209403)];

                byte[] buffer3;
                if (deviceSerial != null)
                    buffer3 = System.Text.Encoding.ASCII.GetBytes(deviceSerial);
                else
                    buffer3 = new byte[ResourceIds.GetInt(209407)];

                // Newer SDK levels get a three-field code that also carries the OS serial, and
                // older ones get two fields. The three-field Unpack overload is only attempted
                // from JellyBean on.
                if ((int)Android.OS.Build.VERSION.SdkInt >= ResourceIds.GetInt(209411))
                {
                    // The offsets used below must produce the layout that Unpack reads: a length
                    // byte at index 0, the first field from index 1, and the next length byte
                    // directly after that field. For example, "AB" and "XYZ" would be packed as
                    // 2,'A','B',3,'X','Y','Z'.
                    byte[] buffer4 = new byte[buffer1.Length + buffer2.Length + buffer3.Length + ResourceIds.GetInt(209415)];
                    int offset = ResourceIds.GetInt(209419);

                    // A length is stored as a single byte, so Unpack can only read back values
                    // from 0 to 255.
                    buffer4[offset] = (byte)buffer1.Length;
                    buffer1.CopyTo(buffer4, offset + ResourceIds.GetInt(209423));
                    // Moves the offset past the length byte and the first field, so it points at
                    // the next length byte.
                    offset = offset + buffer1.Length + ResourceIds.GetInt(209427);

                    buffer4[offset] = (byte)buffer2.Length;
                    buffer2.CopyTo(buffer4, offset + ResourceIds.GetInt(209431));
                    offset = offset + buffer2.Length + ResourceIds.GetInt(209435);

                    buffer4[offset] = (byte)buffer3.Length;
                    buffer3.CopyTo(buffer4, offset + ResourceIds.GetInt(209439));

                    return buffer4;
                }
                else
                {
                    byte[] buffer4 = new byte[buffer1.Length + buffer2.Length + ResourceIds.GetInt(209443)];

                    buffer4[ResourceIds.GetInt(209447)] = (byte)buffer1.Length;
                    buffer1.CopyTo(buffer4, ResourceIds.GetInt(209451));
                    buffer4[buffer1.Length + ResourceIds.GetInt(209455)] = (byte)buffer2.Length;
                    buffer2.CopyTo(buffer4, buffer1.Length + ResourceIds.GetInt(209459));

                    return buffer4;
                }
            }

            // Reached when the identifiers fail the length checks. The buffer has a resource-given
            // length and all of its bytes are zero.
            byte[] buffer = new byte[ResourceIds.GetInt(209463)];

            return buffer;
        }

        private static BluetoothAdapter GetDefaultAdapter(Context context)
        {
            if ((int)Android.OS.Build.VERSION.SdkInt <= ResourceIds.GetInt(209467))
            {
                return BluetoothAdapter.DefaultAdapter;
            }
            else
            {
                BluetoothManager manager = (BluetoothManager)context.GetSystemService(StringTable.GetString2(38408));
                return manager?.Adapter;
            }
        }

        /// <summary>
        /// Returns the text before the first ':' in UserData, or all of UserData when there is no
        /// colon. For example, "A:B:C" gives "A".
        /// </summary>
        public string GetUserDataPrefix()
        {
            int index = UserData.IndexOf(':');

            if (index >= 0)
            {
                return UserData.Substring(0, index);
            }
            else
            {
                return UserData;
            }
        }

        /// <summary>
        /// Returns the text between the first and second ':' in UserData. "A:B:C" gives "B", "A:B"
        /// gives "B" (everything after the only colon), and "A" gives an empty string.
        /// </summary>
        public string GetUserDataSegment()
        {
            int index = UserData.IndexOf(':');

            if (index >= 0)
            {
                int index2 = UserData.IndexOf(':', index + 1);
                if (index2 > index)
                {
                    return UserData.Substring(index + 1, index2 - index - 1);
                }
                else
                {
                    return UserData.Substring(index + 1);
                }
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Reads a number from the second ';'-separated field of UserData. If a separator character
        /// (a resource value) appears after position 0 of that field, only the text after it is
        /// kept. The remainder is converted by Common.StringToInt only when it is exactly five
        /// characters long. For example, "a;12345" yields StringToInt("12345"), while a missing
        /// second field or any other length yields 0.
        /// </summary>
        public int GetUserDataNumber()
        {
            string machineCode = UserData;
            string[] machineCodeFields = machineCode.Split(new char[] { ';' });
            if (machineCodeFields.Length > 1)
            {
                int index = machineCodeFields[1].IndexOf((char)ResourceIds.GetInt(209531));
                string permissions;
                // A separator at index 0 is not stripped, because the test is index > 0, so the
                // whole field (including the separator) is then checked for length five.
                if (index > 0)
                    permissions = machineCodeFields[1].Substring(index+1);
                else
                    permissions = machineCodeFields[1];

                if (permissions.Length == 5)
                {
                    string value = permissions;
                    return Common.StringToInt(value);
                }
                return 0;
            }
            return 0;
        }

        /// <summary>
        /// Compares the license's stored MachineCode with a freshly built local code field by
        /// field. Any unpack failure or mismatch makes the result false.
        /// </summary>
        public override bool IsMachineCodeValid()
        {
            byte[] MachineCode = this.MachineCode;

            byte[] LocalMachineCode = (byte[])this.GetLocalMachineCode();

            byte[] userField1;
            byte[] userField2;
            byte[] userField3;
            
            // From JellyBean on, the three-field form is tried first.
            if ((int)Android.OS.Build.VERSION.SdkInt >= (int)BuildVersionCodes.JellyBean)
            {
                // If the stored code does not hold three fields, or the local code cannot be
                // unpacked into three, control falls through to the two-field comparison below.
                // That comparison reassigns the out arrays.
                if (Unpack(MachineCode, out userField1, out userField2, out userField3))
                {
                    byte[] localField1;
                    byte[] localField2;
                    byte[] localField3;

                    if (Unpack(LocalMachineCode, out localField1, out localField2, out localField3))
                    {
                        if (Match(userField1, localField1))
                        {
                            if (Match(userField2, localField2))
                            {
                                if (Match(userField3, localField3))
                                {
                                    return true;
                                }
                            }
                        }

                        // Both codes unpacked into three fields, so a difference in any one of
                        // them is final and the two-field path is not tried.
                        return false;
                    }
                }

                if (Unpack(MachineCode, out userField1, out userField2))
                {
                    byte[] localField1;
                    byte[] localField2;

                    if (Unpack(LocalMachineCode, out localField1, out localField2))
                    {
                        // With Bluetooth enabled, both fields must match. With it disabled, only
                        // the first field is compared, so a change in the second field is
                        // tolerated while the adapter is off.
                        if (Android.Bluetooth.BluetoothAdapter.DefaultAdapter.IsEnabled)
                        {
                            if (Match(userField1, localField1))
                            {
                                if (Match(userField2, localField2))
                                {
                                    return true;
                                }
                            }

                            return false;
                        }
                        else
                        {
                            if (Match(userField1, localField1))
                            {
                                return true;
                            }

                            return false;
                        }
                    }
                }

                return false;
            }
            else
            {
                // Before JellyBean, only the two-field comparison is used, with the same
                // Bluetooth-dependent rule.
                if (Unpack(MachineCode, out userField1, out userField2))
                {
                    byte[] localField1;
                    byte[] localField2;

                    if (Unpack(LocalMachineCode, out localField1, out localField2))
                    {
                        if (Android.Bluetooth.BluetoothAdapter.DefaultAdapter.IsEnabled)
                        {
                            if (Match(userField1, localField1))
                            {
                                if (Match(userField2, localField2))
                                {
                                    return true;
                                }
                            }

                            return false;
                        }
                        else 
                        {
                            if (Match(userField1, localField1))
                            {
                                return true;
                            }

                            return false;
                        }
                    }
                }

                return false;
            }
        } /* IsMachineCodeValid() */
        
        /// <summary>
        /// Byte-by-byte equality test. A null argument throws inside the try, and that exception is
        /// swallowed, so the result is false instead of an error.
        /// </summary>
        private bool Match(byte[] field1, byte[] field2)
        {
            try
            {
                if (field1.Length != field2.Length)
                    return false;

                for (int i = 0; i < field1.Length; i++)
                {
                    if (field1[i] != field2[i])
                    {
                        return false;
                    }
                }

                return true;
            }
            catch {
            }
            return false;
        }

        /// <summary>
        /// Reads two length-prefixed fields: the first length is at index 0 and the first field at
        /// index 1, then the second length is at 1 + len and the second field follows at 2 + len.
        /// For example, 3,'A','B','C',2,'X','Y' gives "ABC" and "XY". Bytes after the second field
        /// are ignored. An array too short for the stated lengths, or a null array, throws; the
        /// exception is caught, both outputs are nulled, and the method returns false.
        /// </summary>
        private bool Unpack(byte[] machineCode, out byte[] userField1, out byte[] userField2)
        {
            userField1 = userField2 = null;
            try
            {
                byte len;

                len = machineCode[0];
                userField1 = new byte[len];
                Buffer.BlockCopy(machineCode, 1, userField1, 0, len);

                len = machineCode[1 + len];
                userField2 = new byte[len];
                Buffer.BlockCopy(machineCode, 2 + userField1.Length, userField2, 0, len);

                return true;
            }
            catch
            {
                userField1 = userField2 = null;
            }
            return false;
        }

        /// <summary>
        /// Reads the same first two fields as the two-field overload, then a third length-prefixed
        /// field whose position is computed from resource offsets. The method returns false when
        /// the array is not longer than the point where the third length byte would be; in that
        /// case fields one and two stay set and the third stays null.
        /// </summary>
        private bool Unpack(byte[] machineCode, out byte[] userField1, out byte[] userField2, out byte[] userField3)
        {
            userField1 = userField2 = userField3 = null;
            try
            {
                byte len;

                len = machineCode[0];
                userField1 = new byte[len];
                Buffer.BlockCopy(machineCode, 1, userField1, 0, len);

                len = machineCode[1 + len];
                userField2 = new byte[len];
                Buffer.BlockCopy(machineCode, 2 + userField1.Length, userField2, 0, len);

                if (machineCode.Length > userField1.Length + ResourceIds.GetInt(209695) + userField2.Length + ResourceIds.GetInt(209699))
                {
                    // The index of the third length byte and the start of its data are both
                    // derived from the first two field lengths. They must stay consistent with the
                    // layout GetLocalMachineCode writes.
                    len = machineCode[userField1.Length + ResourceIds.GetInt(209703) + userField2.Length + ResourceIds.GetInt(209707)];
                    userField3 = new byte[len];
                    Buffer.BlockCopy(machineCode, userField1.Length + ResourceIds.GetInt(209711) + userField2.Length + ResourceIds.GetInt(209715) + ResourceIds.GetInt(209719), userField3, 0, len);

                    return true;
                }

                return false;
            }
            catch
            {
                userField1 = userField2 = userField3 = null;
            }
            return false;
        }

        /// <summary>
        /// CryptoLicense's evaluation storage is redirected to the file on external storage.
        /// </summary>
        protected override byte[] LoadEvaluationInfo()
        {
            return LoadEvaluationInfo_PDA();
       
        }

        protected override void SaveEvaluationInfo(byte[] info)
        {
            SaveEvaluationInfo_PDA(info);
        }

        /// <summary>
        /// Returns the stored evaluation bytes, or null when storage is disabled, the file is
        /// absent, or any read fails (read errors are swallowed). The file holds an Int32 length
        /// followed by that many bytes, which is the format SaveEvaluationInfo_PDA writes.
        /// </summary>
        private byte[] LoadEvaluationInfo_PDA()
        {
            byte[] info = null;

            if (this.CryptoLicense_physicalMediaMessageStorageEnabled)
            {
                string path = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
                // The folder path is the external storage root followed by the CloudClientId,
                // AppFolder and DataFolder values, each preceded by the same separator string and
                // with one more separator at the end. Loading and saving must build this path
                // identically.
                path += StringTable.GetString2(966) + CommandLineInvoker.CloudClientId + StringTable.GetString2(966) + CommandLineInvoker.AppFolder + StringTable.GetString2(966) + CommandLineInvoker.DataFolder + StringTable.GetString2(966);
                // The directory is created even on a load, so a later save finds it already there.
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);

                path += StringTable.GetString2(38427);
                if (File.Exists(path))
                {
                    FileStream fs = null;
                    BinaryReader binReader = null;
                    try
                    {
                        fs = new FileStream(path, (FileMode)ResourceIds.GetInt(209775), (FileAccess)ResourceIds.GetInt(209779));
                        binReader = new BinaryReader(fs);

                        // The length prefix decides how many bytes are read. If the file holds
                        // fewer, ReadBytes returns a shorter array rather than failing.
                        Int32 infolen = binReader.ReadInt32();
                        info = binReader.ReadBytes(infolen);
                    }
                    catch
                    {
                    }
                    finally
                    {
                        if (binReader != null)
                            binReader.Close();
                        if (fs != null)
                            fs.Close();
                    }
                }
            }

            return info;
        }

        /// <summary>
        /// Replaces the evaluation file with the given bytes when storage is enabled. Nothing is
        /// reported on failure, because exceptions are swallowed.
        /// </summary>
        private void SaveEvaluationInfo_PDA(byte[] info)
        {
            if (this.CryptoLicense_physicalMediaMessageStorageEnabled)
            {
                string path = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
                path += StringTable.GetString2(966) + CommandLineInvoker.CloudClientId + StringTable.GetString2(966) + CommandLineInvoker.AppFolder + StringTable.GetString2(966) + CommandLineInvoker.DataFolder + StringTable.GetString2(966);
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);

                path += StringTable.GetString2(38427);
                // The old file is deleted before the new stream is opened, so if the write then
                // fails, the previous evaluation data is already gone.
                if (File.Exists(path))
                    File.Delete(path);

                FileStream fs = null;
                BinaryWriter binWriter = null;
                try
                {
                    fs = new FileStream(path, (FileMode)ResourceIds.GetInt(209819), (FileAccess)ResourceIds.GetInt(209823));
                    binWriter = new BinaryWriter(fs);

                    // Writes the Int32 length before the data, which is the prefix
                    // LoadEvaluationInfo_PDA reads first. A null info throws here and is
                    // swallowed, leaving only the empty or partly written file.
                    binWriter.Write(info.Length);
                    binWriter.Write(info);
                }
                catch
                {
                }
                finally
                {
                    if (binWriter != null)
                        binWriter.Close();
                    if (fs != null)
                        fs.Close();
                }
            }
        }

        /// <summary>
        /// Write-only switch that replaces the constructor's resource-derived default. It must be
        /// set before CryptoLicense loads or saves evaluation data for the change to have any
        /// effect on those calls.
        /// </summary>
        public bool EnableStorage
        {
            set { CryptoLicense_physicalMediaMessageStorageEnabled = value; }
        }
    }
}
