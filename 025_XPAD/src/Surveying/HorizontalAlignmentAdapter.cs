/*
 * Supplies list rows for alignment elements held in an EntityCollection; each row shows an icon, a
 * localized element name and one formatted value: the length for kLT2L elements, the radius for
 * kARC curves and the A parameter for kESP clothoids. Selection lives in a sparse boolean map that
 * holds at most one entry. SetItemSelected replaces that entry and asks the list to redraw, and
 * GetView then paints the selected row with its own background.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Util;
using Android.Support.V4.App;

using MIRITIA;

using XPAD;
using XPAD.Roads;

namespace Surveying
{
	class HorizontalAlignmentAdapter : BaseAdapter<CadEntity>
    {
        private Activity context = null;
        private int id = 0;
        public EntityCollection Polylines;

        /// <summary>
        /// Maps positions to selected flags; SetItemSelected clears it before each put, so it never
        /// holds more than one position.
        /// </summary>
        private SparseBooleanArray checkedItems;

		/// <summary>
		/// Holds the element of the most recent GetView call and is overwritten for every row
		/// drawn.
		/// </summary>
		private XPAD.Roads.THALElement element = null;
        private string[] strStrings;
 
        public HorizontalAlignmentAdapter(Activity _context, Context ctx, int _id, EntityCollection _listArray)
        {
            context = _context;
            id = _id;
            Polylines = _listArray;

            checkedItems = new SparseBooleanArray();
        }

        public override long GetItemId(int position)
        {
            // Ids are plain positions, so an item's id shifts when an earlier item is removed.
            return position;
        }

        public override CadEntity this[int position]
        {
            get { return Polylines[position]; }
        }

        public override int Count
        {
            get { return Polylines.Count; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Localized labels are reloaded on every call and indexed by strRoadEdge values.
            strStrings = MIRITIA.LanguageManager.LoadStrings("RoadEdge");
			View row;
			
			try
			{
				
				// A recycled view is reused only when its Tag is null; any tagged view is replaced
				// by a fresh inflation of the layout id given to the constructor.
				if (convertView == null || convertView.Tag != null)
				{
					row = (context.LayoutInflater.Inflate(id, parent, false) as LinearLayout);
				}
				else
				{
					row = convertView;
				}
				
				// Clearing the tag marks this row as reusable by a later call.
				row.Tag = null;

				// Items are cast to THALElement; a cast failure, like any other exception in this
				// block, makes the method return null.
				element = (XPAD.Roads.THALElement)Polylines[position];
				
				ImageView img = (ImageView)row.FindViewById(Resource.Id.imgIconRoadEdge);
				TextView txtElement = (TextView)row.FindViewById(Resource.Id.txtRoadElementName);
				TextView txtParam1Name = (TextView)row.FindViewById(Resource.Id.txtRoadEdgeParam1Name);
				TextView txtParam2Name = (TextView)row.FindViewById(Resource.Id.txtRoadEdgeParam2Name);
				
				if (element.EntityType() == (int)TAligmentEntityType.kLT2L)
				{
					img.SetImageResource(Resource.Drawable.ico_convert);
					txtElement.Text = strStrings[(int)strRoadEdge.PC];
					txtParam1Name.Text = MIRITIA.Core.Common.SP;
					txtParam2Name.Text = MIRITIA.Core.Maths.DistanceToString(element.Length,
						XPAD.MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit,
						(int)XPAD.MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits,
						true);
				}
				else if (element.EntityType() == (int)TAligmentEntityType.kARC)
				{
					img.SetImageResource(Resource.Drawable.ico_curve);
					txtElement.Text = strStrings[(int)strRoadEdge.Arc];
					txtParam1Name.Text = "R=";
					txtParam2Name.Text = MIRITIA.Core.Maths.DistanceToString(((XPAD.Roads.THALCurve)element).Radius,
						XPAD.MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit,
						(int)XPAD.MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits,
						true);
				}
				else if (element.EntityType() == (int)TAligmentEntityType.kESP)
				{
					img.SetImageResource(Resource.Drawable.ico_spiral);
					txtElement.Text = strStrings[(int)strRoadEdge.Clotoide];
					txtParam1Name.Text = "A=";
					txtParam2Name.Text = MIRITIA.Core.Maths.DistanceToString(((XPAD.Roads.THALClothoid)element).AParameter,
						XPAD.MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit,
						(int)XPAD.MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits,
						true);
				}
				
				// The background is set on every pass because a recycled row keeps the one from
				// its previous position.
				if(checkedItems != null)
				{
					if(checkedItems.Get(position))//ES EL ELEMENTO SELECCIONADO
					{
						row.SetBackgroundResource(Resource.Drawable.decorcab);
					}
					else//TODOS LOS DEMAS
					{
				        row.SetBackgroundResource(Resource.Drawable.fondotable);
					}
				}
				
				return row;
			}
			catch
			{
				return null;
			}
        }

        /// <summary>
        /// Passing false leaves nothing selected, since the map is emptied before the put.
        /// </summary>
        public void SetItemSelected(int pos, bool bState)
        {
            checkedItems.Clear();
            checkedItems.Put(pos, bState);

            this.NotifyDataSetChanged();
        }

        /// <summary>
        /// Returns 0 both when row 0 is selected and when nothing is selected; for example, an
        /// empty map scans every position, finds no match and yields 0.
        /// </summary>
        public int GetFirstSelectedPosition()
        {
            int _ret = 0;

            for (int i = 0; i < this.Count; i++)
            {
                if (checkedItems.Get(i))
                {
                    _ret = i;
                    break;
                }
            }

            return _ret;
        }
    }
}
