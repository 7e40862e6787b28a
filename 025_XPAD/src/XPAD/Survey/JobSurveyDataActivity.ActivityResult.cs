/*
 * Routes the results of child activities back into this survey screen's pages. A branch is chosen
 * by request code and, in most branches, also by a result code read from Surveying.ResourceIds.
 * Point, note and measure editors return their object through temporary lists on
 * SurveyData.Survey: the handler fetches the entry, clears the list, then hands the object to
 * FirstPointsFragment, SecondPointsFragment or FieldBookPage. Code and file pickers return strings
 * or a serialized SurveyCode in the Intent extras, which go to CodesPage. Several branches pick
 * the target list from the tab now shown, through MapPageIndex.
 */
using System;
using System.IO;

using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Android.Support.V4.View;
using MIRITIA;
using MIRITIA.Components.UI;
using XPAD;
using XPAD.Survey;

namespace XPAD.Survey
{
	public partial class JobSurveyDataActivity : BaseTabFormActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, ViewPager.IOnPageChangeListener
	{ 
		protected override void OnActivityResult (int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
			// The base handler runs first, before any page is updated.
			base.OnActivityResult (requestCode, resultCode, data);
			
			// Request and result codes are tested together, so a matching request with a different
			// result code falls through to the later tests instead of stopping here.
			if	((requestCode == AddTopoPointRequest)
			&&	((int)resultCode == Surveying.ResourceIds.GetInt (165899)))
			{
				if	(data != null)
				{
					// The temporary point is fetched before the list is cleared, and clearing it
					// leaves the list empty for the next editor that returns.
					TTopoPoint TmpPt = SurveyData.Survey.GetTmpTopoPointObj (Surveying.ResourceIds.GetInt (165903));
					SurveyData.Survey.ClearTmpTopoPointList ();
					FirstPointsFragment.AddNewPoint (TmpPt);
				}
			}
			else if	(requestCode == EditPointRequest)
			{
				// Here the result code is tested inside the branch, so the notes refresh below
				// runs on every return from the point editor, including when no point is replaced.
				if	(((int)resultCode == Surveying.ResourceIds.GetInt (165907))
				&&	(data != null))
				{
					// The index of the edited point comes from an Intent extra; a value from the
					// resource table is used when the extra is absent.
					int PtId = data.GetIntExtra (Surveying.StringTable.GetString (14007), Surveying.ResourceIds.GetInt (165911));
					TTopoPoint TmpPt = SurveyData.Survey.GetTmpTopoPointObj (Surveying.ResourceIds.GetInt (165915));
					SurveyData.Survey.ClearTmpTopoPointList ();
					FirstPointsFragment.ReplacePointAt (PtId, TmpPt);
				}
				if	(FieldBookPage	!=	null)
				{
					// Re-applies the document's ShowNotes setting to the field book list.
					FieldBookPage.BookAdapter.ShowNotes (MainActivity.AppActivity.Document.DocumentSettings.ShowNotes);
				}
			}
			else if	((requestCode == AddSecondListPointRequest)
			&&	((int)resultCode == Surveying.ResourceIds.GetInt (165919)))
			{
				if	(data != null)
				{
					TTopoPoint TmpPt = SurveyData.Survey.GetTmpTopoPointObj (Surveying.ResourceIds.GetInt (165923));
					SurveyData.Survey.ClearTmpTopoPointList ();
					SecondPointsFragment.AddNewPoint (TmpPt);
				}
			}
			else if	((requestCode == EditReferencePointRequest)
			&&	((int)resultCode == Surveying.ResourceIds.GetInt (165927)))
			{
				if	(data != null)
				{
					int PtId = data.GetIntExtra (Surveying.StringTable.GetString (14007), Surveying.ResourceIds.GetInt (165931));
					TTopoPoint TmpPt = SurveyData.Survey.GetTmpTopoPointObj (Surveying.ResourceIds.GetInt (165935));
					SurveyData.Survey.ClearTmpTopoPointList ();
					SecondPointsFragment.ReplacePointAt (PtId, TmpPt);
				}
			}
			else if	((requestCode == AddNoteRequest)
			&&	((int)resultCode == Surveying.ResourceIds.GetInt (165939)))
			{
				if	(data != null)
				{
					// The cast throws InvalidCastException if the temporary measure is not a
					// FieldbookNote.
					FieldbookNote	Note	= (FieldbookNote)SurveyData.Survey.GetTmpMeasureObj (Surveying.ResourceIds.GetInt (165943));
					SurveyData.Survey.ClearTmpMeasureList ();
					FieldBookPage.AddNote (Note);
				}
			}
			else if	((requestCode == EditNoteRequest)
			&&	((int)resultCode == Surveying.ResourceIds.GetInt (165947)))
			{
				if	(data != null)
				{
					int PtId = data.GetIntExtra (Surveying.StringTable.GetString (14007), Surveying.ResourceIds.GetInt (165951));
					FieldbookNote	Note	= (FieldbookNote)SurveyData.Survey.GetTmpMeasureObj (Surveying.ResourceIds.GetInt (165955));
					SurveyData.Survey.ClearTmpMeasureList ();
					FieldBookPage.ReplaceNote (PtId, Note);
				}
			}
			else if	((requestCode == ThirdFlagCode)
			&&	((int)resultCode == Surveying.ResourceIds.GetInt (165959)))
			{
				if	(data != null)
				{
					// The first points list is redrawn before the field book entry is replaced.
					// The entry is kept as FieldbookBase, so any measure type can be put back at
					// that index.
					if	(FirstPointsFragment	!=	null)
					{
						FirstPointsFragment.PointsAdapter.NotifyDataSetChanged ();
					}
					int	Index	= data.GetIntExtra (Surveying.StringTable.GetString (14007), Surveying.ResourceIds.GetInt (165963));
					FieldbookBase Note	= SurveyData.Survey.GetTmpMeasureObj (Surveying.ResourceIds.GetInt (165967));
					SurveyData.Survey.ClearTmpMeasureList ();
					FieldBookPage.ReplaceEntry (Index, Note);
				}
			}
			else if	((requestCode == AddCodeRequest)
			&&	((int)resultCode == Surveying.ResourceIds.GetInt (165971)))
			{
				if	(data != null)
				{
					// With `as`, a missing extra or an object that is not a SurveyCode gives null,
					// and that null is passed on to AddCode.
					SurveyCode	Code	= data.GetSerializableExtra (Surveying.StringTable.GetString (28944)) as SurveyCode;
					CodesPage.AddCode (Code);
				}
			}
			else
			{
				if	(requestCode == CodeSelectionRequest)
				{
					if	(((int)resultCode == Surveying.ResourceIds.GetInt (165975))
					&&	(data != null))
					{
						int	Index	= data.GetIntExtra (Surveying.StringTable.GetString (14007), Surveying.ResourceIds.GetInt (165979));
						SurveyCode	Code	= data.GetSerializableExtra (Surveying.StringTable.GetString (28944)) as SurveyCode;
						CodesPage.ReplaceCode (Index, Code);
					}
					else
					{
						// Any other outcome of the code selection, such as a different result code
						// or no data, drops the current selection in the code list.
						this.CodesPage.Adapter.ClearSelection ();
					}
				}
				else if	((requestCode == CodeTextRequest)
				&&	((int)resultCode == Surveying.ResourceIds.GetInt (165983)))
				{
					// The returned string extra is forwarded as a library path; the next branches
					// forward the same extra to other CodesPage import methods.
					string	Value	= data.GetStringExtra (Surveying.StringTable.GetString (245));
					CodesPage.SetLibraryFromPath (Value);
				}
				else if	((requestCode == CodeNameRequest)
				&&	((int)resultCode == Surveying.ResourceIds.GetInt (165987)))
				{
					string	Value	= data.GetStringExtra (Surveying.StringTable.GetString (245));
					CodesPage.ImportLibraryFile (Value);
				}
				else if	((requestCode == CodeLabelRequest)
				&&	((int)resultCode == Surveying.ResourceIds.GetInt (165991)))
				{
					string	Value	= data.GetStringExtra (Surveying.StringTable.GetString (245));
					CodesPage.OpenAsciiImport (Value);
				}
				else if	((requestCode == CodeResetRequest)
				&&	((int)resultCode == Surveying.ResourceIds.GetInt (165995)))
				{
					this.CodesPage.OnAsciiImportReturned ();
				}
				else if	((requestCode == CodeClearRequest))
				{
					// The selection is cleared whatever the result code is.
					this.CodesPage.Adapter.ClearSelection ();
				}
				else if	((requestCode == CodeFilterRequest)
				&&	((int)resultCode == Surveying.ResourceIds.GetInt (165999)))
				{
					string	Value	= data.GetStringExtra (Surveying.StringTable.GetString (245));
					this.CodesPage.RunTextImport (Value);
				}
				else if	((requestCode == CodeSearchRequest)
				&&	((int)resultCode == Surveying.ResourceIds.GetInt (166003)))
				{
					string	Value	= data.GetStringExtra (Surveying.StringTable.GetString (245));
					this.CodesPage.RunAsciiImport (Value);
				}
				else if	(requestCode == CopyPointsFileRequest)
				{
					// The current tab is read before the result is checked. Page 0 targets the
					// first points list and the page equal to the resource value targets the
					// second; for any other page no points are copied.
					int	Page	= MapPageIndex (((TabPageIndicator)Indicator).CurrentPage);
					if	(((int)resultCode == Surveying.ResourceIds.GetInt (166007))
					&&	(data != null))
					{
						string	Value	= data.GetStringExtra (Surveying.StringTable.GetString (245));
						if	(Page == 0)
						{
							FirstPointsFragment.CopyCheckedPointsTo (Value);
						}
						else if	(Page == Surveying.ResourceIds.GetInt (166011))
						{
							SecondPointsFragment.CopyCheckedPointsTo (Value);
						}
						// On a successful return, multi-select mode is left even if no list
						// matched the page.
						ActiveSelectionMode	= MultiSelectCommand.None;
					}
				}
				else if	((requestCode == PagedTextRequest)
				&&	(data != null))
				{
					// This branch checks only that data is present, not the result code.
					string	Value	= data.GetStringExtra (Surveying.StringTable.GetString (245));
					int	Page	= MapPageIndex (((TabPageIndicator)Indicator).CurrentPage);
					if	(Page == 0)
					{
						FirstPointsFragment.ImportPointsFromGfd (Value);
					}
					else if	(Page == Surveying.ResourceIds.GetInt (166019))
					{
						SecondPointsFragment.ImportPointsFromGfd (Value);
					}
				}
				else if	((requestCode == GfdImportRequest)
				&&	((int)resultCode == Surveying.ResourceIds.GetInt (166023)))
				{
					// After an import, the selection on the visible list is cleared and the list's
					// state is refreshed.
					int	Page	= MapPageIndex (((TabPageIndicator)Indicator).CurrentPage);
					if	(Page == 0)
					{
						FirstPointsFragment.PointsAdapter.ClearSelection ();
						FirstPointsFragment.RefreshListState ();
					}
					else if	(Page == Surveying.ResourceIds.GetInt (166027))
					{
						SecondPointsFragment.PointsAdapter.ClearSelection ();
						SecondPointsFragment.RefreshListState ();
					}
				}
				else if	((requestCode == FieldbookSettingsRequest)
				&&	((int)resultCode == Surveying.ResourceIds.GetInt (166031))
				&&	(data != null))
				{
					if	(FieldBookPage	!=	null)
					{
						// Each setting falls back to a value from the resource tables when its
						// extra is missing. The boolean default is true only when the stored int
						// is nonzero, so a stored 0 gives false.
						FieldBookPage.Label	= data.GetStringExtra (Surveying.StringTable.GetString (2786));
						FieldBookPage.FilterActive	= data.GetBooleanExtra (Surveying.StringTable.GetString (32718), Surveying.ResourceIds.GetInt (166035) != 0);
						FieldBookPage.ContourStep	= (float)data.GetDoubleExtra (Surveying.StringTable.GetString (32735), Surveying.ResourceIds.GetDouble (166039));
						FieldBookPage.ContourColor	= data.GetShortExtra (Surveying.StringTable.GetString (32760), (short)Surveying.ResourceIds.GetInt (166047));
						// OpenSessions is called after all four properties are set, so it sees the
						// new values.
						FieldBookPage.OpenSessions ();
					}
				}
				else if	((requestCode == FieldbookRefreshRequest)
				&&	((int)resultCode == Surveying.ResourceIds.GetInt (166051)))
				{
					// The surface is rebuilt only when the page exists and ESounderLines holds
					// more entries than the threshold from the resource table.
					if	((FieldBookPage	!=	null)
					&&	(SurveyData.ESounderLines	!=	null)
					&&	(SurveyData.ESounderLines.Count	> Surveying.ResourceIds.GetInt (166055)))
					{
						FieldBookPage.BuildSurface ();
					}
				}
				else if	((requestCode == ShiftBaseRequest)
				&&	((int)resultCode == Surveying.ResourceIds.GetInt (166059)))
				{
					if	(FirstPointsFragment	!=	null)
					{
						FirstPointsFragment.PointsAdapter.NotifyDataSetChanged ();
					}
				}
				else if	((requestCode == MeasureElevationRequest)
				&&	((int)resultCode == Surveying.ResourceIds.GetInt (166063)))
				{
					// The temporary measure is read and cleared only while a TPS instrument is
					// attached; its Z coordinate becomes the new elevation in the second points
					// list.
					if	(MainActivity.AppActivity.TpsInstrument	!=	null)
					{
						FieldbookMeasureTPS	Measure	= (FieldbookMeasureTPS)SurveyData.Survey.GetTmpMeasureObj (Surveying.ResourceIds.GetInt (166067));
						SurveyData.Survey.ClearTmpMeasureList ();
						SecondPointsFragment.UpdateElevation (Measure.PointPos.Z);
					}
				}
				else if	(requestCode == ThirdCountCode)
				{
					// The first list is redrawn on any result code for this request.
					if	(FirstPointsFragment	!=	null)
					{
						FirstPointsFragment.PointsAdapter.NotifyDataSetChanged ();
					}
				}
				else if	((requestCode == ShareFileRequest)
				&&	((int)resultCode == Surveying.ResourceIds.GetInt (166071)))
				{
					// The upload target is the CompensationFolder under the app data folder. The
					// two string extras are passed to the upload unchanged.
					string	ProjectName	= Path.Combine (MainActivity.AppDataFolder, Surveying.CommandLineInvoker.CompensationFolder);
					string	SSName	= data.GetStringExtra (Surveying.StringTable.GetString (3799));
					string	PointName	= data.GetStringExtra (Surveying.StringTable.GetString (3810));
					if	(FirstPointsFragment	!=	null)
					{
						FirstPointsFragment.StartCloudUpload (ProjectName, SSName, PointName);
					}
				}
				else if	((requestCode == CloudConnectRequest)
				&&	((int)resultCode == Surveying.ResourceIds.GetInt (166075))
				&&	(FirstPointsFragment	!=	null))
				{
					FirstPointsFragment.StartCloudShare ();
				}
			}
		}
	}
}
