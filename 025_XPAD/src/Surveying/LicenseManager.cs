/*
 * Checks, activates and queries the app's license through one shared CryptoLicensing
 * AndroidLicense instance. The activation code is kept in a file under external storage, and a
 * tier value and a device id are kept in shared preferences. CheckStoredLicense reads the saved
 * code with ReadStoredLicenseCode and passes it to ValidateLicense. ActivateLicense tests a new
 * code and writes it with WriteLicenseCode only when a check against MainActivity.VERSION_NUMBER
 * passes. The validating methods set ValidationKey and StorageMode and then assign LicenseCode, so
 * the feature, expiry and user-data queries report on whichever code was assigned last.
 */
using System;
using System.Text;

namespace Surveying
{
    /// <summary>
    /// Every member is static and works on the single licenseService, so a validating call made
    /// anywhere replaces the LicenseCode that every later query in this class reads.
    /// </summary>
    public class LicenseManager
    {
        const string SystemFileName = "system._ni";
        // The shortest activation response that is tried, and the message shown before a refused
        // one's details: neither is given in the source (the message is hidden like the others).
        public const int MIN_SIZE_RSP = 0;
        public static readonly string TXT_ACTIVATE = "";

        /// <summary>
        /// Feature ids are read from ResourceIds once, when the type is initialized. Each is passed
        /// to IsFeaturePresentEx by the matching IsFeature method.
        /// </summary>
        public static int FeatureOne = ResourceIds.GetInt(210131);
        public static int FeatureTwo = ResourceIds.GetInt(210135);
        public static int FeatureThree = ResourceIds.GetInt(210139);
        public static int FeatureFour = ResourceIds.GetInt(210143);
        public static int FeatureFive = ResourceIds.GetInt(210147);
        public static int FeatureSix = ResourceIds.GetInt(210151);
        public static int FeatureSeven = ResourceIds.GetInt(210155);
        public static int FeatureEight = ResourceIds.GetInt(210159);
        public static int FeatureNine = ResourceIds.GetInt(210163);
        public static int FeatureTen = ResourceIds.GetInt(210167);
        public static int FeatureEleven = ResourceIds.GetInt(210171);
        public static int FeatureTwelve = ResourceIds.GetInt(210175);
        public static int FeatureThirteen = ResourceIds.GetInt(210179);
        public static int FeatureFourteen = ResourceIds.GetInt(210183);
        public static int FeatureFifteen = ResourceIds.GetInt(210187);
        public static int FeatureSixteen = ResourceIds.GetInt(210191);
        public static int FeatureSeventeen = ResourceIds.GetInt(210195);
        public static int FeatureEighteen = ResourceIds.GetInt(210199);
        public static int FeatureNineteen = ResourceIds.GetInt(210203);
        /// <summary>
        /// Stored as short for the IsFeaturePresentEx overload used in the activation checks, where
        /// the feature's presence becomes a 1 or 0 multiplier on the user-data number.
        /// </summary>
        public static short ProtectedFeature = (short)ResourceIds.GetInt(210207);

        /// <summary>
        /// The shared instance keeps its ValidationKey, StorageMode and LicenseCode between calls.
        /// Query methods such as IsFeatureOne set none of these, so they depend on an earlier call
        /// that did.
        /// </summary>
        static AndroidLicense licenseService = new AndroidLicense();

        /// <summary>
        /// Loaded once and assigned again at the start of every method that needs it, because the
        /// instance is shared.
        /// </summary>
        static String validationKey = StringTable.GetString2(38504);


        public static bool IsLicensingEnabled
        {
            // The flag is read on every access, and any nonzero value means true.
            get { return ResourceIds.GetInt(209831) != 0; }
        }

        // -----------------------------------------------------------------------
        public static bool CheckStoredLicense(Android.Content.Context context)
        {
            // The key and storage mode must be set before the stored code is assigned and
            // evaluated inside ValidateLicense.
            licenseService.ValidationKey = validationKey;
            licenseService.StorageMode = (LogicNP.CryptoLicensing.LicenseStorageMode)ResourceIds.GetInt(209835);

            // This is an empty string when the file is missing or cannot be read.
            String codeStart = ReadStoredLicenseCode();

            long days;
            // The numeric status goes into days and is discarded, so callers only get the boolean.
            bool status = ValidateLicense(context, codeStart, out days);
            return status;
        }

