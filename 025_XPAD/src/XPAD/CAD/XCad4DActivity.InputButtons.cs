/*
 * Drives the bottom toolbar of the CAD sketch activity and starts the background tasks that pick,
 * select or draw geometry. The visibility helpers switch whole ranges of toolbar buttons, and
 * UpdateInputButtons records the current input state in inputButtons on the UI thread. IsInputMode
 * later reads that state. Most picker methods clear the CAD view's last points before starting a
 * task with Execute. HandleQuickAction dispatches a quick-action ID either to a task, to the text
 * screen, or to a two-item menu whose choice comes back through OnDialogMenuItemClick.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Media;
using Android.Graphics;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Locations;
using MIRITIA.Components.UI;
using MIRITIA.Cad;
using XPADImpExp;

using MIRITIA.Monitor;
using MIRITIA.Core;
using Surveying;

namespace XPAD.CAD
{
    //
    // Classe para implementar esboços de terreno direto pelo XPad com o XCAD
    // 
    public partial class XCad4DActivity : BaseActivity, ToolBar.IOnBarListener, QuickActionWidget.IOnQuickActionClickListener
    {
        /// <summary>
        /// Applies one visibility value to every button ID in a stepped range, then gives three
        /// single buttons their own visibility. All the IDs and values are looked up through
        /// ResourceIds.
        /// </summary>
        internal void ApplyDefaultButtonVisibility()
        {
            // The range is half-open: the loop starts at the first looked-up value and stops
            // before the end value, advancing by the looked-up step.
            for (int i = ResourceIds.GetInt(134751); i < ResourceIds.GetInt(134763); i += ResourceIds.GetInt(134759))
                BottomBar.SetButtonVisibility(i, (global::Android.Views.ViewStates)ResourceIds.GetInt(134755));
            BottomBar.SetButtonVisibility(ResourceIds.GetInt(134767), (global::Android.Views.ViewStates)ResourceIds.GetInt(134771));
            BottomBar.SetButtonVisibility(ResourceIds.GetInt(134775), (global::Android.Views.ViewStates)ResourceIds.GetInt(134779));
            BottomBar.SetButtonVisibility(ResourceIds.GetInt(134783), (global::Android.Views.ViewStates)ResourceIds.GetInt(134787));
        }

        /// <summary>
        /// Works like ApplyDefaultButtonVisibility over its own range, but also swaps one button's
        /// icon and label before setting three single buttons.
        /// </summary>
        internal void ApplyAltButtonVisibility()
        {
            for (int i = ResourceIds.GetInt(134791); i < ResourceIds.GetInt(134803); i += ResourceIds.GetInt(134799))
            {
                BottomBar.SetButtonVisibility(i, (global::Android.Views.ViewStates)ResourceIds.GetInt(134795));
            }
            BottomBar.SetIconButton(ResourceIds.GetInt(134807), ResourceIds.GetInt(134811));
            // The label comes from buttonLabels, indexed by a looked-up key, so the shown text
            // follows the loaded language table.
            BottomBar.SetButtonText(ResourceIds.GetInt(134815), buttonLabels[ResourceIds.GetInt(134819)]);
            BottomBar.SetButtonVisibility(ResourceIds.GetInt(134823), (global::Android.Views.ViewStates)ResourceIds.GetInt(134827));
            BottomBar.SetButtonVisibility(ResourceIds.GetInt(134831), (global::Android.Views.ViewStates)ResourceIds.GetInt(134835));
            BottomBar.SetButtonVisibility(ResourceIds.GetInt(134839), (global::Android.Views.ViewStates)ResourceIds.GetInt(134843));
        }

        /// <summary>
        /// Only WaitPoint and Ok change the clear button's text. Any other value still gets stored.
        /// For example, WaitWeakGPS leaves the text as it is but makes IsInputMode return true
        /// afterwards.
        /// </summary>
        private void UpdateInputButtons(CADInputButtons newType)
        {
            // 
            // enviar a thread para a GUI alterar o estado do botão
            // 
            RunOnUiThread(() =>
            {
                  switch (newType)
                  {
                      // 
                      // tentar definir pontos
                      // 
                      case CADInputButtons.WaitPoint:
                          BottomBar.SetButtonText((int)ToolBar.BottomBarButtons.ClearButton, buttonLabels[MultiLanguages.STRING_definir2]);
                          break;
      
                      // 
                      // geometria adquirida
                      // 
                      case CADInputButtons.Ok:
                          BottomBar.SetButtonText((int)ToolBar.BottomBarButtons.ClearButton, buttonLabels[MultiLanguages.STRING_anterior]);
                          break;
                  }

                  // 
                  // actualizar novo posicionamento dos botões
                  // 
                  inputButtons = newType;
                  isPanelVisible = true;
              }
            );
        }

        private void SetBottomBarText(string text)
        {
            // Puts free text on one bottom-bar button. ResetBottomBarText restores a label from
            // buttonLabels afterwards.
            BottomBar.SetButtonText(ResourceIds.GetInt(134847), text);
        }

        private void ResetBottomBarText()
        {
            BottomBar.SetButtonText(ResourceIds.GetInt(134851), buttonLabels[ResourceIds.GetInt(134855)]);
        }

        /// <summary>
        /// Sets the icon and text of the input button together and marks the panel as visible, so
        /// callers need no separate visibility call.
        /// </summary>
        private void SetIconAndText(string text, int image)
        {
            BottomBar.SetIconButton((int)ToolBar.BottomBarButtons.ButtonInput, image);
            BottomBar.SetButtonText((int)ToolBar.BottomBarButtons.ButtonInput, text);
            isPanelVisible = true;
        }

        private void ShowDefaultIconAndText()
        {
            BottomBar.SetIconButton(ResourceIds.GetInt(134871), ResourceIds.GetInt(134875));
            BottomBar.SetButtonText(ResourceIds.GetInt(134879), buttonLabels[ResourceIds.GetInt(134883)]);
            // The panel flag is derived from a looked-up number. Any nonzero value means visible.
            isPanelVisible = ResourceIds.GetInt(134887) != 0;
        }

        /// <summary>
        /// Returns true only for the two GPS wait states. WaitPoint, Ok and every other state give
        /// false.
        /// </summary>
        private bool IsInputMode()
        {
            // 
            // a indicar qual é o modo de inserção de pontos 
            // 
            return inputButtons == CADInputButtons.WaitWeakGPS || inputButtons == CADInputButtons.WaitAllGPS;
        }

        private void PickTopoPointAsync(bool bSameFolder, bool bRecursive)
        {
            // 
            // dar reset aos pontos - voltar a utilizar os utimos da nnova gemoetria
            // 
            cadView.ResetLastPoints();

            // The folder flags are passed to the task unchanged. The last points are already reset
            // before the task starts, so it never sees points from the earlier geometry.
            new TopoPointPickTask(this, bSameFolder, bRecursive).Execute("");
        }

        private void PickTempPointsAsync(bool bSameFolder, bool bRecursive)
        {
            // 
            // dar reset aos pontos - voltar a utilizar os utimos da nnova gemoetria
            // 
            cadView.ResetLastPoints();

            new LoadTempPointsTask(this, bSameFolder, bRecursive).Execute("");
        }

        private void SelectPointAsync()
        {
            // 
            // dar reset aos pontos - voltar a utilizar os utimos da nnova gemoetria
            // 
            cadView.ResetLastPoints();

            new PointSelectTask(this).Execute("");
        }

        /// <summary>
        /// Uses the same task type as SelectLineWithLabelsAsync but calls the shorter constructor,
        /// without the two translated labels.
        /// </summary>
        private void SelectLineAsync(bool bSameFolder, bool bRecursive)
        {
            // 
            // dar reset aos pontos - voltar a utilizar os utimos da nnova gemoetria
            // 
            cadView.ResetLastPoints();

            new LineSelectTask(this, bSameFolder, bRecursive).Execute("");
        }

        private void SelectLineWithLabelsAsync(bool bSameFolder, bool bRecursive)
        {
            // 
            // dar reset aos pontos - voltar a utilizar os utimos da nnova gemoetria
            // 
            cadView.ResetLastPoints();

            // This overload hands the task two extra translated labels, the georeferencing title
            // and the image-corner prompt. The plain SelectLineAsync call does not pass them.
            new LineSelectTask(this, bSameFolder, bRecursive, buttonLabels[MultiLanguages.STRING_georeferencacao], buttonLabels[MultiLanguages.STRING_definir_pt_canto_img]).Execute("");
        }

        private void SelectArcAsync(bool bSameFolder, bool bRecursive)
        {
            // 
            // dar reset aos pontos - voltar a utilizar os utimos da nnova gemoetria
            // 
            cadView.ResetLastPoints();

            new ArcSelectTask(this, bSameFolder, bRecursive).Execute("");
        }

        /// <summary>
        /// Unlike the pickers above, this does not reset the last points. It forwards the "surveys"
        /// int array from the launching Intent as is, and that array is null when the extra is
        /// absent.
        /// </summary>
        private void LoadIntentPointsAsync()
        {
            int[] arrayExtraIDs = this.Intent.GetIntArrayExtra("surveys");
            // 
            // executar a acção
            // 
            new EntityPickTask(this, ResourceIds.GetInt(134963) != 0, arrayExtraIDs).Execute("");
        }

        /// <summary>
        /// Same source of IDs as LoadIntentPointsAsync. The caller's flag is passed first, followed
        /// by a looked-up boolean.
        /// </summary>
        private void LoadIntentPointsWithFlagAsync(bool bApplyRefElements)
        {
            int[] arrayExtraIDs = this.Intent.GetIntArrayExtra("surveys");
            // 
            // executar a acção
            // 
            new IntentPointsFlagTask(this, bApplyRefElements, ResourceIds.GetInt(134975) != 0, arrayExtraIDs).Execute("");
        }

        private void PickArcPointsAsync()
        {
            // 
            // dar reset aos pontos - voltar a utilizar os utimos da nnova gemoetria
            // 
            cadView.ResetLastPoints();

            new ArcPointsPickTask(this).Execute("");
        }

        /// <summary>
        /// The last points are reset before any ID is matched, so even an ID that matches no branch
        /// still clears them. The IDs are tested in order and the first match wins.
        /// </summary>
        private void HandleQuickAction(int nID)
        {
            // 
            // dar reset aos pontos - voltar a utilizar os utimos da nnova gemoetria
            // 
            cadView.ResetLastPoints();

            // The catch block is empty, so an exception from any branch ends the method quietly,
            // and the reset of last points stays in effect.
            try
            {
                if (nID == ResourceIds.GetInt(134995))
                {
                    // This branch and the next start the same polyline task. They differ only in
                    // the short value passed to it.
                    new PolylineInputTask(this, (short)ResourceIds.GetInt(134999), "", "").Execute("");
                }
                else if (nID == ResourceIds.GetInt(135011))
                {
                    new PolylineInputTask(this, (short)ResourceIds.GetInt(135015), "", "").Execute("");
                }
                else if (nID == ResourceIds.GetInt(135027))
                {
                    // Builds a two-entry menu. The entry the user picks is returned by ID to
                    // OnDialogMenuItemClick.
                    List<QuickAction> QActionList = new List<QuickAction>();
                    QActionList.Add(new QuickAction(buttonLabels[ResourceIds.GetInt(135031)], ResourceIds.GetInt(135035)));
                    QActionList.Add(new QuickAction(buttonLabels[ResourceIds.GetInt(135039)], ResourceIds.GetInt(135043)));

                    Dialogs.DialogMenuList((Context)this, buttonLabels[ResourceIds.GetInt(135047)], QActionList, ResourceIds.GetInt(135051) != 0, ResourceIds.GetInt(135055) != 0, this.Resources.GetDimensionPixelSize(ResourceIds.GetInt(135059)), OnDialogMenuItemClick);
                }
                else if (nID == ResourceIds.GetInt(135063))
                {
                    // Starts the arc task. The next branch starts the same task with a different
                    // short value.
                    new ArcDrawTask(this, (short)ResourceIds.GetInt(135067)).Execute("");
                }
                else if (nID == ResourceIds.GetInt(135079))
                {
                    new ArcDrawTask(this, (short)ResourceIds.GetInt(135083)).Execute("");
                }
                else if (nID == ResourceIds.GetInt(135095))
                {
                    new CircleRadiusTask(this).Execute("");
                }
                else if (nID == ResourceIds.GetInt(135107))
                {
                    new NamedPointTask(this).Execute("");
                }
                else if (nID == ResourceIds.GetInt(135119))
                {
                    // The four remembered write-text values are sent along, so the text screen
                    // opens with the height, angle, selection flag and text from the previous use.
                    Intent i = new Intent(this, typeof(CADAddText));
                    i.PutExtra(CADAddText.PARAM_HEIGHT, m_dHeightWriteText);
                    i.PutExtra(CADAddText.PARAM_ANGLE, m_dAngleWriteText);
                    i.PutExtra(CADAddText.PARAM_SELECT_OBJ, m_bSelectObjWriteText);
                    i.PutExtra(CADAddText.PARAM_TEXT, m_sTextWriteText);
                    // The result comes back to the activity's result handling under this looked-up
                    // request code.
                    this.StartActivityForResult(i, ResourceIds.GetInt(135123));
                }
                else if (nID == ResourceIds.GetInt(135127))
                {
                    new CadPointInputTask(this).Execute("");
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Subtracts a base ID so that the menu entries map to 0 and 1. For example, an ID equal to
        /// base plus 1 gives case 1, which selects a parcel. Any other offset does nothing.
        /// </summary>
        private void OnDialogMenuItemClick(int nID)
        {
            // 
            // executar a acçao 
            // 
            switch (nID - ResourceIds.GetInt(135139))
            {
                // Opens the parcel screen for a result instead of starting a background task.
                case 0: this.StartActivityForResult(new Intent(this, typeof(XPAD.Survey.ParcelActivity)), ResourceIds.GetInt(135143)); break;
                case 1: SelectParcelAsync(); break;
            }
        }

        /// <summary>
        /// Unlike most pickers here, this starts the parcel task without resetting the CAD view's
        /// last points.
        /// </summary>
        private void SelectParcelAsync()
        {
            new ParcelSelectTask(this).Execute("");
        }
    }

}
