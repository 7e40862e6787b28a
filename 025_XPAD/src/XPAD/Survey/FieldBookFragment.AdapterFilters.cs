/*
 * Builds the list of field-book records the adapter shows, one method per filter. Each filter
 * builds a new EntityCollection from Document.Survey.Fieldbook, choosing records by EntityType and
 * the activity's SurveyDataFlags. It stores that collection in Books, appends drawing records from
 * Document.Survey.SurveyDrawingData through CollectDrawingItems, and passes Books to the base
 * Update. Count and Items read from Books, so they reflect whichever filter ran last.
 * ShowSketchIcon and ViewHolder serve row display.
 */
using System;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

using Android.Support.V4.App;

using MIRITIA;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.PopupWindows;

using Surveying;

namespace XPAD.Survey
{
    public partial class FieldBookFragment : Android.Support.V4.App.Fragment,
        IActionItemClickListener,
        IPopupDismissListener
    {
        // ---------------------------------------------------
        public partial class FieldBooksAdapter : AdvanceListViewAdapter
        {
            // -----------------------------------------------
            private void ShowSketchIcon(uint pointID, Android.Widget.ImageView icoFlag)
            {
                #region Fills Sketch icon

                TTopoPoint point = null;

                // The point is used only when the lookup result reaches a threshold read from
                // ResourceIds, and the null check still guards the out value.
                if (Document.Survey.FindPointByID(pointID, out point) >= ResourceIds.GetInt(184759))
                {
                    if (point != null)
                    {
                        // Nothing here hides or clears icoFlag, so a point without a sketch leaves
                        // the icon with whatever image and visibility it already had.
                        if ((point.SketchExists(Document)))
                        {
                            icoFlag.SetImageResource(Resource.Drawable.icosketch2);
                            icoFlag.Visibility = Android.Views.ViewStates.Visible;
                        }
                    }
                }

                #endregion
            }

            // -----------------------------------------------
            public void ShowNotes(bool value)
            {
                // A fresh collection is built on every call, so Books is replaced rather than
                // appended to.
                EntityCollection sdList = new EntityCollection();

                // Both branches skip SurveyDrawingData records, which reach the list only through
                // CollectDrawingItems. When value is false, SurveyMetaData records are dropped as
                // well.
                if (value)
                {
                    for (int i = 0; i < Document.Survey.Fieldbook.Count; i++)
                    {
                        FieldbookBase fb = Document.Survey.Fieldbook[i] as FieldbookBase;
                        if (fb.EntityType() != RecordType.SurveyDrawingData)
                            sdList.Add((CadEntity)fb);
                    }
                }
                else
                {
                    for (int i = 0; i < Document.Survey.Fieldbook.Count; i++)
                    {
                        FieldbookBase fb = Document.Survey.Fieldbook[i] as FieldbookBase;
                        if (fb.EntityType() != RecordType.SurveyDrawingData && fb.EntityType() != RecordType.SurveyMetaData)
                            sdList.Add((CadEntity)fb);
                    }
                }

                Books = sdList;

                // Get the sketches recs too --
                CollectDrawingItems(Books);

                base.Update(Books);

                // Base Update receives the new list first, then the list view is told to redraw.
                NotifyDataSetChanged();
            }
            // -----------------------------------------------
            public void FilterMis()
            {
                EntityCollection sdList = null;

                // Each flag is tested by masking. If both the points and GIS bits are set, sdList
                // gets the point-type records first, then the GPSFile records, then the drawings.
                if (((int)Activity.SurveyDataFlags & (int)SurveyFilter.SVF_POINTS) == (int)SurveyFilter.SVF_POINTS || ((int)Activity.SurveyDataFlags & (int)SurveyFilter.SVF_GIS) == (int)SurveyFilter.SVF_GIS)
                {
                    sdList = new EntityCollection();

                    if (((int)Activity.SurveyDataFlags & (int)SurveyFilter.SVF_POINTS) == (int)SurveyFilter.SVF_POINTS)
                    {
                        for (int i = 0; i < Document.Survey.Fieldbook.Count; i++)
                        {
                            FieldbookBase fb = Document.Survey.Fieldbook[i] as FieldbookBase;
                            // Drawing records are skipped by the points filter, as CollectDrawingItems
                            // adds them; the code-table check only narrows the other record types.
                            if (fb.EntityType() != RecordType.SurveyDrawingData)
                            {
                                // The points filter keeps only the three record types whose codes
                                // come from ResourceIds and skips everything else.
                                if (fb.EntityType() != ResourceIds.GetInt(184831) && fb.EntityType() != ResourceIds.GetInt(184835) && fb.EntityType() != ResourceIds.GetInt(184839))
                                    continue;
                            }
                            else
                                continue;

                            sdList.Add((CadEntity)fb);
                        }
                    }
                    // This test is separate from the points test, so GPS records are added whether
                    // or not point records were.
                    if (((int)Activity.SurveyDataFlags & (int)SurveyFilter.SVF_GIS) == (int)SurveyFilter.SVF_GIS)
                    {
                        for (int i = 0; i < Document.Survey.Fieldbook.Count; i++)
                        {
                            FieldbookBase fb = Document.Survey.Fieldbook[i] as FieldbookBase;
                            if (fb.EntityType() == RecordType.GPSFile)
                            {
                                sdList.Add((CadEntity)fb);
                            }
                        }
                    }

                    Books = sdList;
                }
                else
                {
                    // With neither flag set, every record is kept except the two types whose codes
                    // come from ResourceIds.
                    sdList = new EntityCollection();
                    for (int i = 0; i < Document.Survey.Fieldbook.Count; i++)
                    {
                        FieldbookBase fb = Document.Survey.Fieldbook[i] as FieldbookBase;
                        if (fb.EntityType() == ResourceIds.GetInt(184871) || fb.EntityType() == ResourceIds.GetInt(184875))
                            continue;

                        sdList.Add((CadEntity)fb);
                    }

                    Books = sdList;
                }

                // sdList and Books are the same object in both branches, so the drawings land in
                // the list handed to Update.
                CollectDrawingItems(sdList);

                base.Update(Books);
            }
            // -----------------------------------------------
            public void FilterESounderSessions()
            {
                // This filter shows only drawing records: Books starts empty and only
                // CollectDrawingItems fills it.
                Books = new EntityCollection();
                CollectDrawingItems(Books);
                base.Update(Books);
            }
            // -----------------------------------------------
            private void CollectDrawingItems(EntityCollection fieldBooks)
            {
                // The loop runs backwards, so with three drawing entries it adds indices 2, 1,
                // then 0. The last stored drawing is listed first, and only entries whose type is
                // SurveyDrawingData are added.
                for (int i = Document.Survey.SurveyDrawingData.Count - 1; i >= 0; i--)
                {
                    if (Document.Survey.SurveyDrawingData[i].EntityType() == RecordType.SurveyDrawingData)
                    {
                        fieldBooks.Add(Document.Survey.SurveyDrawingData[i]);
                    }
                }
            }

            public override int Count { get { return Books.Count; } }
            public EntityCollection Items { get { return Books; } }

            // -----------------------------------------------
            public class ViewHolder : Java.Lang.Object
            {
                public Android.Widget.ImageView ico;
                public Android.Widget.ImageView icoFlag;
                public Android.Widget.ImageView icoRTKExtraSafe;
                public TextView lbPointName;
                public TextView lbData;
                public TextView lbOra;
                public TextView lbDescr1;
                public TextView lbDescr2;
                public TextView lbInfo1;
                public TextView lbInfo2;
                public TextView lbInfo3;

                /// <summary>
                /// Per-row checkbox, kept beside the row's labels and icons.
                /// </summary>
                public CheckBox chDelete;
            }
        }   // -- FieldBooksAdapter
    }   // - FieldBookFragment
}
