/*
 * Shows the sites list inside the SitesManager2 activity by attaching a SitesAdapter to the
 * activity's SitesList when the view is created. Tapping a site hands the site's name, without
 * extension, back to the caller as an OK result and closes the activity.
 */
using Android.App;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;

using System.IO;

namespace XPAD.Document
{
    public class SitesManagerListFragment : Android.Support.V4.App.Fragment
    {
        public View view;

        internal SitesManager2 SitesManager;
        internal ListView SitesListView;

        private Surveying.SitesAdapter saSites;

        /// <summary>
        /// Parameterless constructor for Android to recreate the fragment; OnCreateView then takes
        /// SitesManager from the host activity.
        /// </summary>
        public SitesManagerListFragment() 
        {
		}

        public SitesManagerListFragment(SitesManager2 sm)
        {
            SitesManager = sm;
        }

        /// <summary>
        /// Android recreates the fragment through the parameterless constructor, so SitesManager is
        /// taken from the host Activity here; it must be set before the adapter below reads
        /// SitesList.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            if (SitesManager == null)
                SitesManager = Activity as SitesManager2;
            view = inflater.Inflate(Resource.Layout.activity_sites_manager_list, container, false);
            SitesListView = (ListView)view.FindViewById(Resource.Id.sites_manager_list_lvSites);
            SitesListView.ItemClick += lvExistingSites_ItemClick;

            saSites = new Surveying.SitesAdapter(SitesManager, view.Context, Resource.Layout.sites_manager_listview, SitesManager.SitesList);
            SitesListView.Adapter = saSites;

            UpdateList();
            return view;
        }

        public override void OnDestroy()
        {
			// saSites is created only in OnCreateView, so it is null if the view was never
			// created.
			if (saSites != null)
                saSites.Dispose();
            base.OnDestroy();
        }

        private void lvExistingSites_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Surveying.SiteEntry info = (Surveying.SiteEntry)((Surveying.SitesAdapter)SitesListView.Adapter).GetItem(e.Position);
            // Any exception while building or returning the result is caught and ignored, and the
            // activity stays open.
            try
            {
                //informa path da pasta selecionada do site a ser aberto 
                Intent retorno = new Intent();
                retorno.PutExtra(FileUriHandler.EXTRA_FILENAME, Path.GetFileNameWithoutExtension(info.Info.Name));

                SitesManager.SetResult(Result.Ok, retorno);
                SitesManager.Finish();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Needs OnCreateView to have run first, since saSites is set there.
        /// </summary>
        public void UpdateList()
        {
            saSites.NotifyDataSetChanged();
        }
    }
}
