/*
 * A Gallery that tilts and pushes back the items away from its centre to give a cover-flow look.
 * Init turns on static transformations, so the Gallery asks GetChildStaticTransformation for a
 * matrix for each child as it draws. OnSizeChanged caches the horizontal centre that those calls
 * measure against. GetChildStaticTransformation finds the child's first ImageView, works out an
 * angle from the child's distance to that centre, and TransformImageBitmap builds the matrix with
 * the shared Camera.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Widget;
using Android.Graphics;
using Android.Views;
using Android.Views.Animations;

namespace MIRITIA.Components.UI
{
    public class Coverflow : Gallery
    {
        public Coverflow (Context context)
            : base(context)
        {
            Init();
        }

        public Coverflow(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
            : base(handle, transfer)
        {
            Init();
        }

        public Coverflow(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Init();
        }

        public Coverflow(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            Init();
        }

        private void Init()
        {
            m_Camera = new Camera();
            m_bEnableRotate = false;
            // Without this the Gallery never calls GetChildStaticTransformation, and no item would
            // be tilted or pushed back.
            SetStaticTransformationsEnabled(true);
        }

        /// <summary>
        /// Set only in OnSizeChanged, so it stays 0 until the view has been sized for the first
        /// time.
        /// </summary>
        private int m_CoveflowCenter;
        private bool m_bEnableRotate;
        private Camera m_Camera;

        private int m_MaxRotationAngle = 20;
        private int m_MaxZoom = -200;

        public int MaxRotationAngle
        {
            set { m_MaxRotationAngle = value; }
            get { return m_MaxRotationAngle; }
        }

        public int MaxZoom
        {
            set { m_MaxZoom = value; }
            get { return m_MaxZoom; }
        }

        public bool EnableRotate
        {
            set { m_bEnableRotate = value; }
            get { return m_bEnableRotate; }
        }

        /// <summary>
        /// Centre of the content area, not counting padding: width 500 with padding 20 left and 40
        /// right gives (500-20-40)/2+20 = 240.
        /// </summary>
        private int GetCenterOfCoverflow()
        {
            return ((Width - PaddingLeft - PaddingRight) / 2) + PaddingLeft;
        }

        private static int GetCenterOfView(View view)
        {
            return view.Left + view.Width / 2;
        }

        /// <summary>
        /// Flattens a view tree depth-first; a view that is not a ViewGroup comes back as a
        /// one-item list. The caller only uses the order to find the first ImageView.
        /// </summary>
        private List<View> GetAllChildren(View v)
        {
            if (!(v is ViewGroup))
            {
                List<View> viewArrayList = new List<View>();
                viewArrayList.Add(v);
                return viewArrayList;
            }

            List<View> result = new List<View>();

            ViewGroup vg = (ViewGroup)v;
            for (int i = 0; i < vg.ChildCount; i++)
            {
                View child = vg.GetChildAt(i);

                List<View> viewArrayList = new List<View>();
                viewArrayList.Add(v);
                viewArrayList.AddRange(GetAllChildren(child));

                result.AddRange(viewArrayList);
            }
            return result;
        }

        /// <summary>
        /// Always returns true, so the Gallery uses the matrix set here; a child whose centre lies
        /// within half its own width of the gallery centre keeps the cleared (identity) matrix.
        /// </summary>
        protected override bool GetChildStaticTransformation(View child, Transformation t)
        {
            int childCenter = GetCenterOfView(child);
            int childWidth = child.Width;
            int rotationAngle = 0;

            t.Clear();
            t.TransformationType = TransformationTypes.Matrix;

            child.Invalidate();

            List<View> allChild = GetAllChildren(child);
            if (allChild != null)
            {
                ImageView imageView = null;

                foreach (View c in allChild)
                {
                    if (c is ImageView)
                    {
                        imageView = (ImageView)c;
                        break;
                    }
                }

                // A child with no ImageView anywhere in its tree is drawn untransformed.
                if (imageView != null)
                {
                    if (childCenter < m_CoveflowCenter - childWidth / 2 || childCenter > m_CoveflowCenter + childWidth / 2)
                    {
                        // The angle scales with distance in child widths. With centre 240, child
                        // centre 60 and width 100: (240-60)/100*20 = 36, which the clamp below
                        // brings down to 20. Children left of centre get positive angles and
                        // children to the right get negative ones.
                        rotationAngle = (int)((float)(m_CoveflowCenter - childCenter) / (float)childWidth * m_MaxRotationAngle);

                        if (Math.Abs(rotationAngle) > m_MaxRotationAngle)
                        {
                            rotationAngle = (rotationAngle < 0) ? -m_MaxRotationAngle : m_MaxRotationAngle;
                        }

                        TransformImageBitmap((ImageView)imageView, t, rotationAngle);
                    }
                }
            }
            return true;
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            m_CoveflowCenter = GetCenterOfCoverflow();
            base.OnSizeChanged(w, h, oldw, oldh);
        }

        /// <summary>
        /// The Camera is shared by all children, so Save and Restore keep each child's translate
        /// and rotate from piling onto the next one.
        /// </summary>
        private void TransformImageBitmap(ImageView child, Transformation t, int rotationAngle)
        {
            m_Camera.Save();
            Matrix imageMatrix = t.Matrix;
            int imageHeight = child.LayoutParameters.Height;
            int imageWidth = child.LayoutParameters.Width;
            int rotation = Math.Abs(rotationAngle);

            if (m_bEnableRotate)
            {
                if (rotation > 0)
                {
                    // Moving the camera 150 along z makes every off-centre item look smaller,
                    // whether or not rotation is on.
                    m_Camera.Translate(0.0f, 0.0f, 150.0f);
                }
            }
            else
            {
                if (rotation > 0)
                {
                    m_Camera.Translate(0.0f, 0.0f, 150.0f);
                }
            }

            if (m_bEnableRotate)
            {
                m_Camera.RotateY(-rotationAngle);
            }

            m_Camera.GetMatrix(imageMatrix);

            // Pre- and post-translating by half the layout size makes the camera's rotation and
            // depth act around the image's centre rather than its top-left corner.
            imageMatrix.PreTranslate(-(imageWidth / 2), -(imageHeight / 2));
            imageMatrix.PostTranslate((imageWidth / 2), (imageHeight / 2));
            m_Camera.Restore();
        }
    }
}
