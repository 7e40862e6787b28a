/*
 * Shows the road-edge axes of the current document that are not yet linked to one chosen road
 * axis, lets the user tick any of them, and links the ticked ones to that road. OnCreate reads the
 * road index from the Intent, fills availableRoadEdges through searchEdgeCandidates and hands that
 * same list to the nested RoadListAdapter, whose position-keyed check states drive the rows. Row
 * taps and the select/unselect-all menu only change those check states, and nothing is written
 * until the OK button. OK saves a TPolylineReference for each ticked edge, adds it to the road and
 * finishes with Result.Ok, while Cancel finishes with Result.Canceled and changes nothing.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Widget;
using Android.OS;
using MIRITIA;
using MIRITIA.Components.UI;
using Android.Content;
using Android.Views;
using Android.Content.Res;
using Android.Locations;
using Android.Net;
using Surveying;
using XPAD.Roads;



namespace XPAD.Roads
{
    [Activity(Label = "dlgRoadEdge")]            
    public class dlgRoadEdge : BaseActivity, ToolBar.IOnBarListener
    {
        /// <summary>
        /// Intent extra key for the position of the road in Document.ltrAxes; when the extra is
        /// absent, OnCreate falls back to index 0.
        /// </summary>
        public const string PARAM_ROAD_INDEX = "_indexRoad";

        /// <summary>
        /// Bar positions that OnBarItemClicked switches on; they match the order Cancel, Option, OK
        /// in which OnCreate adds the bottom bar buttons.
        /// </summary>
        const int POSITION_BUTTON_CLOSE = 0;
        const int POSITION_BUTTON_ACTIONS = 1;
        const int POSITION_BUTTON_OK = 2;
        /// <summary>
        /// Ids attached to the quick actions of the options menu and handed back to executeAction.
        /// </summary>
        const short ACTION_SELECT_ALL = 0;
        const short ACTION_UNSELECT_ALL = 1;

        
        TAxis roadAxis;
        CommandLineInvoker Document;
        
        RoadListAdapter mRoadEdgeAdapter;
        int indexRoad;
        internal ListView listView;
        internal TextView emptyMessage;

        /// <summary>
        /// Candidate edges; the adapter holds this same list, so an index in it equals a row
        /// position in the ListView and in the adapter's check states.
        /// </summary>
        List<TAxis> availableRoadEdges;
        string[] lbls;

        public dlgRoadEdge() : base(AppBarOptions.None) { }

        protected override void OnCreate(Bundle bundle)
        {
            
            base.OnCreate(bundle);

            //Install the content view
            SetContentView(Resource.Layout.dlgRoadEdge);

            //Load the messages
            lbls = LanguageManager.LoadStrings(ResourceIds.GetInt(32944));

            //Customize the bottom bar to include custom buttons
            BottomBar.AddButton(BottomBarButton.Cancel, ResourceIds.GetInt(32952));
            BottomBar.AddButton(BottomBarButton.Option, ResourceIds.GetInt(32960));
            BottomBar.AddButton(BottomBarButton.OK, ResourceIds.GetInt(32968));            
            
            //Subscribe to the events of the tool bar
            BottomBar.RegisterBarListener(this);

            //Set the title
            AppBar.Title = lbls[ResourceIds.GetInt(32972)];

            //Get the input parameters
            indexRoad = Intent.GetIntExtra(PARAM_ROAD_INDEX, 0); 
            
            //Get the document locally
            Document = MainActivity.AppActivity.Document;

            //Identify the road
            roadAxis = (TAxis)Document.ltrAxes[indexRoad];

            //Initialize
            availableRoadEdges = new List<TAxis>();
            // Must run after roadAxis is set, because isEdgeAssociated reads it, and before the
            // adapter is built, since the adapter shows the list filled here.
            searchEdgeCandidates();

            //Get the controls 
            listView = FindViewById<ListView>(Resource.Id.lsvListItems); 
            
            //Create the adapter to convert the list of edges to ListView items: 
            mRoadEdgeAdapter = new RoadListAdapter(this, this, Resource.Layout.lsvroad_edge_edition, availableRoadEdges);

            listView.Adapter = mRoadEdgeAdapter;

            // Register
            listView.ItemClick += ListView_Clicked;

            //Get the remaining controls
            emptyMessage = FindViewById<TextView>(Resource.Id.txvNoEdges);
            // emptyMessage has to be fetched before UpdateEmptyState runs, because that method
            // sets the visibility of both it and listView.
            emptyMessage.Text = lbls[ResourceIds.GetInt(32992)];

            //Customize the notice
            UpdateEmptyState(); 
        }
                
        /// <summary>
        /// Controla la visibilidad del aviso de ningún borde que se muestra
        /// cuando no hay elementos que mostrar en la lista
        /// </summary>
        internal void UpdateEmptyState()
        {
            //Control the appearance of the notice
            if (availableRoadEdges.Count > 0)
            {
                // With at least one candidate the list replaces the notice; with zero candidates
                // the notice replaces the list.
                emptyMessage.Visibility = ViewStates.Gone;
                listView.Visibility = ViewStates.Visible;
            }
            else
            {
                emptyMessage.Visibility = ViewStates.Visible;
                listView.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Busca los candidatos a aristas que son compatibles para ser asociados al road
        /// </summary>
        private void searchEdgeCandidates()
        {
            //Get all the edge axes that could be associated with the road
            for (int i = 0; i < Document.ltrAxes.Count; i++)
            {
                // The cast throws InvalidCastException if an entry of ltrAxes is not a TAxis. Only
                // RoadEdge axes not yet referenced by the road are kept: with the road plus two
                // edges, one of them already linked, just the other edge lands in the list.
                TAxis axisOut = (TAxis)Document.ltrAxes[i];

                //Just edges
                if (axisOut.AxisType == TAxisType.RoadEdge)
                {
                    //Check if it is already associated
                    if (!isEdgeAssociated(axisOut)) { availableRoadEdges.Add(axisOut); }
                }
            }
        }

        /// <summary>
        /// Linear scan of the road's references that matches each reference's IDPolyline against
        /// the candidate's RecordId; returns false when the road has no references at all.
        /// </summary>
        private bool isEdgeAssociated(TAxis edgePosible)
        {
            bool isAssociated = false;
            for (int i = 0; i < roadAxis.PolylinesReference.Count; i++)
            {
                if (roadAxis.PolylinesReference[i].IDPolyline == edgePosible.RecordId)
                {
                    isAssociated = true;
                    break;
                }
            }
            return isAssociated;
        }

        /// <summary>
        /// A tap anywhere on a row flips its stored check state; SetChecked then refreshes the rows
        /// so the checkbox follows.
        /// </summary>
        private void ListView_Clicked(System.Object sender, AdapterView.ItemClickEventArgs e)
        {
            //Bool value of the item
            bool status = mRoadEdgeAdapter.IsChecked(e.Position);

            //Toogle the checkbox
            mRoadEdgeAdapter.SetChecked(e.Position, !status);
        }

        #region Control events
        //Eventos de los botones de la parte inferior de la pantalla
        public void OnBarItemClicked(MIRITIA.Components.UI.ToolBar sender, int position)
        {
            //Check the core of the event 
            if (sender == BottomBar)
            {
                //Perform the action related to the bar buttons by its position
                switch (position)
                {
                    //Button close
                    case POSITION_BUTTON_CLOSE:
                    {
                        //Return cancel and close 
                        SetResult(Result.Canceled);
                        Finish(); break;
                    }
                    case POSITION_BUTTON_ACTIONS:
                    {
                        var addPointOptions = new List<QuickAction>()
                        {
                            new QuickAction(lbls[ResourceIds.GetInt(33052)], ACTION_SELECT_ALL),
                            new QuickAction(lbls[ResourceIds.GetInt(33060)], ACTION_UNSELECT_ALL),

                        };
                        
                        // The menu calls executeAction with the id of the chosen QuickAction;
                        // nothing is changed until the user picks one.
                        Dialogs.DialogMenuList(this, lbls[ResourceIds.GetInt(33068)], addPointOptions, true, false, Resources.GetDimensionPixelSize(Resource.Dimension.quickActionWidth), executeAction);

                        break;
                    }
                    case POSITION_BUTTON_OK:
                    {
                        // Adapter positions index availableRoadEdges directly because both share
                        // one list. With nothing ticked the loop adds nothing and the dialog still
                        // returns Ok.
                        for (int i = 0; i < mRoadEdgeAdapter.Count; i++)
                        {
                            if (mRoadEdgeAdapter.IsChecked(i))
                            {
                                //Get the edge reference
                                TAxis refEdge = availableRoadEdges[i];

                                //Create the edge polyline
                                TPolylineReference polyRoadEdge = new TPolylineReference(roadAxis.RecordId);

                                //Store the reference
                                polyRoadEdge.IDPolyline = refEdge.RecordId;
                                polyRoadEdge.Axis = refEdge;
                                // Each new reference is owned by the road's RecordId and points at
                                // the edge's RecordId; it is saved to the database before being
                                // added to the in-memory road, so the stored rows and the road's
                                // reference list grow together.
                                polyRoadEdge.Save(Document.Database);

                                //Store the ref
                                roadAxis.PolylinesReference.Add(polyRoadEdge);
                            }
                        }

                        //Peform the action
                        SetResult(Result.Ok);
                        Finish();
                        break;
                    }
                }

            }
        }
        
        /// <summary>
        /// Ejecuta la acción seleccionada por el usuario
        /// </summary>
        void executeAction(int n_action)
        {
            // Both actions walk every row and set its state; each SetChecked call also triggers
            // NotifyDataSetChanged, so the list is refreshed once per row.
            switch (n_action)
            {
                case ACTION_SELECT_ALL:
                    {
                        for (int j = 0; j < listView.Count; j++)
                        {
                            mRoadEdgeAdapter.SetChecked(j, true);
                        }
                        break;
                    }
                case ACTION_UNSELECT_ALL:
                    {
                        for (int j = 0; j < listView.Count; j++)
                        {
                            mRoadEdgeAdapter.SetChecked(j, false);
                        }
                        break;
                    }
            }


        }
        #endregion

        //-----------------------------------------------------------
        //---------------ListView custom -----------------------
        //-----------------------------------------------------------
        class RoadListAdapter : BaseAdapter<TAxis>
        {
            Activity context;
            int layoutResourceId;
            internal List<TAxis> roads;
            /// <summary>
            /// Check states keyed by row position, not by axis; a position without an entry reads
            /// as unchecked.
            /// </summary>
            internal Android.Util.SparseBooleanArray checkedStates;

            /// <summary>
            /// These three fields are overwritten on every GetView call, so they only hold the row
            /// that was bound last.
            /// </summary>
            internal TAxis currentRoad;
            internal CheckBox checkBox;
            internal TextView label;

            public RoadListAdapter(Activity context, Context context1, int layoutResId,
    List<TAxis> data) : base()
            {
                this.context = context;
                this.layoutResourceId = layoutResId;
                this.roads = data;
                this.checkedStates = new Android.Util.SparseBooleanArray();
            }

            /// <summary>
            /// The row id is simply the position.
            /// </summary>
            public override long GetItemId(int position)
            {
                return position;
            }

            public override TAxis this[int position] { get { return roads[position]; } }

            public override int Count { get { return roads.Count; } }
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                currentRoad = (TAxis)this.GetItem(position);
                LinearLayout layout;
                // A recycled view is reused only when its Tag is null; GetView clears the Tag of
                // every view it returns, so its own views qualify while any view carrying a Tag is
                // replaced by a fresh inflation.
                if (convertView == null || convertView.Tag != null)
                {
                    layout = context.LayoutInflater.Inflate(layoutResourceId,
    parent, false) as LinearLayout;
                }
                else
                {
                    layout = convertView as LinearLayout;
                }

                layout.Tag = null;
                TAxis curObj = roads[position];

                checkBox = layout.FindViewById<CheckBox>(Resource.Id.chkSelected);

                //Get the name of the road
                label = layout.FindViewById<TextView>(Resource.Id.txvRoadId);
                label.Text = curObj.Label;

                //Check the current status
                if(checkedStates != null)
                {
                    // The checkbox is set from checkedStates on every bind, so a recycled row
                    // never keeps the state of the row it showed before.
                    if (checkedStates.Get(position))
                    {
                        checkBox.Checked = true;
                    }
                    else
                    {
                        checkBox.Checked = false;
                    }
                }
                else
                {
                    checkBox.Checked = false;
                }

                return layout;
            }

            internal bool IsChecked(int position)
            {
                // A position that was never set reads as false.
                return checkedStates.Get(position, false);
            }

            internal void SetChecked(int position, bool value)
            {
                // NotifyDataSetChanged makes the ListView call GetView again, which is how the new
                // state reaches the visible checkbox.
                checkedStates.Put(position, value);
                this.NotifyDataSetChanged();
            }

            internal void ToggleChecked(int position)
            {
                // Performs the same flip that the row-click handler does inline.
                SetChecked(position, !IsChecked(position));
            }

            /// <summary>
            /// Obtiene el primer elemento chequeado
            /// </summary>
            public int FindFirstCheckedIndex()
            {
                // Returns 0 both when row 0 is the first ticked row and when no row is ticked.
                // Example: states {2:true, 5:true} give 2, and an empty array gives 0.
                int firstItem = 0;
                for (int i = 0; i < this.Count; i++)
                {
                    if (checkedStates.Get(i))
                    {
                        firstItem = i;
                        break;
                    }
                }

                return firstItem;
            }

        }



    }
}