        // -----------------------------------------------------------------------
        public static void ActivateLicense(Android.Content.Context context, String codeStart)
        {
            licenseService.ValidationKey = validationKey;
            licenseService.StorageMode = (LogicNP.CryptoLicensing.LicenseStorageMode)ResourceIds.GetInt(209839);
            // Assigning LicenseCode makes the next Status read evaluate this code.
            licenseService.LicenseCode = codeStart;

            LogicNP.CryptoLicensing.LicenseStatus status = licenseService.Status;

            if (status == LogicNP.CryptoLicensing.LicenseStatus.Valid)
            {
                int userNumber = licenseService.GetUserDataNumber();
                // Convert.ToInt16 turns the bool into 1 or 0 and Math.Abs leaves it unchanged. If
                // ProtectedFeature is absent, userNumber becomes 0 on the next line.
                int licenseType = Math.Abs(Convert.ToInt16(licenseService.IsFeaturePresentEx(ProtectedFeature)));
                userNumber = licenseType * userNumber;

                // Each division is integer division and truncates, and the right-hand term is
                // evaluated as (multiplier * VERSION_NUMBER) / divisor. For example, 7 / 2 gives
                // 3, so several userNumber values can give the same doIt.
                int doIt = userNumber / ResourceIds.GetInt(209843) - ResourceIds.GetInt(209847) * XPAD.MainActivity.VERSION_NUMBER / ResourceIds.GetInt(209851);
                if (doIt == -XPAD.MainActivity.VERSION_NUMBER / ResourceIds.GetInt(209855))
                {
                    // The code is saved only when it is valid and doIt matches. The method returns
                    // nothing, so callers learn the outcome through HasStoredLicense or
                    // CheckStoredLicense.
                    WriteLicenseCode(codeStart);
                }
            }
        }

        // -----------------------------------------------------------------------
        public static bool HasStoredLicense()
        {
            String codeStart = ReadStoredLicenseCode();
            // Reading also creates the storage directory if it is missing. The result depends only
            // on the code's length, not on whether it validates.
            return codeStart.Length > ResourceIds.GetInt(209859);
        }

        // -----------------------------------------------------------------------
        public static bool ValidateLicense(Android.Content.Context context, String codeStart, out long status)
        {
            licenseService.ValidationKey = validationKey;
            licenseService.StorageMode = (LogicNP.CryptoLicensing.LicenseStorageMode)ResourceIds.GetInt(209863);
            licenseService.LicenseCode = codeStart;

            LogicNP.CryptoLicensing.LicenseStatus state = licenseService.Status;
            // The out value gets the numeric LicenseStatus even when the code is refused, so
            // callers can report why.
            status = (int)state;

            if (state == LogicNP.CryptoLicensing.LicenseStatus.Valid)
            {
                int userNumber = licenseService.GetUserDataNumber();
                int licenseType = Math.Abs(Convert.ToInt16(licenseService.IsFeaturePresentEx(ProtectedFeature)));
                userNumber = licenseType * userNumber;

                // Both sides are multiplied rather than divided, so nothing is truncated. In C#'s
                // default unchecked context a very large product wraps around instead of throwing.
                if (userNumber * ResourceIds.GetInt(209867) != XPAD.MainActivity.VERSION_NUMBER * ResourceIds.GetInt(209871))
                {
                    // Each branch returns a stored flag rather than a literal.
                    return ResourceIds.GetInt(209875) != 0;
                }
                else
                {
                    return ResourceIds.GetInt(209879) != 0;
                }
            }
            else
            {
                return ResourceIds.GetInt(209883) != 0;
            }
        }

        /// <summary>
        /// Returns the raw user-data number of the last assigned code, without the ProtectedFeature
        /// multiplier that the checks apply.
        /// </summary>
        public static int GetActivationCount()
        {
            return licenseService.GetUserDataNumber();
        }

