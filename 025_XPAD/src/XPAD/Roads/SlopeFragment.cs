/*
 * Shows cut and fill slope inputs for the axis stakeout dialog and keeps them tied to the vertex
 * selected on the dialog's cross-section surface. OnCreateView must run first: it finds the
 * inputs, sets their captions, defaults and number format, and wires their events. The vertex
 * methods move the dialog's SelectedVertexIndex through the surface's vertices, wrapping at either
 * end. Each time they select a vertex they call ApplySegmentSlope, which copies that vertex's
 * slope into both inputs while the switch is on. The switch handler saves the typed values when
 * the switch turns on and puts them back when it turns off.
 */
using Android.OS;
using Android.Support.V4.App;
using Android.Text;
using Android.Views;
using MIRITIA.Components.UI;
using System;

namespace XPAD.Roads
{
    public class SlopeFragment : Android.Support.V4.App.Fragment
    {
        public Android.Views.View view;
        /// <summary>
        /// Every method except the constructors reads this dialog for strings, surface,
        /// cross-section, selected index or drawing.
        /// </summary>
        internal dlgAxisStakeout parentDialog;
        Bundle savedInstanceState;

        public PanelUpDownSlopeInput m_edtCut;
        public PanelUpDownSlopeInput m_edtFill;

        public PanelSwitchInput m_cbSlopeFromSegment;
        PanelLabelInput lblSlopeHelp;

        /// <summary>
        /// These hold the manual cut and fill values while the switch shows segment slopes, so
        /// turning the switch off can bring them back.
        /// </summary>
        double restoreCutSlope;
        double restoreFillSlope;

        public SlopeFragment()
        {
            // Necesaria per ser instanciada enres del onCreate del fragment pare
        }

        public SlopeFragment(dlgAxisStakeout activity) : base()
        {
            // The parent dialog is set here; after the parameterless constructor OnCreateView
            // takes it from the hosting activity, because it reads its strings and surface.
            parentDialog = activity;

            savedInstanceState = new Bundle();
        }

        /// <summary>
        /// Initial load of fragment
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // With the parameterless constructor, the dialog comes from the host activity; the
            // cast gives null if the host is of another type.
            if (parentDialog == null)
                parentDialog = Activity as dlgAxisStakeout;
            // attachToRoot is false because the fragment framework adds the returned view to the
            // container itself.
            view = inflater.Inflate(Resource.Layout.slope_layout, container, false);

            m_edtCut = view.FindViewById<PanelUpDownSlopeInput>(Resource.Id.edtSlopeCut);
            m_edtFill = view.FindViewById<PanelUpDownSlopeInput>(Resource.Id.edtSlopeFill);

            lblSlopeHelp = view.FindViewById<PanelLabelInput>(Resource.Id.lblSlopeHelp);
            m_cbSlopeFromSegment = view.FindViewById<PanelSwitchInput>(Resource.Id.switchSlopeFromSegment);

            m_edtCut.Caption = parentDialog.LocalizedStrings[24]; // cut
            m_edtCut.EditComponent.Value = 0.0;
            // Slope type and decimal digits come from the document settings, so the inputs show
            // values in the document's units and precision.
            m_edtCut.EditComponent.SlopeType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DefaultSlopeType;
            m_edtCut.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits;

            // Both inputs share one handler, so a change in either field redraws the dialog's
            // drawing.
            m_edtCut.EditComponent.TextChanged += EdtSlope_TextChanged;

            m_edtFill.Caption = parentDialog.LocalizedStrings[25]; // fill
            m_edtFill.EditComponent.Value = 0.0;
            m_edtFill.EditComponent.SlopeType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DefaultSlopeType;
            m_edtFill.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits;

            m_edtFill.EditComponent.TextChanged += EdtSlope_TextChanged;

            lblSlopeHelp.Caption = parentDialog.LocalizedStrings[26]; // Slope without explicit side
            m_cbSlopeFromSegment.Caption = parentDialog.LocalizedStrings[27]; // Overrides
            // Turning the switch on or off runs connectStakeOut.
            m_cbSlopeFromSegment.SwitchComponent.OnChangedValue += connectStakeOut;

            // The saved values start at zero each time the view is built, matching the inputs'
            // starting values.
            restoreCutSlope = 0.0;
            restoreFillSlope = 0.0;

            return view;
        }

        private void EdtSlope_TextChanged(object sender, TextChangedEventArgs e)
        {
            parentDialog.Drawing.Regen();
        }

