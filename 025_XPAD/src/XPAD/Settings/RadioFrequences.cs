/*
 * Lets the user edit a list of radio frequencies that arrives as one '|'-separated string in an
 * intent extra. OnCreate reads the extra, FillRadioFreq splits it into index-aligned entries and
 * spinner labels, and picking an entry copies its value into the numeric field. Typing in that
 * field rewrites the selected entry and rebuilds the spinner. The bottom bar returns either the
 * edited list with Result.Ok or the received one with Result.FirstUser.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Components.UI;

using Android.App;
using Android.Content;
using Android.Widget;
using Android.Views;
using Android.Views.Animations;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Runtime;

using XPAD;

namespace XPAD.Settings
{
    [Activity(Label = "")]
    public class RadioFrequences : BaseActivity, ToolBar.IOnBarListener, View.IOnFocusChangeListener
    {
        /// <summary>
        /// Extra key used both for the list handed in and for the list handed back in the result
        /// intent.
        /// </summary>
        public const string PARAM_FREQ_LIST = "_freq";

        // The screen's language section and the positions of its texts: title, radio, frequency.
        const string LANG_RADIOFREQUENCIES = "RadioFrequences";
        const int RADIOFREQ_TITLE = 0;
        const int RADIOFREQ_RADIO = 1;
        const int RADIOFREQ_FREQ = 2;

        PanelComboInput radioFreq;
        PanelDoubleInput textFreq;
        
        /// <summary>
        /// The list exactly as received; Cancel returns it unchanged.
        /// </summary>
        string freqList;
        internal string[] labels;

        /// <summary>
        /// Pairs the spinner text with the raw frequency string that OK writes back.
        /// </summary>
        private class FrequencyEntry
        {
            public string Label;
            public string Value;

            public FrequencyEntry(string label, string value)
            {
                Label = label;
                Value = value;
            }
        };

        /// <summary>
        /// listItems and arrayItems share indexes: entry i in both is the same radio, and the
        /// spinner is filled from arrayItems.
        /// </summary>
        List<FrequencyEntry> listItems;
        ArrayList arrayItems;

        public RadioFrequences() : base(AppBarOptions.None)
        { }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            
            // carga recursos idioma
            labels = LanguageManager.LoadStrings(LANG_RADIOFREQUENCIES); 

            
            // prepara página
            SetContentView(Resource.Layout.radiofreq);
            AppBar.Title = labels[RADIOFREQ_TITLE];
            
            // prepara barra botones
            BottomBar.AddButton(BottomBarButton.OK);
            BottomBar.AddButton(BottomBarButton.Cancel);
            BottomBar.AddButton(BottomBarButton.Delete);
            BottomBar.RegisterBarListener(this);
            freqList = this.Intent.GetStringExtra(PARAM_FREQ_LIST);

            // inicializa controles
            radioFreq = FindViewById<PanelComboInput>(Resource.Id.radio);
            textFreq = FindViewById<PanelDoubleInput>(Resource.Id.freq);
            textFreq.Caption = labels[RADIOFREQ_FREQ];
            // Six decimal places of MHz allow steps down to 1 Hz.
            textFreq.EditComponent.DecDigits = 6;

            radioFreq.ComboComponent.ItemSelected += OnRadioSelect;
            textFreq.EditComponent.OnFocusChangeListener = this;
            // Each text change goes straight into the selected entry, so edits to several radios
            // build up until OK.
            textFreq.EditComponent.AfterTextChanged += radioFreqChanged;
            
            
            FillRadioFreq();
        }

        public void OnBarItemClicked(MIRITIA.Components.UI.ToolBar sender, int position)
        {
            if (sender == BottomBar)
            {
                // Position 1 is Cancel: the received string goes back unchanged with
                // Result.FirstUser.
                if (position == 1)
                {
                    Intent intent = new Intent();
                    intent.PutExtra(PARAM_FREQ_LIST, freqList);
                    SetResult(Result.FirstUser, intent);
                    this.Finish();
                }
                else if (position == 0)
                {
                    // Position 0 is OK: values are joined with '|' in list order, so "118.1|121.5"
                    // comes back in the shape it arrived.
                    Intent intent = new Intent();
                    string newFreqList = "";
                    for(int i=0; i<listItems.Count; i++){
                        newFreqList += listItems[i].Value;
                        if (i < listItems.Count - 1){
                            newFreqList += "|";
                        }
                    }
                    
                    intent.PutExtra(PARAM_FREQ_LIST, newFreqList);
                    SetResult(Result.Ok, intent);
                    this.Finish();
                }
            }

        }

        void FillRadioFreq()
        {
            // Each word becomes one radio numbered from 1, e.g. "118.1|121.5" gives "1 - 118.1
            // MHz" and "2 - 121.5 MHz"; an empty string gives one entry "1 -  MHz".
            string[] words = freqList.Split('|');
            listItems = new List<FrequencyEntry>();
            arrayItems = new ArrayList();
            int i = 0;
            string item = "";
            while (i < words.Length)
            {
                item = (i + 1).ToString() + " - " + words[i] + " MHz";
                listItems.Add(new FrequencyEntry(item, words[i]));
                arrayItems.Add(item);
                ++i;
            }
            // The first radio starts selected.
            radioFreq.ComboComponent.SetSpinner(labels[RADIOFREQ_RADIO], arrayItems, 0);
        }

        void OnRadioSelect(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (e.Position >= 0)
            {
                if (e.Position < listItems.Count)
                {   
                    textFreq.EditComponent.Value = Common.StringToDouble(listItems[e.Position].Value);
                }
            }
        }

        void radioFreqChanged(object sender, AfterTextChangedEventArgs e)
        {
            // OnRadioSelect is detached while the spinner is rebuilt, so a selection event raised
            // by SetSpinner cannot copy the value back into the field and rerun this handler; it
            // is reattached at the end.
            radioFreq.ComboComponent.ItemSelected -= OnRadioSelect;
            // Rebuilt in the same "n - value MHz" form as FillRadioFreq, using the field text as
            // typed.
            listItems[radioFreq.ComboComponent.SelectedItemPosition].Label = (radioFreq.ComboComponent.SelectedItemPosition + 1).ToString() + " - " + textFreq.EditComponent.Text + " MHz";
            listItems[radioFreq.ComboComponent.SelectedItemPosition].Value = textFreq.EditComponent.Text;
            arrayItems[radioFreq.ComboComponent.SelectedItemPosition] = listItems[radioFreq.ComboComponent.SelectedItemPosition].Label;
            radioFreq.ComboComponent.SetSpinner(labels[RADIOFREQ_RADIO], arrayItems, radioFreq.ComboComponent.SelectedItemPosition);
            radioFreq.ComboComponent.ItemSelected += OnRadioSelect;
        }


        /// <summary>
        /// Required by View.IOnFocusChangeListener, set on the edit field in OnCreate; focus
        /// changes do nothing.
        /// </summary>
        public void OnFocusChange(View v, bool hasFocus)
        {
        }
    }
}
