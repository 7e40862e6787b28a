/*
 * Turns menu picks and leave-tab checks into actions on the survey-data screen's four list pages,
 * and returns the user's selection to the caller. All three methods pass the indicator's current
 * page through MapPageIndex and switch on the result. Page 0 and page 2 are the first and second
 * point lists, page 1 is the field book and page 3 is the code library. Each page's adapter state
 * decides what the same menu id means. FinishWithSelection reads SurveyDataFlags to choose an
 * adapter. It copies that adapter's checked items into the shared SurveyData.Survey temporary
 * lists before closing with Result.Ok.
 */
using Surveying;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using MIRITIA;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Core;
using MIRITIA.Instruments;
using System;
using System.Collections.Generic;
using XPADImpExp;

namespace XPAD.Survey
{
	public partial class JobSurveyDataActivity : BaseTabFormActivity, IOnBarListener, Android.Support.V4.View.ViewPager.IOnPageChangeListener
	{
		//********************************************************
		//********************************************************
		private void ConfirmLeaveTab()
		{
			// Takes the same mapped page index as the other methods, so the case numbers below
			// match the page meanings used in HandleMenuItem.
			var _currentpage = MapPageIndex(((TabPageIndicator)this.Indicator).CurrentPage);
			switch (_currentpage)
			{
				case 0:
					// Only more than 100 checked items raises the big-collection warning; at 100
					// or fewer this method does nothing. On a yes answer the page's own
					// delete-checked handler runs.
					if (this.FirstPointsFragment.PointsAdapter.CheckedItems.Count > 100)
					{
						Messages.MessageWarningYesNo(this, PageTitles[(int)FieldLabels.INFO], PageTitles[(int)FieldLabels.MSG_WARNING_BIG_COLLECTION], this.FirstPointsFragment.OnDeleteCheckedResult);
					}
					break;
				case 1:
					if (this.FieldBookPage.BookAdapter.CheckedItems.Count > 100)
					{
						Messages.MessageWarningYesNo(this, PageTitles[(int)FieldLabels.INFO], PageTitles[(int)FieldLabels.MSG_WARNING_BIG_COLLECTION], this.FieldBookPage.DeleteCheckedItems);
					}
					break;
				case 2:
					if (this.SecondPointsFragment.PointsAdapter.CheckedItems.Count > 100)
					{
						Messages.MessageWarningYesNo(this, PageTitles[(int)FieldLabels.INFO], PageTitles[(int)FieldLabels.MSG_WARNING_BIG_COLLECTION], this.SecondPointsFragment.OnDeleteCheckedResult);
					}
					break;
				// Code library page; any other page index matches no case and shows nothing.
				case 3:
					if (this.CodesPage.Adapter.CheckedItems.Count > 100)
					{
						Messages.MessageWarningYesNo(this, PageTitles[(int)FieldLabels.INFO], PageTitles[(int)FieldLabels.MSG_WARNING_BIG_COLLECTION], this.CodesPage.DeleteCheckedCodes);
					}
					break;
			}
		}