        /// <summary>
        /// Retorna el punt de voltant indicat per SelectedVertexIndex
        /// </summary>
        /// <returns></returns>
        public TCrossSectionSurfaceVertex GetCurrentVertex()
        {
            if (parentDialog.CrossSectionSurface != null)
            {
                // A valid index returns its vertex without applying the segment slope. An invalid
                // one, for example -1 with 3 vertices, resets to 0 and applies the slope. An empty
                // list returns null and leaves the index as it was.
                if ((parentDialog.SelectedVertexIndex >= 0) && (parentDialog.SelectedVertexIndex < parentDialog.CrossSectionSurface.Vertexes.Count))
                    return parentDialog.CrossSectionSurface.Vertexes[parentDialog.SelectedVertexIndex];
                else
                {
                    if (parentDialog.CrossSectionSurface.Vertexes.Count > 0)
                    {
                        parentDialog.SelectedVertexIndex = 0;
                        ApplySegmentSlope();
                        return parentDialog.CrossSectionSurface.Vertexes[parentDialog.SelectedVertexIndex];
                    }
                    else
                        return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Selecciona el vertex següent del boundary
        /// </summary>
        /// <returns></returns>
        public TCrossSectionSurfaceVertex GetNextVertex()
        {
            if (parentDialog.CrossSectionSurface != null)
            {
                // The index is raised before the check. For example, with 3 vertices, index 2
                // becomes 3, fails the check and wraps to 0.
                parentDialog.SelectedVertexIndex++;
                if ((parentDialog.SelectedVertexIndex >= 0) && (parentDialog.SelectedVertexIndex < parentDialog.CrossSectionSurface.Vertexes.Count))
                {
                    ApplySegmentSlope();
                    return parentDialog.CrossSectionSurface.Vertexes[parentDialog.SelectedVertexIndex];
                }
                else
                {
                    // An empty list returns null but leaves the index raised.
                    if (parentDialog.CrossSectionSurface.Vertexes.Count > 0)
                    {
                        parentDialog.SelectedVertexIndex = 0;
                        ApplySegmentSlope();
                        return parentDialog.CrossSectionSurface.Vertexes[parentDialog.SelectedVertexIndex];
                    }
                    else
                        return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Selecciona l'anterior vertex del boundary
        /// </summary>
        /// <returns></returns>
        public TCrossSectionSurfaceVertex GetPrevVertex()
        {
            if (parentDialog.CrossSectionSurface != null)
            {
                // The index is lowered before the check. Index 0 becomes -1 and wraps to the last
                // vertex, which is 2 for 3 vertices.
                parentDialog.SelectedVertexIndex--;
                if ((parentDialog.SelectedVertexIndex >= 0) && (parentDialog.SelectedVertexIndex < parentDialog.CrossSectionSurface.Vertexes.Count))
                {
                    ApplySegmentSlope();
                    return parentDialog.CrossSectionSurface.Vertexes[parentDialog.SelectedVertexIndex];
                }
                else
                {
                    // An empty list returns null but leaves the index lowered.
                    if (parentDialog.CrossSectionSurface.Vertexes.Count > 0)
                    {
                        parentDialog.SelectedVertexIndex = parentDialog.CrossSectionSurface.Vertexes.Count - 1;
                        ApplySegmentSlope();
                        return parentDialog.CrossSectionSurface.Vertexes[parentDialog.SelectedVertexIndex];
                    }
                    else
                        return null;
                }

            }
            return null;
        }

        /// <summary>
        /// Changes de edition mode
        /// </summary>
        private void connectStakeOut(object sender, EventArgs e)
        {
            // The current values are stored before ApplySegmentSlope overwrites them. If they were
            // not, the manual slopes would be lost when the switch turns off.
            if (m_cbSlopeFromSegment.SwitchComponent.Checked == true)
            {
                restoreCutSlope = m_edtCut.EditComponent.Value;
                restoreFillSlope = m_edtFill.EditComponent.Value;
                ApplySegmentSlope();
            }
            else
            {
                m_edtCut.EditComponent.Value = restoreCutSlope;
                m_edtFill.EditComponent.Value = restoreFillSlope;
            }
        }

        /// <summary>
        /// Pren el pendent de desmunt i terraplè del tram del vertex seleccionat
        /// </summary>
        internal void ApplySegmentSlope()
        {
            // With the switch off, the typed values stay untouched whatever vertex is selected.
            if (m_cbSlopeFromSegment.SwitchComponent.Checked == true)
            {
                if (parentDialog.CrossSection != null)
                {
                    double slope;
                    // One slope goes into both cut and fill. If GetSlopeVertex returns false, or
                    // there is no cross-section, both inputs keep their previous values.
                    if (parentDialog.CrossSection.GetSlopeVertex(parentDialog.SelectedVertexIndex, parentDialog.CrossSectionSurface, out slope) == true)
                    {
                        m_edtCut.EditComponent.Value = slope;
                        m_edtFill.EditComponent.Value = slope;
                    }
                }
            }
        }

    }
}
