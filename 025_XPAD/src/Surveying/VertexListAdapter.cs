/*
 * Binds a list of template vertices to the rows of a ListView and tracks one highlighted row.
 * GetView fills three data columns whose meaning depends on the vertex type. It formats slopes and
 * distances with the unit and decimal settings of the main activity's current document, and paints
 * each row as selected or unselected from a SparseBooleanArray. SetSelection replaces that array's
 * content with a single entry and redraws the list, and GetFirstSelected scans the array back to
 * an index. The list is kept by reference, so changes its owner makes show after
 * NotifyDataSetChanged.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.App;

using MIRITIA;
using MIRITIA.Core;
using XPAD;
using XPAD.Roads;

namespace Surveying
{
    /// <summary>
    /// Gestore della lista grafica dei vertici di template.
    /// </summary>
    internal class VertexListAdapter : BaseAdapter<TemplateVertex>
    {
        #region Constructors
        public VertexListAdapter(TemplateActivity activity, Context context, int textViewResourceID, List<TemplateVertex> vertexes)
        {
            this.m_activity = activity;
            this.m_textViewResourceID = textViewResourceID;
            // The list is held by reference, not copied, so Count and the indexer always read its
            // current content, including removals made by the owning fragment.
            this.m_vertexes = vertexes;

            // Starts empty, so no row is highlighted until SetSelection is called;
            // SparseBooleanArray.Get returns false for any position never put.
            this.selectedPosition = new SparseBooleanArray();
        }
        #endregion

        #region BaseAdapter Interface
        public override long GetItemId(int position)
        {
            // Ids are just row positions, so after a delete every later row's id shifts down by
            // one.
            return position;
        }

        public override TemplateVertex this[int position]
        {
            get
            {
                return this.m_vertexes[position];
            }
        }

        public override int Count
        {
            get
            {
                return this.m_vertexes.Count;
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            TemplateVertex vertex = (TemplateVertex)this.GetItem(position);

            View row;

            // riutilizza una root esistente oppure la crea
            if (convertView != null && convertView.Tag == null)
            {
                // A recycled view is reused only when its Tag is null; a tagged view is passed
                // over and a fresh row is inflated instead.
                row = convertView as LinearLayout;
            }
            else
            {
                // attachToRoot is false because the ListView adds the returned row itself; passing
                // parent still lets the layout's parameters apply.
                row = ((Activity)this.m_activity).LayoutInflater.Inflate(this.m_textViewResourceID, parent, false) as LinearLayout;
            }

            // azzera il tag!
            row.Tag = null;

            // associa i widget
            TextView type = (TextView)row.FindViewById(Resource.Id.Template_Page2_SpecificParameters_Row_Type);
            TextView data1 = (TextView)row.FindViewById(Resource.Id.Template_Page2_SpecificParameters_Row_Data1);
            TextView data2 = (TextView)row.FindViewById(Resource.Id.Template_Page2_SpecificParameters_Row_Data2);
            TextView data3 = (TextView)row.FindViewById(Resource.Id.Template_Page2_SpecificParameters_Row_Data3);
            // The type column shows the enum member's name as is.
            type.Text = vertex.Type.ToString();

            // Cut/fill slope vertices show the cut slope and the fill slope and leave the third
            // column blank. Every other type shows OffsetX and OffsetY as distances in the first
            // two columns.
            if (vertex.Type == TemplateVertexType.BaseCutFillSlope)
            {
                data1.Text = Maths.SlopeToString(vertex.SlopeCut, XPAD.MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.SlopeUnit, (int)XPAD.MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.AngleDecimalDigits, true);
                data2.Text = Maths.SlopeToString(vertex.SlopeFill, XPAD.MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.SlopeUnit, (int)XPAD.MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.AngleDecimalDigits, true);
                data3.Text = "";
            }
            else
            {
                data1.Text = Maths.DistanceToString(vertex.OffsetX, XPAD.MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit, (int)XPAD.MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits, true);
                data2.Text = Maths.DistanceToString(vertex.OffsetY, XPAD.MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit, (int)XPAD.MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits, true);

                // The comparison is exact, so only an OffsetX of exactly 0 shows the fixed label
                // from the activity's strings instead of a slope; for example, 0.0 gets the label
                // while 0.001 gets its slope.
                if (vertex.OffsetX == 0)
                {
                    data3.Text = this.m_activity.Strings[Label.doubleVerticalAxisOffset];
                }
                else
                {
                    data3.Text = Maths.SlopeToString(vertex.Slope, XPAD.MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.SlopeUnit, (int)XPAD.MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.AngleDecimalDigits, true);
                }
            }

            // controlla se la selezione è attiva
            if (this.selectedPosition != null)
            {
                // Both branches set a background because rows are recycled: without the unselected
                // case, a reused row would keep the highlight of the row it showed before.
                if (this.selectedPosition.Get(position))
                {
                    // elemento attivo
                    row.SetBackgroundResource(Resource.Drawable.background_list_selected);
                }
                else
                {
                    // elemento inattivo
                    row.SetBackgroundResource(Resource.Drawable.background_list_unselected);
                }
            }

            return row;
        }

        /// <summary>
        /// Evidenzia l'elemento selezionato nella lista.
        /// Per togliere l'evidenza dalla lista passare un indice negativo.
        /// </summary>
        /// <param name="position">Indice o negativo per selezionare nessun indice.</param>
        /// <param name="selected">Stato di selezione da assegnare all'indice.</param>
        public void SetSelection(int position, bool selected)
        {
            // rimuove il precedente evidenziatore
            this.selectedPosition.Clear();

            // imposta il nuovo evidenziatore
            this.selectedPosition.Put(position, selected);

            // Clear then Put leaves at most one entry, so the previous highlight goes away. A
            // negative position matches no row, so nothing is highlighted. The redraw makes
            // GetView repaint every visible background.
            this.NotifyDataSetChanged();
        }

        /// <summary>
        /// Ritorna l'indice dell'elemento selezionato.
        /// </summary>
        /// <returns>Indice dell'elemento o 0 se la lista è vuota o non ci sono nodi selezionati.</returns>
        public int GetFirstSelected()
        {
            // The result is 0 both when row 0 is selected and when nothing is, for example after
            // SetSelection(-1, true) or on an empty list, so the result alone can't tell these
            // cases apart.
            int pos = 0;

            for (int i = 0; i < this.Count; i += 1)
            {
                if (this.selectedPosition.Get(i))
                {
                    pos = i;
                    break;
                }
            }

            return pos;
        }
        #endregion

        #region Variables
		#region Private
		private TemplateActivity m_activity;
        private int m_textViewResourceID;
        private SparseBooleanArray selectedPosition;
        private List<TemplateVertex> m_vertexes;
		#endregion
		#endregion
    }
}
