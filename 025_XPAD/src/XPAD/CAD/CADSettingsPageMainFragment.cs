/*
 * Builds a vertical menu from the host activity's Menus strings and, when an entry is tapped,
 * moves the activity's Indicator pager to the page for that entry. ListShow stores each entry's
 * position in the cell's Tag, and OnMenuCellClick reads it back to pick the page. Container is set
 * only by the one-argument constructor, and OnCreateView reads it, so the fragment must be created
 * with its activity.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using MIRITIA;
using Android.Webkit;
using Android.Support.V4.View;
using Android.Support.V4.App;
using AlertDialog=Android.App.AlertDialog;

namespace XPAD.CAD
{
    public class CADSettingsPageMainFragment : Android.Support.V4.App.Fragment
    {
        public Android.Views.View view;
        internal LinearLayout menuContainer;
        /// <summary>
        /// Host activity that supplies the Menus captions and the Indicator pager used for
        /// navigation.
        /// </summary>
        CADSettingsActivity Container;
        public CADSettingsPageMainFragment()
        {
        }

        public CADSettingsPageMainFragment(CADSettingsActivity ma)
        {
            Container = ma;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.CADSettingsPageMainFragment, container, false);

            menuContainer = (LinearLayout)view.FindViewById(Resource.Id.Menus);
            // Container must already be set here, since its Menus array drives the whole list.
            ListShow(menuContainer, Container.Menus);           

            return view;
        }


        /// <summary>
        /// Adds one cell per string, with a separator between neighbouring cells and none after the
        /// last, so three entries give three cells and two separators.
        /// </summary>
        void ListShow(LinearLayout mainMenuPanel, String[] menu)
        {
            for (int i = 0; i < menu.Length; i++)
            {
                // CREA NUOVA CELLA DI MENU
                MenuItem Cell = new MenuItem(Container);
                // The index i, stored in Tag below, is what OnMenuCellClick switches on, so the
                // order of Menus decides which page each entry opens.
                Cell.Text = menu[i];

                // ASSEGNA IL TAG
                Cell.Tag = i;

                // ASSEGNA IL LAYOUT
                Cell.MenuIcon.Visibility = Android.Views.ViewStates.Invisible;
                // Each cell fills the panel's width, and its height comes from the
                // MainMenuButtonHeight dimension resource.
                LinearLayout.LayoutParams Layout = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, this.Resources.GetDimensionPixelSize(Resource.Dimension.MainMenuButtonHeight));
                Cell.SetVerticalGravity(GravityFlags.Center);
                Cell.LayoutParameters = Layout;

                // ASSEGNA CLICK EVENT
                Cell.Click += OnMenuCellClick;

                // ASSEGNA STILE ALLA MENU ITEM CELL
                Cell.SetTextApparance(Android.Resource.Style.TextAppearanceMedium);
                Cell.SetBackgroundResource(Resource.Drawable.WhiteButton);

                // AGGIUNGI LA CELLA ALLA UI
                mainMenuPanel.AddView(Cell);

                // CREA UN SEPARATORE
                if (i < menu.Length - 1)
                {
                    MIRITIA.Components.UI.Separator Divisore = new MIRITIA.Components.UI.Separator(Container, MIRITIA.Components.UI.Separator.SeparatorOriantation.orizontal, Android.Widget.LinearLayout.LayoutParams.MatchParent, this.Resources.GetColor(Resource.Color.MainMenuSeparatorBackGroundColor), Resource.Color.MainMenuSeparatorColor);

                    // AGGIUNGI IL SEPARATORE ALLA UI
                    mainMenuPanel.AddView(Divisore);
                }

            }
        }

        void OnMenuCellClick(object sender, EventArgs e)
        {
            MenuItem Cell = (MenuItem)sender;
            // Tag holds the boxed int assigned in ListShow, so it unboxes straight back to the
            // entry index.
            int ID = (int)Cell.Tag;

            // Reacts only to cells that sit directly in this fragment's menu panel.
            if (Cell.Parent == menuContainer)
            {
                // Entry i opens pager page i + 1, because page 0 is this menu; for example ID 1
                // opens page 2, and any index above 2 does nothing.
                switch (ID)
                {
                    case 0:
                        // CHIMA PAGINA 2

                       this.Container.Indicator.SetCurrentItem(1);
                        break; 

                    case 1:
                        // CHIMA PAGINA 3

                        this.Container.Indicator.SetCurrentItem(2);
                        break;


                    case 2:
                        // CHIMA PAGINA 4

                        this.Container.Indicator.SetCurrentItem(3);
                        break;

                }
            }

        }


    }
}
