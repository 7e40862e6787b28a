/*
 * Presents the activity's picture points as a swipeable photo pager with a page indicator and a
 * text input. OnCreateView must run first to find the views, and FillData then builds the adapter
 * once and later only refreshes it. UpdateData and SwapImage act on that adapter, and ResetData
 * disposes it so the next FillData builds a fresh one. The nested adapter loads each photo from
 * the activity's photo folder, shrinks and rotates it, and shows points in list order or in
 * reverse depending on a mode flag.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using Android.Graphics;
using Android.Support.V4.View;
using Android.Support.V4.App;

namespace XPAD.Survey
{
    public class RemotePoint_Page2Fragment : Android.Support.V4.App.Fragment
    {
        public View view;

        RemotePointActivity activity;
        ViewPager pager;
        PageIndicator indicator;
        PicturePagerAdapter adapter;
        internal PanelTextInput textInput;

        /// <summary>
        /// Parameterless constructor for when the framework recreates the fragment; OnCreateView
        /// then takes the activity from the Activity property.
        /// </summary>
        public RemotePoint_Page2Fragment() : base()
        {
        }
        public RemotePoint_Page2Fragment(RemotePointActivity activity) : base()
        {
            this.activity = activity;
            this.adapter = null;
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Covers the parameterless constructor; FillData and the adapter need a non-null
            // activity.
            if (activity == null)
                activity = Activity as RemotePointActivity;

            view = inflater.Inflate(Resource.Layout.RemotePoint_Page2, container, false);

            pager = (ViewPager)view.FindViewById(Resource.Id.RemotePoint_Page2_Pager);
            indicator = (PageIndicator)view.FindViewById(Resource.Id.RemotePoint_Page2_Indicator);
            textInput = (PanelTextInput)view.FindViewById(Resource.Id.RemotePoint_Page2_TextInput);

            return view;
        }
        public override void OnDestroy()
        {
            base.OnDestroy();
        }
        public void FillData()
        {
            // Requires OnCreateView to have run so pager and indicator are set, and
            // activity.picPoints to be filled.
            if (adapter == null)
            {
                // crea l'adapter
                adapter = new PicturePagerAdapter(activity);

                // associa l'adapter al pager
                pager.Adapter = adapter;

                // imposta il numero di pagine (immagini) da tenere pre-cariate
                pager.OffscreenPageLimit = activity.picPoints.Count;

                // imposta l'istanza di pagerindicator
                indicator.SetViewPager(pager);
            }
            else
                adapter.NotifyDataSetChanged();
        }
        public void UpdateData()
        {
            // Any exception raised while refreshing is swallowed, so a failed refresh leaves the
            // pager as it was.
            try
            {
                if (adapter != null)
                {
                    adapter.NotifyDataSetChanged();
                }
            }
            catch
            {
            }
        }
        public void ResetData()
        {
            if (adapter != null)
            {
                // Reloads the ordering mode from the constant table before the adapter is dropped.
                adapter.ResetOrder();
                adapter.NotifyDataSetChanged();

                // evita "rimbalzi" di refresh dall'OnPageChanged
                pager.Adapter = null;

                // libera risorse dell'adapter
                adapter.Dispose();
                // Clearing the field lets the next FillData build and attach a new adapter.
                adapter = null;
            }
        }
        public void SwapImage()
        {
            // Throws if FillData has not built the adapter yet or ResetData has just cleared it.
            adapter.ToggleOrder();
        }
        class PicturePagerAdapter : PagerAdapter
        {
            RemotePointActivity activity;
            /// <summary>
            /// Each InstantiateItem call overwrites these two fields, so they refer only to the
            /// most recently built page.
            /// </summary>
            ImageView imageContainer;
            PanelLabelInput txtContainer;
            /// <summary>
            /// True shows points in list order; false shows them reversed so the last point comes
            /// first.
            /// </summary>
            bool editMode;

            public PicturePagerAdapter(RemotePointActivity activity) : base()
            {
                this.activity = activity;
                editMode = Surveying.ConstantTable.GetInt(56340) != 0;
            }
            public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
            {
                LayoutInflater layoutInflater = (LayoutInflater)activity.GetSystemService(Context.LayoutInflaterService);
                View layout = layoutInflater.Inflate(Resource.Layout.RemotePointImage, container, false);

                imageContainer = (ImageView)layout.FindViewById(Resource.Id.Image);
                txtContainer = (PanelLabelInput)layout.FindViewById(Resource.Id.ImageInput);

                // Maps a page to a list index, e.g. with 5 points in reversed mode, page 0 shows
                // index 4 and page 4 shows index 0.
                int index = editMode ? position : activity.picPoints.Count - 1 - position;
                imageContainer.SetImageBitmap(loadImageFromStorage(getPhotoFilename(index)));
                // Numbering uses the page position, not the list index, so captions always count
                // 1, 2, 3 from the left.
                txtContainer.Caption = activity.Labels[Surveying.ConstantTable.GetInt(56244)] + " " + (position + 1);
                // The tag lets GetItemPosition find the point again after a reorder.
                layout.Tag = activity.picPoints[index];
                container.AddView(layout);

                return layout;
            }
            private string getPhotoFilename(int index)
            {
                // corregge nomi foto che supera le 65k...
                string name = activity.picPoints[index].PointName.Replace(':', '_');

                // For example, a point named "A:1" maps to "A_1.jpg" in PhotoFolder.
                return System.IO.Path.Combine(activity.PhotoFolder, name + ".jpg");
            }
            /// <summary>
            /// Called by the pager after NotifyDataSetChanged; it locates the tagged point and
            /// applies the same mirroring as InstantiateItem, so toggling the mode moves existing
            /// pages instead of rebuilding them, while removed points return PositionNone so their
            /// page is discarded.
            /// </summary>
            public override int GetItemPosition(Java.Lang.Object @object)
            {
                PicPoint point = (PicPoint)((View)@object).Tag;

                int pos = activity.picPoints.IndexOf(point);
                if (pos >= 0)
                {
                    if (editMode)
                        return pos;
                    else
                        return activity.picPoints.Count - 1 - pos;
                }
                else
                    return PagerAdapter.PositionNone;
            }
            public void ResetOrder()
            {
                editMode = Surveying.ConstantTable.GetInt(56272) != 0;

                NotifyDataSetChanged();
            }
            public void ToggleOrder()
            {
                editMode = !editMode;

                NotifyDataSetChanged();
            }
            public override int Count
            {
                get { return activity.picPoints.Count; }
            }
            public override bool IsViewFromObject(View view, Java.Lang.Object @object)
            {
                return view == (RelativeLayout)@object;
            }
            public override void DestroyItem(View container, int position, Java.Lang.Object @object)
            {
                // Disposes the drawable and clears the bitmap before removing the page, so
                // off-screen pages release their image memory.
                ImageView img = (ImageView)((View)@object).FindViewById(Resource.Id.Image);
                if (img != null)
                {
                    // libera la memoria dell'immagine
                    if (img.Drawable != null)
                        img.Drawable.Dispose();
                    img.SetImageBitmap(null);
                }

                ((ViewPager)container).RemoveView((View)@object);
            }
            private Bitmap loadImageFromStorage(string path)
            {
                Bitmap b = null;
                int reductionFactor = 1;

                // Tries sample sizes 2, 4, 8, 16, 32, 64 and 128 in turn, each one halving width
                // and height again; if none succeeds, the last result is returned, which may be
                // null.
                while (reductionFactor < 128) {
                    reductionFactor *= 2;
                    try {
			            BitmapFactory.Options bop = new BitmapFactory.Options();
			            bop.InJustDecodeBounds = false;
                        bop.InSampleSize = reductionFactor;

                        b = BitmapFactory.DecodeFile(path, bop);
                        // A failed decode moves on to the next, smaller sample size.
                        if (b == null) continue;

                        Matrix matrix = new Matrix();
                        
                        // Determine current orientation
                        var exif = new Android.Media.ExifInterface(path);
                        var val = exif.GetAttribute(Android.Media.ExifInterface.TagOrientation);
                        // An orientation of "6" rotates by +90 degrees, "1" leaves the image
                        // unchanged, and any other value, including a missing tag, rotates by −90
                        // degrees.
                        switch (val)
                        {
                            case "6":
                                matrix.PreRotate(90);
                                b = Bitmap.CreateBitmap(b, 0, 0, b.Width, b.Height, matrix, true);
                                matrix.Dispose();
                                matrix = null;
                                break;
                            case "1":
                                break;
                            default:
                                matrix.PreRotate(-90);
                                b = Bitmap.CreateBitmap(b, 0, 0, b.Width, b.Height, matrix, true);
                                matrix.Dispose();
                                matrix = null;
                                break;
                        }
                        if (b == null) continue;

                        // Stops at the first result under 4096 on both sides, e.g. a 6000x4000
                        // photo decoded at size 2 gives 3000x2000 and is accepted.
                        if ((b.Width < 4096) && (b.Height < 4096)) break;
                    }
                    catch (Java.Lang.OutOfMemoryError err) {
                        // After an out-of-memory error the loop retries with the next, smaller
                        // sample size.
                        GC.Collect();
                    }
                }
                return b;
            }
        }
    }
}
