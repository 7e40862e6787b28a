/*
 * Loads a survey document described by a positional list of string arguments. RunTask unpacks
 * those arguments and opens the file through Interpreter, converting it first when its code page
 * differs from CodePage. It then either initializes a new project or walks the file record by
 * record. DispatchRecord maps each record type to one ReadRecordNN handler, either by subtracting
 * a base and switching on the remainder or by exact equality. Both methods share state through the
 * fields aborted, filePath, usesConvertedFile and currentRecord, and every dialog is posted to the
 * UI thread through the main activity.
 */
using System;

namespace Surveying
{
    public partial class CommandLineInvoker
    {
        /// <summary>
        /// Returns true only when succeeded ends set and aborted matches a resource-defined value;
        /// otherwise it returns another resource-defined flag. progress may be null, in which case
        /// no percentages are reported and no result dialog is posted. args must hold an entry at
        /// every index read below, or the indexing throws before any file is opened.
        /// </summary>
        private bool RunTask(MIRITIA.Dialogs.ProgressDialogTaskUpdateProgressProc progress, params Java.Lang.String[] args)
        {
            // succeeded and aborted start from resource flags and are reassigned on each branch
            // below. aborted is a field, so other members of the partial class see the value left
            // by this run.
            bool succeeded = ResourceIds.GetInt(101610) != 0;
            aborted = ResourceIds.GetInt(101614) != 0;
            // Every argument is fetched by a position stored in ResourceIds, so changing the
            // argument order means changing those entries rather than this code.
            filePath = args[ResourceIds.GetInt(101618)].ToString();
            // Convert.ToBoolean throws FormatException unless the text is "True" or "False" in any
            // letter case, and nothing in this method catches that.
            bool createProject = Convert.ToBoolean(args[ResourceIds.GetInt(101622)].ToString());
            string name = args[ResourceIds.GetInt(101626)].ToString();
            string description = args[ResourceIds.GetInt(101630)].ToString();
            string packageText = args[ResourceIds.GetInt(101634)].ToString();
            string site = args[ResourceIds.GetInt(101638)].ToString();
            string author = args[ResourceIds.GetInt(101642)].ToString();
            double scaling = MIRITIA.Core.Common.StringToDouble(args[ResourceIds.GetInt(101646)].ToString());
            double zScaling = MIRITIA.Core.Common.StringToDouble(args[ResourceIds.GetInt(101650)].ToString());
            string profile = args[ResourceIds.GetInt(101654)].ToString();
            string room = args[ResourceIds.GetInt(101658)].ToString();
            // The counter starts from a resource value and is passed by ref into DispatchRecord,
            // so one count runs across the whole read loop.
            int recordCounter = ResourceIds.GetInt(101662);

            // PrepareImport runs only when an existing file is imported; building a new project
            // skips it.
            if (!createProject)
            {
                PrepareImport(filePath);
            }

            // With no path, only a warning is shown and nothing is opened, so the return value
            // comes from the initial flags. A path that fails the length test below likewise falls
            // straight through to the final return.
            if (filePath == null)
            {
                MIRITIA.Messages.MessageWarningOK(XPAD.MainActivity.AppActivity, StringTable.GetString2(15482), pointNames[ResourceIds.GetInt(101666)]);
            }
            else if (filePath.Length > ResourceIds.GetInt(101670))
            {
                // opened decides whether any loading happens at all; it keeps this initial flag
                // when Interpreter.Open fails.
                bool opened = ResourceIds.GetInt(101674) != 0;
                if (Interpreter.Open(filePath, createProject))
                {
                    // A file whose code page differs from CodePage is converted by ImportDocument
                    // and then opened a second time, so the read loop always works on the file as
                    // it stands after conversion.
                    if (Interpreter.FileCodePage != CodePage)
                    {
                        usesConvertedFile = ResourceIds.GetInt(101678) != 0;
                        SetBusy(ResourceIds.GetInt(101682) != 0);
                        string convertedPath;
                        // ImportDocument's bool is turned into 0 or 1 and compared with a resource
                        // value to set aborted; convertedPath is not used afterwards.
                        aborted = (ImportDocument(progress, filePath, out convertedPath, ResourceIds.GetInt(101686) != 0, ResourceIds.GetInt(101690) != 0) ? 1 : 0) == ResourceIds.GetInt(101694);
                        if (!aborted)
                        {
                            // The file is reopened only when the conversion was not aborted;
                            // otherwise opened keeps its initial flag and nothing is loaded.
                            opened = Interpreter.Open(filePath, ResourceIds.GetInt(101698) != 0);
                        }
                    }
                    else
                    {
                        opened = ResourceIds.GetInt(101702) != 0;
                    }
                }
                else
                {
                    aborted = ResourceIds.GetInt(101706) != 0;
                }

                if (opened)
                {
                    // currentRecord is cleared before any handler runs, so the first record read
                    // starts with no current record.
                    currentRecord = null;
                    usesConvertedFile = ResourceIds.GetInt(101710) != 0;
                    try
                    {
                        if (createProject)
                        {
                            InitializeProject(name, description, site, author, scaling, zScaling, profile, room);
                            // An archive is imported only when packageText is longer than a
                            // threshold, and then ImportArchive's result decides succeeded.
                            if (packageText.Length > ResourceIds.GetInt(101714))
                            {
                                succeeded = ImportArchive(packageText);
                            }
                            else
                            {
                                succeeded = ResourceIds.GetInt(101718) != 0;
                            }
                        }
                        else
                        {
                            // totalSize is read once before the loop, so every percentage is
                            // measured against the size at open time.
                            long totalSize = Interpreter.TotalSize;
                            int nextProgress = ResourceIds.GetInt(101722);
                            Interpreter.Start();
                            while (!Interpreter.EndOfData())
                            {
                                // The product is formed in double before dividing, so large
                                // positions cannot overflow integer math. For example, Position
                                // 250 of totalSize 1000 yields a quarter of the resource scale
                                // factor, truncated toward zero.
                                int percent = (int)(ResourceIds.GetDouble(101726) * Interpreter.Position / totalSize);
                                // A callback fires only when percent reaches nextProgress, and the
                                // threshold then moves up by one fixed step. Records inside one
                                // step produce no calls, and a jump across several steps still
                                // produces a single call.
                                if (percent >= nextProgress)
                                {
                                    if (progress != null)
                                    {
                                        progress(percent);
                                    }
                                    nextProgress += ResourceIds.GetInt(101734);
                                }

                                // The handler runs before the validity check, so even the record
                                // that stops the loop has already been dispatched.
                                DispatchRecord(Interpreter.RecordType, ref recordCounter);

                                // An invalid record sets aborted and leaves the loop early.
                                if (!Interpreter.IsRecordValid())
                                {
                                    aborted = ResourceIds.GetInt(101766) != 0;
                                    succeeded = ResourceIds.GetInt(101770) != 0;
                                    break;
                                }
                            }
                            succeeded = ResourceIds.GetInt(101774) != 0;
                        }

                        // ImportSurveyFile runs for both new projects and imports, and also after
                        // an aborted read loop, before any result check.
                        ImportSurveyFile();

                        if (succeeded && !aborted)
                        {
                            // VolumeStore is written only when at least one of name, description,
                            // profile or room is longer than its threshold. profile takes part in
                            // the test but is not stored here.
                            if (name.Length > ResourceIds.GetInt(101778) || description.Length > ResourceIds.GetInt(101782) || profile.Length > ResourceIds.GetInt(101786) || room.Length > ResourceIds.GetInt(101790))
                            {
                                VolumeStore.SecondText = description;
                                VolumeStore.FirstText = name;
                                VolumeStore.LastText = room;
                                VolumeStore.Write(Interpreter);
                            }
                        }

                        // Layers are reset, external documents prepared and the after-open event
                        // raised only on a successful, unaborted load.
                        if (succeeded && !aborted)
                        {
                            ResetLayers();
                            PrepareExternalDocuments(progress);
                            RaiseAfterOpenDocument();
                        }

                        // importFinished is called whenever it is set and the try block reached
                        // this point, whether the load succeeded or not; an exception thrown
                        // earlier skips it.
                        if (importFinished != null)
                        {
                            importFinished();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Only exceptions raised after the file was opened are caught here. The
                        // error notice is shown on the UI thread and both flags are reset from
                        // resources, which steers the code below toward the failure branch.
                        ErrorNotice notice = new ErrorNotice();
                        notice.Error = ex;
                        notice.Owner = this;
                        succeeded = ResourceIds.GetInt(101794) != 0;
                        aborted = ResourceIds.GetInt(101798) != 0;
                        XPAD.MainActivity.AppActivity.RunOnUiThread(new Action(notice.Show));
                    }

                    // The failure path calls SetBusy before posting its message. Both result
                    // messages are posted only when a progress callback was given.
                    if (!succeeded || aborted)
                    {
                        SetBusy(ResourceIds.GetInt(101802) != 0);
                        if (progress != null)
                        {
                            XPAD.MainActivity.AppActivity.RunOnUiThread(new Action(ShowImportFailed));
                        }
                    }
                    else if (progress != null)
                    {
                        XPAD.MainActivity.AppActivity.RunOnUiThread(new Action(ShowImportSucceeded));
                    }
                }
            }

            // succeeded is checked first, so a failed load returns the fallback flag whatever
            // aborted holds.
            if (succeeded)
            {
                return (aborted ? 1 : 0) == ResourceIds.GetInt(101806);
            }
            return ResourceIds.GetInt(101810) != 0;
        }

        /// <summary>
        /// Types at or below a resource limit go through up to three switches, each with its own
        /// base. The first switch with a matching case calls the handler and returns, so where
        /// ranges overlap the earlier switch wins. Above the limit, three exact values are tested,
        /// and any other type is silently ignored.
        /// </summary>
        private void DispatchRecord(short recordType, ref int recordCounter)
        {
            if (recordType <= ResourceIds.GetInt(101738))
            {
                switch (recordType - ResourceIds.GetInt(101742))
                {
                    case 0:
                        ReadRecord14(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
                        return;
                    case 1:
                        ReadRecord15(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
                        return;
                    case 2:
                        ReadRecord05(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
                        return;
                    case 3:
                        ReadRecord06(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
                        // GpsStore is aligned with the orientation held by Formatter.Coordinates2
                        // once this record has been read.
                        GpsStore.SetOrientation(Formatter.Coordinates2.CoordsOrientation);
                        return;
                    case 4:
                        ReadRecord01(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
                        return;
                    case 5:
                        ReadRecord02(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
                        return;
                    case 6:
                        ReadRecord07(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
                        return;
                    case 7:
                        ReadRecord08(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
                        return;
                    case 8:
                        ReadRecord03(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
                        return;
                    case 9:
                        ReadRecord00(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
                        return;
                    case 10:
                        ReadRecord10(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
                        return;
                    case 11:
                        ReadRecord12(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
                        return;
                    case 12:
                        ReadRecord13(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
                        return;
                    case 13:
                        ReadRecord11(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
                        return;
                    case 14:
                        ReadRecord04(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
                        return;
                    case 15:
                        ReadRecord38(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
                        return;
                    case 16:
                        ReadRecord39(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
                        return;
                    case 17:
                        ReadRecord09(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
                        return;
                }

                // This second switch is reached only when the type matched no case in the first
                // one.
                switch (recordType - ResourceIds.GetInt(101746))
                {
                    case 0:
                        ReadRecord16(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
                        return;
                    case 1:
                        ReadRecord21(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
                        return;
                    case 2:
                        ReadRecord18(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
                        return;
                    case 3:
                        ReadRecord19(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
                        return;
                    case 4:
                        ReadRecord20(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
                        return;
                    case 5:
                        ReadRecord17(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
                        return;
                    case 6:
                        ReadRecord40(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
                        return;
                }

                // Offsets 8 and 13 to 19 have no case here, so those types fall through to the
                // return and are skipped. ReadRecord22 is the only handler that receives
                // recordCounter, and it receives it by ref.
                switch (recordType - ResourceIds.GetInt(101750))
                {
                    case 0:
                        ReadRecord22(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine, ref recordCounter);
                        return;
                    case 1:
                        ReadRecord23(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
                        return;
                    case 2:
                        ReadRecord26(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
                        return;
                    case 3:
                        ReadRecord27(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
                        return;
                    case 4:
                        ReadRecord28(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
                        return;
                    case 5:
                        ReadRecord24(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
                        return;
                    case 6:
                        ReadRecord25(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
                        return;
                    case 7:
                        ReadRecord31(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
                        return;
                    case 9:
                        ReadRecord32(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
                        return;
                    case 10:
                        ReadRecord34(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
                        return;
                    case 11:
                        ReadRecord35(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
                        return;
                    case 12:
                        ReadRecord37(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
                        return;
                    case 20:
                        ReadRecord29(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
                        return;
                }
                // Lower-range types that match no case end here with no handler called.
                return;
            }

            // Above the limit, only these three exact values are handled, and each match calls
            // just one handler.
            if (recordType == ResourceIds.GetInt(101754))
            {
                ReadRecord30(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
                return;
            }
            if (recordType == ResourceIds.GetInt(101758))
            {
                ReadRecord33(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
                return;
            }
            if (recordType == ResourceIds.GetInt(101762))
            {
                ReadRecord36(Interpreter.RecordCode, Interpreter.RecordFields, Interpreter.RecordLine);
            }
        }
    }
}