		//********************************************************
		//********************************************************
		private void FinishWithSelection()
		{
			int _currentpage = MapPageIndex(((TabPageIndicator)this.Indicator).CurrentPage);
			AdvanceListViewAdapter _control = null;

			// The flag tests run in this order, and the first match wins. CONTROL or CHECK follows
			// the page the user is on; every other mode uses a fixed adapter whatever tab is
			// showing. For example, flags carrying both MEAS and STAKEOUT reach the MEAS branch
			// first and use SecondPointsFragment.
			if ((Int32)(SurveyDataFlags & JobSurveyDataType.JOB_SURVEY_DATATYPE_CONTROL) == (Int32)JobSurveyDataType.JOB_SURVEY_DATATYPE_CONTROL
				|| (Int32)(SurveyDataFlags & JobSurveyDataType.JOB_SURVEY_DATATYPE_CHECK) == (Int32)JobSurveyDataType.JOB_SURVEY_DATATYPE_CHECK)
			{
				switch (_currentpage)
				{
					case 0:
						_control = FirstPointsFragment.PointsAdapter;
						break;
					case 1:
						_control = FieldBookPage.BookAdapter;
						break;
					case 2:
						_control = SecondPointsFragment.PointsAdapter;
						break;
					case 3:
						_control = CodesPage.Adapter;
						break;
				}
			}
			else if ((Int32)(SurveyDataFlags & JobSurveyDataType.JOB_SURVEY_DATATYPE_SITE_CALIBRATION) == (Int32)JobSurveyDataType.JOB_SURVEY_DATATYPE_SITE_CALIBRATION)
			{
				_control = FirstPointsFragment.PointsAdapter;
			}
			else if ((Int32)(SurveyDataFlags & JobSurveyDataType.JOB_SURVEY_DATATYPE_MEAS) == (Int32)JobSurveyDataType.JOB_SURVEY_DATATYPE_MEAS)
			{
				_control = SecondPointsFragment.PointsAdapter;
			}
			else if ((Int32)(SurveyDataFlags & JobSurveyDataType.JOB_SURVEY_DATATYPE_FIELDBOOK) == (Int32)JobSurveyDataType.JOB_SURVEY_DATATYPE_FIELDBOOK
				|| (Int32)(SurveyDataFlags & JobSurveyDataType.JOB_SURVEY_DATATYPE_CODES) == (Int32)JobSurveyDataType.JOB_SURVEY_DATATYPE_CODES
				|| (Int32)(SurveyDataFlags & JobSurveyDataType.JOB_SURVEY_DATATYPE_ESOUNDER) == (Int32)JobSurveyDataType.JOB_SURVEY_DATATYPE_ESOUNDER)
			{
				_control = FieldBookPage.BookAdapter;
			}
			else if ((Int32)(SurveyDataFlags & JobSurveyDataType.JOB_SURVEY_DATATYPE_STAKEOUT) == (Int32)JobSurveyDataType.JOB_SURVEY_DATATYPE_STAKEOUT)
			{
				_control = FirstPointsFragment.PointsAdapter;
			}

			// If no flag matched, _control stays null. The screen still closes with Result.Ok, and
			// neither temporary list is touched.
			if (_control != null)
			{
				// With nothing checked, the temporary lists keep whatever an earlier call stored;
				// they are only cleared when there is a new selection.
				if (_control.CheckedItems.Count > 0)
				{
					// Only CONTROL, CHECK and SITE_CALIBRATION return points. Every other flag,
					// MEAS and STAKEOUT included, goes to the measurement branch.
					if ((Int32)(SurveyDataFlags & JobSurveyDataType.JOB_SURVEY_DATATYPE_CONTROL) == (Int32)JobSurveyDataType.JOB_SURVEY_DATATYPE_CONTROL
						|| (Int32)(SurveyDataFlags & JobSurveyDataType.JOB_SURVEY_DATATYPE_CHECK) == (Int32)JobSurveyDataType.JOB_SURVEY_DATATYPE_CHECK
						|| (Int32)(SurveyDataFlags & JobSurveyDataType.JOB_SURVEY_DATATYPE_SITE_CALIBRATION) == (Int32)JobSurveyDataType.JOB_SURVEY_DATATYPE_SITE_CALIBRATION)
					{
						if (SurveyData.Survey.TempPointsList == null)
						{
							SurveyData.Survey.TempPointsList = new List<TTopoPoint>();
						}

						// Clearing first makes the list hold exactly this selection rather than
						// adding to an earlier one.
						SurveyData.Survey.TempPointsList.Clear();

						for (int i = 0, size = _control.CheckedItems.Count; i < size; i++)
						{
							// Checked items of any other type fail the cast and are skipped, so
							// the list can hold fewer entries than were checked.
							TTopoPoint point = _control.CheckedItems[i] as TTopoPoint;
							if (point != null)
							{
								SurveyData.Survey.TempPointsList.Add(point);
							}
						}
					}
					else
					{
						if (SurveyData.Survey.TempMeasList == null)
						{
							SurveyData.Survey.TempMeasList = new List<Surveying.CadEntity>();
						}

						SurveyData.Survey.TempMeasList.Clear();

						for (int i = 0, size = _control.CheckedItems.Count; i < size; i++)
						{
							// The same filtering applies here: only FieldbookBase entries are
							// copied into TempMeasList.
							FieldbookBase item = _control.CheckedItems[i] as FieldbookBase;
							if (item != null)
							{
								SurveyData.Survey.TempMeasList.Add(item);
							}
						}
					}
				}
			}

			// The result is Ok even when no items were copied, so the caller has to check the
			// temporary lists itself.
			SetResult(Result.Ok);
			Finish();
		}

