/*
 * Puts measured points into a form's point inputs, one step per call. ApplySelectedPoint stores
 * the point in MeasureData. It then uses RifFragment.rgMenuItemIndex to choose the variant and
 * ModeIndex to choose which of ParamFragment's first, second or third point inputs receives the
 * point. Each step names the point and sets the input's text from FieldValues, then moves
 * ModeIndex on. Where the variant still needs another point, the step calls StartGpsSurvey.
 */
using Resources2 = Surveying;
using System;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Hardware;
using Android.Util;
using Android.Text;
using XPAD.Survey;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Components.UI;
using Android.Widget;
using Android.Content;

namespace XPAD.Cogo
{
    public partial class COGO_InversaGPS : BaseTabFormActivity, IOnBarListener, ViewPager.IOnPageChangeListener, ISensorEventListener
       
    {
        /// <summary>
        /// ModeIndex is state kept between calls. Each call uses the current step and leaves the
        /// next one in ModeIndex, so successive points go to successive inputs.
        /// </summary>
        private void ApplySelectedPoint(TTopoPoint topoPoint)
        {
            // MeasureData is set before any branch. It holds the point even when the menu index or
            // the step matches no branch and nothing else changes.
            MeasureData = topoPoint;
            // Variant 0 needs a single point. It fills only the first input and leaves ModeIndex
            // and the survey untouched, so each further call overwrites the first input again.
            if (RifFragment.rgMenuItemIndex == 0)
            {
                ParamFragment.firstPointInput.SelectPointAfterTextChanged = true;
                // The point's name and the input's visible text come from two different
                // FieldValues entries, and both are upper-cased and trimmed.
                topoPoint.PointName = FieldValues[Resources2.ResourceIds.GetInt(344501)].ToUpper().Trim();
                ParamFragment.firstPointInput.PointSelected = topoPoint;
                ((TextView)ParamFragment.firstPointInput.EditComponent).Text = FieldValues[Resources2.ResourceIds.GetInt(344505)].ToUpper().Trim();
                ParamFragment.firstPointInput.SelectPointAfterTextChanged = true;
                return;
            }
            else if (RifFragment.rgMenuItemIndex == 1)
            {
                // Variants 1 to 3 run as a sequence of steps keyed by ModeIndex, and step 0 fills
                // the first input in each of them.
                if (ModeIndex == 0)
                {
                    ParamFragment.firstPointInput.SelectPointAfterTextChanged = true;
                    topoPoint.PointName = FieldValues[Resources2.ResourceIds.GetInt(344517)].ToUpper().Trim();
                    ParamFragment.firstPointInput.PointSelected = topoPoint;
                    ((TextView)ParamFragment.firstPointInput.EditComponent).Text = FieldValues[Resources2.ResourceIds.GetInt(344521)].ToUpper().Trim();
                    ParamFragment.firstPointInput.SelectPointAfterTextChanged = true;
                    // ModeIndex moves on before StartGpsSurvey is called, so the next call of this
                    // method takes the following step instead of filling the first input again.
                    ModeIndex += Resources2.ResourceIds.GetInt(344529);

                    StartGpsSurvey();
                    return;
                }
                else if (ModeIndex == Resources2.ResourceIds.GetInt(344533))
                {
                    ParamFragment.secondPointInput.SelectPointAfterTextChanged = true;
                    topoPoint.PointName = FieldValues[Resources2.ResourceIds.GetInt(344541)].ToUpper().Trim();
                    ParamFragment.secondPointInput.PointSelected= topoPoint;
                    ((TextView)ParamFragment.secondPointInput.EditComponent).Text = FieldValues[Resources2.ResourceIds.GetInt(344545)].ToUpper().Trim();
                    ParamFragment.secondPointInput.SelectPointAfterTextChanged = true;
                    // The last step of variant 1 sets ModeIndex to a value from ResourceIds
                    // instead of adding to it, and it starts no further survey.
                    ModeIndex = Resources2.ResourceIds.GetInt(344553);
                    

                    return;
                }
            }
            else if (RifFragment.rgMenuItemIndex == 2)
            {

                // Variant 2 takes three points. Each of its first two steps starts a survey for
                // the point after it.
                if (ModeIndex == 0)
                {
                    ParamFragment.firstPointInput.SelectPointAfterTextChanged = true;
                    topoPoint.PointName = FieldValues[Resources2.ResourceIds.GetInt(344561)].ToUpper().Trim();
                    ParamFragment.firstPointInput.PointSelected = topoPoint;
                    ((TextView)ParamFragment.firstPointInput.EditComponent).Text = FieldValues[Resources2.ResourceIds.GetInt(344565)].ToUpper().Trim();
                    ParamFragment.firstPointInput.SelectPointAfterTextChanged = true;
                    ModeIndex += Resources2.ResourceIds.GetInt(344573);

                    StartGpsSurvey();
                    return;
                }
                else if (ModeIndex == Resources2.ResourceIds.GetInt(344577))
                {
                    ParamFragment.secondPointInput.SelectPointAfterTextChanged = true;
                    topoPoint.PointName = FieldValues[Resources2.ResourceIds.GetInt(344585)].ToUpper().Trim();
                    ParamFragment.secondPointInput.PointSelected= topoPoint;
                    ((TextView)ParamFragment.secondPointInput.EditComponent).Text = FieldValues[Resources2.ResourceIds.GetInt(344589)].ToUpper().Trim();
                    ParamFragment.secondPointInput.SelectPointAfterTextChanged = true;
                    // The value added here has to bring ModeIndex to the one the third-point
                    // branch compares against, or the next call matches no branch.
                    ModeIndex += Resources2.ResourceIds.GetInt(344597);

                    StartGpsSurvey();
                    return;
                }
                else if (ModeIndex == Resources2.ResourceIds.GetInt(344601))
                {
                    // Here the flag comes from a ResourceIds value compared with zero rather than
                    // from a literal true, both before and after the point and text are assigned.
                    ParamFragment.thirdPointInput.SelectPointAfterTextChanged = Resources2.ResourceIds.GetInt(344605) != 0;
                    topoPoint.PointName = FieldValues[Resources2.ResourceIds.GetInt(344609)].ToUpper().Trim();
                    ParamFragment.thirdPointInput.PointSelected = topoPoint;
                    ((TextView)ParamFragment.thirdPointInput.EditComponent).Text = FieldValues[Resources2.ResourceIds.GetInt(344613)].ToUpper().Trim();
                    ParamFragment.thirdPointInput.SelectPointAfterTextChanged = Resources2.ResourceIds.GetInt(344617) != 0;
                    // As in the final step of variant 1, ModeIndex is set outright and no survey
                    // is started.
                    ModeIndex = Resources2.ResourceIds.GetInt(344621);
                    return;
                }
            }
            else if (RifFragment.rgMenuItemIndex == 3)
            {

                // Variant 3 takes two points like variant 1 but has no return statements. Each of
                // its branches is the last code in the method, so the result is the same.
                if (ModeIndex == 0)
                {
                    ParamFragment.firstPointInput.SelectPointAfterTextChanged = true;
                    topoPoint.PointName = FieldValues[Resources2.ResourceIds.GetInt(344629)].ToUpper().Trim();
                    ParamFragment.firstPointInput.PointSelected = topoPoint;
                    ((TextView)ParamFragment.firstPointInput.EditComponent).Text = FieldValues[Resources2.ResourceIds.GetInt(344633)].ToUpper().Trim();
                    ParamFragment.firstPointInput.SelectPointAfterTextChanged = true;
                    ModeIndex += Resources2.ResourceIds.GetInt(344641);

                    // The survey is started after the first input is filled and the step has
                    // advanced, so the second point arrives at the next branch.
                    StartGpsSurvey();
                }
                else if (ModeIndex == Resources2.ResourceIds.GetInt(344645)) 
                {
                    // The second field of mode 3 sets the flag like the other fields, so the
                    // change of text happens with the flag true.
                    ParamFragment.secondPointInput.SelectPointAfterTextChanged = true;
                    topoPoint.PointName = FieldValues[Resources2.ResourceIds.GetInt(344653)].ToUpper().Trim();
                    ParamFragment.secondPointInput.PointSelected = topoPoint;
                    ((TextView)ParamFragment.secondPointInput.EditComponent).Text = FieldValues[Resources2.ResourceIds.GetInt(344657)].ToUpper().Trim();
                    ParamFragment.secondPointInput.SelectPointAfterTextChanged = true;
                    // This final assignment ends variant 3's sequence the same way variant 1 ends,
                    // without starting another survey.
                    ModeIndex = Resources2.ResourceIds.GetInt(344665);
                }
            }
        }
    }
}
