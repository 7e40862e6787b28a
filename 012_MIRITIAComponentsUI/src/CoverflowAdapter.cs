using System;
using System.Collections;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace MIRITIA.Components.UI
{
	/// <summary>
	/// Adapter for Coverflow; it sets negative spacing so that neighbouring items overlap.
	/// </summary>
	public class CoverflowAdapter : BaseAdapter
	{		
		public bool IsCircular;
		private Activity m_context;
		private Coverflow m_gallery;
		private IList m_objects;

        
		public CoverflowAdapter(Activity c, Coverflow gallery, IList objects)
		{
			m_context = c;
			m_gallery = gallery;
			m_objects = objects;

			m_gallery.SetSpacing(-50);
			m_gallery.SetAnimationDuration(500);

			IsCircular = false;
		}

		/// <summary>
		/// In circular mode with a non-empty list the count is Int32.MaxValue, so the gallery scrolls almost without end,
		/// and positions are reduced modulo the real item count.
		/// </summary>
		public override int Count 
		{
			get 
			{
				if (IsCircular && m_objects.Count > 0)
					return Int32.MaxValue;

				return m_objects.Count;
			}				
		}

		public override Java.Lang.Object GetItem(int position)
		{
			// When circular mode is on and the list is empty, the modulo is skipped; GetItemId
			// and GetPosition check for this case too.
			if (IsCircular && position >= m_objects.Count && m_objects.Count > 0)
				position = position % m_objects.Count;

			return (Java.Lang.Object)m_objects[position];
		}

		public override long GetItemId(int position)
		{
			if (IsCircular && position >= m_objects.Count && m_objects.Count > 0)
				position = position % m_objects.Count;

			return position;
		}
        public int GetPosition (int position)
        {
            if (IsCircular && position >= m_objects.Count && m_objects.Count > 0)
                position = position % m_objects.Count;
            return position;
        }
        
        /// <summary>
        /// Returns the recycled view unchanged, so derived or wrapping code has to provide the item
        /// views.
        /// </summary>
        public override View GetView (int position, View convertView, ViewGroup parent)
		{
            
            return convertView;
        }

		public Activity Context
		{
			get 
			{
				return m_context;	
			}
		}

		public Coverflow Gallery
		{
			get 
			{
				return m_gallery;
			}		
		}		
	}
}