        // -----------------------------------------------------------------------
        public static bool TryReactivateLicense(Android.Content.Context context, String codeStart, out long status)
        {
            licenseService.ValidationKey = validationKey;
            licenseService.StorageMode = (LogicNP.CryptoLicensing.LicenseStorageMode)ResourceIds.GetInt(209887);


            // The current code is saved so that a refused candidate can be undone at 162.
            String codeState = licenseService.LicenseCode;
            licenseService.EnableStorage = ResourceIds.GetInt(209891) != 0;
            licenseService.ResetEvaluationInfo();

            licenseService.LicenseCode = codeStart;
            LogicNP.CryptoLicensing.LicenseStatus state = licenseService.Status;
            status = (int)state;

            licenseService.EnableStorage = ResourceIds.GetInt(209895) != 0;

            if (state == LogicNP.CryptoLicensing.LicenseStatus.Valid)
            {
                int userNumber = licenseService.GetUserDataNumber();
                int licenseType = Math.Abs(Convert.ToInt16(licenseService.IsFeaturePresentEx(ProtectedFeature)));
                userNumber = licenseType * userNumber;

                int doIt = userNumber / ResourceIds.GetInt(209899) - ResourceIds.GetInt(209903) * XPAD.MainActivity.VERSION_NUMBER / ResourceIds.GetInt(209907);
                if (doIt == -XPAD.MainActivity.VERSION_NUMBER / ResourceIds.GetInt(209911))
                {
                    // After the storage change at 140, the evaluation data is reset again and the
                    // code is assigned a second time, so the passing code is set under the final
                    // storage setting.
                    licenseService.ResetEvaluationInfo();
                    licenseService.LicenseCode = codeStart;
                    return ResourceIds.GetInt(209915) != 0;
                }
                else
                {
                    // A valid code that fails the version check is left assigned here. Unlike the
                    // invalid branch, the earlier code is not restored.
                    return ResourceIds.GetInt(209919) != 0;
                }
            }
            else
            {
                // Puts back the code that was current before the attempt, so later queries see the
                // old license.
                licenseService.LicenseCode = codeState;
                return ResourceIds.GetInt(209923) != 0;
            }
        }

        // -----------------------------------------------------------------------
        public static String GetMachineCode()
        {
            // The key is set here because this may run before any validating method has set it.
            licenseService.ValidationKey = validationKey;
            return licenseService.GetLocalMachineCodeAsString();
        }

        // -----------------------------------------------------------------------
        public static void SaveLicenseTier(Android.Content.Context context, TextSize tier)
        {
            // Uses the same preferences file as LoadLicenseTier and the device-id methods.
            Android.Content.ISharedPreferences prefs = context.GetSharedPreferences(StringTable.GetString2(38448), (Android.Content.FileCreationMode)ResourceIds.GetInt(209927));
            Android.Content.ISharedPreferencesEditor edit = prefs.Edit();

            edit.PutInt(StringTable.GetString2(38463), (int)tier);
            // Commit writes synchronously. Its success result is ignored.
            edit.Commit();
        }

        // ----------------------------------------------------------------------------
        public static TextSize LoadLicenseTier(Android.Content.Context context)
        {
            Android.Content.ISharedPreferences prefs = context.GetSharedPreferences(StringTable.GetString2(38448), (Android.Content.FileCreationMode)ResourceIds.GetInt(209931));

            // If the key is absent, a default from resources is used. The int is cast to TextSize
            // without a range check.
            return (TextSize)prefs.GetInt(StringTable.GetString2(38463), ResourceIds.GetInt(209935));
        }

        // ----------------------------------------------------------------------------
        public static String GetLicenseInfo()
        {
            // Comes from whichever code was last assigned to licenseService.
            return licenseService.GetUserDataSegment();
        }

        // ----------------------------------------------------------------------------
        public static bool IsFeatureSeven()
        {
            return licenseService.IsFeaturePresentEx(FeatureSeven);
        }

        // ----------------------------------------------------------------------------
        public static bool IsFeatureSixteen()
        {
            return licenseService.IsFeaturePresentEx(FeatureSixteen);
        }

