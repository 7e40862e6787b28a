/*
 * Shows a page with two fixed-choice spinners whose item lists are built from string-table entries
 * in the constructor. Their selected positions are saved to fields in OnPause and pushed back in
 * FillData, which OnCreateView calls. No document data is read here, so until the first pause both
 * positions hold the int default of 0.
 */
using Resources2 = Surveying;
using System.Collections;
using Android.Content;
using MIRITIA.Components.UI;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Support.V4.App;
using Android.Runtime;

namespace XPAD.Catasto
{
    public class DatiStatistici_Page4Fragment : Android.Support.V4.App.Fragment
    {
        public Android.Views.View view;
        internal DatiStatisticiActivity activity;
        /// <summary>
        /// Items of the first spinner; StateDone stores the position selected in it.
        /// </summary>
        private ArrayList StatoAggiornamento;
        private ArrayList ListaFatta;
        internal PanelComboInput FirstCombo;
        internal PanelComboInput SecondCombo;
        private int StateDone;
        private int Fatta;

        public DatiStatistici_Page4Fragment() { }

        public DatiStatistici_Page4Fragment(DatiStatisticiActivity activity)
        {
            this.activity = activity;
            StatoAggiornamento = new ArrayList();
            int insertStato1 = StatoAggiornamento.Add(Resources2.StringTable.GetString2(16425));
            int insertStato2 = StatoAggiornamento.Add(Resources2.StringTable.GetString2(15691));

            // The first entry here uses the same string-table entry as the second entry of
            // StatoAggiornamento.
            ListaFatta = new ArrayList();
            int insertFatta1 = ListaFatta.Add(Resources2.StringTable.GetString2(15691));
            int insertFatta2 = ListaFatta.Add(Resources2.StringTable.GetString2(16430));
        }
        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resources2.ResourceIds.GetInt(119682), container, Resources2.ResourceIds.GetInt(119686) != 0);

            FirstCombo = view.FindViewById<MIRITIA.Components.UI.PanelComboInput>(Resources2.ResourceIds.GetInt(119690));
            SecondCombo = view.FindViewById<MIRITIA.Components.UI.PanelComboInput>(Resources2.ResourceIds.GetInt(119694));
            FillData();
            return view;
        }
        public override void OnPause()
        {
            base.OnPause();
            SaveData();
        }
        private void SaveData()
        {
            // Stores spinner positions rather than item text, so FillData re-selects by position
            // in the same fixed lists.
            StateDone = FirstCombo.ComboComponent.SelectedItemPosition;
            Fatta = SecondCombo.ComboComponent.SelectedItemPosition;
        }
        public void FillData()
        {
            FirstCombo.ComboComponent.SetSpinner(FirstCombo.Caption, StatoAggiornamento, StateDone);
            SecondCombo.ComboComponent.SetSpinner(SecondCombo.Caption, ListaFatta, Fatta);
        }
    }
}
