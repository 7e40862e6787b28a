/*
 * Shows the template's vertex list on the second template page and drives editing and deletion
 * from it. A first tap on a row only selects and highlights it, while tapping the row that is
 * already selected opens a popup with edit and delete actions anchored to that row. Edit and add
 * start VertexActivity for a result that goes back to the owning TemplateActivity. Delete asks for
 * confirmation and removes the vertex from the template list in the confirmation callback. The row
 * index travels from the popup to those handlers through the popup's Tag.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using Android.App;
using Android.Content;
using Android.Support.V4.App;

using MIRITIA;
using MIRITIA.Components;
using MIRITIA.Components.UI;
using Surveying;
using PopupMenu = MIRITIA.Components.UI.PopupMenu;

namespace XPAD.Roads
{
    /// <summary>
    /// Template - parametri di dimensione template (2).
    /// </summary>
    public class Template_Page2Fragment : Android.Support.V4.App.Fragment, PopupWindows.IActionItemClickListener, PopupWindows.IPopupDismissListener
    {
        #region Constructors
        public Template_Page2Fragment() { }

        /// <summary>
        /// The owning activity is passed in here because every list, string and the drawing are
        /// read through it; with the parameterless constructor OnCreateView takes it from the
        /// hosting activity.
        /// </summary>
        public Template_Page2Fragment(TemplateActivity activity)
        {
            this.activity = activity;

            this.m_savedInstanceState = new Bundle();
        }
        #endregion

        #region FragmentInterface
        /// <summary>
        /// Metodo che gestisce la creazione della UI per il pannello 2.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            if (activity == null)
                activity = Activity as TemplateActivity;
            // richiama il layout
            view = inflater.Inflate(Resource.Layout.template_page_2_fragment, container, false);

            this.vertexList = view.FindViewById<ListView>(Resource.Id.Template_Page2_MainListView);

            // The adapter gets the template's own Vertexes list, so removals done here through
            // activity.m_template show after NotifyDataSetChanged without rebuilding the adapter.
            this.adapter = new VertexListAdapter(this.activity, this.activity, Resource.Layout.template_page_2_specific_parameters_row, this.activity.m_template.Vertexes);

            this.vertexList.Adapter = this.adapter;
            // m_nodeSelected starts at 0, matching the initial highlight set below, so a first tap
            // on row 0 opens the popup at once. For example, with row 2 selected, tapping row 5
            // only records 5, and tapping row 5 again opens the menu. Both paths then highlight
            // the tapped row.
            this.vertexList.ItemClick += (o, e) =>
            {
                if (this.m_nodeSelected == e.Position)
                {
                    onItemSelectionClick(e.View, e.Position);
                }
                else
                {
                    m_nodeSelected = e.Position;
                }

                adapter.SetSelection(e.Position, true);
                // ZoomAll is called on the activity's drawing after every tap, whichever branch
                // ran.
                this.activity.m_cad.ZoomAll(false);
            };

            emptyText = view.FindViewById<TextView>(Resource.Id.Template_Page2_IsEmptyText);
            emptyText.Text = this.activity.Strings[Label.templateListEmpty];

            // Runs before the initial selection so that either the empty label or the list is
            // visible from the start.
            UpdateEmptyState();

            // Row 0 is highlighted even for an empty list, where that entry simply matches no row.
            this.adapter.SetSelection(0, true);
            this.activity.m_cad.ZoomAll(false);

            return view;
        }

        /// <summary>
        /// Count can't be negative, so the two branches cover every case: any vertex shows the
        /// list, and none shows the empty label. It runs at creation and after a delete empties the
        /// list; UpdateList does not call it.
        /// </summary>
        internal void UpdateEmptyState()
        {
            if (this.activity.m_template.Vertexes.Count > 0)
            {
                emptyText.Visibility = ViewStates.Gone;
                vertexList.Visibility = ViewStates.Visible;
            }
            else if (this.activity.m_template.Vertexes.Count == 0)
            {
                emptyText.Visibility = ViewStates.Visible;
                vertexList.Visibility = ViewStates.Gone;
            }
        }

        private void onItemSelectionClick(object source, int position)
        {
            // mostra una piccola finestra con un menu di selezione
            try
            {
                // A new popup is built on every open and replaces the field. Its Tag, set below,
                // holds the row index that OnPopUpMenuItemClick and the delete confirmation read
                // back.
                this.popupMenu = new PopupMenu(this.activity, PopupMenu.PopupAnchor.Auto);

                this.popupMenu.AddPopupItem(new PopupItem(ACTIONID_EDIT, this.activity.Strings[Label.edit], Resources.GetDrawable(Resource.Drawable.ic_action_edit)));
                this.popupMenu.AddPopupItem(new PopupItem(ACTIONID_DELETE, this.activity.Strings[Label.delete], Resources.GetDrawable(Resource.Drawable.ic_action_delete)));

                this.popupMenu.SetOnActionItemClickListener(this);
                this.popupMenu.SetOnDismissListener(this);

                this.popupMenu.Tag = position;

                // Any exception while building or showing the menu is swallowed, so the tap then
                // just leaves the row selected with no menu.
                this.popupMenu.Show((View)source);
            }
            catch 
            { }
        }

        public void UpdateList()
        {
            // Only redraws the rows; the visibility of the empty label and of the list is not
            // refreshed here.
            this.adapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Dismissal leaves popupMenu and its Tag in place, which the delete confirmation still
        /// reads after the menu has closed.
        /// </summary>
        public void OnPopupDismiss()
        { }

        public void OnPopUpMenuItemClick(PopupWindows source, int pos, int actionId)
        {
            // actionId is one of the ids given to AddPopupItem, and the row index comes from the
            // popup's Tag rather than from the pos argument.
            switch (actionId)
            {
                case ACTIONID_EDIT:
                    int position1 = (int)this.popupMenu.Tag;
                    TemplateVertex template1 = this.activity.m_template.Vertexes[position1];
                    startEditActivity(position1, template1);
                    break;

                case ACTIONID_DELETE:
                    int position2 = (int)this.popupMenu.Tag;
                    delete(position2);
                    break;
            }
        }
        #endregion

        #region Private
        private void startEditActivity(int position, TemplateVertex template)
        {
            Intent intent = new Intent(this.activity, typeof(VertexActivity));
            intent.PutExtra(VertexActivity.PARAM_VERTEX_INDEX, position);
            // Sends the index together with the vertex read from the list at that index. The
            // result is delivered to TemplateActivity under RequestEditVertex, not to this
            // fragment.
            intent.PutExtra(VertexActivity.PARAM_VERTEX_OBJ, this.activity.m_template.Vertexes[position]);

            this.activity.StartActivityForResult(intent, TemplateActivity.RequestEditVertex);
        }

        internal void AddVertex()
        {
            // No position extra is passed, and this is how the edit screen can tell an added
            // vertex from an edited one; an added one returns under RequestAddVertex.
            Intent intent = new Intent(this.activity, typeof(VertexActivity));
            this.activity.StartActivityForResult(intent, TemplateActivity.RequestAddVertex);
        }

        private void delete(int position)
        {
            // Only an in-range index opens the confirmation. The removal itself happens in
            // messageWarningCallback, which reads the index again from popupMenu.Tag rather than
            // taking this parameter.
            if (position >= 0)
            {
                if (position < this.activity.m_template.Vertexes.Count)
                {
                    TemplateVertex template = this.activity.m_template.Vertexes[position];

                    MIRITIA.Messages.MessageWarningYesNo(this.activity, this.activity.Strings[Label.delete], this.activity.Strings[Label.message_warning_confirm_delete], new MIRITIA.Messages.MessageProc(messageWarningCallback));
                }
            }
        }

        /// <summary>
        /// Delegato per la richiesta di conferma dell'eliminazione di un vertice di template.
        /// </summary>
        /// <param name="button">Bottone riferito al caso del click utente.</param>
        private void messageWarningCallback(MIRITIA.Messages.DialogButton button)
        {
            if (button == MIRITIA.Messages.DialogButton.Yes)
            {
                int position = (int)this.popupMenu.Tag;
                // The range is checked again when the answer arrives, since the answer is handled
                // apart from the request that showed the dialog.
                if (position >= MIN && position < this.activity.m_template.Vertexes.Count)
                {
                    // elimina il vertice
                    TemplateVertex vertex = this.activity.m_template.Vertexes[position];
                    this.activity.m_template.Vertexes.Remove(vertex);

                    // controlla che la selezione di indice rientri tra quelle disponibili
                    if (position == this.activity.m_template.Vertexes.Count)
                    {
                        // When the last row was removed, the selection moves back one row;
                        // otherwise it stays on the same index, which now holds the next vertex.
                        // For example, with 4 vertices, deleting index 3 leaves 3 and selects
                        // index 2, while deleting index 1 keeps index 1. Deleting the only vertex
                        // gives -1, which highlights nothing.
                        position -= MIN_1;
                    }


                    this.adapter.SetSelection(position, true);
                    // Keeps the stored index in step with the new selection.
                    this.popupMenu.Tag = position;

                    this.activity.m_cad.ZoomAll(false);
                    this.adapter.NotifyDataSetChanged();
                }

                // This test sits outside the range check, so the empty label appears whenever the
                // list ends up empty.
                if (this.activity.m_template.Vertexes.Count == 0)
                {
                    // aggiorna la tabella
                    UpdateEmptyState();
                }
            }
        }
        #endregion

        #region Variables
		#region Private
		/// <summary>
        /// Costante per vale 0.
        /// </summary>
        private const short MIN = 0;

        /// <summary>
        /// Costante per vale 1.
        /// </summary>
        private const short MIN_1 = 1;

        /// <summary>
        /// Identificativo della voce di menu di modifica.
        /// </summary>
        private const int ACTIONID_EDIT = 0;

        /// <summary>
        /// Identificativo della voce di menu di eliminazione.
        /// </summary>
        private const int ACTIONID_DELETE = 1;

        public View view;
        internal TemplateActivity activity;
        private Bundle m_savedInstanceState;
        internal TextView emptyText;
        internal ListView vertexList;
        internal VertexListAdapter adapter;
        /// <summary>
        /// The most recent popup; its Tag is the only link between the chosen row and the edit and
        /// delete handlers.
        /// </summary>
        internal PopupMenu popupMenu;
        /// <summary>
        /// Index of the last tapped row, used only to tell a first tap from a repeated tap on the
        /// same row.
        /// </summary>
        private int m_nodeSelected;
		#endregion
		#endregion
    }
}
