/*
 * Exports the open job to KML from an Android screen. OnCreate loads localized captions, fills the
 * altitude-mode, image-type and archive-type pickers, and fixes the output folder from the
 * document's file name. The Export button starts a progress-dialog task whose worker,
 * RunTask_Export, maps the picker positions to KML settings and hands the document's survey,
 * surface and drawing callbacks to TGoogleEarthKML.Export. On success, CompleteTask_Export opens
 * ShareFileActivity2 with the folder, MIME type and chosen extension; when that activity returns,
 * this screen closes. The static RefreshKmlSketches moves a temporary sketch folder next to a KML
 * file, rewrites folder names inside the file and can pack both into an archive.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MIRITIA.Components;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Dialogs;
using MIRITIA.ImportExport;
using MIRITIA.Monitor;
using System;
using System.IO;
using Java.Lang;
using Ionic.Zip;
using Surveying;

namespace XPAD.ImportExport
{
  /// <summary>
  /// Implements the toolbar listener so that OnBarItemClicked receives bottom-bar taps. The panel
  /// fields are bound in OnCreate and read again by the export worker and the completion callback.
  /// </summary>
  [Activity(Label = "ExportKML")]			
  public class ExportKMLActivity : BaseActivity, ToolBar.IOnBarListener
  {
      #region Private Constant

      // FormClose
      private const Int16 CFormCloseNone = 0;
      private const Int16 CFormCloseWithOk = 1;

      // ExportMode
      private const Int16 CFileInMemoyWithSketchinfKMl = 1;
      #endregion

      #region Private Fields
      private PanelLabelInput fPanel_FileName;
      private PanelComboInput fPanel_AltitudeMode;
      private PanelSwitchInput fPanel_ShowPoint;
      private PanelSwitchInput fPanel_ShowTIN;
      private PanelComboInput fPanel_ImageType;
      private PanelComboInput fPanel_ZipFile;
      /// <summary>
      /// Set from MainActivity.AppActivity in OnCreate. Its FileName gives both the output folder
      /// and the export's base name, and its Survey, Drawing and surface members supply the data
      /// callbacks for Export.
      /// </summary>
      private CommandLineInvoker fXPADDocument;
      private string fKMLOutputDir;

      /// <summary>
      /// Loaded once in OnCreate. Every caption, title and message is read from it by index, so
      /// each index must stay within the array that LoadStrings returns.
      /// </summary>
      private string[] fLanguageStrings;

      #endregion

      #region Constructor, Activate,Deactivate

      /// <summary>
      /// SetContentView must run before the FindViewById calls; otherwise the panels are not yet in
      /// the view tree and the lookups find nothing.
      /// </summary>
      protected override void OnCreate(Bundle bundle)
      {
          base.OnCreate(bundle);

          //************************************************
          //Set the LanguageManager
          fLanguageStrings = MIRITIA.LanguageManager.LoadStrings(ResourceIds.GetInt(8092));

          //************************************************
          //Layout
          SetContentView(Resource.Layout.View_Export_KML);

          //************************************************

          //Define Toolbars properties
          AppBar.Title = fLanguageStrings[ResourceIds.GetInt(8100)];
          // The order of these buttons sets the positions OnBarItemClicked switches on: Exit is 0
          // and Export is 1. Help is 2 and has no case there, so a Help tap does nothing on this
          // screen.
          BottomBar.AddButtonWithImage(Resource.Drawable.ic_Exit, fLanguageStrings[ResourceIds.GetInt(8104)]);
          BottomBar.AddButtonWithImage(Resource.Drawable.ic_Export, fLanguageStrings[ResourceIds.GetInt(8108)]);
          BottomBar.AddButtonWithImage(Resource.Drawable.ic_Help, MIRITIA.LanguageManager.LanguageStrings.BarHelp);

          BottomBar.RegisterBarListener(this);

          fPanel_FileName = FindViewById<PanelLabelInput>(Resource.Id.Panel_ExportKML_Export);
          fPanel_AltitudeMode = FindViewById<PanelComboInput>(Resource.Id.Panel_ExportKML_AltitudeMode);
          fPanel_ShowTIN = FindViewById<PanelSwitchInput>(Resource.Id.Panel_ExportKML_TIN);
          fPanel_ShowPoint = FindViewById<PanelSwitchInput>(Resource.Id.Panel_ExportKML_Points);
          fPanel_ImageType = FindViewById<PanelComboInput>(Resource.Id.Panel_ExportKML_ImageType);

          fPanel_ZipFile = FindViewById<PanelComboInput>(Resource.Id.Panel_ExportKML_ZipType);

          fPanel_FileName.Caption = fLanguageStrings[ResourceIds.GetInt(8140)];
          // The order of these three labels must match the switch in RunTask_Export: position 0 is
          // absolute, 1 is clamp to ground and 2 is relative to ground.
          string[] sAlitudeMode = new[]
          {
                    fLanguageStrings[ResourceIds.GetInt(8152)],
                    fLanguageStrings[ResourceIds.GetInt(8160)],
                    fLanguageStrings[ResourceIds.GetInt(8168)]
                };

          fPanel_AltitudeMode.Caption = fLanguageStrings[ResourceIds.GetInt(8172)];
          fPanel_AltitudeMode.ComboComponent.SetDialogStyle(Android.Resource.Style.ThemeDeviceDefaultLight);
          fPanel_AltitudeMode.ComboComponent.SetSpinner(fPanel_AltitudeMode.Caption, sAlitudeMode, (int)ECollectionType.cmCollection);

          //Switch Buttons..
          fPanel_ShowTIN.Caption = fLanguageStrings[ResourceIds.GetInt(8184)];
          // Both switches start off, so an export with no user changes includes neither the TIN
          // nor the points.
          fPanel_ShowTIN.SwitchComponent.Checked = false;
          fPanel_ShowPoint.Caption = fLanguageStrings[ResourceIds.GetInt(8192)];
          fPanel_ShowPoint.SwitchComponent.Checked = false;

          // Only the points switch has a handler. It ties the image-type picker's visibility to
          // whether points are exported.
          fPanel_ShowPoint.SwitchComponent.OnChangedValue += ShowPointPanel_CheckedChanged;

          string[] sImageType = new[]
          {
                    fLanguageStrings[ResourceIds.GetInt(8240)],
                    fLanguageStrings[ResourceIds.GetInt(8248)],
                    fLanguageStrings[ResourceIds.GetInt(8256)]
                };

          fPanel_ImageType.Caption = fLanguageStrings[ResourceIds.GetInt(8260)];
          fPanel_ImageType.ComboComponent.SetDialogStyle(Android.Resource.Style.ThemeDeviceDefaultLight);
          fPanel_ImageType.ComboComponent.SetSpinner(fPanel_ImageType.Caption, sImageType, (int)ECollectionType.cmCollection);

      
          // Position 0 keeps a plain KML and position 1 asks for a zipped KMZ. GetTitleContent and
          // the share intent's PARAM_ZIPKMLFILE flag both test these positions, so the order here
          // must not change.
          string[] sZipType = new[]
          {
                    fLanguageStrings[ResourceIds.GetInt(8208)],
                    fLanguageStrings[ResourceIds.GetInt(8216)]
                };

          fPanel_ZipFile.Caption = fLanguageStrings[ResourceIds.GetInt(8220)];
          fPanel_ZipFile.ComboComponent.SetDialogStyle(Android.Resource.Style.ThemeDeviceDefaultLight);
          fPanel_ZipFile.ComboComponent.SetSpinner(fPanel_ZipFile.Caption, sZipType, (int)ECollectionType.cmCollection);
         
          //************************************************

          fXPADDocument = MainActivity.AppActivity.Document;
          // The KML file sits next to the job file, so every export of the same job writes the
          // same file.
          fKMLOutputDir = Path.Combine(
              Path.GetDirectoryName(fXPADDocument.FileName),
              CommandLineInvoker.DefaultKMLDir);
      }

      /// <summary>
      /// Gone rather than Invisible makes the hidden picker take no layout space. The separator
      /// under the points panel follows the same switch state.
      /// </summary>
      void ShowPointPanel_CheckedChanged(object sender, EventArgs e)
      {
          PanelComboInput component = fPanel_ImageType;
          int visibility;
          if (!fPanel_ShowPoint.SwitchComponent.Checked)
          {

              visibility = (int)ViewStates.Gone;
          }
          else
          {
              visibility = (int)ViewStates.Visible;
          }
          component.Visibility = (ViewStates)visibility;
          fPanel_ShowPoint.Separator_Visibility = (fPanel_ShowPoint.SwitchComponent.Checked) ? ViewStates.Visible : ViewStates.Gone;
      }

      #endregion

      #region Public Methods

      #endregion

      #region Private Methods

      /// <summary>
      /// Fire the Bar Items Click Event
      /// </summary>
      /// <param name="sender">ToolBar Sender</param>
      /// <param name="position">Position</param>
      public void OnBarItemClicked(ToolBar sender, int position)
      {
          // Taps from any toolbar other than BottomBar are ignored.
          if (sender == BottomBar)
          {
              switch (position)
              {
                  case 0:			//Close
                      //Indica che la form è stata chiusa senza aver compiuto nulla
                      SetResult(Result.Canceled);

                      this.Finish();
                      break;
                  case 1:			//Export
                      DoExportFile();
                      break;
              }
          }
      }

      /// <summary>
      /// An exception while building or starting the task is swallowed, so a failed start shows no
      /// message. Exceptions inside the worker are caught there and reported as false instead.
      /// </summary>
      private void DoExportFile()
      {
          try
          {
          //Esegue l'Export con la progress dialog
          new ProgressDialogTask(this,
              fLanguageStrings[ResourceIds.GetInt(8292)],
              fLanguageStrings[ResourceIds.GetInt(8296)],
              RunTask_Export,
              CompleteTask_Export,
              false).Execute("");
          }
          catch
          {
              return;
          }
      }

      /// <summary>
      /// Returns the export's bool, or false if anything throws. The picker and switch values are
      /// read here, at run time, so they reflect the choices at the moment Export was tapped.
      /// </summary>
      private bool RunTask_Export(ProgressDialogTaskUpdateProgressProc fUpdateProgressProc,
          params Java.Lang.String[] p_param)
      {

          try
          {
              int ExportErr = MainActivity.ET_EXPORT_RESULT_OK;
              Google.KML.geAltitudeModeEnum geAltitudeMode;
              // Example: position 2 gives RelativeToGround, while any position outside 0 to 2,
              // such as -1 when nothing is selected, falls back to Absolute.
              switch (fPanel_AltitudeMode.ComboComponent.SelectedItemPosition)
              {
                  case 0:
                      geAltitudeMode = Google.KML.geAltitudeModeEnum.Absolute;
                      break;
                  case 1:
                      geAltitudeMode = Google.KML.geAltitudeModeEnum.ClampToGround;
                      break;
                  case 2:
                      geAltitudeMode = Google.KML.geAltitudeModeEnum.RelativeToGround;
                      break;
                  default:
                      geAltitudeMode = Google.KML.geAltitudeModeEnum.Absolute;
                      break;
              }

              // The job's name without its extension becomes the export's base name, and the two
              // switches and GetKmlImageType pass through the user's content choices.
              TGoogleEarthKML kmlexport = new TGoogleEarthKML(
                  this,
                  fXPADDocument.FileName,
                  fKMLOutputDir,
                  System.IO.Path.GetFileNameWithoutExtension(fXPADDocument.FileName),
                  geAltitudeMode,
                  CommandLineInvoker.ImageFolderSuffix,
                  CommandLineInvoker.StrDefaultExportFolder,
                  fPanel_ShowTIN.SwitchComponent.Checked,
                  fPanel_ShowPoint.SwitchComponent.Checked,
                  GetKmlImageType());

              // The progress callback is attached for this single Export call and detached after
              // it. Removing a fresh delegate that wraps the same fUpdateProgressProc works
              // because delegates compare equal by target and method.
              kmlexport.OnSetProgressBar += new UpdateProgressProc(fUpdateProgressProc);

              // Export receives method groups, not data: counts plus per-item exporters for topo
              // and reference points, GPS and TPS measurement books, LLH calculation, surfaces
              // with their triangles, and both drawing and survey drawing entities.
              bool result = kmlexport.Export(
                      fXPADDocument.Survey.External_PointCount,
                      fXPADDocument.Survey.External_ExportTopoPoint,
                      fXPADDocument.Survey.External_ExportRefPoint,
                      fXPADDocument.Survey.External_MeasBookCount,
                      fXPADDocument.Survey.External_MeasBookType,
                      fXPADDocument.Survey.External_ExportMeasBookGPS,
                      fXPADDocument.Survey.External_ExportMeasBookTPS,
                      fXPADDocument.External_CalculateLLH,
                      fXPADDocument.External_SurfacesCount,
                      fXPADDocument.External_ExportSurface,
                      fXPADDocument.External_ExportSurfaceTriangle,
                      fXPADDocument.Drawing.External_DrawingEntitiesCount,
                      fXPADDocument.Drawing.External_GetDrawingEntity,
                      fXPADDocument.Survey.External_SurveyDrawingEntitiesCount,
                      fXPADDocument.Survey.External_GetSurveyDrawingEntity,
                      out ExportErr);

              kmlexport.OnSetProgressBar -= new UpdateProgressProc(fUpdateProgressProc);

              return (result);
          }
          catch
          {
              return (false);
          }
      }

      /// <summary>
      /// Positions follow the order of sImageType in OnCreate. Any other position falls back to
      /// the first (the sketch).
      /// </summary>
      private TGoogleEarthKML.TImageType GetKmlImageType()
      {
          switch(fPanel_ImageType.ComboComponent.SelectedItemPosition)
          {
              case 0:
                  return(TGoogleEarthKML.TImageType.Sketch);
              case 1:
                  return(TGoogleEarthKML.TImageType.Original);
              case 2:
                  return(TGoogleEarthKML.TImageType.Tag);
              default:
                  return (TGoogleEarthKML.TImageType.Sketch);
          }
      }
 
      /// <summary>
      /// Chiude la ProgressBar...viene eseguito a conclusione dell'operazione
      /// </summary>
      /// <param name="p_result">risultato</param>
      private void CompleteTask_Export(bool p_result)
      {
          // A failed export only shows a short toast, and the screen stays open so the user can
          // try again.
          if (!p_result)
          {
              //Se c'è un problema mostra un messaggio di errore...
              MIRITIA.Core.Toast.MakeText(this, fLanguageStrings[ResourceIds.GetInt(8356)], ToastLength.Short).Show();
          }

          if (p_result)
          {
              //To share the file with any other app let's open the new activity ShareFileActivity2
              Intent intent = new Intent(this, typeof(ShareFileActivity2));
              // The KML file the export wrote is passed; its pictures' folder goes with it.
              intent.PutExtra(ShareFileActivity2.PARAM_SHARE_FILE, new string[1] {fKMLOutputDir});
              // The extension from GetTitleContent travels in PARAM_SHARE_EXT next to the KML MIME
              // type, so the share screen sees the chosen format.
              intent.PutExtra(ShareFileActivity2.PARAM_OPEN_INTENTTYPE, TGoogleEarthKML.MIME_TYPE);
              intent.PutExtra(ShareFileActivity2.PARAM_SHARE_EXT, GetTitleContent());
              intent.PutExtra(ShareFileActivity2.EXTRA_KEY_OPENFILE, false);
              // True only at position 1 of the archive picker. For example, choosing the second
              // entry asks ShareFileActivity2 to zip the KML.
              intent.PutExtra(ShareFileActivity2.PARAM_ZIPKMLFILE, fPanel_ZipFile.ComboComponent.SelectedItemPosition==1);

              // Started for a result so that OnActivityResult can close this screen once sharing
              // returns.
              StartActivityForResult(intent, (int)MainActivity.MainActivityReturnCode.ShareFile);

          }
      }

      private string GetTitleContent()
      {
          // Position 0 gives the KML extension. Any other position, including -1, gives KMZ.
          if (fPanel_ZipFile.ComboComponent.SelectedItemPosition == 0)
          {
              return MIRITIARoot.DefaultKMLExtension;
          }
          else
          {
              return MIRITIARoot.DefaultKMZExtension;
          }
      }

      protected override void OnActivityResult(int requestCode,
              [GeneratedEnum] Result resultCode, Intent data)
      {
          base.OnActivityResult(requestCode, resultCode, data);


          // Any result code from the share screen closes this one, including cancel, so the export
          // screen is not shown again after sharing.
          if (requestCode == (int)MainActivity.MainActivityReturnCode.ShareFile)
          {
             this.Finish();
          }

      }

      #endregion

      #region Static Methods
      /// <summary>
      /// Replaces the sketch folder of sFileName with the one built for sTmpFileName and rewrites
      /// the folder references in sFileName. It can then pack the file and folder into an archive
      /// whose extension is returned in sZipFormat; sZipFormat stays empty when both flags are
      /// false.
      /// </summary>
      public static void RefreshKmlSketches(string sTmpFileName, string sFileName, bool bZipFile, bool bShareFile, out string sZipFormat)
        {
            sZipFormat = "";
            // Paths are joined by plain concatenation, not Path.Combine, so MIRITIARoot.DefaultKMLDir
            // must carry its own separators. For a job file named "job", the folder ends in "job"
            // followed by the sketch extension.
            string sKMLDir = Path.GetDirectoryName(sFileName) + MIRITIARoot.DefaultKMLDir + Path.GetFileNameWithoutExtension(sFileName) + MIRITIARoot.DefaultKMLSketchExtension;

            // The old sketch folder is deleted first so that Directory.Move below finds no folder
            // in its way. This happens even when no temporary folder exists, which leaves
            // sFileName with no sketch folder.
            if (Directory.Exists(sKMLDir))
            {
                Directory.Delete(sKMLDir, true);
            }

            bool Create = false;

            string sTempDir = Path.GetDirectoryName(sTmpFileName) + MIRITIARoot.DefaultKMLDir + Path.GetFileNameWithoutExtension(sTmpFileName) + MIRITIARoot.DefaultKMLSketchExtension;
            // Create records whether sketches were moved. It gates both the text rewrite and
            // adding the folder to the archive.
            if (Directory.Exists(sTempDir))
            {
                Create = true;
                Directory.Move(sTempDir, sKMLDir);
            }

            if (Create)
            {
                // sFileName is read line by line into sTmpFileName, which is then copied back over
                // sFileName. Example: with temporary file tmp1.kml and target job.kml, each
                // occurrence of tmp1 plus the sketch extension becomes job plus the sketch
                // extension, so image links point to the moved folder.
                StreamReader reader = new StreamReader(sFileName);
                StreamWriter writer = new StreamWriter(sTmpFileName);

                string sReadLine = reader.ReadLine();
                while (sReadLine != null)
                {
                    sReadLine = sReadLine.Replace(Path.GetFileNameWithoutExtension(sTmpFileName) + MIRITIARoot.DefaultKMLSketchExtension,
                                                 Path.GetFileNameWithoutExtension(sFileName) + MIRITIARoot.DefaultKMLSketchExtension);
                    sReadLine = sReadLine.Replace(MIRITIARoot.DefaultKMLSketchExtension, MIRITIARoot.DefaultKMLSketchExtension);
                    sReadLine = sReadLine.Replace(MIRITIARoot.DefaultKMLSketchExtension, MIRITIARoot.DefaultKMLSketchExtension);
                    // Each line is followed by Common.CR, so the rewritten file ends its lines
                    // with Common.CR whatever the input used.
                    writer.Write(sReadLine + Common.CR);

                    sReadLine = reader.ReadLine();
                }
                reader.Close();
                writer.Flush();
                writer.Close();
                File.Copy(sTmpFileName, sFileName, true);
            }

            if (bZipFile || bShareFile)
            {
                using (ZipFile zip = new ZipFile())
                {
                    if (bZipFile)
                    {
                        // With bZipFile, a copy of sFileName is written under the KML extension,
                        // replacing any existing file of that name.
                        File.Copy(
                            sFileName,
                            Path.ChangeExtension(sFileName, MIRITIARoot.DefaultKMLExtension),
                            true); //<= die Datei wird ueberschrieben, wenn sie schon existiert.
                    }

                    // From here on, sFileName names the .kml path. It is the file added at the
                    // archive root, since the empty string means no subfolder, and it is the file
                    // deleted afterwards.
                    sFileName = Path.ChangeExtension(sFileName, MIRITIARoot.DefaultKMLExtension);
                    ZipEntry e = zip.AddFile(sFileName, "");

                    if (Create)
                    {
                        // The sketch folder is added under the same name the rewritten links use:
                        // the base name plus the sketch extension.
                        e = zip.AddDirectory(sKMLDir, Path.GetFileNameWithoutExtension(sFileName) + MIRITIARoot.DefaultKMLSketchExtension);
                    }

                    // Example: bZipFile false with bShareFile true gives the generic zip
                    // extension, while bZipFile true gives KMZ.
                    if (!bZipFile)
                    {
                        sZipFormat = MIRITIARoot.DefaultZipExtension;
                    }
                    else
                    {
                        sZipFormat = MIRITIARoot.DefaultKMZExtension;
                    }

                    // The archive is saved beside the file. For example, job.kml becomes job with
                    // the chosen archive extension.
                    zip.Save(Path.ChangeExtension(sFileName, sZipFormat));
                }

                // After archiving, the loose .kml file and the sketch folder are removed, so only
                // the archive remains.
                if (File.Exists(sFileName))
                {
                    File.Delete(sFileName);
                }
                if (Directory.Exists(sKMLDir))
                {
                    Directory.Delete(sKMLDir, true);
                }

            }
        }

      #endregion
   
  }
}
