/*
 * A form page that collects the settings for a new or edited survey job: a creation-date name, an
 * annotation, a reference job and two library references, one for survey codes and one for GIS.
 * The constructor seeds a private Bundle from either the open document (update mode) or the app
 * settings. OnCreateView builds the form and fills it back from that bundle, and OnPause writes
 * the field texts back into it, so edits survive the view being rebuilt while this fragment
 * instance lives. Each reference row keeps a full path in a field and shows only the file name
 * without extension. The path is changed through a file browser started on the owning activity or
 * through a clear option.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using XPAD.Document;
using MIRITIA.FileDialogs;
using Surveying;
using XPAD;

namespace XPAD.Document
{
	public class NewJobDataFragment : Fragment
	{
		/// <summary>
		/// Request codes passed to StartActivityForResult on the owning activity, so the file
		/// browser's result is delivered to that activity's OnActivityResult and not to this
		/// fragment.
		/// </summary>
		private const short requestOpenJobReference = 1;
		private const short requestOpenLibCodeReference = 2;
		private const short requestOpenLibGISReference = 3;
		private const short requestOpenLibGISReferenceActivity = 2;
		private const short requestOpenLibCodeReferenceActivity = 1;
		private const short requestOpenLibCodeReferenceActivity_1 = 2;
        /// <summary>
        /// Root of the inflated layout, set on each OnCreateView call.
        /// </summary>
        public View view;
		internal NewJob parentJob;
        private PanelTextInput jobNameEditComponent;
        private PanelTextInput creationDateEditComponent;
        private PanelMemoInput jobAnnotationMemoComponent;
        private PanelTextButtonInput jobReferenceComponent;
        private PanelTextButtonInput libCodeReferenceComponent;
        private PanelTextButtonInput libGISReferenceComponent;
        /// <summary>
        /// Holds field texts between view rebuilds under fixed string keys; it is separate from
        /// Android's savedInstanceState and lives only as long as this instance.
        /// </summary>
        private Android.OS.Bundle dataBundle;
        private bool testMode;
        /// <summary>
        /// Full paths of the chosen files, returned by the public properties; the matching edit
        /// fields show only the file name without extension.
        /// </summary>
        private string jobReference = "";
        private string libCodeReference = "";
        private string libGISReference = "";
		public NewJobDataFragment()
			: base()
		{
		}
		/// <summary>
		/// Everything shown later by OnCreateView is decided here, from the document and settings
		/// as they are at construction time. The Bundle is filled first so that the first
		/// restoreDataBundle has values to show.
		/// </summary>
		public NewJobDataFragment(NewJob activity):
			base()
		{
			jobReference = "";
			libCodeReference = "";
			libGISReference = "";
			parentJob = activity;
			// A nonzero resource value turns on a one-time restore path in restoreDataBundle.
			testMode = ResourceIds.GetInt(100518) != 0;
			dataBundle = new Bundle();
			if (parentJob.bUpdateMode)
			{
				jobReference = MainActivity.AppActivity.Document.DocumentProperties.filePath;
				// In update mode the survey-code path is rebuilt from the app data folder and the
				// current library name, with no extension appended.
				libCodeReference = (MainActivity.AppDataFolder + "/surveycode/" + MainActivity.AppActivity.Document.DocumentSettings.CurrentLibrary.Name);
				libGISReference = MainActivity.AppActivity.Document.DocumentProperties.inputGISLibReference;
				dataBundle.PutString("jobNameText", Path.GetFileNameWithoutExtension(MainActivity.AppActivity.Document.FileName));
				dataBundle.PutString("jobReferenceText", Path.GetFileNameWithoutExtension(MainActivity.AppActivity.Document.DocumentProperties.filePath));
				dataBundle.PutString("jobAnnotationText", MainActivity.AppActivity.Document.DocumentProperties.annotation);
				dataBundle.PutString("libCodeReferenceText", MainActivity.AppActivity.Document.DocumentSettings.CurrentLibrary.Name);
				dataBundle.PutString("libGISReferenceText", Path.GetFileNameWithoutExtension(MainActivity.AppActivity.Document.DocumentProperties.inputGISLibReference));
			}
			else
			{
				// For a new job the survey-code file is the configured reference list plus
				// ".xpscl" in the surveycode folder, and the field shows the list name as
				// configured.
				libCodeReference = (MainActivity.AppDataFolder + "/surveycode/" + MainActivity.AppActivity.AppSettings.RefSurveyCodeList + ".xpscl");
				libGISReference = MainActivity.AppActivity.AppSettings.RefLibGIS;
				dataBundle.PutString("libCodeReferenceText", MainActivity.AppActivity.AppSettings.RefSurveyCodeList);
				dataBundle.PutString("libGISReferenceText", Path.GetFileNameWithoutExtension(libGISReference));
			}
		}

        /// <summary>
        /// Called again whenever the view is rebuilt; the field texts set here are defaults that
        /// restoreDataBundle at the end overwrites with saved values.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			view = inflater.Inflate(Resource.Layout.NewJobDataFragmentLayout, container, false);
			jobNameEditComponent = (PanelTextInput)view.FindViewById(Resource.Id.JobNameEditComponent);
			jobNameEditComponent.Caption = parentJob.Labels[(0)];
			jobNameEditComponent.EditComponent.SetEnabled(false);
			jobNameEditComponent.EditComponent.Text = parentJob.jobName;
			creationDateEditComponent = (PanelTextInput)view.FindViewById(Resource.Id.JobCreationDateTimeEditComponent);
			creationDateEditComponent.Caption = parentJob.Labels[(1)];
			// A stored creation date longer than 10 characters is shown as is. Anything shorter,
			// including empty, is replaced by a generated year_month_day_index name.
			if (parentJob.jobCreationDate.Length > 10)
			{
				creationDateEditComponent.EditComponent.Text = parentJob.jobCreationDate;
			}
			else
			{
				creationDateEditComponent.EditComponent.Text = getdefaultcreatedate();
			}
			// The creation-date field is editable only when updating; for a new job the field only
			// receives focus.
			creationDateEditComponent.EditComponent.Enabled = parentJob.bUpdateMode;
			if (!parentJob.bUpdateMode)
			{
				SetJobNameFocus();
			}
			jobAnnotationMemoComponent = (PanelMemoInput)view.FindViewById(Resource.Id.JobAnnotationMemoComponent);
			jobAnnotationMemoComponent.Caption = parentJob.Labels[(2)];
			jobAnnotationMemoComponent.EditComponent.SetSingleLine(false);
			jobReferenceComponent = (PanelTextButtonInput)view.FindViewById(Resource.Id.JobReferenceComponent);
			jobReferenceComponent.Caption = parentJob.Labels[(3)];
            jobReferenceComponent.EditComponent.OnEditButtonClick += new EventHandler(this.jobReferenceComponent_EditComponent_OnEditButtonClick);
			jobReferenceComponent.EditComponent.Text = parentJob.Labels[(4)];
			jobReferenceComponent.EditComponent.ReadOnly = true;
			libCodeReferenceComponent = (PanelTextButtonInput)view.FindViewById(Resource.Id.LibCodeReferenceComponent);
			libGISReferenceComponent = (PanelTextButtonInput)view.FindViewById(Resource.Id.LibGISRerenceComponent);
			libCodeReferenceComponent.Visibility = ViewStates.Visible;
			libGISReferenceComponent.Visibility = ViewStates.Visible;
			libCodeReferenceComponent.Visibility = ViewStates.Visible;
			libCodeReferenceComponent.EditComponent.ReadOnly = true;
			// When the license check is true the GIS row is set to Gone, so it takes no layout
			// space; the reference path itself is still kept and returned.
			if (LicenseManager.IsFeatureTen())
			{
				libGISReferenceComponent.Visibility = (Android.Views.ViewStates)ViewStates.Gone;
			}
			// In update mode the GIS field is enabled; otherwise it is made read-only and changed
			// only through its button.
			if (parentJob.bUpdateMode)
			{
				libGISReferenceComponent.EditComponent.Enabled = true;
			}
			else
			{
				libGISReferenceComponent.EditComponent.ReadOnly = true;
			}
			libCodeReferenceComponent.Caption = parentJob.Labels[(5)];
			libGISReferenceComponent.Caption = parentJob.Labels[(6)];
			libCodeReferenceComponent.EditComponent.Text = parentJob.Labels[(7)];
			libGISReferenceComponent.EditComponent.Text = parentJob.Labels[(8)];
			libCodeReferenceComponent.EditComponent.OnEditButtonClick += new EventHandler(this.libCodeReferenceComponentEditComponent_OnEditButtonClick);
			libGISReferenceComponent.EditComponent.OnEditButtonClick += new EventHandler(this.libGISReferenceComponentEditComponent_OnEditButtonClick);
			// Must run last so saved texts replace the label defaults set above.
			restoreDataBundle();
			return view;
		}
		/// <summary>
		/// Builds the stem from the current year, month and day without zero padding, so month 3,
		/// day 7 gives year_3_7. It then tries the indices 0, 1, 2 and so on, and returns the first
		/// name for which File.Exists is false for the path under the job folder plus
		/// JobFolderSuffix. The first try is therefore year_3_7_0.
		/// </summary>
		private string getdefaultcreatedate()
		{
			int ext_idx = (0);
			string tmp = DateTime.Now.Year.ToString() + "_" + DateTime.Now.Month.ToString() + "_" + DateTime.Now.Day.ToString();
			string result = tmp + "_" + ext_idx.ToString();
			while (File.Exists(Path.Combine(parentJob.jobFolder + "/" + parentJob.jobName + CommandLineInvoker.JobFolderSuffix, result + CommandLineInvoker.DirectorySeparator)))
			{
				ext_idx += 1;
				result = tmp + "_" + ext_idx.ToString();
			}
			return result;
		}
		/// <summary>
		/// Picks one of three ways to refill the fields, then puts a placeholder label into any
		/// reference field left empty.
		/// </summary>
		private void restoreDataBundle()
		{
			if (parentJob.bUpdateMode)
			{
				creationDateEditComponent.EditComponent.Text = dataBundle.GetString("jobNameText");
				jobReferenceComponent.EditComponent.Text = dataBundle.GetString("jobReferenceText");
				jobAnnotationMemoComponent.EditComponent.Text = dataBundle.GetString("jobAnnotationText");
				libCodeReferenceComponent.EditComponent.Text = dataBundle.GetString("libCodeReferenceText");
				libGISReferenceComponent.EditComponent.Text = dataBundle.GetString("libGISReferenceText");
			}
			else if (testMode)
			{
				testMode = false;
				libCodeReferenceComponent.EditComponent.Text = dataBundle.GetString("libCodeReferenceText");
				libGISReferenceComponent.EditComponent.Text = dataBundle.GetString("libGISReferenceText");
				SaveDataBundle();
			}
			else
			{
				creationDateEditComponent.EditComponent.Text = dataBundle.GetString("jobNameText");
				jobReferenceComponent.EditComponent.Text = dataBundle.GetString("jobReferenceText");
				jobAnnotationMemoComponent.EditComponent.Text = dataBundle.GetString("jobAnnotationText");
				libCodeReferenceComponent.EditComponent.Text = dataBundle.GetString("libCodeReferenceText");
				libGISReferenceComponent.EditComponent.Text = dataBundle.GetString("libGISReferenceText");
			}
			// An empty field gets a label text. The edit-button handlers compare the field against
			// other label entries to decide whether a file is already chosen.
			if (jobReferenceComponent.EditComponent.Text.Length <= 0)
			{
				jobReferenceComponent.EditComponent.Text = parentJob.Labels[(10)];
			}
			if (libCodeReferenceComponent.EditComponent.Text.Length <= 0)
			{
				libCodeReferenceComponent.EditComponent.Text = parentJob.Labels[(11)];
			}
			if (libGISReferenceComponent.EditComponent.Text.Length <= 0)
			{
				libGISReferenceComponent.EditComponent.Text = parentJob.Labels[(12)];
			}
		}
		/// <summary>
		/// Saving on pause keeps the typed texts for the next OnCreateView; values set between this
		/// save and the rebuild are not captured.
		/// </summary>
		public override void OnPause()
		{
			base.OnPause();
			SaveDataBundle();
		}
		/// <summary>
		/// Stores only the displayed texts, not the full paths held in the reference fields, which
		/// stay in the fragment's fields.
		/// </summary>
		private void SaveDataBundle()
		{
			dataBundle.PutString("jobNameText", creationDateEditComponent.EditComponent.Text);
			dataBundle.PutString("jobReferenceText", jobReferenceComponent.EditComponent.Text);
			dataBundle.PutString("jobAnnotationText", jobAnnotationMemoComponent.EditComponent.Text);
			dataBundle.PutString("libCodeReferenceText", libCodeReferenceComponent.EditComponent.Text);
			dataBundle.PutString("libGISReferenceText", libGISReferenceComponent.EditComponent.Text);
		}
		public string JobName
		{
			get
			{
				return creationDateEditComponent.EditComponent.Text;
			}
		}
		public string JobAnnotation
		{
			get
			{
				return jobAnnotationMemoComponent.EditComponent.Text;
			}
		}
		/// <summary>
		/// Full path as chosen or seeded, or empty after the clear option; the displayed name may
		/// differ from it.
		/// </summary>
		public string JobReference
		{
			get
			{
				return jobReference;
			}
		}
		public string LibCodeReference
		{
			get
			{
				return libCodeReference;
			}
		}
		public string LibGISReference
		{
			get
			{
				return libGISReference;
			}
		}
		public void SetJobNameFocus()
		{
			creationDateEditComponent.EditComponent.RequestFocus();
		}
		/// <summary>
		/// Public setters update both the stored full path and the field text. For example,
		/// "/x/surveycode/Std.xpscl" is stored whole and the field shows "Std".
		/// </summary>
		public void SetJobReference(String fileName)
		{
			jobReference = fileName;
			jobReferenceComponent.EditComponent.Text = Path.GetFileNameWithoutExtension(fileName);
		}
		public void SetLibCodeReference(String fileName)
		{
			libCodeReference = fileName;
			libCodeReferenceComponent.EditComponent.Text = Path.GetFileNameWithoutExtension(fileName);
		}
		public void SetLibGISReference(String fileName)
		{
			libGISReference = fileName;
			libGISReferenceComponent.EditComponent.Text = Path.GetFileNameWithoutExtension(fileName);
		}
		/// <summary>
		/// An empty field, or one showing label 13, opens the browser at once. Otherwise a two-item
		/// menu is shown whose item ids equal their label indices (14 and 15); the option handler
		/// switches on those ids.
		/// </summary>
		private void jobReferenceComponent_EditComponent_OnEditButtonClick(object sender, System.EventArgs e)
		{
			if (jobReferenceComponent.EditComponent.Text.Length <= 0 || jobReferenceComponent.EditComponent.Text == parentJob.Labels[(13)])
			{
				showSelectJobReference();
			}
			else
			{
				List<QuickAction> qactions = new List<QuickAction>();
				qactions.Add(new QuickAction(parentJob.Labels[(14)], (14)));
				qactions.Add(new QuickAction(parentJob.Labels[(15)], (15)));
				MIRITIA.Components.UI.Dialogs.DialogMenuList(parentJob, parentJob.Labels[(16)], qactions, false, true, Resources.GetDimensionPixelSize(Resource.Dimension.MIRITIAOptionsDialogContentWidth), new MIRITIA.Components.UI.Dialogs.DialogMenuListItemClick(jobReferenceComponent_EditComponent_OptionClick));
			}
		}
		private void showSelectJobReference()
		{
			// The browser starts in the folder for the current creation-date text, under the job
			// folder with JobFolderSuffix, so that field's text decides where the user starts.
			String jobReferenceName = parentJob.jobFolder + "/" + parentJob.jobName + CommandLineInvoker.JobFolderSuffix + "/" + creationDateEditComponent.EditComponent.Text + CommandLineInvoker.DirectorySeparator;
			Intent browseIntent = new Intent(parentJob, typeof(OpenFileActivity));
			browseIntent.PutExtra(OpenFileActivity.KeyInitDir, jobReferenceName);
			browseIntent.PutExtra(OpenFileActivity.KeyDescriptionText, StringTable.GetString2(3921) + CommandLineInvoker.DirectorySeparator);
			browseIntent.PutExtra(StringTable.GetString2(2107), CommandLineInvoker.CloudClientId + "/" + CommandLineInvoker.AppFolder);
			browseIntent.PutExtra(StringTable.GetString2(2136), CommandLineInvoker.CloudClientId);
			// The extras keyed by string-table entries carry cloud folder settings and a
			// resource-controlled flag; the other two browsers send the same kinds of keys with
			// their own values.
			browseIntent.PutExtra(StringTable.GetString2(2167), ResourceIds.GetInt(100382) != 0);
			// The result comes back to the owning activity with request code 1, not to this
			// fragment.
			parentJob.StartActivityForResult(browseIntent, requestOpenJobReference);
		}
		private void jobReferenceComponent_EditComponent_OptionClick(int menuOption)
		{
			int opc = menuOption;
			switch(opc)
			{

			case (0 + 14):  showSelectJobReference(); break;

			// Clearing sets the field to label 17 and empties the stored path, so JobReference
			// then returns an empty string.
			case (0 + 15):  jobReferenceComponent.EditComponent.Text = parentJob.Labels[(17)]; jobReference = ""; break;
			}
		}
		private void libCodeReferenceComponentEditComponent_OnEditButtonClick(object sender, System.EventArgs e)
		{
			// Same scheme as the job reference: an empty field or label 18 goes straight to the
			// browser, otherwise a menu with ids 19 and 20 is shown.
			if (libCodeReferenceComponent.EditComponent.Text.Length <= 0 || libCodeReferenceComponent.EditComponent.Text == parentJob.Labels[(18)])
			{
				showSelectLibCodeReference();
			}
			else
			{
				List<QuickAction> qactions = new List<QuickAction>();
				qactions.Add(new QuickAction(parentJob.Labels[(19)], (19)));
				qactions.Add(new QuickAction(parentJob.Labels[(20)], (20)));
				MIRITIA.Components.UI.Dialogs.DialogMenuList(parentJob, parentJob.Labels[(21)], qactions, false, true, Resources.GetDimensionPixelSize(Resource.Dimension.MIRITIAOptionsDialogContentWidth), new MIRITIA.Components.UI.Dialogs.DialogMenuListItemClick(libCodeReferenceComponent_EditComponent_OptionClick));
			}
		}
		/// <summary>
		/// Starts in the app data surveycode folder, the same folder the constructor uses to build
		/// library paths.
		/// </summary>
		private void showSelectLibCodeReference()
		{
			string dataDir = MainActivity.AppDataFolder + "/surveycode";
			Intent browseIntent = new Intent(parentJob, typeof(OpenFileActivity));
			browseIntent.PutExtra(OpenFileActivity.KeyInitDir, dataDir);
			browseIntent.PutExtra(OpenFileActivity.KeyDescriptionText, MainActivity.SurveyCodeListExtension + ": " + "*");
			browseIntent.PutExtra(StringTable.GetString2(2107), CommandLineInvoker.CloudClientId + "/" + CommandLineInvoker.AppFolder);
			browseIntent.PutExtra(StringTable.GetString2(2136), CommandLineInvoker.CloudClientId);
			browseIntent.PutExtra(StringTable.GetString2(2167), ResourceIds.GetInt(100446) != 0);
			// Unlike the job browser, this one also sends a second resource-controlled flag under
			// another string-table key.
			browseIntent.PutExtra(StringTable.GetString2(3615), ResourceIds.GetInt(100450) != 0);
			parentJob.StartActivityForResult(browseIntent, requestOpenLibCodeReference);
		}

		private void libCodeReferenceComponent_EditComponent_OptionClick(int menuOption)
		{
			int opc = menuOption;
			switch(opc)
			{

			case (0 + 19):  showSelectLibCodeReference(); break;

			// Clearing shows label 22 and empties the stored library path.
			case (0 + 20):  libCodeReferenceComponent.EditComponent.Text = parentJob.Labels[(22)]; libCodeReference = ""; break;
			}
		}

		/// <summary>
		/// An empty field or label 23 opens the browser; otherwise a menu with ids 24 and 25 is
		/// shown.
		/// </summary>
		private void libGISReferenceComponentEditComponent_OnEditButtonClick(object sender, System.EventArgs e)
		{
			if (libGISReferenceComponent.EditComponent.Text.Length <= 0 || libGISReferenceComponent.EditComponent.Text == parentJob.Labels[(23)])
			{
				showSelectLibGISReference();
			}
			else
			{
				List<QuickAction> qactions = new List<QuickAction>();
				qactions.Add(new QuickAction(parentJob.Labels[(24)], (24)));
				qactions.Add(new QuickAction(parentJob.Labels[(25)], (25)));
				MIRITIA.Components.UI.Dialogs.DialogMenuList(parentJob, parentJob.Labels[(26)], qactions, false, true, Resources.GetDimensionPixelSize(Resource.Dimension.MIRITIAOptionsDialogContentWidth), new MIRITIA.Components.UI.Dialogs.DialogMenuListItemClick(libGISReferenceComponent_EditComponent_OptionClick));
			}
		}

		/// <summary>
		/// Browses the app data OUL folder and returns with request code 3.
		/// </summary>
		private void showSelectLibGISReference()
		{
			string dataDir = MainActivity.AppDataFolder + "/OUL";
			Intent browseIntent = new Intent(parentJob, typeof(OpenFileActivity));
			browseIntent.PutExtra(OpenFileActivity.KeyInitDir, dataDir);
			browseIntent.PutExtra(OpenFileActivity.KeyDescriptionText, "PBF xPAD: " + "*");
			browseIntent.PutExtra(StringTable.GetString2(2107), CommandLineInvoker.CloudClientId + "/" + CommandLineInvoker.AppFolder);
			browseIntent.PutExtra(StringTable.GetString2(2136), CommandLineInvoker.CloudClientId);
			browseIntent.PutExtra(StringTable.GetString2(2167), ResourceIds.GetInt(100506) != 0);
			browseIntent.PutExtra(StringTable.GetString2(3615), ResourceIds.GetInt(100510) != 0);
			parentJob.StartActivityForResult(browseIntent, requestOpenLibGISReference);
		}

		private void libGISReferenceComponent_EditComponent_OptionClick(int menuOption)
		{
			int opc = menuOption;
			switch(opc)
			{

			case (0 + 24):  showSelectLibGISReference(); break;

			// Clearing shows label 27 and empties the GIS path; LibGISReference then returns an
			// empty string.
			case (0 + 25):  libGISReferenceComponent.EditComponent.Text = parentJob.Labels[(27)]; libGISReference = ""; break;
			}
		}
	}
}
