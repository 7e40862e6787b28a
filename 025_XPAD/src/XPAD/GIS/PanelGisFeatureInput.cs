/*
 * A text box with an edit button lets the user choose a GIS feature. Clicking the button registers
 * SelectFeatureCompleteProc as the main activity's callback and opens dlgGISFeatures in select
 * mode. When that screen returns, the first entry of the document's selected features is stored
 * and its Name is shown in the text box. OnSelectedFeature listeners are raised after a selection,
 * on every text change, and when FeatureSelected is given a feature. The handlers all cast
 * m_EditInput to the TextEditButton created in InitControl.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Widget;
using Android.Text;
using MIRITIA.Components;
using MIRITIA.Components.UI;
using MIRITIA.Instruments;

namespace XPAD.GIS
{
    public class PanelGisFeatureInput : PanelInput
    {
        private Context m_context;
        private GISFeature m_feature;
        /// <summary>
        /// Backing delegate for OnSelectedFeature; every call site passes a null sender.
        /// </summary>
        private EventHandler m_onSelectedFeature;

        public event EventHandler OnSelectedFeature
        {
            add
            {
                m_onSelectedFeature += value;
            }
            remove
            {
                m_onSelectedFeature -= value;
            }
        }


        public PanelGisFeatureInput(Context context) : base(context) { }

        public PanelGisFeatureInput(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected override void InitControl(Context context, IAttributeSet attrs)
        {
            // The base setup runs first, then the feature and listeners are reset and m_EditInput
            // is replaced by a TextEditButton before SetEditInput is called.
            base.InitControl(context, attrs);
            m_context = context;
            m_feature = null;
            m_onSelectedFeature = null;

            //Start Edit Input
            m_EditInput = new TextEditButton(context);
            ((TextEditButton)m_EditInput).Tag = "StationInput";
            ((TextEditButton)m_EditInput).OnEditButtonClick += new EventHandler(this.OnEditSelectedButtonClick);
            ((TextEditButton)m_EditInput).AfterTextChanged += new EventHandler<AfterTextChangedEventArgs>(this.OnTextValueChanged);
            SetEditInput(context);
        }

        private void OnEditSelectedButtonClick(object sender, EventArgs e)
        {
            // Nothing happens without an open document, because the result is read from that
            // document's selected features.
            if (MainActivity.AppActivity.Document != null)
            {
                var baseActivity = MainActivity.AppActivity;
                // The callback is registered before the activity starts, so the result is routed
                // back to this panel.
                baseActivity.SetSelectFeatureCompleteProc(new SelectCompleteProc(SelectFeatureCompleteProc));
                var intent = new Intent(m_context, typeof(dlgGISFeatures));
                intent.PutExtra("IsGISSelectMode", (short)1);
                ((BaseActivity)m_context).StartActivityForResult(intent, BaseActivity.RC_TABLE_SELECTFEATURE);
            }
        }

        public void SelectFeatureCompleteProc(global::Android.App.Result resultCode, Intent data)
        {
            // Only a result code equal to this resource value is handled; any other code leaves
            // the feature and text unchanged.
            if ((int)resultCode == Surveying.ResourceIds.GetInt(332793))
            {
                if (MainActivity.AppActivity.Document.pSelectedFeatures != null)
                    if (MainActivity.AppActivity.Document.pSelectedFeatures.Count > 0)
                    {
                        // Only the first selected feature is used; a null or empty list leaves the
                        // state unchanged and raises nothing.
                        m_feature = MainActivity.AppActivity.Document.pSelectedFeatures[0];
                        if (m_feature != null)
                        {
                            ((TextEditButton)m_EditInput).Text = m_feature.Name;
                            if (m_onSelectedFeature != null)
                                m_onSelectedFeature(null, EventArgs.Empty);
                        }
                        else
                        {
                            ((TextEditButton)m_EditInput).Text = "";
                            if (m_onSelectedFeature != null)
                                m_onSelectedFeature(null, EventArgs.Empty);
                        }
                    }
            }
            ((BaseActivity)m_context).SetSelectSurveyCodeCompleteProc(null);
        }

        private void OnTextValueChanged(object sender, AfterTextChangedEventArgs e)
        {
            var txt = ((TextEditButton)m_EditInput).Text;
            // Clearing the text drops the feature, but typing other text keeps the previous
            // feature, so the text and the feature can differ.
            if (txt.Length == 0)
                m_feature = null;
            // Listeners are raised on every text change with null arguments, unlike the selection
            // paths, which pass EventArgs.Empty.
            if (m_onSelectedFeature != null)
                m_onSelectedFeature(null, null);
        }

        public TextEditButton EditComponent 
        {
            get
            {
                // Returns the inner control that InitControl created, so callers can reach its
                // text and events.
                return (TextEditButton)m_EditInput;
            }
        }

        public GISFeature FeatureSelected
        {
            get
            {
                return m_feature;
            }

            set
            {
                m_feature = value;
                // Assigning null only clears the text and raises no event from here; a non-null
                // feature shows its Name and notifies listeners.
                if (m_feature != null)
                {
                    ((TextEditButton)m_EditInput).Text = m_feature.Name;
                    if (m_onSelectedFeature != null)
                        m_onSelectedFeature(null, EventArgs.Empty);
                }
                else
                {
                    ((TextEditButton)m_EditInput).Text = "";
                }
            }
        }
    }
}
