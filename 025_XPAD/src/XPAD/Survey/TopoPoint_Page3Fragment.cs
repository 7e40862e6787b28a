using System;

using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Net;
using Android.Provider;

using MIRITIA.Core;
using AllaDex;
using Android.Content;
using Android.Graphics;

namespace XPAD.Survey
{
	/// <summary>
	/// A simple<see cref="Android.Support.V4.App.Fragment" />subclass.
	/// </summary>
	public class TopoPoint_Page3Fragment : Android.Support.V4.App.Fragment
	{
		// -------------------------------------------------------

		// Members
		public View view;
		internal TopoPointActivity   m_ActivityRef;

		private bool m_TopoPointChanged;
		private Bundle m_StatusBundle;

		// -------------------------------------------------------

		public TopoPoint_Page3Fragment()
		{
			// The standard empty constructor required by the framework.
			// It is used when the device is first powered on, when the
			// "slide to unlock" screen is displayed, when the starting
			// activity is created, and also when the activity is recreated
			// after a orientation change.
			// In all these cases, the OnCreateView method is then also
			// subsequently called.
	
		}

		// -------------------------------------------------------

		public TopoPoint_Page3Fragment(TopoPointActivity activity)
		{
			// This constructor is not called by the framework.
			// OnCreateView is then called (directly by the framework).

			m_ActivityRef = activity;
			// Starts true so the first FillData loads the sketch from the document, not from the
			// empty bundle.
			m_TopoPointChanged = true;
			m_StatusBundle = new Bundle();
			return;
		}

		// -------------------------------------------------------

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// Inflate the layout for this fragment

			view = inflater.Inflate(Resource.Layout.TopoPoint_Detail_Page3_Fragment, container, false);

			((LinearLayout)view).AddView(m_ActivityRef.Sketch);

			// The handler is added on every OnCreateView and removed again in OnDestroyView.
			m_ActivityRef.Sketch.OnCameraButtonClick += OnSketchCameraButtonClick;

			m_ActivityRef.Sketch.SetToolbarBackground(Resources.GetColor(Resource.Color.overlaysketchepsilon)); // Set toolbar button color
			// Passing true means a recreated view, one that is not a first load, reloads the
			// camera photo rather than the sketch saved in the bundle.
			FillData(true);
			return view;
		}

		// -------------------------------------------------------

		private void OnSketchCameraButtonClick(object ob, EventArgs evt)
		{
			Intent intent = new Intent("android.media.action.IMAGE_CAPTURE");
			// The camera writes the full image to the PhotoHR file; the activity reads it when
			// the PageRequestCode result arrives.
			intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(m_ActivityRef.Sketch.PhotoHR));
			m_ActivityRef.StartActivityForResult(intent, (int)m_ActivityRef.PageRequestCode);
		}

		// -------------------------------------------------------

		public override void OnDestroyView() 
		{
			m_ActivityRef.Sketch.OnCameraButtonClick -= OnSketchCameraButtonClick;
			((LinearLayout)view).RemoveView(m_ActivityRef.Sketch);
			// Sketch is a view owned by the activity and shared across view recreations; it has to
			// be detached before the next OnCreateView can add it to a new parent.
			base.OnDestroyView();
			return;
		}

		// -------------------------------------------------------

		public override void OnPause()
		{
			// the Fragment is removed from the display hierarchy

			base.OnPause();
			SaveData();
		}

		// -------------------------------------------------------

		private void SaveData()
		{
			// For some reason the Fragment is reused when a new
			// TopoPoint is created. So to be sure we need to save
			// and restore the data even when no OnConfigurationChanges()
			// occurs.

			m_StatusBundle.PutParcelable("PhotoSketch", m_ActivityRef.Sketch.CurrentSketch());
			return;
		}

		// -------------------------------------------------------

		public void FillData(bool loadCameraPhoto)
		{
			if (m_TopoPointChanged)
			{
				m_TopoPointChanged = false;

				// The sketch is loaded by point name from the document's overlay text.
				m_ActivityRef.Sketch.LoadSketch(m_ActivityRef.Document.FilePath, m_ActivityRef.CurrentPoint.PointName);

				SaveData();
			}
			else
			{
				if (loadCameraPhoto)
				{
					// This only changes the local parameter and has no effect after the call.
					loadCameraPhoto = false;
					m_ActivityRef.Sketch.SetPhoto();
				}
				else
				{
					Bitmap PS = (Bitmap) m_StatusBundle.GetParcelable("PhotoSketch");

					m_ActivityRef.Sketch.SetPhoto(PS);
				}
			}
			return;
		}

		// -------------------------------------------------------
	}
}
