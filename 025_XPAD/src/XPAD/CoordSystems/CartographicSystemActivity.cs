/*
 * Lets the user view or edit one cartographic coordinate system on two tabbed pages: a definition
 * page (name, projection, datum, ellipsoid) and a parameters page (origin and target latitude and
 * longitude, distances, scale). OnCreate reads the mode, the system and its list index from the
 * intent, then Setup builds the bottom bar and SetupNavigation builds the tabs. The page adapter
 * creates or recovers both page fragments and stores them on the activity, and CheckData,
 * UpdateSystem and SaveSystemToList then read and write their inputs directly. Bottom-bar clicks
 * close the screen, open a menu (browse systems, save to the user list, reset the project), or
 * validate the form and return the edited system with its index. Systems picked in another
 * activity come back through OnActivityResult and fill both pages, and picked datums and
 * ellipsoids go to the definition page.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;

using MIRITIA.Components.UI;
using MIRITIA.CoordTransf;

using Surveying;


namespace XPAD.CoordSystems
{
    //==========================================================================
    //
    // CLASS: CartographicSystemActivity
    //
    //==========================================================================         
    [Activity(Label = "CartographicSystem")]
    public class CartographicSystemActivity : BaseTabFormActivity, ToolBar.IOnBarListener
    {
        //
        // ENUMERATOR: CartographicSystemMode
        //
        public enum CartographicSystemMode
        {
            /// <summary>
            /// Mode arrives from the intent as a short and is cast to this enum, so the declaration
            /// order fixes the numbers callers must pass: Browse is 0 and Edit is 1.
            /// </summary>
            Browse,
            Edit
        }


        //
        // INNER CLASS: TabPageAdapter
        //
        public class TabPageAdapter : FragmentPagerAdapter, TitleProvider
        {
            //
            // FIELDS
            //
            private CartographicSystemActivity owner;

            //
            // CONSTRUCTOR
            //
            public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, CartographicSystemActivity activity) : base(fm)
            {
                // The owner reference lets the adapter read the tab titles and store each page it
                // creates on the activity, where the form methods reach the page inputs.
                this.owner = activity;
            }


            //
            // METHODS (Item adapter)
            //
            // Obtener la página correspondiente a la posición indicada
            //
            public override Android.Support.V4.App.Fragment GetItem(int position)
            {
                // The pager calls GetItem only when the fragment manager has no fragment for a
                // position. Position 0 yields the definition page and position 1 the parameters
                // page, and any other position yields an empty fragment.
                Android.Support.V4.App.Fragment result = null;

                switch (position)
                {
                    case cPageGeneral:
                        // An instance already held by the activity is reused, so a repeat call
                        // cannot replace the page whose inputs the activity is reading.
                        if (owner.DefinitionPage == null)
                        {
                            owner.DefinitionPage = new CartographicSystem_Page1Fragment(owner);
                        }
                        result = owner.DefinitionPage;
                        break;
                    case cPageAdvanced:
                        if (owner.ParametersPage == null)
                        {
                            owner.ParametersPage = new CartographicSystem_Page2Fragment(owner);
                        }
                        result = owner.ParametersPage;
                        break;
                    default:
                        // A blank fragment rather than null is returned, because the pager needs a
                        // fragment for every position below Count.
                        result = new Android.Support.V4.App.Fragment();
                        break;                                   
                }
                return (result);
            }
            

            //
            // PROPERTIES
            //
            public override int Count
            {
                get
                {
                    // Count is the number of titles built in SetupNavigation. tabItems is null
                    // until then, which is why SetupNavigation assigns it before creating the
                    // adapter.
                    return (owner.tabItems.Length);
                }
            }

            //
            // METHODS (Page instantiation)
            //
            // Fragments restored by the fragment manager do not pass through GetItem, so the
            // owner's page fields are taken from whatever instance the pager actually uses.
            //
            public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
            {
                // The base call returns either a fragment restored by the fragment manager or one
                // made by GetItem. The type checks point the owner's page fields at that instance,
                // so after a recreation the form methods work on the pages actually on screen.
                Java.Lang.Object item = base.InstantiateItem(container, position);

                CartographicSystem_Page1Fragment definition = item as CartographicSystem_Page1Fragment;
                if (definition != null)
                {
                    owner.DefinitionPage = definition;
                }
                CartographicSystem_Page2Fragment parameters = item as CartographicSystem_Page2Fragment;
                if (parameters != null)
                {
                    owner.ParametersPage = parameters;
                }
                return (item);
            }

            //
            // METHODS (Title provider)
            //
            // Obtener el título de la página en la posición indicada
            //
            public string GetTitle(int position)
            {
                // The modulo keeps the index inside the title array: with two titles, position 3
                // maps to title 1. Titles are shown upper-cased.
                return (owner.tabItems[position % owner.tabItems.Length].ToUpper());
            }

            //
            // Comprobar si la página en la posición indicada está visible
            //
            public bool IsVisible(int position)
            {
                // Every position gets the same answer: a flag read from ResourceIds. The position
                // argument is not used.
                return (ResourceIds.GetInt(218987) != 0);
            }
        }

        //
        // EXTRA PARAMETER IDENTIFIERS
        //
        public const string PARAM_MODE = "_mode";
        public const string PARAM_SYSTEM = "_obj";
        public const string PARAM_INDEX = "_index";

        //
        // CONSTANTS
        //
        private const short cPageGeneral = 0;
        /// <summary>
        /// Tab positions that GetItem switches on: 0 is the definition page and 1 is the parameters
        /// page.
        /// </summary>
        private const short cPageAdvanced = 1;
        private const short cListHeaders = 2;

        private const short cBrowseMode = 0;
        private const short cEditMode = 1;

        internal const short RequestSystemEdit = 100;
        internal const short RequestDatumPick = 101;
        internal const short RequestEllipsoidPick = 102;

        //
        // FIELDS
        //
        internal CartographicSystemMode Mode;
        /// <summary>
        /// EditedSystem is the system being edited. It comes from the intent, or Setup creates it
        /// when none was passed in the matching mode. CheckData writes the form into it just before
        /// it is returned.
        /// </summary>
        internal CoordSystem EditedSystem;
        /// <summary>
        /// EditedDatum and EditedEllipsoid hold the full catalogue entries matching the names in
        /// the fields. While either is null, CheckData rejects the form.
        /// </summary>
        internal Datum EditedDatum;
        internal Ellipsoid EditedEllipsoid;
        internal bool IsNewSystem;
        /// <summary>
        /// SystemIndex is returned unchanged with the edited system, so the caller can tell which
        /// entry was edited.
        /// </summary>
        internal int SystemIndex;

        /// <summary>
        /// tabItems holds the tab titles. Both the adapter's Count and GetTitle read it.
        /// </summary>
        private string[] tabItems;
        internal string[] Strings;
                
        /// <summary>
        /// The page references are set by the adapter and stay null until the pager creates the
        /// pages, which is why the lifecycle methods test them before use.
        /// </summary>
        internal CartographicSystem_Page1Fragment DefinitionPage;
        internal CartographicSystem_Page2Fragment ParametersPage;

        /// <summary>
        /// ProjectDocument is the main activity's active project. Only the reset action in the menu
        /// uses it.
        /// </summary>
        internal CommandLineInvoker ProjectDocument;



        //==================================================================
        //
        // MÉTODOS
        //
        //==================================================================

        //
        //  Procedimiento desencadenado en la creación de la actividad 
        //
        // bundle: Datos recibidos en la creación de la actividad
        // 
        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);

            // The language strings must be loaded before Setup, because the title, tab names and
            // warning messages are all indexed into Strings.
            Strings = MIRITIA.LanguageManager.LoadStrings(ResourceIds.GetInt(218527));

            // The extras are read through StringTable keys. Mode and SystemIndex fall back to
            // ResourceIds defaults when the caller leaves them out. EditedSystem stays null if no
            // serializable system was passed.
            Mode = (CartographicSystemMode)this.Intent.GetShortExtra(StringTable.GetString2(696), (short)ResourceIds.GetInt(218531));
            EditedSystem = (CoordSystem)this.Intent.GetSerializableExtra(StringTable.GetString2(4023));
            SystemIndex = this.Intent.GetIntExtra(StringTable.GetString2(14007), ResourceIds.GetInt(218535));
            // The datum and ellipsoid stay unresolved until UpdateSystem, or another setter, finds
            // catalogue entries for them.
            EditedDatum = null;
            EditedEllipsoid = null;

            // Obtener la referencia al proyecto activo
            ProjectDocument = MainActivity.AppActivity.Document;

            // Asignar la vista a la actividad
            this.SetContentView(ResourceIds.GetInt(218539));
            // Setup runs after SetContentView, since SetupNavigation looks up the pager and
            // indicator views by id in that layout.
            Setup();  
        } 

        //
        // Procedimiento desencadenado al pausar la actividad
        //
        protected override void OnPause()
        {
            base.OnPause();

            // Pause is forwarded explicitly only to pages that have been created, so a page the
            // pager has not built yet is skipped.
            if (this.DefinitionPage != null)
            {
                this.DefinitionPage.OnPause();
            }
            if (this.ParametersPage != null)
            {
                this.ParametersPage.OnPause();
            }
        }

        //
        // Procedimiento al destruir la actividad
        //
        protected override void OnDestroy()
        {
            base.OnDestroy();

            // The pages are disposed after the base teardown, and any page that was never created
            // is skipped.
            if (this.DefinitionPage != null)
            {
                this.DefinitionPage.Dispose();
            }
            if (this.ParametersPage != null)
            {
                this.ParametersPage.Dispose();
            }
        }

        // 
        // Recepción del resultado de otra actividad
        //
        protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Android.Content.Intent data)
        {           
            base.OnActivityResult(requestCode, resultCode, data);

            // Each branch pairs a request code with a result code read from ResourceIds and reads
            // the same extra key. The `as` cast means a payload of another type becomes null and
            // is ignored.
            if (requestCode == ResourceIds.GetInt(218599) && (int)resultCode == ResourceIds.GetInt(218603))
            {
                CoordSystem result = (data.GetSerializableExtra(StringTable.GetString2(4023)) as CoordSystem);
                if (result != null)
                {
                    // A whole system picked from the list replaces the contents of both pages
                    // instead of being returned to the caller.
                    UpdateSystem(result);
                }
            }
            else if (requestCode == ResourceIds.GetInt(218607) && (int)resultCode == ResourceIds.GetInt(218611))
            {
                Datum result = (data.GetSerializableExtra(StringTable.GetString2(4023)) as Datum);
                if (result != null)
                {
                    // Datum and ellipsoid picks affect only the definition page. Both branches
                    // need DefinitionPage to exist already.
                    this.DefinitionPage.SetDatum(result);
                }
            }
            else if (requestCode == ResourceIds.GetInt(218615) && (int)resultCode == ResourceIds.GetInt(218619))
            {
                Ellipsoid result = (data.GetSerializableExtra(StringTable.GetString2(4023)) as Ellipsoid);
                if (result != null)
                {
                    this.DefinitionPage.SetEllipsoid(result);
                }
            }     
        }

        //==================================================================
        // FUNCIONES PRIVADAS
        //==================================================================   
        
        //
        // Inicializar la interfaz
        //
        private void Setup()
        {
            // The bottom bar gets two common buttons, then a third that differs by mode, and the
            // visibility of one button is set per mode. OnBarItemClicked handles positions 0 to 2,
            // and the bar reports clicks there through the listener registration.
            this.AppBar.Title = Strings[ResourceIds.GetInt(218623)];

            // Botones de la barra inferior
            this.BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(218627));
            this.BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(218631));
            if (Mode == CartographicSystemMode.Browse)
            {
                this.BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(218635));
                this.BottomBar.SetButtonVisibility(ResourceIds.GetInt(218639), (ViewStates)ResourceIds.GetInt(218643));
            }
            else
            {
                this.BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(218647));
                this.BottomBar.SetButtonVisibility(ResourceIds.GetInt(218651), (ViewStates)ResourceIds.GetInt(218655));
            }
            this.BottomBar.RegisterBarListener(this);

            // IsNewSystem starts from a resource flag. It is reassigned only when the mode matches
            // and no system was passed in. In that case a fresh CoordSystem based on the app data
            // folder is created, so CheckData has an object to write into.
            IsNewSystem = ResourceIds.GetInt(218659) != 0;

            if ((int)Mode == ResourceIds.GetInt(218663) && EditedSystem == null)
            {
                IsNewSystem = ResourceIds.GetInt(218667) != 0;
                EditedSystem = new CoordSystem(MainActivity.AppDataFolder);
            }

            // Inicializar pestañas
            SetupNavigation();   
        }

        //
        // Configurar paneles y barra de navegación
        //
        private void SetupNavigation(){

            // The title array is sized and filled through ResourceIds indexes. It is assigned to
            // tabItems before the adapter exists, because the adapter's Count reads it as soon as
            // it is attached.
            string[] titles = new string[ResourceIds.GetInt(218671)];
            titles[ResourceIds.GetInt(218675)] = Strings[ResourceIds.GetInt(218679)];
            titles[ResourceIds.GetInt(218683)] = Strings[ResourceIds.GetInt(218687)];
            tabItems = titles;

            this.PageAdapter = new TabPageAdapter(SupportFragmentManager, this);
            // The adapter is attached to the pager, and swiping is enabled or disabled by a
            // resource flag.
            PageControl = (ViewPager)this.FindViewById<AdvanceViewPager>(ResourceIds.GetInt(218691));
            PageControl.Adapter = PageAdapter;
            ((AdvanceViewPager)PageControl).PagerEnabled = ResourceIds.GetInt(218695) != 0;
            
            // The indicator is bound to the pager, so the SetCurrentItem calls in the form methods
            // switch the visible tab.
            Indicator = this.FindViewById<TabPageIndicator>(ResourceIds.GetInt(218699));
            Indicator.SetViewPager(PageControl);
            ((TabPageIndicator)Indicator).Visibility = (ViewStates)ResourceIds.GetInt(218703);
        }   

        //
	    // Función que verifica si son correctos los datos introducidos
        //
        private bool CheckData()
        {
            // The name is trimmed and written back into the field, so for example "  Zone 30 " is
            // stored as "Zone 30". Because the checks form an else-if chain, only the first
            // failure is reported: it shows a warning, switches to the relevant tab and focuses
            // the field.
            bool result = ResourceIds.GetInt(218707) != 0;

            ((Android.Widget.TextView)DefinitionPage.nameInput.EditComponent).Text = ((Android.Widget.TextView)DefinitionPage.nameInput.EditComponent).Text.Trim();
            if (((Android.Widget.TextView)DefinitionPage.nameInput.EditComponent).Text.Length == 0)
            {
                result = ResourceIds.GetInt(218711) != 0;
                MIRITIA.Messages.MessageWarningOK(this, Strings[ResourceIds.GetInt(218715)], Strings[ResourceIds.GetInt(218719)]);
                Indicator.SetCurrentItem(ResourceIds.GetInt(218723));
                DefinitionPage.nameInput.EditComponent.RequestFocus();
            }

            else if (((Android.Widget.TextView)DefinitionPage.datumInput.EditComponent).Text.Length == 0 || EditedDatum == null)
            {
                result = ResourceIds.GetInt(218727) != 0;
                MIRITIA.Messages.MessageWarningOK(this, Strings[ResourceIds.GetInt(218731)], Strings[ResourceIds.GetInt(218735)]);
                Indicator.SetCurrentItem(ResourceIds.GetInt(218739));
                ((TextEdit)DefinitionPage.datumInput.EditComponent).RequestFocus();
            }
            
            else if (((Android.Widget.TextView)DefinitionPage.ellipsoidInput.EditComponent).Text.Length == 0 || EditedEllipsoid == null)
            {
                result = ResourceIds.GetInt(218743) != 0;
                MIRITIA.Messages.MessageWarningOK(this, Strings[ResourceIds.GetInt(218747)], Strings[ResourceIds.GetInt(218751)]);
                Indicator.SetCurrentItem(ResourceIds.GetInt(218755));
                ((TextEdit)DefinitionPage.ellipsoidInput.EditComponent).RequestFocus();
            }

            else if (EditedEllipsoid.A <= ResourceIds.GetDouble(218759) || EditedEllipsoid.InvF <= ResourceIds.GetDouble(218767))
            {
                result = ResourceIds.GetInt(218775) != 0;
                MIRITIA.Messages.MessageWarningOK(this, Strings[ResourceIds.GetInt(218779)], Strings[ResourceIds.GetInt(218783)]);
                Indicator.SetCurrentItem(ResourceIds.GetInt(218787));
                ((TextEdit)DefinitionPage.ellipsoidInput.EditComponent).RequestFocus();
            }

            // The form is copied into EditedSystem only on success, so a failed check leaves the
            // returned object as it was.
            if (result)
            {
                // Recoger datos de la pestaña general
                EditedSystem.Name = ((Android.Widget.TextView)DefinitionPage.nameInput.EditComponent).Text;
                EditedSystem.ProjectionCodex = DefinitionPage.ProjectionCodex;
                    
                // Copiamos el datum
                EditedSystem.Datum.Name = EditedDatum.Name;
                EditedSystem.Datum.ShiftX = EditedDatum.ShiftX;
                EditedSystem.Datum.ShiftY = EditedDatum.ShiftY;
                EditedSystem.Datum.ShiftZ = EditedDatum.ShiftZ;
                EditedSystem.Datum.RotX = EditedDatum.RotX;
                EditedSystem.Datum.RotY = EditedDatum.RotY;
                EditedSystem.Datum.RotZ = EditedDatum.RotZ;
                EditedSystem.Datum.Scale = EditedDatum.Scale;
                EditedSystem.Datum.DatumType = EditedDatum.DatumType;
                EditedSystem.Datum.RotPointX = EditedDatum.RotPointX;
                EditedSystem.Datum.RotPointY = EditedDatum.RotPointY;
                EditedSystem.Datum.RotPointZ = EditedDatum.RotPointZ;

                // Copiamos el elipsoide
                EditedSystem.Ellipsoid.Name = EditedEllipsoid.Name;
                EditedSystem.Ellipsoid.A = EditedEllipsoid.A;
                EditedSystem.Ellipsoid.InvF = EditedEllipsoid.InvF;  

                // Inicializamos la lista de parámetros
                for(int i = ResourceIds.GetInt(218791); i < ResourceIds.GetInt(218807); i += ResourceIds.GetInt(218803)){
                    EditedSystem.Parameters[i] = ResourceIds.GetDouble(218795);
                }

                // The parameter values are read from the angle inputs (AzimuthEdit), the distance
                // inputs (DoubleEdit) and the scale input. UpdateSystem and SaveSystemToList use
                // the same inputs.
                EditedSystem.Parameters[ResourceIds.GetInt(218811)] = ((AzimuthEdit)ParametersPage.OriginLatitudeInput.EditComponent).Value;
                EditedSystem.Parameters[ResourceIds.GetInt(218815)] = ((AzimuthEdit)ParametersPage.OriginLongitudeInput.EditComponent).Value;
                EditedSystem.Parameters[ResourceIds.GetInt(218819)] = ((DoubleEdit)ParametersPage.OriginDistanceInput.EditComponent).Value;
                EditedSystem.Parameters[ResourceIds.GetInt(218823)] = ((DoubleEdit)ParametersPage.TargetDistanceInput.EditComponent).Value;
                EditedSystem.Parameters[ResourceIds.GetInt(218827)] = ParametersPage.ScaleInput.EditComponent.Value;
                EditedSystem.Parameters[ResourceIds.GetInt(218831)] = ((AzimuthEdit)ParametersPage.TargetLatitudeInput.EditComponent).Value;
                EditedSystem.Parameters[ResourceIds.GetInt(218835)] = ((AzimuthEdit)ParametersPage.TargetLongitudeInput.EditComponent).Value;                
            }

            return (result);
        }
        //
        // Función que actualiza el sistema
        //
        // newSystem: nuevo sistema
        //
        private void UpdateSystem(CoordSystem newSystem)
        {  
            // If the separator string occurs in the name, only the text after it, from the match
            // index plus a ResourceIds offset, is shown in the name field.
            string name = newSystem.Name;
            int index = name.IndexOf(StringTable.GetString2(28970));
            if (index >= ResourceIds.GetInt(218855))
            {
                name = name.Substring(index + ResourceIds.GetInt(218859));
            }  
                 
            ((Android.Widget.TextView)DefinitionPage.nameInput.EditComponent).Text = name;            
            // The projection spinner selects the entry whose position in projectionCodices matches
            // the incoming system's projection codex.
            DefinitionPage.projectionInput.ComboComponent.SetSpinner(DefinitionPage.projectionInput.Caption, DefinitionPage.projectionNames, DefinitionPage.projectionCodices.IndexOf(newSystem.ProjectionCodex));
                       
            // The datum is looked up by name and copied into a fresh Datum. If the lookup fails,
            // EditedDatum becomes null while the field still shows the name, so CheckData blocks
            // acceptance until a matching datum is chosen.
            Datum datum = new Datum();
            if (MainActivity.AppActivity.CoordSystems.FindDatum(newSystem.Datum.Name, ResourceIds.GetInt(218863) != 0, datum))
            {
                this.EditedDatum = datum;
            }
            else
            {
                this.EditedDatum = null;
            }
            ((Android.Widget.TextView)DefinitionPage.datumInput.EditComponent).Text = newSystem.Datum.Name;            
            
            // The ellipsoid follows the same rule as the datum: a failed lookup leaves
            // EditedEllipsoid null even though its name appears in the field.
            Ellipsoid ell = new Ellipsoid();
            if (MainActivity.AppActivity.CoordSystems.FindEllipsoid(newSystem.Ellipsoid.Name, ResourceIds.GetInt(218867) != 0, ell))
            {
                EditedEllipsoid = ell;
            }
            else
            {
                EditedEllipsoid = null;
            }
            ((Android.Widget.TextView)DefinitionPage.ellipsoidInput.EditComponent).Text = newSystem.Ellipsoid.Name;
            
            ((AzimuthEdit)ParametersPage.OriginLatitudeInput.EditComponent).Value = newSystem.Parameters[ResourceIds.GetInt(218871)];
            ((AzimuthEdit)ParametersPage.OriginLongitudeInput.EditComponent).Value = newSystem.Parameters[ResourceIds.GetInt(218875)];
            ((DoubleEdit)ParametersPage.OriginDistanceInput.EditComponent).Value = newSystem.Parameters[ResourceIds.GetInt(218879)];
            ((DoubleEdit)ParametersPage.TargetDistanceInput.EditComponent).Value = newSystem.Parameters[ResourceIds.GetInt(218883)];
            ParametersPage.ScaleInput.EditComponent.Value = newSystem.Parameters[ResourceIds.GetInt(218887)];
            ((AzimuthEdit)ParametersPage.TargetLatitudeInput.EditComponent).Value = newSystem.Parameters[ResourceIds.GetInt(218891)];
            ((AzimuthEdit)ParametersPage.TargetLongitudeInput.EditComponent).Value = newSystem.Parameters[ResourceIds.GetInt(218895)];

            // Afterwards the indicator switches to a tab chosen by ResourceIds.
            Indicator.SetCurrentItem(ResourceIds.GetInt(218899));
        }

        //
        // Guardar el sistema actual en la lista de sistemas de usuario
        //
        private void SaveSystemToList()
        {
            ((Android.Widget.TextView)DefinitionPage.nameInput.EditComponent).Text = ((Android.Widget.TextView)DefinitionPage.nameInput.EditComponent).Text.Trim();
            // Saving requires a non-empty trimmed name, and the trimmed text is written back to
            // the field first.
            if (((Android.Widget.TextView)DefinitionPage.nameInput.EditComponent).Text.Length == 0)
            {
                MIRITIA.Messages.MessageWarningOK(this, Strings[ResourceIds.GetInt(218903)], Strings[ResourceIds.GetInt(218907)]);
                Indicator.SetCurrentItem(ResourceIds.GetInt(218911));
                DefinitionPage.nameInput.EditComponent.RequestFocus();
                return;
            }

            // The lookup key is USER_SYSTEMS, a separator character from ResourceIds, and the
            // name. If a user system with that key already exists, the save is refused and the
            // name field is focused.
            if (MainActivity.AppActivity.CoordSystems.FindCoordSystem(CoordSystem.USER_SYSTEMS + (char)ResourceIds.GetInt(218915) + ((Android.Widget.TextView)DefinitionPage.nameInput.EditComponent).Text, ResourceIds.GetInt(218919) != 0))
            {
                MIRITIA.Messages.MessageWarningOK(this, Strings[ResourceIds.GetInt(218923)], Strings[ResourceIds.GetInt(218927)]);
                Indicator.SetCurrentItem(ResourceIds.GetInt(218931));
                DefinitionPage.nameInput.EditComponent.RequestFocus();
                return;
            }

            // A new CoordSystem is built from the page fields. Unlike CheckData, the datum and
            // ellipsoid carry only the names typed in their fields, and parameter slots not set
            // here keep whatever the constructor gave them.
            CoordSystem newSystem = new CoordSystem(MainActivity.AppDataFolder);

            // Pestaña general
            newSystem.Name = ((Android.Widget.TextView)DefinitionPage.nameInput.EditComponent).Text; 
            newSystem.ProjectionCodex = DefinitionPage.ProjectionCodex;
            
            newSystem.Datum.Name = ((Android.Widget.TextView)DefinitionPage.datumInput.EditComponent).Text;                     
     
            newSystem.Ellipsoid.Name = ((Android.Widget.TextView)DefinitionPage.ellipsoidInput.EditComponent).Text;                      
              
            newSystem.Parameters[ResourceIds.GetInt(218935)] = ((AzimuthEdit)ParametersPage.OriginLatitudeInput.EditComponent).Value;
            newSystem.Parameters[ResourceIds.GetInt(218939)] = ((AzimuthEdit)ParametersPage.OriginLongitudeInput.EditComponent).Value;
            newSystem.Parameters[ResourceIds.GetInt(218943)] = ((DoubleEdit)ParametersPage.OriginDistanceInput.EditComponent).Value;
            newSystem.Parameters[ResourceIds.GetInt(218947)] = ((DoubleEdit)ParametersPage.TargetDistanceInput.EditComponent).Value;
            newSystem.Parameters[ResourceIds.GetInt(218951)] = ParametersPage.ScaleInput.EditComponent.Value;
            newSystem.Parameters[ResourceIds.GetInt(218955)] = ((AzimuthEdit)ParametersPage.TargetLatitudeInput.EditComponent).Value;                    
            newSystem.Parameters[ResourceIds.GetInt(218959)] = ((AzimuthEdit)ParametersPage.TargetLongitudeInput.EditComponent).Value;   
            // The system is added under the USER_SYSTEMS group, and a confirmation message is
            // shown afterwards.
            MainActivity.AppActivity.CoordSystems.AddCoordSystem(CoordSystem.USER_SYSTEMS, newSystem);

            MIRITIA.Messages.MessageInformationOK(this, Strings[ResourceIds.GetInt(218963)], Strings[ResourceIds.GetInt(218967)]); 
        }

        //==================================================================
        // MÉTODOS DE ToolBar.IOnBarListener
        //================================================================== 
        
        //
        // Procedimiento desencadenado al hacer click en un botón de la barra de herramientas
        //
        public void OnBarItemClicked(MIRITIA.Components.UI.ToolBar sender, int position)
        {
            // Only clicks on this activity's own bottom bar are handled, and other toolbars are
            // ignored.
            if (sender == this.BottomBar)
            {

                switch (position)
                {
                    case 0:
                        // Position 0 sets a result with no data and closes the screen.
                        SetResult((Result)ResourceIds.GetInt(218543));
                        this.Finish();
                        break;

                    case 1:
                        // Position 1 opens a menu of three actions. The selected index cs routes
                        // to browse (0), save to the user list (1) or reset the project (2).
                        List<MIRITIA.Components.UI.QuickAction> actions = new List<MIRITIA.Components.UI.QuickAction>();
                        actions.Add(new MIRITIA.Components.UI.QuickAction(Strings[ResourceIds.GetInt(218547)], ResourceIds.GetInt(218551)));
                        actions.Add(new MIRITIA.Components.UI.QuickAction(Strings[ResourceIds.GetInt(218555)], ResourceIds.GetInt(218559)));
                        actions.Add(new MIRITIA.Components.UI.QuickAction(Strings[ResourceIds.GetInt(218563)], ResourceIds.GetInt(218567)));
                        MIRITIA.Components.UI.Dialogs.DialogMenuList(this, Strings[ResourceIds.GetInt(218571)],
                                                                 actions, ResourceIds.GetInt(218575) != 0, ResourceIds.GetInt(218579) != 0,
                                                                 this.Resources.GetDimensionPixelSize(ResourceIds.GetInt(218583)),
                                                                 cs => { switch (cs)
                                                                    {
                                                                        case 0:
                                                                           BrowseCartographicSystems();
                                                                           break;
                                                                        case 1:
                                                                           SaveSystemToList();
                                                                           break;
                                                                        case 2:
                                                                            // The project is reset, and the survey mode is
                                                                            // replaced when it equals a ResourceIds value. The
                                                                            // GPS store is written to project storage before the
                                                                            // screen closes, so the caller finds the reset state
                                                                            // already saved.
                                                                            ProjectDocument.GpsStore.Project.Reset();
                                                                            if ((int)ProjectDocument.GpsStore.SurveyMode == ResourceIds.GetInt(218839))
                                                                            {
                                                                                ProjectDocument.GpsStore.SurveyMode = (LocalizationHorizMode)ResourceIds.GetInt(218843);
                                                                            }
                                                                            ProjectDocument.GpsStore.WriteTo(ProjectDocument.Storage);
                                                                            SetResult((Result)ResourceIds.GetInt(218847));
                                                                            this.Finish();
                                                                            break;
                                                                    }
                                                                });
                        break;

                    case 2:
                        // Position 2 in the matching mode returns data only if CheckData passes.
                        // Otherwise the screen stays open on the failing field. In the other mode
                        // it closes with a plain result.
                        if ((int)this.Mode == ResourceIds.GetInt(218587))
                        {
                            if (CheckData())
                            {
                                Intent retVal = new Intent();
                                // The result carries the validated system under the same extra key
                                // used for input, together with the unchanged SystemIndex.
                                retVal.PutExtra(StringTable.GetString2(4023), (Java.IO.ISerializable)EditedSystem);
                                retVal.PutExtra(StringTable.GetString2(14007), SystemIndex);
                                SetResult((Result)ResourceIds.GetInt(218591), retVal);
                                this.Finish();
                            }
                        }
                        else
                        {
                            SetResult((Result)ResourceIds.GetInt(218595));
                            this.Finish();
                        }
                    break;
                }  
            }                      
        }

        //
        // Método desencadenado al pulsar el botón de examinar
        //
        private void BrowseCartographicSystems()
        {
            // Lanzamos la actividad de sistemas cartográficos
            Intent coordSysIntent = new Intent(this, typeof(CartographicSystemsActivity));
            // The systems list activity is started for a result. A system picked there comes back
            // through OnActivityResult, which calls UpdateSystem.
            this.StartActivityForResult(coordSysIntent, ResourceIds.GetInt(218851));
        }
    }
}