        // ----------------------------------------------------------------------------
        public static bool HasExpiryDate()
        {
            // Each outcome returns its own resource flag.
            if (licenseService.HasDateExpires)
            {
                return ResourceIds.GetInt(209939) != 0;
            }

            return ResourceIds.GetInt(209943) != 0;
        }

        // ----------------------------------------------------------------------------
        public static bool IsLicenseBlocked()
        {
            // Status is cast to int and masked, treating LicenseStatus as bit flags. Either an
            // expired evaluation or a matching masked value selects the first flag.
            if (licenseService.IsEvaluationExpired() ||
                (((int)licenseService.Status & ResourceIds.GetInt(209947)) ==
                 ResourceIds.GetInt(209951)))
            {
                return ResourceIds.GetInt(209955) != 0;
            }

            return ResourceIds.GetInt(209959) != 0;
        }

        // ----------------------------------------------------------------------------
        public static bool TryGetDaysRemaining(out int days)
        {
            if (licenseService.HasDateExpires)
            {
                // DateTime.Today is midnight, and TimeSpan.Days truncates toward zero. An expiry
                // at noon tomorrow gives 1.5 days, so 1. An expiry yesterday gives a negative
                // count.
                TimeSpan s = licenseService.DateExpires.Subtract(DateTime.Today);
                days = s.Days;

                return ResourceIds.GetInt(209963) != 0;
            }
            else
            {
                // When there is no expiry date, days gets a fixed resource value instead.
                days = ResourceIds.GetInt(209967);
                return ResourceIds.GetInt(209971) != 0;
            }
        }

        // ----------------------------------------------------------------------------
        public static bool IsActivationValid()
        {
            // Repeats ValidateLicense's comparison on the current code without assigning a code or
            // checking Status.
            int doIt = licenseService.GetUserDataNumber();
            doIt = Math.Abs(Convert.ToInt16(licenseService.IsFeaturePresentEx(ProtectedFeature))) * doIt;
            if (doIt * ResourceIds.GetInt(209975) != XPAD.MainActivity.VERSION_NUMBER * ResourceIds.GetInt(209979))
            {
                return ResourceIds.GetInt(209983) != 0;
            }
            else
            {
                return ResourceIds.GetInt(209987) != 0;
            }
        }

        // ----------------------------------------------------------------------------
        public static String GetProductCode()
        {
            return licenseService.GetUserDataPrefix();
        }

        // ----------------------------------------------------------------------------
        public static DateTime GetExpiryDate()
        {
            return licenseService.DateExpires;
        }

        // ----------------------------------------------------------------------------
        public static int[] GetFeatureFlags()
        {
            // The array length and the loop bounds all come from resources. counter is used
            // directly as the index, so the loop's last value must be below the length or an
            // IndexOutOfRangeException is thrown.
            int[] retVal = new int[ResourceIds.GetInt(209991)];
            for (int counter = ResourceIds.GetInt(209995);
                 counter <= ResourceIds.GetInt(210003); counter += ResourceIds.GetInt(209999))
            {
                if (licenseService.IsFeaturePresentEx(counter))
                {
                    // A present feature stores +counter and an absent one stores -counter, for
                    // example 3 or -3. Index 0 holds 0 either way, and indexes the loop skips stay
                    // 0.
                    retVal[counter] = counter;
                }
                else
                {
                    retVal[counter] = -counter;
                }
            }

            return retVal;
        }

        public static bool IsProtectedFeatureEnabled()
        {
            // Same test the activation checks use for their 1-or-0 multiplier.
            return licenseService.IsFeaturePresentEx(ProtectedFeature);
        }

        // ----------------------------------------------------------------------------
        public static bool IsFeatureOne()
        {
            // This and the other IsFeature methods ask the library about the last assigned code.
            // They return whatever it reports, even if that code was refused.
            return licenseService.IsFeaturePresentEx(FeatureOne);
        }

        // ----------------------------------------------------------------------------
        public static bool IsFeatureTwo()
        {
            return licenseService.IsFeaturePresentEx(FeatureTwo);
        }

        // ----------------------------------------------------------------------------
        public static bool IsFeatureThree()
        {
            return licenseService.IsFeaturePresentEx(FeatureThree);
        }

