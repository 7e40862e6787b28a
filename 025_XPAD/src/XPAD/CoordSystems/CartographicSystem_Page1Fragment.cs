/*
 * Edits the general data of a cartographic system (its name, projection, datum and ellipsoid) on
 * the first page of the host CartographicSystemActivity. Init builds parallel lists of projection
 * names and codices from the loaded projection strings. It then takes the start values from the
 * activity's EditedSystem and resolves its datum and ellipsoid into EditedDatum and
 * EditedEllipsoid. OnCreateView binds the panels to the res_ fields, and OnPause copies the panels
 * back into those fields so a rebuilt view shows the same values. The datum and ellipsoid are
 * changed only through picker activities; SetDatum and SetEllipsoid store a chosen value on the
 * activity and show its name.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Locations;

using Android.Webkit;
using MIRITIA.Components.UI;
using MIRITIA.CoordTransf;

//------------------------------------------------

namespace XPAD.CoordSystems
{
    public class CartographicSystem_Page1Fragment : Android.Support.V4.App.Fragment
    { 
        public View view;
        CartographicSystemActivity mainActivity;
        internal PanelTextInput nameInput;
        internal PanelComboInput projectionInput;
        internal PanelTextButtonInput datumInput;
        internal PanelTextButtonInput ellipsoidInput;
        List<string> PROJECTIONS;
        internal ArrayList projectionCodices;
        internal ArrayList projectionNames;
        // query results
        int res_Proj;
        /// <summary>
        /// The res_ fields keep the page's values between view rebuilds; res_Proj is an index into
        /// projectionNames and projectionCodices, which hold the same count.
        /// </summary>
        string res_Name = "";
        string res_Datum = "";
        string res_Ellip = "";
         
        /// <summary>
        /// Android recreates fragments through this constructor, so no activity is known yet;
        /// OnCreateView runs Init when mainActivity is still null.
        /// </summary>
        public CartographicSystem_Page1Fragment() 
        {
        }

        //-------------------------------------------------------------------------------------

        public CartographicSystem_Page1Fragment(CartographicSystemActivity activity) 
        {
            Init(activity);
        }

        private void Init(CartographicSystemActivity activity)
        {
            res_Name = "";
            res_Datum = "";
            res_Ellip = "";
            mainActivity = activity;
            projectionCodices = new ArrayList();
            projectionNames   = new ArrayList();
            // Extract_Projections_Info needs PROJECTIONS loaded first, and the codex lookup below
            // needs the lists it fills.
            PROJECTIONS  = MainActivity.AppActivity.CoordSystems.LoadProjections();
            Extract_Projections_Info();
            res_Name = mainActivity.EditedSystem.Name;
            // IndexOf compares with Equals. If the codex is missing, the first projection is
            // chosen; with no projections at all, res_Proj stays -1.
            res_Proj = projectionCodices.IndexOf(mainActivity.EditedSystem.ProjectionCodex);
            if(res_Proj < 0)
            {
                if(projectionNames.Count > 0)
                {
                    res_Proj = 0;
                }
            }
            res_Datum = mainActivity.EditedSystem.Datum.Name;

            Datum d = new Datum();
            // The datum is looked up by name into d. A datum that is not found is still kept when
            // it carries the RTCM31 name, as a copy of the system's own datum; otherwise
            // EditedDatum becomes null. An empty name skips the lookup.
            if (mainActivity.EditedSystem.Datum.Name.Length > 0 && MainActivity.AppActivity.CoordSystems.FindDatum(mainActivity.EditedSystem.Datum.Name, false, d)) 
            {
                mainActivity.EditedDatum = d;
            }
            else
            {
                if (mainActivity.EditedSystem.Datum.Name == CoordSystem.RTCM31_DATUM)
                {
                    mainActivity.EditedDatum = new Datum();
                    mainActivity.EditedDatum.Assign(mainActivity.EditedSystem.Datum);
                }
                else
                {
                    mainActivity.EditedDatum = null;
                }
            }

            res_Ellip = mainActivity.EditedSystem.Ellipsoid.Name;
            Ellipsoid e = new Ellipsoid();
            // Resolves the ellipsoid with the same rules as the datum above: library lookup by
            // name, then a copy for the RTCM31 name, else null.
            if (mainActivity.EditedSystem.Ellipsoid.Name.Length > 0 && MainActivity.AppActivity.CoordSystems.FindEllipsoid(mainActivity.EditedSystem.Ellipsoid.Name, false, e)) 
            {
                mainActivity.EditedEllipsoid = e;
            }
            else
            {
                if (mainActivity.EditedSystem.Ellipsoid.Name == CoordSystem.RTCM31_ELLIPSOID)
                {
                    mainActivity.EditedEllipsoid = new Ellipsoid();
                    mainActivity.EditedEllipsoid.Assign(mainActivity.EditedSystem.Ellipsoid);
                }
                else
                {
                    mainActivity.EditedEllipsoid = null;
                }
            }
        }

        //-------------------------------------------------------------------------------------

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // A fragment that Android recreated through the parameterless constructor takes the
            // host activity here.
            if (mainActivity == null)
                Init(Activity as CartographicSystemActivity);
            view = inflater.Inflate(Resource.Layout.crt_sistemaCartoPage1, container, false);
            nameInput       = view.FindViewById<PanelTextInput>  (Resource.Id.panelNombre);
            projectionInput = view.FindViewById<PanelComboInput>(Resource.Id.panelProjections);
            datumInput      = view.FindViewById<PanelTextButtonInput>(Resource.Id.panelDatums);
            ellipsoidInput  = view.FindViewById<PanelTextButtonInput>(Resource.Id.panelEllipsoids);

            nameInput.Caption = mainActivity.Strings[0];
            projectionInput.Caption = mainActivity.Strings[1];
            datumInput.Caption = mainActivity.Strings[2];
            ellipsoidInput.Caption = mainActivity.Strings[3];

            // All four inputs can be changed only in Edit mode; other modes show them disabled.
            nameInput.EditComponent.Enabled = (mainActivity.Mode == CartographicSystemActivity.CartographicSystemMode.Edit);
            projectionInput.ComboComponent.Enabled = (mainActivity.Mode == CartographicSystemActivity.CartographicSystemMode.Edit);
            datumInput.EditComponent.Enabled = (mainActivity.Mode == CartographicSystemActivity.CartographicSystemMode.Edit);
            ellipsoidInput.EditComponent.Enabled = (mainActivity.Mode == CartographicSystemActivity.CartographicSystemMode.Edit);

            (datumInput.EditComponent as TextEdit).ReadOnly = true;
            // The datum text is read-only, so its button and the picker it opens are the only way
            // to change it.
            datumInput.EditComponent.OnEditButtonClick += panelDatums_OnEditButtonClick;

            (ellipsoidInput.EditComponent as TextEdit).ReadOnly = true;
            ellipsoidInput.EditComponent.OnEditButtonClick += panelElipsoids_OnEditButtonClick;

            // Changing the projection makes the parameters page, when it exists, update which
            // fields it shows.
            projectionInput.ComboComponent.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(OnComboComponentItemSelected); 

            // Runs after every panel lookup, because it writes into all four inputs.
            FillVistaFromObjeto();
            return view;
        }

        //-------------------------------------------------------------------------------------

        public override void OnDestroy() 
        {
            base.OnDestroy();

            PROJECTIONS.Clear();
            projectionCodices.Clear();
            projectionNames.Clear();
        }

        //-------------------------------------------------------------------------------------

        public override void OnPause()
        {
            base.OnPause();

            // Saving on pause lets OnCreateView restore what the user typed when the view is built
            // again.
            SaveData();
        }

        //-------------------------------------------------------------------------------------

        void SaveData()
        {
            res_Name  = (nameInput.EditComponent as Android.Widget.TextView).Text; 
            // A spinner with nothing selected reports -1, which is stored as is.
            res_Proj  = projectionInput.ComboComponent.SelectedItemPosition;
            res_Datum = (datumInput.EditComponent as Android.Widget.TextView).Text;
            res_Ellip = (ellipsoidInput.EditComponent as Android.Widget.TextView).Text;
        }

        //-------------------------------------------------------------------------------------

        void FillVistaFromObjeto()
        {
            (nameInput.EditComponent as Android.Widget.TextView).Text = res_Name;
            // The caption doubles as the spinner's title; res_Proj picks the selected name.
            projectionInput.ComboComponent.SetSpinner(projectionInput.Caption, projectionNames, res_Proj);
            (datumInput.EditComponent as Android.Widget.TextView).Text = res_Datum;
            (ellipsoidInput.EditComponent as Android.Widget.TextView).Text = res_Ellip;
        }

        //-------------------------------------------------------------------------------------

        void Extract_Projections_Info()
        {
            int n;
            string str;

            for (int i = 0; i < PROJECTIONS.Count; i++)
            {
                str = PROJECTIONS[i];
                // An entry of the form "Name", character 164, "Code" yields the name "Name" and
                // the codex "Code". Entries without that character are skipped in both lists,
                // which keeps indices in the two lists aligned.
                n = str.IndexOf((char)164);
                if (n >= 0)
                {
                    projectionNames.Add(str.Substring(0, n));
                    projectionCodices.Add(str.Substring(n + 1));
                }
            }
        }

        //-------------------------------------------------------------------------------------

        void PositionComboProjection(string projName)
        {			
            // The argument is searched among the codices, not the names. Only res_Proj changes;
            // the spinner shows it on the next FillVistaFromObjeto.
            res_Proj = projectionCodices.IndexOf(projName);
            if (res_Proj < 0)
            {
                if (projectionNames.Count > 0)
                {
                    res_Proj = 0;
                }
            }
        }

        //-------------------------------------------------------------------------------------

        void OnComboComponentItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // The parameters page may not be created yet when the spinner fires its first
            // selection.
            if(mainActivity.ParametersPage != null)
            {
                mainActivity.ParametersPage.ApplyProjectionVisibility();
            }
        }

        //-------------------------------------------------------------------------------------

        void panelDatums_OnEditButtonClick(object sender, EventArgs e)
        {
            FnDatumDialog();
        }

        //-------------------------------------------------------------------------------------

        void FnDatumDialog()
        {
            // Opens the datum list in Browse mode, passing the current EditedDatum, which can be
            // null. The result goes to the host activity under RequestDatumPick.
            Intent intent = new Intent(mainActivity, typeof(DatumActivity));
            Intent extra = intent.PutExtra(DatumActivity.PARAM_MODE, (short)DatumActivity.DatumActivityMode.Browse);
            Intent extra2 = intent.PutExtra(DatumActivity.PARAM_DATUM, mainActivity.EditedDatum);
            mainActivity.StartActivityForResult(intent, CartographicSystemActivity.RequestDatumPick);
        }

        //-------------------------------------------------------------------------------------

        internal void SetDatum(Datum d)
        {
            // d must not be null, since its Name is read next.
            mainActivity.EditedDatum = d;
            (datumInput.EditComponent as Android.Widget.TextView).Text = d.Name;
        }

        //-------------------------------------------------------------------------------------

        void panelElipsoids_OnEditButtonClick(object sender, EventArgs e)
        {
            FnEllipsoidDialog();
        }

        //-------------------------------------------------------------------------------------

        void FnEllipsoidDialog()
        {
            // Same flow as the datum picker, with the ellipsoid list and RequestEllipsoidPick.
            Intent intent = new Intent(mainActivity, typeof(EllipsoidActivity));
            Intent extra  = intent.PutExtra(EllipsoidActivity.PARAM_MODE, (short)EllipsoidActivity.EllipsoidActivityMode.Browse);
            Intent extra2 = intent.PutExtra(EllipsoidActivity.PARAM_ELLIPSOID, mainActivity.EditedEllipsoid);
            mainActivity.StartActivityForResult(intent, CartographicSystemActivity.RequestEllipsoidPick);
        }

        //-------------------------------------------------------------------------------------

        internal void SetEllipsoid(Ellipsoid e)
        {
            // e must not be null, since its Name is read next.
            mainActivity.EditedEllipsoid = e;
            (ellipsoidInput.EditComponent as Android.Widget.TextView).Text = e.Name;
        }

        //-------------------------------------------------------------------------------------

        public string ProjectionCodex
        {
            // Reads the spinner live rather than res_Proj, so it reflects an unsaved selection.
            get
            {
                try
                {
                    return (string)projectionCodices[projectionInput.ComboComponent.SelectedItemPosition];
                }
                catch
                {
                    // Any failure, such as a position of -1 with nothing selected, falls back to
                    // the codex at index 1.
                    return (string)projectionCodices[1];
                }
            }
        }
    }
}
