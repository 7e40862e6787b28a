/*
 * Shows a camera's live image and a preview of the last photo on the first page of a remote-point
 * screen. OnCreateView inflates the layout and looks up its containers. StartLiveView creates, on
 * first use, a live view that matches the activity's camera device type and passes it to that
 * device's StartLiveImaging; StopLiveView passes the same object to StopLiveImaging.
 * ScheduleLayoutUpdate works on the UI thread: it picks a camera-plus-preview or a camera-only
 * layout from the activity state and a wizard flag, and sets the matching pause state.
 * ShowPreviewImage decodes the last shot at growing sample sizes until it fits under 512 pixels.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using SolriTra;
using SolriTra.Components;
using PelneDor;
using Android.Content;
using Java.Util;
using Android.Graphics;
using Uri = Android.Net.Uri;
using Android.Graphics.Drawables;
using XPAD.Survey;
using Java.Interop;
using Android.Support.V4.App;
using Android.Webkit;

namespace XPAD.Survey
{
    public class RemotePoint_Page1Fragment : Android.Support.V4.App.Fragment
    {
        public View view;
        RemotePointActivity activity;

        RelativeLayout mpLayout;
        private LinearLayout cameraView_Container;
        /// <summary>
        /// Typed as object because the concrete view depends on the device: WebView, MjpegView or
        /// SonyCameraLiveImageView. It stays null until StartLiveView creates it.
        /// </summary>
        internal object liveView;
        private ImageView imgZoomIn, imgZoomOut, imgLastShot;
        private LinearLayout cameraAndPreview_Container, cameraOnly_Container;
        internal ProgressBar loadingIndicator;

        public RemotePoint_Page1Fragment() { }

        /// <summary>
        /// The activity is passed in here. A fragment built with the parameterless constructor takes
        /// its activity from the host when its view is created, and the camera methods need it.
        /// </summary>
        public RemotePoint_Page1Fragment(RemotePointActivity activity)
        {
            this.activity = activity;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The cast yields null when the host is not a RemotePointActivity. Every camera and
            // layout method dereferences this field, so the host must be of that type.
            if (activity == null)
                activity = Activity as RemotePointActivity;

            view = inflater.Inflate(Resource.Layout.RemotePoint_Page1, container, false);

            mpLayout = (RelativeLayout)view.FindViewById(Resource.Id.RemotePoint_Page1_MainLayout);
            cameraView_Container = (LinearLayout)view.FindViewById(Resource.Id.RemotePoint_Page1_CameraView);
            imgLastShot = (ImageView)view.FindViewById(Resource.Id.RemotePoint_Page1_imgLastShot);

            imgZoomIn = (ImageView)view.FindViewById(Resource.Id.RemotePoint_Page1_CameraView_imgZoomIn);
            imgZoomOut = (ImageView)view.FindViewById(Resource.Id.RemotePoint_Page1_CameraView_imgZoomOut);

            imgZoomIn.SetImageResource(Resource.Drawable.ic_zoomPlus);
            imgZoomOut.SetImageResource(Resource.Drawable.ic_zoomMinus);

            cameraAndPreview_Container = (LinearLayout)view.FindViewById(Resource.Id.RemotePoint_Page1_CameraAndLastShot);
            cameraOnly_Container = (LinearLayout)view.FindViewById(Resource.Id.RemotePoint_Page1_CameraOnly);
            loadingIndicator = (ProgressBar)view.FindViewById(Resource.Id.RemotePoint_Page1_ProgressBar);

            // The zoom buttons start hidden even though their icons are set above.
            imgZoomIn.Visibility = ViewStates.Invisible;
            imgZoomOut.Visibility = ViewStates.Invisible;

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        public override void OnPause()
        {
            base.OnPause();
        }

        void CreateLiveView()
        {
            // If the device is null or of neither type, liveView stays null and StartLiveView
            // skips StartLiveImaging. The layout update below still runs.
            if (activity.cameraManager.CameraDevice is KodakCameraDevice)
            {
                if (Build.VERSION.SdkInt > BuildVersionCodes.IceCreamSandwich)
                {
                    // Newer platforms display the Kodak stream in a WebView. Older ones use
                    // MjpegView at a fixed 1000 by 562 resolution.
                    liveView = new WebView(activity);
					LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
					((WebView)liveView).LayoutParameters = layoutParams;
					cameraView_Container.AddView((WebView) liveView);
				}
                else
                {
                    liveView = new MjpegView(activity);
                    ((MjpegView)liveView).SetResolution(1000, 562);
					LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
					((MjpegView)liveView).LayoutParameters = layoutParams;
					cameraView_Container.AddView((MjpegView) liveView);
				}
            }
            else if (activity.cameraManager.CameraDevice is SonyCameraDevice)
            {
                // The Sony view holds its own device reference, so it can drive imaging itself.
                liveView = new SonyCameraLiveImageView(activity);
                ((SonyCameraLiveImageView)liveView).CameraDevice = (SonyCameraDevice)activity.cameraManager.CameraDevice;
				LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
				((SonyCameraLiveImageView)liveView).LayoutParameters = layoutParams;
				cameraView_Container.AddView((SonyCameraLiveImageView) liveView);
			}

			// Runs after the view is added, so the new view gets the layout for the current page
			// state.
			ScheduleLayoutUpdate ();
        }

        public bool IsLiveView()
        {
            if (activity.cameraManager.CameraDevice is KodakCameraDevice)
            {
                return ((KodakCameraDevice)activity.cameraManager.CameraDevice).IsLiveImaging;
            }
            else if (activity.cameraManager.CameraDevice is SonyCameraDevice)
            {
                // This branch casts liveView, so it needs StartLiveView to have created the view
                // first. The Kodak branch asks the device instead.
                return ((SonyCameraLiveImageView)liveView).IsLiveImaging;
            }

            return false;
        }


        public void StartLiveView()
        {
            // Created only once. Later calls reuse the same view, so the container never gets a
            // second live child from here.
            if (liveView == null)
            {
                CreateLiveView();
            }

            if (activity.cameraManager.CameraDevice != null && liveView != null)
            {
                activity.cameraManager.CameraDevice.StartLiveImaging(liveView);
            }
        }


        public void StopLiveView()
        {
            if (activity.cameraManager.CameraDevice != null)
            {
                if (liveView != null)
                {
                    activity.cameraManager.CameraDevice.StopLiveImaging(liveView);
                }
            }
        }


        internal void ScheduleLayoutUpdate()
        {
            // Marshals to the UI thread because it changes visibility and layout parameters.
            // Callers may therefore run on any thread.
            activity.RunOnUiThread(() =>
            {
                activity.UpdateSummaryText();
                // Unpauses first. The camera-only branch below then pauses again, so the last call
                // decides the final state.
                if (activity.cameraManager.CameraDevice != null)
                {
                    if (liveView != null)
                        activity.cameraManager.CameraDevice.PauseLiveImaging(liveView, false);

                }

                // The combined layout is shown only in these three states and only when the wizard
                // flag is set. Every other case falls through to the camera-only layout.
                if ((activity.State == RemotePointActivity.PageRequest.OnEmptyPointCreationCause) || (activity.State == RemotePointActivity.PageRequest.OnLocateOrientatePointChecksCause) || (activity.State == RemotePointActivity.PageRequest.OnPicPointAddedCause))
                {
                    if (activity.AppHost.LineStore.PicPoints.CameraWizard)
                    {
                        cameraAndPreview_Container.Visibility = ViewStates.Visible;
                        // A weight of 1.0 lets the camera share the row with the preview. The
                        // early return keeps imaging unpaused.
                        LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent, 1.0f);
						cameraView_Container.LayoutParameters = layoutParams;
                        cameraOnly_Container.Visibility = ViewStates.Gone;
                        return;
                    }
                }

                cameraAndPreview_Container.Visibility = ViewStates.Gone;
				// Without a weight, the camera fills its container alone. Imaging is then paused
				// with true.
				LinearLayout.LayoutParams layoutParams1 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
				cameraView_Container.LayoutParameters = layoutParams1;
				cameraOnly_Container.Visibility = ViewStates.Visible;

                if (activity.cameraManager.CameraDevice != null)
                {
                    if (liveView != null)
                        activity.cameraManager.CameraDevice.PauseLiveImaging(liveView, true);

                }
            });
        }

        internal void ShowPreviewImage(string picture)
        {
            // Null before OnCreateView has run, in which case nothing is decoded.
            if (imgLastShot != null)
            {
                // The name is relative and has no extension. For example, "a/b" becomes
                // PhotoFolder/a/b.jpg.
                picture = picture.Replace('/', System.IO.Path.DirectorySeparatorChar);
                string path = System.IO.Path.Combine(activity.PhotoFolder, picture + ".jpg");
                // The value doubles before each decode, so the sizes tried are 2, 4, 8 up to 128,
                // which is seven attempts.
                int scaleSize = 1;
                while (scaleSize < 128)
                {
                    scaleSize *= 2;
                    try
                    {
                        BitmapFactory.Options options = new BitmapFactory.Options()
                        {
                            InJustDecodeBounds = false,
                            InSampleSize = scaleSize,
                        };

                        // A missing or undecodable file gives null, and the loop moves on to the
                        // next size. For example, a 3000 by 2000 photo decodes to about 1500 by
                        // 1000 at 2 and 750 by 500 at 4, and is accepted at 8 as 375 by 250.
                        Bitmap bmp = BitmapFactory.DecodeFile(path, options);
                        if ((bmp != null) && (bmp.Width < 512))
                        {
                            if (bmp.Height < 512)
                            {
                                // The first bitmap under 512 in both dimensions is shown, and
                                // break ends the search. Alpha 200 of 255 leaves the preview
                                // slightly transparent.
                                activity.RunOnUiThread(() =>
                                {
                                    imgLastShot.SetImageBitmap(bmp);
                                    imgLastShot.SetAlpha(200);
                                });
                                break;
                            }
                        }

                    }
                    catch
                    {
                        // Any decoding exception moves on to the next, larger sample size, which
                        // gives a smaller bitmap. If all seven fail, the preview is left
                        // unchanged.
                        continue;
                    }
                }
            }
        }
    }
}
