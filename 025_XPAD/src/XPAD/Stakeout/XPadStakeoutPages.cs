/*
 * Two fragment pages share one host activity and its survey document: a menu page and a
 * three-field coordinate entry page. The menu page lists the host's Menus strings, and a tap
 * either starts another activity for a result through the host or moves the host's page indicator.
 * The Brimeto and Spectra entries also switch the coordinate page between Earth-centred and grid
 * input. The coordinate page takes its units, decimal places, axis order and captions from the
 * host's document. GetValues reads what was typed and SetValues fills the fields, both following
 * the current mode and axis order.
 */
using Android.OS;
using Android.Support.V4.App;
using Android.Text;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using System;

namespace XPAD.Stakeout
{
    /// <summary>
    /// Menu page: the first Menus string becomes a centred heading and each later string a tappable
    /// row, whose tap is handled by clickmenu.
    /// </summary>
    public class PageMainFragment : Android.Support.V4.App.Fragment
    {
        public View view;
        /// <summary>
        /// Holds the list that GenMenuComponents fills; clickmenu compares a tapped row's parent
        /// with it and ignores rows that sit anywhere else.
        /// </summary>
        internal LinearLayout menuContainer;
        SelectStakeoutPointActivity MainActivity;

        /// <summary>
        /// The stakeout mode (an ObjectStakeoutMode) the activity stakes with. This page offers no
        /// choice of it, so points are taken from the stakeout list, not singly (Polar).
        /// </summary>
        internal int Mode;

        /// <summary>How the next point is chosen (a StakeoutNextPointMode): the nearest one when the job's settings ask for it, else the next in the list.</summary>
        internal int ModePoint
        {
            get { return (int)(MainActivity.SurveyDocument.SurveyConfig.NextClosestPoint ? XPAD.Survey.StakeoutNextPointMode.spmNearest : XPAD.Survey.StakeoutNextPointMode.spmNext); }
        }

        /// <summary>
        /// The empty constructor leaves MainActivity null; OnCreateView then takes it from the host
        /// activity if the system recreates this fragment by itself.
        /// </summary>
        public PageMainFragment()
        {

        }
        /// <summary>
        /// Used when the host builds the page itself, so OnCreateView does not need to look the
        /// activity up.
        /// </summary>
        public PageMainFragment( SelectStakeoutPointActivity ma)
        {
            MainActivity = ma;
        }        
        /// <summary>
        /// The host must be set by this point, either from the constructor or by the cast here;
        /// otherwise reading Menus throws.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            if (MainActivity == null)
                MainActivity = Activity as SelectStakeoutPointActivity;
            view = inflater.Inflate(Resource.Layout.XPadPageMain, container, false);

            menuContainer = (LinearLayout)view.FindViewById(Resource.Id.MenusList);
            #region Menus

            GenMenuComponents(menuContainer, MainActivity.Menus);
            
            #endregion
            return view;
        }
        /// <summary>
        /// Rows are added in array order, so a row's index in menusFunction is also its Tag and its
        /// PosFunctMenu value.
        /// </summary>
        private void GenMenuComponents(LinearLayout fragIn, string[] menusFunction)
        {
            int posmenu = 0;
            while (posmenu < menusFunction.Length)
            {
                // Entry 0 is only a heading; it gets no Tag and no click handler, so it can never
                // reach clickmenu.
                if (posmenu == 0)
                {
                    PanelLabelInput biitcomponamefunction = new PanelLabelInput(MainActivity);
                    biitcomponamefunction.SetCaptionTextAppearance(MainActivity, Resource.Style.LabelMenusPuntosSelec);
                    biitcomponamefunction.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.FondoGrisClaro));
                    biitcomponamefunction.Caption = menusFunction[posmenu];
                    LinearLayout.LayoutParams componamefunctionthemeparms = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                    biitcomponamefunction.LayoutParameters = componamefunctionthemeparms;
                    biitcomponamefunction.SetCenteredCaption();
                    fragIn.AddView(biitcomponamefunction);
                }
                else
                {
                    MenuItem biitcomponame = new MenuItem(MainActivity);
                    biitcomponame.Text = menusFunction[posmenu];
                    // clickmenu casts this Tag back to int and switches on it, so the order of the
                    // Menus array must match the PosFunctMenu values.
                    biitcomponame.Tag = posmenu;
                    biitcomponame.MenuIcon.Visibility = ViewStates.Gone;
                    LinearLayout.LayoutParams componamethemeparms = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent,
                            Resources.GetDimensionPixelSize(Resource.Dimension.CompMenuItemHeight));
                    biitcomponame.SetVerticalGravity(GravityFlags.Center);
                    biitcomponame.LayoutParameters = componamethemeparms;
                    biitcomponame.Click += clickmenu;
                    biitcomponame.SetTextApparance(Resource.Style.LabelMenusPuntosSelec); 