        // ----------------------------------------------------------------------------
        public static bool IsFeatureFour()
        {
            return licenseService.IsFeaturePresentEx(FeatureFour);
        }

        // ----------------------------------------------------------------------------
        public static bool IsFeatureFive()
        {
            return licenseService.IsFeaturePresentEx(FeatureFive);
        }

        // ----------------------------------------------------------------------------
        public static bool IsFeatureSix()
        {
            return licenseService.IsFeaturePresentEx(FeatureSix);
        }

        // ----------------------------------------------------------------------------
        public static bool IsFeatureEight()
        {
            return licenseService.IsFeaturePresentEx(FeatureEight);
        }

        // ----------------------------------------------------------------------------
        public static bool IsFeatureNine()
        {
            return licenseService.IsFeaturePresentEx(FeatureNine);
        }

        // ----------------------------------------------------------------------------
        public static bool IsFeatureEleven()
        {
            return licenseService.IsFeaturePresentEx(FeatureEleven);
        }

        // ----------------------------------------------------------------------------
        public static bool IsFeatureTen()
        {
            return licenseService.IsFeaturePresentEx(FeatureTen);
        }

        // ----------------------------------------------------------------------------
        public static bool IsFeatureTwelve()
        {
            return licenseService.IsFeaturePresentEx(FeatureTwelve);
        }

        // ----------------------------------------------------------------------------
        public static bool IsFeatureFourteen()
        {
            return licenseService.IsFeaturePresentEx(FeatureFourteen);
        }

        // ----------------------------------------------------------------------------
        public static bool IsFeatureFifteen()
        {
            return licenseService.IsFeaturePresentEx(FeatureFifteen);
        }

        // ----------------------------------------------------------------------------
        public static bool IsFeatureSeventeen()
        {
            return licenseService.IsFeaturePresentEx(FeatureSeventeen);
        }

        // ----------------------------------------------------------------------------
        public static bool IsFeatureEighteen()
        {
            return licenseService.IsFeaturePresentEx(FeatureEighteen);
        }

        // ----------------------------------------------------------------------------
        public static bool IsFeatureNineteen()
        {
            return licenseService.IsFeaturePresentEx(FeatureNineteen);
        }

        // ----------------------------------------------------------------------------
        public static bool IsPastReleaseDate()
        {
            // The six values fill the DateTime constructor's year, month, day, hour, minute and
            // second parameters. An out-of-range part throws ArgumentOutOfRangeException.
            // DateTime.Now is local time.
            return DateTime.Now > new DateTime(ResourceIds.GetInt(210007), ResourceIds.GetInt(210011), ResourceIds.GetInt(210015), ResourceIds.GetInt(210019), ResourceIds.GetInt(210023), ResourceIds.GetInt(210027));
        }

        // ----------------------------------------------------------------------------
        public static String GetOrCreateDeviceId(Android.Content.Context context)
        {
            Android.Content.ISharedPreferences prefs = context.GetSharedPreferences(StringTable.GetString2(38448), (Android.Content.FileCreationMode)ResourceIds.GetInt(210031));
            // A missing key yields "", whose length is 0.
            String retVal = prefs.GetString(StringTable.GetString2(38474), "");

            // Only a value no longer than the resource threshold is replaced. Otherwise the stored
            // id is returned unchanged on every call.
            if (retVal.Length <= ResourceIds.GetInt(210035))
            {
                Java.Util.UUID uuid = Java.Util.UUID.RandomUUID();
                Android.Content.ISharedPreferencesEditor edit = prefs.Edit();
                // The new UUID is saved before it is returned, so later calls get the same id
                // until ClearDeviceId runs.
                edit.PutString(StringTable.GetString2(38474), uuid.ToString());
                edit.Commit();

                retVal = uuid.ToString();
            }

            return retVal;
        }

