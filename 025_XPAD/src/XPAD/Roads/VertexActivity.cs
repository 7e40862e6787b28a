/*
 * Edits one road-template vertex in an Android form. OnCreate takes the vertex from the launching
 * Intent, or makes a new one when no index is passed, fills the type combo, the distance, slope
 * and switch inputs from it, and wires the change handlers. While the user types, OnOffsetYChanged
 * keeps offset Y and slope consistent with offset X, deriving one from the other depending on the
 * selected type. The bottom bar either cancels, or validates through SetData, copies the inputs
 * back into the vertex and returns it with its index as the activity result.
 */
using System;
using System.Collections;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using MIRITIA;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using Surveying;
using Utils = MIRITIA.Core.Utils;

namespace XPAD.Roads
{
    /// <summary>
    /// Activity che gestisce la definizione di un vertice di template
    /// </summary>
    [Activity(Label = "VertexActivity")]
    public class VertexActivity : BaseTabFormActivity, ToolBar.IOnBarListener
    {
        #region Fields
        
        public PanelComboInput m_cbType;
        public PanelDistanceInput m_edtOffsetX;
        public PanelDistanceInput m_edtOffsetY;
        public PanelUpDownSlopeInput m_edtSlope;
        public PanelSwitchInput m_swOverHeight;

        public const string PARAM_VERTEX_INDEX = "_indexVer";
        public const string PARAM_VERTEX_OBJ = "_objVer";

        private const int CMD_UNDO = 0;
        private const int CMD_REDO = 1;

        /// <summary>
        /// Position of the edited vertex as passed in the Intent; -1 means a new vertex is being
        /// created. It is returned unchanged in the result.
        /// </summary>
        int m_ArrayIndex;
        /// <summary>
        /// Combo entries; their order fixes the mapping used throughout the class: position 0 is
        /// Offset and position 1 is Runoff.
        /// </summary>
        ArrayList m_comboVertexList;
        /// <summary>
        /// Vertex being edited; it receives the input values only in SetData and is the object sent
        /// back in the result.
        /// </summary>
        TemplateVertex m_cuVertex;
        PanelLabelInput m_Label;
        /// <summary>
        /// Localized texts loaded once in OnCreate; every caption and message below indexes into
        /// this array.
        /// </summary>
        string[] CellLabels;
        #endregion

        #region Public Members
        public VertexActivity() : base(AppBarOptions.None)
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.VertexLayout);

            // Caricamento dei testi localizzati
            CellLabels = LanguageManager.LoadStrings(ResourceIds.GetInt(33928));

            BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(33932), ResourceIds.GetInt(33936));
            BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(33940), ResourceIds.GetInt(33944));
            BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(33948), ResourceIds.GetInt(33952));
            BottomBar.RegisterBarListener(this);

            m_cbType = FindViewById<PanelComboInput>(Resource.Id.cmbType);
            m_edtOffsetX = FindViewById<PanelDistanceInput>(Resource.Id.edtOffsetX);
            m_edtOffsetY = FindViewById<PanelDistanceInput>(Resource.Id.edtOffsetY);
            m_edtSlope = FindViewById<PanelUpDownSlopeInput>(Resource.Id.edtSlope);
            m_swOverHeight = FindViewById<PanelSwitchInput>(Resource.Id.switchOverHeight);

            // Without an index the vertex starts as a new default TemplateVertex; otherwise the
            // serialized vertex sent by the caller is edited.
            m_ArrayIndex = Intent.GetIntExtra(PARAM_VERTEX_INDEX, -1);
            if (m_ArrayIndex == -1)
            {
                m_cuVertex = new TemplateVertex();
            }
            else
            {
                m_cuVertex = (TemplateVertex) Intent.GetSerializableExtra(PARAM_VERTEX_OBJ);
            }

            // Impostazione messaggio in barra formattazioni
            AppBar.Title = CellLabels[ResourceIds.GetInt(33984)];

            // Creazione del combo
            m_comboVertexList = new System.Collections.ArrayList();
            m_comboVertexList.Add(CellLabels[ResourceIds.GetInt(33988)]);
            m_comboVertexList.Add(CellLabels[ResourceIds.GetInt(33992)]);

            m_cbType.Caption = CellLabels[ResourceIds.GetInt(33996)];
            // Position 1 is preselected for any type other than Offset. Offset selects position 0
            // with slope disabled and Y editable, Runoff the reverse, matching
            // OnCmbVertexTypeChanged.
            int comboSelected = 1;
            if (m_cuVertex.Type == TemplateVertexType.Offset)
            {
                comboSelected = 0;
                m_edtSlope.Enabled = false;
                m_edtOffsetY.Enabled = true;
            }
            else if (m_cuVertex.Type == TemplateVertexType.Runoff)
            {
                m_edtSlope.Enabled = true;
                m_edtOffsetY.Enabled = false;
            }

            m_Label = FindViewById<PanelLabelInput>(Resource.Id.labelVertex);
            m_Label.Caption = CellLabels[ResourceIds.GetInt(34032)];
                        

            m_cbType.ComboComponent.SetSpinner(m_cbType.Caption, m_comboVertexList, comboSelected);
            m_cbType.ComboComponent.ItemSelected += OnCmbVertexTypeChanged;
            
            // componente distanza X
            m_edtOffsetX.EditComponent.Value = m_cuVertex.OffsetX;
            m_edtOffsetX.EditComponent.DistanceType = DistanceUnits.duMeters;
            m_edtOffsetX.Caption = CellLabels[ResourceIds.GetInt(34040)];

            ((TextView)m_edtOffsetX.EditComponent).AfterTextChanged += OnOffsetXChanged;
            // impostazione unità di misura corrente
            m_edtOffsetX.EditComponent.DistanceType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            m_edtOffsetX.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits;
            // Offset X cannot go below zero because MinValue is 0 with CheckMinValue on; no
            // minimum is set for offset Y.
            m_edtOffsetX.EditComponent.MinValue = 0;
            m_edtOffsetX.EditComponent.CheckMinValue = true; //non voglio valori neg

            // componente distanza Y
            m_edtOffsetY.EditComponent.Value = m_cuVertex.OffsetY;
            m_edtOffsetY.EditComponent.DistanceType = DistanceUnits.duMeters;
            m_edtOffsetY.Caption = CellLabels[ResourceIds.GetInt(34060)];
            

            ((TextView)m_edtOffsetY.EditComponent).AfterTextChanged += OnOffsetXChanged;
            // impostazione unità di misura corrente
            m_edtOffsetY.EditComponent.DistanceType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            m_edtOffsetY.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits;

            // Slope is shown as a percentage with four decimals; like both offsets, its text
            // changes trigger OnOffsetXChanged.
            m_edtSlope.EditComponent.SlopeType = SlopeType.stPercent;
            m_edtSlope.EditComponent.DecDigits = 4;
            m_edtSlope.EditComponent.Value = m_cuVertex.Slope;
            m_edtSlope.Caption = CellLabels[ResourceIds.GetInt(34072)];
            ((TextView)m_edtSlope.EditComponent).AfterTextChanged += OnOffsetXChanged;

            m_swOverHeight.Caption = CellLabels[ResourceIds.GetInt(34076)];
            m_swOverHeight.SwitchComponent.Checked = m_cuVertex.ApplySuperelevWidening;


            // On a phone in portrait each input gets a layout weight of 0.25; tablets and
            // landscape keep the layout's own weights.
            if (!Utils.IsTablet(this))
            {
                if (!Utils.IsLandscape(this))
                {
                    ((LinearLayout.LayoutParams) m_edtSlope.EditComponent.LayoutParameters).Weight = 0.25f;
                    ((LinearLayout.LayoutParams) m_edtOffsetY.EditComponent.LayoutParameters).Weight = 0.25f;
                    ((LinearLayout.LayoutParams) m_edtOffsetX.EditComponent.LayoutParameters).Weight = 0.25f;
                    ((LinearLayout.LayoutParams) m_cbType.ComboComponent.LayoutParameters).Weight = 0.25f;
                }
            }
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == BottomBar)
            {
                switch (position)
                {
                    // Cancels: the vertex is not updated and no data is returned.
                    case CMD_UNDO:
                        {
                            SetResult(Result.Canceled);
                            Finish();
                        }
                        break;
                    case CMD_REDO:
                        {
                            // With the Offset type an offset X of zero is rejected here with a
                            // warning, because that type derives slope as Y divided by X; SetData
                            // itself only rejects X and Y both zero.
                            if ((m_edtOffsetX.EditComponent.Value == 0) && m_cbType.ComboComponent.SelectedItemPosition == 0)
                            {
                                Messages.MessageWarningOK(this, CellLabels[ResourceIds.GetInt(34112)],
                                                          CellLabels[ResourceIds.GetInt(34116)]);
                                return;
                            }
                            if (SetData())
                            {
                                // The index goes back together with the updated vertex, so the
                                // caller receives -1 for a new vertex or the original position for
                                // an edited one.
                                Intent data = new Intent();
                                data.PutExtra(PARAM_VERTEX_INDEX, m_ArrayIndex);
                                data.PutExtra(PARAM_VERTEX_OBJ, m_cuVertex);
                                SetResult(Result.Ok, data);
                                Finish();
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Validates the inputs and copies them into m_cuVertex, returning false after a warning
        /// when both offsets are zero; the vertex is then left untouched. Combo position 0 maps to
        /// Offset and 1 to Runoff, and the values are narrowed to float.
        /// </summary>
        public bool SetData()
        {
            bool ret = true;
            if ((m_edtOffsetX.EditComponent.Value == 0) && (m_edtOffsetY.EditComponent.Value == 0))
            {
                Messages.MessageWarningOK(this, CellLabels[ResourceIds.GetInt(34144)], CellLabels[ResourceIds.GetInt(34148)]);
                ret = false;
                return ret;
            }

            if (m_cbType.ComboComponent.SelectedItemPosition == 0)
            {
                m_cuVertex.Type = TemplateVertexType.Offset;
            }
            else if (m_cbType.ComboComponent.SelectedItemPosition == 1)
            {
                m_cuVertex.Type = TemplateVertexType.Runoff;
            }
            m_cuVertex.OffsetX = (float) m_edtOffsetX.EditComponent.Value;
            m_cuVertex.OffsetY = (float) m_edtOffsetY.EditComponent.Value;
            // A zero offset X stores slope 1 instead of the field's value. Through
            // OnBarItemClicked this path is reached only with Runoff, since Offset with X zero is
            // rejected earlier.
            if (m_edtOffsetX.EditComponent.Value == 0)
            {
                m_cuVertex.Slope = 1f;
            }
            else
            {
                m_cuVertex.Slope = (float) m_edtSlope.EditComponent.Value;
            }

            m_cuVertex.ApplySuperelevWidening = m_swOverHeight.SwitchComponent.Checked;

            return ret;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Keeps the editable field consistent with the type: Offset lets the user enter Y and
        /// computes slope, Runoff lets the user enter slope and computes Y.
        /// </summary>
        void OnCmbVertexTypeChanged(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (m_cbType.ComboComponent.SelectedItemPosition == 0)
            {
                m_edtSlope.Enabled = false;
                m_edtOffsetY.Enabled = true;
            }
            else if  (m_cbType.ComboComponent.SelectedItemPosition == 1)
            {
                m_edtSlope.Enabled = true;
                m_edtOffsetY.Enabled = false;
            }
        }

        /// <summary>
        /// Shared AfterTextChanged handler of the X, Y and slope fields; each edit in any of them
        /// recomputes the dependent value.
        /// </summary>
        void OnOffsetXChanged(object sender, EventArgs e)
        {
            OnOffsetYChanged();
        }

        /// <summary>
        /// Recomputes whichever value the selected type derives. Runoff sets Y from X and slope,
        /// and Offset sets slope from Y and X. Any other combo position changes nothing.
        /// </summary>
        private void OnOffsetYChanged()
        {
            if (m_cbType.ComboComponent.SelectedItemPosition == 1)
            {
                ((TextView)m_edtOffsetY.EditComponent).AfterTextChanged -= OnOffsetXChanged;
                // The handler is detached around this write, so setting Y's value does not fire
                // AfterTextChanged and re-enter this method. Example: X 3.5 with slope 0.02 gives
                // Y 0.07.
                m_edtOffsetY.EditComponent.Value = m_edtOffsetX.EditComponent.Value*m_edtSlope.EditComponent.Value;
                ((TextView)m_edtOffsetY.EditComponent).AfterTextChanged += OnOffsetXChanged;
            }
            else if (m_cbType.ComboComponent.SelectedItemPosition == 0)
            {
                ((TextView)m_edtSlope.EditComponent).AfterTextChanged -= OnOffsetXChanged;
                // Slope is Y divided by X, for example Y 0.14 over X 3.5 gives 0.04. With X zero
                // the division is skipped and the slope field shows a localized text instead.
                if (m_edtOffsetX.EditComponent.Value != 0)
                {
                    m_edtSlope.EditComponent.Value = m_edtOffsetY.EditComponent.Value/
                                                     m_edtOffsetX.EditComponent.Value;
                }
                else
                {
                    ((TextView)m_edtSlope.EditComponent).Text = CellLabels[ResourceIds.GetInt(34212)];
                }
               
                ((TextView)m_edtSlope.EditComponent).AfterTextChanged += OnOffsetXChanged;
            }
        }
    }


    #endregion
}