                    biitcomponame.SetBackgroundResource(Resource.Drawable.ghost_brownish);
                    
                    fragIn.AddView(biitcomponame);
                }
                // A separator goes after every row except the heading and the last row. For five
                // entries the list is: heading, row 1, separator, row 2, separator, row 3,
                // separator, row 4.
                if (posmenu > 0 && posmenu < menusFunction.Length - 1)
                {
                    Separator biitseparatorhor = new Separator(MainActivity, Separator.SeparatorOriantation.orizontal, 2, Resources.GetColor(Resource.Color.LiteLightGreyColor), 15);
                    biitseparatorhor.Tag = "GenMenuComponents";
                    fragIn.AddView(biitseparatorhor);
                }
                posmenu++;
            }
        }
        /// <summary>
        /// Handles a tap on a menu row. Its Tag, the row's index, picks the action.
        /// </summary>
        private void clickmenu(object sender, System.EventArgs e)
        {
            MenuItem btn = (MenuItem)sender;
            int posRb = (int)btn.Tag;

            // Only rows that GenMenuComponents placed in menuContainer are acted on.
            if (btn.Parent == menuContainer)
            {
                switch (posRb)
                {
                    // Opens the CAD activity with no point type; the host receives the reply under
                    // RequestCodePoints.
                    case ((int)PosFunctMenu.Admin):
                        Android.Content.Intent menu01 = new Android.Content.Intent(MainActivity, typeof(XPAD.CAD.XCad4DActivity));
                        menu01.PutExtra("Type", (short)PointType.PointTypeNull);
                        MainActivity.StartActivityForResult(menu01, RequestCode.RequestCodePoints);
                        break;
                    // Opens the job survey data list on its Points view; the reply comes back to
                    // the host under RequestCodeSurveyData.
                    case ((int)PosFunctMenu.BD):
                         Android.Content.Intent menuA = new Android.Content.Intent(MainActivity, typeof(XPAD.Survey.JobSurveyDataActivity ));
                            menuA.PutExtra(XPAD.Survey.JobSurveyDataActivity.PARAM_JOBSURVEYDATA_TYPE, (short)XPAD.Survey.JobSurveyDataType.Points);
                            MainActivity.StartActivityForResult(menuA, RequestCode.RequestCodeSurveyData );

                        break;
                    // Switches pages only; the coordinate page keeps whatever input mode it
                    // already has.
                    case ((int)PosFunctMenu.Coords):

                        MainActivity.Indicator.SetCurrentItem((int)TPageMenus.FunctionCoord);

                        break;
                    case ((int)PosFunctMenu.Brimeto):
                    case ((int)PosFunctMenu.Spectra):

                        MainActivity.Indicator.SetCurrentItem((int)TPageMenus.FunctionLongShort);
                        // Both entries open the same page; only the Brimeto entry turns on
                        // Earth-centred input, the Spectra entry turns it off.
                        MainActivity.CoordsPage.SetCoordinateMode(posRb==(int)PosFunctMenu.Brimeto  );

                        break;
                    // Moves the indicator to the FunctionSingle page; nothing else changes.
                    case ((int)PosFunctMenu.Rtk):
                        MainActivity.Indicator.SetCurrentItem((int)TPageMenus.FunctionSingle);
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Coordinate page: three numeric fields plus a caption label. How they are read and labelled
    /// depends on useEcef and on the document's axis order.
    /// </summary>
    public class PageCoordsFragment : Android.Support.V4.App.Fragment
    {
        public View view;

        internal PanelDistanceInput eastInput;
        internal PanelDistanceInput northInput;
        internal PanelDistanceInput elevationInput;
        internal PanelLabelInput labelInput;
        /// <summary>
        /// Picks the branch in GetValues and the captions set by SetCoordinateMode. The constructor
        /// that takes the host starts it from Constants.GeodesicBlockViewInSOagenda; the empty
        /// constructor leaves it false.
        /// </summary>
        internal bool useEcef = false;
        SelectStakeoutPointActivity MainActivity;

        /// <summary>
        /// Leaves MainActivity null so that OnCreateView takes it from the host activity.
        /// </summary>
        public PageCoordsFragment()
        {

        }
        public PageCoordsFragment( SelectStakeoutPointActivity ma)
        {
            MainActivity = ma;
            useEcef = Constants.GeodesicBlockViewInSOagenda;
        }

        /// <summary>
        /// Sets up the fields but not their captions. Captions are set only by SetCoordinateMode,
        /// which needs labelInput and the other fields found here first.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            if (MainActivity == null)
                MainActivity = Activity as SelectStakeoutPointActivity;
            view = inflater.Inflate(Resource.Layout.XPadPageCoord, container, false);

            labelInput = view.FindViewById<PanelLabelInput>(Resource.Id.Nombre);
            eastInput = view.FindViewById<PanelDistanceInput>(Resource.Id.CoordXs);
            northInput = view.FindViewById<PanelDistanceInput>(Resource.Id.CoordYs);
            elevationInput = view.FindViewById<PanelDistanceInput>(Resource.Id.CoordZs);

            // Easting and northing use precision M13 and elevation uses M12, all in the document's
            // distance units. Every field starts at 0.
            eastInput.EditComponent.DistanceType = MainActivity.SurveyDocument.LineStore.Units.Units;
            ((DoubleEdit)eastInput.EditComponent).DecDigits = (int)MainActivity.SurveyDocument.LineStore.Precision.M13;
            northInput.EditComponent.DistanceType = MainActivity.SurveyDocument.LineStore.Units.Units;
            ((DoubleEdit)northInput.EditComponent).DecDigits = (int)MainActivity.SurveyDocument.LineStore.Precision.M13;
            elevationInput.EditComponent.DistanceType = MainActivity.SurveyDocument.LineStore.Units.Units;
            ((DoubleEdit)elevationInput.EditComponent).DecDigits = (int)MainActivity.SurveyDocument.LineStore.Precision.M12;
            ((DoubleEdit)eastInput.EditComponent).Value=0;
            ((DoubleEdit)northInput.EditComponent).Value = 0;
            ((DoubleEdit)elevationInput.EditComponent).Value = 0;
            return view;
        }
        /// <summary>
        /// Returns false only in Earth-centred mode when the input is rejected. Grid mode always
        /// returns true.
        /// </summary>
        public bool GetValues(out double dE, out double dN, out MIRITIA.Core.XDouble dZ)
        {
            dE = 0.0;
            dN = 0.0;
            dZ = new MIRITIA.Core.XDouble(0, false);

            bool vOK = true;
            // Earth-centred mode: if any of the three fields is exactly 0, a warning is shown and
            // the outputs stay at 0.0, 0.0 and the XDouble made above.
            if (useEcef)
            {
                if (((DoubleEdit)eastInput.EditComponent).Value == 0 || ((DoubleEdit)northInput.EditComponent).Value == 0 || ((DoubleEdit)elevationInput.EditComponent).Value == 0)
                {
                    MIRITIA.Messages.MessageWarningOK(MainActivity, MainActivity.AppBar.Title, MainActivity.Strings[(int) TPageMenus.FunctionCoord ]);
                    vOK = false;
                }
                else
                { 
                    dE = ((DoubleEdit)eastInput.EditComponent).Value;
                    dN = ((DoubleEdit)northInput.EditComponent).Value;
                    dZ.IsValue = true;
                    dZ.Value = ((DoubleEdit)elevationInput.EditComponent).Value;

                    // The three fields are passed to ECEF2LLH as X, Y and Z. The results come back
                    // in the same out parameters: latitude in dE, longitude in dN and height in
                    // dZ.
                    MIRITIA.Core.GPSPosition geo = MIRITIA.Core.MathsTopo.ECEF2LLH(new MIRITIA.Core.TGPSPositionECEF() { X = dE, Y = dN, Z = dZ.Value });
                    dE = geo.Latitude;
                    dN = geo.Longitude;
                    dZ.IsValue = true;
                    dZ.Value = geo.Height;

                }
            }
            else
            {
                // When CoordOrderXY is false the fields are swapped: the first field is read as
                // north and the second as east. SetValues swaps them the same way, so a value
                // written as dX comes back as dE.
                if (MainActivity.SurveyDocument.LineStore.Coordinates.CoordOrderXY)
                {
                    dE = ((DoubleEdit)eastInput.EditComponent).Value;
                    dN = ((DoubleEdit)northInput.EditComponent).Value;
                }
                else
                {
                    dN = ((DoubleEdit)eastInput.EditComponent).Value;
                    dE = ((DoubleEdit)northInput.EditComponent).Value;
                }
                // A blank elevation field gives a dZ with IsValue false and Value 0, so the caller
                // can tell a missing height apart from a height of 0.
                if (elevationInput.EditComponent.IsBlankField)
                {
                    dZ.IsValue = false;
                    dZ.Value = 0;
                }
                else
                {
                    dZ.IsValue = true;
                    dZ.Value = (double)((DoubleEdit)elevationInput.EditComponent).Value;
                }
            }
            return vOK;
        }
        /// <summary>
        /// Mirror of the grid branch of GetValues. With CoordOrderXY false, SetValues(100, 200, z)
        /// shows 200 in the first field and 100 in the second, and GetValues then returns dE = 100
        /// and dN = 200.
        /// </summary>
        public void SetValues(double dX, double dY, MIRITIA.Core.XDouble dZ)
        {
            if (MainActivity.SurveyDocument.LineStore.Coordinates.CoordOrderXY)
            {
                ((DoubleEdit)eastInput.EditComponent).Value = dX;
                ((DoubleEdit)northInput.EditComponent).Value = dY;
            }
            else
            {
                ((DoubleEdit)eastInput.EditComponent).Value = dY;
                ((DoubleEdit)northInput.EditComponent).Value = dX;
            }
            if (dZ.IsValue)
            {
                ((DoubleEdit)elevationInput.EditComponent).Value = dZ.Value;
            }
            else
            {
                // The field is cleared rather than set to 0 so that GetValues reports the height
                // as absent. This needs AcceptBlankField, which grid mode turns on.
                elevationInput.EditComponent.Text = "";
            }
        }
        /// <summary>
        /// True selects Earth-centred input and false selects grid input. Only the mode flag and
        /// the captions change, never the current field values. It must be called after
        /// OnCreateView, because it sets captions on the fields found there.
        /// </summary>
        internal void SetCoordinateMode( bool vLatLon)
        {
            useEcef = vLatLon;
            if (useEcef)
            {
                labelInput.Caption = MainActivity.Strings[(int)TPageMenus.FunctionCoord];
                eastInput.Caption = MainActivity.Strings[(int)TPageMenus.FunctionCoordLat];
                northInput.Caption = MainActivity.Strings[(int)TPageMenus.FunctionCoordLon];
                elevationInput.Caption = MainActivity.Strings[(int)TPageMenus.FunctionCoordHeigh];
            }
            else
            {
                labelInput.Caption = MainActivity.Strings[(int)TPageMenus.CoordBD];
                if (MainActivity.SurveyDocument.LineStore.Coordinates.CoordOrderXY)
                {
                    eastInput.Caption = MainActivity.SurveyDocument.LineStore.Coordinates.EastName;
                    northInput.Caption = MainActivity.SurveyDocument.LineStore.Coordinates.NorthName;
                }
                else
                {
                    eastInput.Caption = MainActivity.SurveyDocument.LineStore.Coordinates.NorthName;
                    northInput.Caption = MainActivity.SurveyDocument.LineStore.Coordinates.EastName;
                }
                elevationInput.Caption = MainActivity.SurveyDocument.LineStore.Coordinates.ElevName;
                // Only grid mode allows a blank elevation; this call does not turn that setting
                // off again when the mode switches back to Earth-centred.
                elevationInput.EditComponent.AcceptBlankField = true;
            }
        }
    }
}