        // ----------------------------------------------------------------------------
        /// <remarks>
        /// rimuove l'ID da registry (se c'è)
        /// </remarks>
        // ----------------------------------------------------------------------------
        public static void ClearDeviceId(Android.Content.Context context)
        {
            Android.Content.ISharedPreferences prefs = context.GetSharedPreferences(StringTable.GetString2(38448), (Android.Content.FileCreationMode)ResourceIds.GetInt(210039));
            Android.Content.ISharedPreferencesEditor edit = prefs.Edit();

            // Writes an empty string rather than removing the key. The next GetOrCreateDeviceId
            // sees length 0 and compares that against its threshold.
            edit.PutString(StringTable.GetString2(38474), "");
            edit.Commit();
        }

        // -----------------------------------------------------------------------
        public static String ReadStoredLicenseCode()
        {
            String licenseCode = "";

            String rootPath = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
            // This path must stay identical to the one built in WriteLicenseCode, or a saved code
            // will not be found.
            String pathStorage = rootPath + StringTable.GetString2(966) +
                                 CommandLineInvoker.CloudClientId + StringTable.GetString2(966) +
                                 CommandLineInvoker.AppFolder + StringTable.GetString2(966) +
                                 CommandLineInvoker.DataFolder + StringTable.GetString2(966);
            if (System.IO.Directory.Exists(pathStorage) == false)
            {
                // The directory is created even on a read, so calling HasStoredLicense or
                // CheckStoredLicense makes the folders.
                System.IO.Directory.CreateDirectory(pathStorage);
            }

            pathStorage += StringTable.GetString2(38483);
            if (System.IO.File.Exists(pathStorage))
            {
                System.IO.FileStream fileStream = null;
                System.IO.BinaryReader binReader = null;
                try
                {
                    fileStream = new System.IO.FileStream(pathStorage, (System.IO.FileMode)ResourceIds.GetInt(210079), (System.IO.FileAccess)ResourceIds.GetInt(210083));
                    binReader = new System.IO.BinaryReader(fileStream);

                    // BinaryReader.ReadString reads the length-prefixed string that
                    // BinaryWriter.Write(string) produces in WriteLicenseCode.
                    licenseCode = binReader.ReadString();
                }
                catch
                {
                }
                finally
                {
                    // Closing the reader also closes the stream. The second Close is harmless on a
                    // closed FileStream.
                    if (binReader != null)
                        binReader.Close();

                    if (fileStream != null)
                        fileStream.Close();
                }
            }

            return licenseCode;
        }

        // -----------------------------------------------------------------------
        /// <summary>
        /// salva il codice di attivazione su file
        /// </summary>
        // -----------------------------------------------------------------------
        private static void WriteLicenseCode(String codeStart)
        {
            String rootPath = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
            // Built the same way as in ReadStoredLicenseCode, with the separator from StringTable
            // between each CommandLineInvoker folder.
            String pathStorage = rootPath + StringTable.GetString2(966) +
                                 CommandLineInvoker.CloudClientId + StringTable.GetString2(966) +
                                 CommandLineInvoker.AppFolder + StringTable.GetString2(966) +
                                 CommandLineInvoker.DataFolder + StringTable.GetString2(966);

            if (System.IO.Directory.Exists(pathStorage) == false)
            {
                System.IO.DirectoryInfo di = System.IO.Directory.CreateDirectory(pathStorage);
            }
            pathStorage += StringTable.GetString2(38483);

            if (System.IO.File.Exists(pathStorage))
            {
                // The old file is deleted first so that the file holds only the new code. If the
                // write below fails, no stored code remains.
                System.IO.File.Delete(pathStorage);
            }

            System.IO.FileStream fileStream = null;
            System.IO.BinaryWriter binWriter = null;
            try
            {
                // The file mode and access come from resources and must permit creating and
                // writing the file.
                fileStream = new System.IO.FileStream(pathStorage, (System.IO.FileMode)ResourceIds.GetInt(210123), (System.IO.FileAccess)ResourceIds.GetInt(210127));
                binWriter = new System.IO.BinaryWriter(fileStream);

                // Written as a length-prefixed string so that ReadString can read it back.
                binWriter.Write(codeStart);
            }
            catch
            {

            }
            finally
            {
                if (binWriter != null)
                    binWriter.Close();

                if (fileStream != null)
                    fileStream.Close();
            }
        }
    }
}
