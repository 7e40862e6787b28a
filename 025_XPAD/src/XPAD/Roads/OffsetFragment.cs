/*
 * Builds the offset page of the axis stakeout screen: it inflates a layout of distance inputs and
 * labels, captions them from the owner's localized strings, and wires their events back to the
 * owning dlgAxisStakeout. The selected vertex index lives on the owner, so the up and down buttons
 * step that shared index through the owner's current cross-section surface, wrapping at either
 * end, and copy the reached vertex's X and Y into the offset and elevation fields. Text changes in
 * the inputs ask the owner to zoom to the section, and the action button opens dlgCrossSection for
 * the current road, surface and vertex. OnCreateView must run before any handler, since the
 * handlers use the views it looks up.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;

namespace XPAD.Roads
{
    public class OffsetFragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Root of the inflated layout; it stays null until OnCreateView has run.
        /// </summary>
        public Android.Views.View view;
        /// <summary>
        /// Hides the base Fragment.Activity with the typed owner; it is set by the
        /// one-argument constructor, or from the host activity when the view is created.
        /// </summary>
        internal new dlgAxisStakeout Activity;
        Bundle m_savedInstanceState;

        /// <summary>
        /// Read-only offset field: its down and up buttons step vertices and its action button
        /// opens the cross-section screen.
        /// </summary>
        public PanelUpDownDistanceInput m_edtOffset;
        /// <summary>
        /// Receives a copy of m_edtOffset's value whenever that field's text changes, and the
        /// vertex X on each step.
        /// </summary>
        public MIRITIA.Components.UI.PanelDistanceInput m_edtOffsetTot;
        public MIRITIA.Components.UI.PanelDistanceInput m_edtOffsetAdd;

        /// <summary>
        /// Receives the reached vertex's Y on each step.
        /// </summary>
        public MIRITIA.Components.UI.PanelDistanceInput m_edtElevTot;
        public MIRITIA.Components.UI.PanelDistanceInput m_edtElevAdd;

        public TextView m_lbplus1;
        public TextView m_lbplus2;

        PanelLabelInput m_edtSurface;

        /// <summary>
        /// With this constructor Activity stays null until OnCreateView takes it from the host; if
        /// the host is not a dlgAxisStakeout the cast gives null and the later Activity accesses
        /// throw.
        /// </summary>
        public OffsetFragment() { } 

        /// <summary>
        /// Fixes the owner up front, so OnCreateView keeps it instead of reading the host.
        /// </summary>
        public OffsetFragment(dlgAxisStakeout activity)
        {
            this.Activity = activity;
            m_savedInstanceState = new Bundle();
        }

        public override Android.Views.View OnCreateView(
            Android.Views.LayoutInflater inflater, 
            Android.Views.ViewGroup container, 
            Android.OS.Bundle savedInstanceState)
        {
            // Only fills Activity when the constructor left it null, so an owner passed in
            // explicitly wins.
            if (Activity == null)
                Activity = base.Activity as dlgAxisStakeout;
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            view = inflater.Inflate(Resource.Layout.dlgAxisStakeout_OffsetFragment, container, false);

            /// embedded Fragments can not use formulary.FindViewById
            m_edtOffset = view.FindViewById<MIRITIA.Components.UI.PanelUpDownDistanceInput>(Resource.Id.edtOffset);
            m_edtOffsetTot = view.FindViewById<MIRITIA.Components.UI.PanelDistanceInput>(Resource.Id.edtOffsetTOT);
            m_edtOffsetAdd = view.FindViewById<MIRITIA.Components.UI.PanelDistanceInput>(Resource.Id.edtOffsetAdd);
            m_edtElevTot = view.FindViewById<MIRITIA.Components.UI.PanelDistanceInput>(Resource.Id.edtElevTOT);
            m_edtElevAdd = view.FindViewById<MIRITIA.Components.UI.PanelDistanceInput>(Resource.Id.edtElevAdd);
            m_lbplus1 = view.FindViewById<TextView>(Resource.Id.lua);
            m_lbplus2 = view.FindViewById<TextView>(Resource.Id.raa);
            m_edtSurface = view.FindViewById<MIRITIA.Components.UI.PanelLabelInput>(Resource.Id.edtSurface);
            m_edtSurface.Caption = Activity.LocalizedStrings[15];

            // The action button must be enabled for onBtnToleranceClick to be reachable.
            m_edtOffset.EditComponent.AllowActionButton = true;
            m_edtOffset.EditComponent.OnActionButtonClick += new EventHandler(onBtnToleranceClick);
            m_edtOffset.EditComponent.OnDownButtonClick += new EventHandler(OnPrevVertexClick);
            m_edtOffset.EditComponent.OnUpButtonClick += new EventHandler(OnNextVertexClick);

            m_lbplus1.Gravity = (Android.Views.GravityFlags.CenterHorizontal | Android.Views.GravityFlags.Bottom);
            m_lbplus2.Gravity = (Android.Views.GravityFlags.CenterHorizontal | Android.Views.GravityFlags.Bottom);
            m_lbplus1.SetPadding(0, 0, 0, NXPad.iFDP);
            m_lbplus2.SetPadding(0, 0, 0, NXPad.iFDP);
            // Read-only, so in this class the offset changes only through vertex stepping.
            m_edtOffset.EditComponent.ReadOnly = true;
            m_edtOffset.Caption = Activity.LocalizedStrings[17];
            m_edtOffsetTot.Caption = Activity.LocalizedStrings[18];
            m_edtElevTot.Caption = Activity.LocalizedStrings[19];
            // All five values start as NaN, meaning no vertex has been chosen yet.
            m_edtOffset.EditComponent.Value = double.NaN;
            m_edtOffsetTot.EditComponent.Value = double.NaN;
            m_edtElevTot.EditComponent.Value = double.NaN;
            m_edtOffsetAdd.EditComponent.Value = double.NaN;
            m_edtElevAdd.EditComponent.Value = double.NaN;

            // The text handlers are attached only after the NaN values are set, so that
            // initialisation does not trigger ZoomToSection.
            m_edtOffset.EditComponent.AfterTextChanged += Edit_EditText_AfterTextChanged;
            m_edtOffsetTot.EditComponent.AfterTextChanged += Edit_EditText_AfterTextChanged_ADD;
            m_edtOffsetAdd.EditComponent.AfterTextChanged += Edit_EditText_AfterTextChanged_ADD;
            m_edtElevTot.EditComponent.AfterTextChanged += Edit_EditText_AfterTextChanged_ADD;
            m_edtElevAdd.EditComponent.AfterTextChanged += Edit_EditText_AfterTextChanged_ADD;

            return view;
        }

        /// <summary>
        /// Returns the vertex at the owner's index when it is in range; otherwise, on a non-empty
        /// list, resets the index to 0 and reapplies the segment slope first. Example: index -1
        /// with 3 vertices gives vertex 0. Returns null with no surface or no vertices.
        /// </summary>
        public TCrossSectionSurfaceVertex GetCurrentVertex()
        {
            if (Activity.CrossSectionSurface != null)
            {
                if (Activity.SelectedVertexIndex >= 0 && Activity.SelectedVertexIndex < Activity.CrossSectionSurface.Vertexes.Count)
                {
                    return Activity.CrossSectionSurface.Vertexes[Activity.SelectedVertexIndex];
                }
                else if (Activity.CrossSectionSurface.Vertexes.Count > 0)
                {
                    Activity.SelectedVertexIndex = 0;
                    if (Activity.SlopePage != null)
                    {
                        Activity.SlopePage.ApplySegmentSlope(); // explicit call, engroixa solucio per xdopanel, temporal       
                    }
                    return Activity.CrossSectionSurface.Vertexes[Activity.SelectedVertexIndex];
                }
                else
                    return null;
            }
            else
                return null;
        }
        /// <summary>
        /// Advances the shared index first, then checks it; past the end it wraps to 0. Example: 3
        /// vertices and index 2 gives 3, which is out of range, so vertex 0 is returned. The slope
        /// page is reapplied on every successful step. A null surface leaves the index untouched.
        /// </summary>
        public TCrossSectionSurfaceVertex GetNextVertex()
        {
            if (Activity.CrossSectionSurface != null)
            {
                Activity.SelectedVertexIndex += 1 ;

                if (Activity.SelectedVertexIndex >= 0 && Activity.SelectedVertexIndex < Activity.CrossSectionSurface.Vertexes.Count)
                {
                    if (Activity.SlopePage != null)
                    {
                        Activity.SlopePage.ApplySegmentSlope();
                    }
                    return Activity.CrossSectionSurface.Vertexes[Activity.SelectedVertexIndex];
                }
                else if (Activity.CrossSectionSurface.Vertexes.Count > 0)
                {
                    Activity.SelectedVertexIndex = 0;
                    if (Activity.SlopePage != null)
                    {
                        Activity.SlopePage.ApplySegmentSlope();
                    }
                    return Activity.CrossSectionSurface.Vertexes[Activity.SelectedVertexIndex];
                }
                else
                    return null;
            }
            else
                return null;
        }

        /// <summary>
        /// Mirror of GetNextVertex: steps back and wraps below 0 to the last vertex. Example: 3
        /// vertices and index 0 gives -1, so the index becomes 2 and vertex 2 is returned.
        /// </summary>
        public TCrossSectionSurfaceVertex GetPrevVertex()
        {
            if (Activity.CrossSectionSurface != null)
            {
                Activity.SelectedVertexIndex -= 1;

                if (Activity.SelectedVertexIndex >= 0 && Activity.SelectedVertexIndex < Activity.CrossSectionSurface.Vertexes.Count)
                {
                    if (Activity.SlopePage != null)
                    {
                        Activity.SlopePage.ApplySegmentSlope();
                    }
                    return Activity.CrossSectionSurface.Vertexes[Activity.SelectedVertexIndex];
                }
                else if (Activity.CrossSectionSurface.Vertexes.Count > 0)
                {
                    Activity.SelectedVertexIndex = Activity.CrossSectionSurface.Vertexes.Count - 1;
                    if (Activity.SlopePage != null)
                    {
                        Activity.SlopePage.ApplySegmentSlope();
                    }
                    return Activity.CrossSectionSurface.Vertexes[Activity.SelectedVertexIndex];
                }
                else
                    return null;
            }
            else
                return null;
        }

        /// <summary>
        /// Keeps the total offset field in step with the read-only offset before the section view
        /// is refreshed.
        /// </summary>
        void Edit_EditText_AfterTextChanged(object sender, EventArgs e)
        {
            m_edtOffsetTot.EditComponent.Value = m_edtOffset.EditComponent.Value;
            Activity.ZoomToSection();
        }

        /// <summary>
        /// Shared by the total and additional fields, which only need the section view refreshed.
        /// </summary>
        void Edit_EditText_AfterTextChanged_ADD(object sender, EventArgs e)
        {
            Activity.ZoomToSection();
        }

        /// <summary>
        /// A null vertex, meaning no surface or no vertices, leaves the fields and stored flags
        /// unchanged. Otherwise the vertex X goes to both offset fields, the Y goes to the
        /// elevation total, and the owner's stored offset and elevation are marked as holding a
        /// value.
        /// </summary>
        internal void OnPrevVertexClick(object sender, EventArgs e)
        {
            TCrossSectionSurfaceVertex vertex;
            vertex = GetPrevVertex();
            if (vertex != null)
            {
                m_edtOffsetTot.EditComponent.Value = vertex.X;
                m_edtOffset.EditComponent.Value = vertex.X;
                m_edtElevTot.EditComponent.Value = vertex.Y;
                Activity.StoredOffset.IsValue = true;
                Activity.StoredElevation.IsValue = true;
            }
        }

        /// <summary>
        /// Same as OnPrevVertexClick, but steps forward through GetNextVertex.
        /// </summary>
        internal void OnNextVertexClick(object sender, EventArgs e)
        {
            TCrossSectionSurfaceVertex vertex;
            vertex = GetNextVertex();
            if (vertex != null)
            {
                m_edtOffsetTot.EditComponent.Value = vertex.X;
                m_edtOffset.EditComponent.Value = vertex.X;
                m_edtElevTot.EditComponent.Value = vertex.Y;
                Activity.StoredOffset.IsValue = true;
                Activity.StoredElevation.IsValue = true;
            }
        }

        /// <summary>
        /// Does nothing unless both a cross-section and a surface are selected on the owner.
        /// </summary>
        void onBtnToleranceClick(object sender, System.EventArgs e)
        {
            if ((Activity.CrossSection != null) && (Activity.CrossSectionSurface != null))
            {
                // The surface's position within the section's surface list is passed, not the
                // surface object, so the target screen can locate it again.
                int survfacepos = Activity.CrossSection.Surfaces.IndexOf(Activity.CrossSectionSurface);

                //get id section
                Activity.m_doc.Data = Activity.CrossSection; //assignem data dlgCrossSection 
                // Extras carry the road, surface and vertex indices and the flag that requests an
                // OK button.
                Intent t = new Intent(Activity, typeof(dlgCrossSection));
                t.PutExtra(dlgCrossSection.PARAM_ROAD_INDEX, Activity.AxisIndex);
                t.PutExtra(dlgCrossSection.PARAM_SURFACE_INDEX, survfacepos); // Posició superfície en secció transversal
                t.PutExtra(dlgCrossSection.PARAM_VERTEX_INDEX, Activity.SelectedVertexIndex);
                t.PutExtra(dlgCrossSection.PARAM_BUTTON_OK, true);

                //section base data 
                Activity.StartActivityForResult(t, StaticValues.REQUEST_ACTIVITY_SHOW_CROSSSECTIONSCREEN);
            }
        }
    }
}