		#region Eventos de la interfaz gráfica

		//********************************************************
		//********************************************************
		private void HandleMenuItem(int itemSelected)
		{
			// A menu id means different things depending on the page and on the adapter's state.
			// The selection-mode menus reuse ids 0 to 2 for select all, deselect all and delete.
			int currentpage = MapPageIndex(((TabPageIndicator)this.Indicator).CurrentPage);
			AdvanceListViewAdapter.AdapterState State = AdvanceListViewAdapter.AdapterState.Normal;

			switch (currentpage)
			{
				case 0:
				case 2:
					if (currentpage == 0)
					{
						State = this.FirstPointsFragment.PointsAdapter.State;
					}
					else if (currentpage == 2)
					{
						State = this.SecondPointsFragment.PointsAdapter.State;
					}

					// In MultiSelect or MultiDelete only ids 0 to 2 are handled. The break after
					// this inner switch leaves the page case, so the normal menu actions below
					// never run in those states.
					if (State == AdvanceListViewAdapter.AdapterState.MultiSelect
						|| State == AdvanceListViewAdapter.AdapterState.MultiDelete)
					{
						switch (itemSelected)
						{
							case 0:
								if (currentpage == 0)
								{
									this.FirstPointsFragment.PointsAdapter.SelectAll();
								}
								else
								{
									this.SecondPointsFragment.PointsAdapter.SelectAll();
								}
								break;
							case 1:
								if (currentpage == 0)
								{
									this.FirstPointsFragment.PointsAdapter.DeselectAll();
								}
								else
								{
									this.SecondPointsFragment.PointsAdapter.DeselectAll();
								}
								break;
							case 2:
								// Delete is honoured only in MultiDelete; in MultiSelect, id 2
								// does nothing.
								if (State == AdvanceListViewAdapter.AdapterState.MultiDelete)
								{
									if (currentpage == 0)
									{
										Messages.MessageWarningYesNo(this, PageTitles[(int)FieldLabels.INFO], PageTitles[(int)FieldLabels.MSG_WARNING_DELETE], this.FirstPointsFragment.OnDeleteCheckedResult);
									}
									else
									{
										Messages.MessageWarningYesNo(this, PageTitles[(int)FieldLabels.INFO], PageTitles[(int)FieldLabels.MSG_WARNING_DELETE], this.SecondPointsFragment.OnDeleteCheckedResult);
									}
								}
								break;
						}
						break;
					}

					if (itemSelected == 0)
					{
						if (currentpage == 0)
						{
							this.FirstPointsFragment.PromptPointName();
						}
						else
						{
							this.SecondPointsFragment.PromptPointName();
						}
					}
					else if (itemSelected == 1)
					{
						ShowFirstTabQuickMenu();
					}
					else if (itemSelected == 2)
					{
						ShowSortMenu();
					}
					else if (itemSelected == 3)
					{
						// The flag tells the shared quick menus which point list they act on: true
						// for the second list, false for the first.
						ShowToggleQuickMenu(currentpage == 2);
					}
					else if (itemSelected == 4)
					{
						ShowSurveyQuickMenu(currentpage == 2);
					}
					else if (itemSelected == 5)
					{
						ShowMenuOrder_TopoPoint();
					}
					else if (itemSelected == 6 && currentpage == 0)
					{
						this.FirstPointsFragment.OpenAltimetricProfile();
					}
					break;
				case 1:
					// Only MultiDelete is intercepted here. In any other state, MultiSelect
					// included, the ids go to the normal field-book actions below.
					if (this.FieldBookPage.BookAdapter.State == AdvanceListViewAdapter.AdapterState.MultiDelete)
					{
						switch (itemSelected)
						{
							case 0:
								this.FieldBookPage.BookAdapter.SelectAll();
								break;
							case 1:
								this.FieldBookPage.BookAdapter.DeselectAll();
								break;
							case 2:
								Messages.MessageWarningYesNo(this, PageTitles[(int)FieldLabels.INFO], PageTitles[(int)FieldLabels.MSG_WARNING_DELETE], this.FieldBookPage.DeleteCheckedItems);
								break;
						}
						break;
					}

					switch (itemSelected)
					{
						case 0:
							this.FieldBookPage.ShowNamePrompt();
							break;
						case 1:
							this.FieldBookPage.BookAdapter.SetMultiDeleteMode();
							break;
						case 2:
							// The notes flag lives on SurveyData.LineStore, so it outlasts this
							// page. The adapter is told the new value and the empty-state view is
							// recomputed afterwards.
							SurveyData.LineStore.ShowNotes = !SurveyData.LineStore.ShowNotes;
							this.FieldBookPage.BookAdapter.ShowNotes(SurveyData.LineStore.ShowNotes);
							this.FieldBookPage.UpdateEmptyState();
							break;
						case 3:
							{
								Intent intent = new Intent(this, typeof(dlgESounderSurface));
								// The dialog's result comes back to this activity under
								// FieldbookSettingsRequest.
								this.StartActivityForResult(intent, this.FieldbookSettingsRequest);
								break;
							}
						case 4:
							this.FieldBookPage.CreateReport();
							break;
						case 5:
							{
								Intent intent = new Intent(this, typeof(ShiftGPSBaseActivity));
								this.StartActivityForResult(intent, this.ShiftBaseRequest);
								break;
							}
						case 6:
							this.FieldBookPage.LoadPointFile();
							break;
						case 7:
							// The condition passes false here; case 8 passes true to the same
							// export.
							this.FieldBookPage.ExportReport((1 == 0) ? true : false);
							break;
						case 8:
							this.FieldBookPage.ExportReport((1 == 1) ? true : false);
							break;
					}
					break;
				case 3:
					// On the codes page only MultiSelect is intercepted, and only for select all
					// and deselect all. Other ids in that state are ignored.
					if (this.CodesPage.Adapter.State == AdvanceListViewAdapter.AdapterState.MultiSelect)
					{
						switch (itemSelected)
						{
							case 0:
								this.CodesPage.Adapter.SelectAll();
								break;
							case 1:
								this.CodesPage.Adapter.DeselectAll();
								break;
						}
						break;
					}

					// Runs before every normal codes-page action, including ids that match no case
					// below.
					this.CodesPage.ResetVarsLandXML();

					switch (itemSelected)
					{
						case 0:
							this.CodesPage.PromptLibraryName();
							break;
						case 1:
							this.CodesPage.ChooseLibraryFile();
							break;
						case 2:
							this.CodesPage.ChooseLandXmlFile();
							break;
						case 3:
							this.CodesPage.PromptSaveLibraryAs();
							break;
						case 4:
							this.CodesPage.Adapter.SetMultiDeleteMode();
							break;
						case 5:
							{
								Intent intent = new Intent(this, typeof(XPAD.GIS.dlgGISFeatures));
								intent.PutExtra(Surveying.StringLookup.GetString2(696), (short)1);
								this.StartActivityForResult(intent, this.CodeClearRequest);
								break;
							}
						case 6:
							{
								// Stores the current library's name in the app settings as the
								// reference code list, then confirms this with a short toast.
								MainActivity.AppActivity.AppSettings.RefSurveyCodeList = SurveyData.LineStore.CurrentLibrary.Name;

								MIRITIA.Core.Toast.MakeText(this, PageTitles[(int)FieldLabels.MSG_CODELIST_ASSIGNED], ToastLength.Short).Show();
								// If the library has GIS features, the user is asked whether to
								// export them, and OnExportLibraryGis receives the answer.
								if (SurveyData.CodeLibrary.ExistsGISFeature())
								{
									Messages.MessageInformationYesNo(this, PageTitles[(int)FieldLabels.INFO], PageTitles[(int)FieldLabels.INF_GIS_FEATURES_EXISTING], this.CodesPage.OnExportLibraryGis);
								}
								break;
							}
						case 7:
							this.CodesPage.ChooseTextFile();
							break;
						case 8:
							{
								List<MIRITIA.Components.UI.QuickAction> menu = new List<MIRITIA.Components.UI.QuickAction>();

								menu.Add(new QuickAction(PageTitles[(int)FieldLabels.TXT_IMPORT] + Surveying.StringLookup.GetString2(435) + MainActivity.APP_NAME, 0));
								menu.Add(new QuickAction(PageTitles[(int)FieldLabels.CODELIST_WINDOW_TITLE], 1));
								menu.Add(new QuickAction(PageTitles[(int)FieldLabels.MSG_WINDOW_TITLE], 2));
								menu.Add(new QuickAction(PageTitles[(int)FieldLabels.LBL_XDO_SYSTEM_NAME], 3));
								menu.Add(new QuickAction(PageTitles[(int)FieldLabels.TXT_WORDING_FILE], 4));

								// The chosen entry is passed back into HandleMenuItem with its id.
								// Because the codes page is still current, those ids go through
								// this same switch.
								Dialogs.DialogMenuList(this, PageTitles[(int)FieldLabels.INF_WORDING_IMPORT_TITLE], menu,
															 true, null != null,
															 this.Resources.GetDimensionPixelSize(Resource.Dimension.dialog_menu_listitem_padding),
															 this.HandleMenuItem);
								break;
							}
						case 9:
							{
								List<MIRITIA.Components.UI.QuickAction> menu2 = new List<MIRITIA.Components.UI.QuickAction>();

								// Ids 10 and 11 are chosen so the re-entered call reaches the
								// shared case below and not the page's ordinary items 0 to 9.
								menu2.Add(new QuickAction(PageTitles[(int)FieldLabels.EXPORT_CONTROLS_TO_XDO_AS_OBSERVATIONS_AUTOSAVE], 10));
								menu2.Add(new QuickAction(PageTitles[(int)FieldLabels.EXPORT_CONTROLS_TO_XDO_AS_OBSERVATIONS_ONLY], 11));

								Dialogs.DialogMenuList(this, PageTitles[(int)FieldLabels.INF_WORDING_IMPORT_TITLE], menu2,
															 true, null != null,
															 this.Resources.GetDimensionPixelSize(Resource.Dimension.dialog_menu_listitem_padding),
															 this.HandleMenuItem);
								break;
							}
						case 10:
						case 11:
							// Id 10 passes true and id 11 passes false, separating the autosave
							// variant from the observations-only one.
							this.CodesPage.ShowImportDialog(itemSelected == 10);
							break;
						case 12:
							this.CodesPage.ChooseAsciiFile();
							break;
					}
					break;
			}
		}

		#endregion
	}
}
