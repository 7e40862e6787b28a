using Android.Content;
using Android.Util;
using Android.Graphics;
using Android.Views;

namespace MIRITIA.Components.UI
{
    /// <summary>
    /// Classe dedicata alla gestione delle rotazioni.
    /// </summary>
    public class RotateLayout : ViewGroup
    {
        /// <summary>
        /// Inizializza una nuova istanza della classe RotateLayout.
        /// </summary>
        /// <param name="context" type="Android.Content.Context">
        ///     <para>
        ///         Contesto dell'applicazione.
        ///     </para>
        /// </param>
        public RotateLayout(Context context)
            : base(context, null)
        {
        }

        /// <summary>
        /// Inizializza una nuova istanza della classe RotateLayout.
        /// </summary>
        /// <param name="context" type="Android.Content.Context">
        ///     <para>
        ///         Contesto dell'applicazione.
        ///     </para>
        /// </param>
        /// <param name="attrs" type="Android.Util.IAttributeSet">
        ///     <para>
        ///         Attributi del controllo.
        ///     </para>
        /// </param>
        public RotateLayout(Context context, IAttributeSet attrs)
            : this(context, attrs, 0)
        {
        }

        /// <summary>
        /// Inizializza una nuova istanza della classe RotateLayout.
        /// </summary>
        /// <param name="context" type="Android.Content.Context">
        ///     <para>
        ///         Contesto dell'applicazione.
        ///     </para>
        /// </param>
        /// <param name="attrs" type="Android.Util.IAttributeSet">
        ///     <para>
        ///         Attributi del controllo.
        ///     </para>
        /// </param>
        /// <param name="defStyleAttr" type="System.Int32">
        /// </param>
        public RotateLayout(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
            // This constructor, also reached from the two-argument one, reads the angle attribute
            // and clears the will-not-draw flag. The one-argument constructor leaves the angle at 0.
            Android.Content.Res.TypedArray a = context.ObtainStyledAttributes(attrs, TalnoNo.Resource.Styleable.RotateLayout);
            int a1 = a.GetInt(TalnoNo.Resource.Styleable.RotateLayout_angle, 0);

            angle = fixAngle(a1);
            // The TypedArray must be recycled once read.
            a.Recycle();

            this.SetWillNotDraw(false);
        }

        /// <summary>
        /// Restituisce l'angolo impostato.
        /// </summary>
        /// <returns>        
        ///     <para>
        ///         Angolo impostato.
        ///     </para>
        ///     <para>
        ///         Type: <see cref="System.Int32"/>
        ///     </para>
        /// </returns>
        public int getAngle()
        {
            return angle;
        }

        /// <summary>
        /// Always a multiple of 90. fixAngle does not wrap, so 450 stays 450.
        /// </summary>
        private int angle;
        private Matrix rotateMatrix = new Matrix();
        private Rect viewRectRotated = new Rect();
        private RectF tempRectF1 = new RectF();
        private RectF tempRectF2 = new RectF();

        private float[] viewTouchPoint = new float[2];
        private float[] childTouchPoint = new float[2];
        /// <summary>
        /// Starts true so the first layout computes the rotated rectangle.
        /// </summary>
        private bool angleChanged = true;

        /// <summary>
        /// Imposta un nuovo angolo.
        /// </summary>
        /// <param name="angle" type="System.Int32">
        /// </param>
        public void setAngle(int angle)
        {
            int newAngle = fixAngle(angle);

            if (this.angle != newAngle)
            {
                this.angle = newAngle;
                angleChanged = true;
                // A change between 0 and 90 swaps the measured sides, so a new measure pass is
                // needed, not just a redraw.
                this.RequestLayout();
            }
        }

        /// <summary>
        /// Restituisce le informazioni di visualizzazione.
        /// </summary>
        /// <returns>
        /// </returns>
        public Android.Views.View GetView()
        {
            // Only the first child is measured and laid out.
            if (ChildCount > 0)
                return GetChildAt(0);

            return null;
        }

        /// <summary>
        /// Sovrascrive l'evento onmeasure.
        /// </summary>
        /// <param name="widthMeasureSpec" type="System.Int32">
        ///     <para>
        ///         Misura sul asse X della view.
        ///     </para>
        /// </param>
        /// <param name="heightMeasureSpec" type="System.Int32">
        ///     <para>
        ///         Misura sul asse Y della view.
        ///     </para>
        /// </param>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            Android.Views.View view = GetView();

            if (view != null)
            {
                // For 90 and 270, and their negatives, the child gets the parent's height spec as
                // its width and the reverse. Abs covers -90 % 180 = -90.
                if (System.Math.Abs(angle % 180) == 90)
                {
                    MeasureChild(view, heightMeasureSpec, widthMeasureSpec);
                    SetMeasuredDimension(
                            ResolveSize(view.MeasuredHeight, widthMeasureSpec),
                            ResolveSize(view.MeasuredWidth, heightMeasureSpec)
                    );
                }
                else
                {
                    MeasureChild(view, widthMeasureSpec, heightMeasureSpec);
                    SetMeasuredDimension(
                            ResolveSize(view.MeasuredWidth, widthMeasureSpec),
                            ResolveSize(view.MeasuredHeight, heightMeasureSpec)
                    );
                }
            }
            else
            {
                base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
            }
        }

        /// <summary>
        /// Sovrascrive il comportamento di rilevamento del layout.
        /// </summary>
        /// <param name="changed" type="System.Boolean" />
        /// <param name="l" type="System.Int32" />
        /// <param name="t" type="System.Int32" />
        /// <param name="r" type="System.Int32" />
        /// <param name="b" type="System.Int32" />
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            // Rotates the layout bounds about their centre and lays the child out in the result.
            // Example: a 200×100 layout at 90 degrees gives the child (50, -50, 150, 150), 100
            // wide and 200 tall around (100, 50).
            if (angleChanged || changed)
            {
                RectF viewRect = tempRectF1;
                // This local RectF shadows the Rect field of the same name only inside this block.
                // The Layout call below uses the field.
                RectF viewRectRotated = tempRectF2;

                viewRect.Set(0, 0, r - l, b - t);

                rotateMatrix.SetRotate(angle, viewRect.CenterX(), viewRect.CenterY());
                rotateMatrix.MapRect(viewRectRotated, viewRect);

                // Rounded into the cached field, which is reused unchanged until the angle or the
                // bounds change.
                viewRectRotated.Round(this.viewRectRotated);
                angleChanged = false;
            }

            Android.Views.View view = GetView();

            if (view != null)
            {
                view.Layout(
                        viewRectRotated.Left,
                        viewRectRotated.Top,
                        viewRectRotated.Right,
                        viewRectRotated.Bottom
                );
            }
        }

        /// <summary>
        /// Disegna la visualizzazione ruotata.
        /// </summary>
        /// <param name="canvas" type="Android.Graphics.Canvas">
        ///     <para>
        ///         Superficie su cui ruotare.
        ///     </para>
        /// </param>
        protected override void DispatchDraw(Canvas canvas)
        {
            canvas.Save();
            // Rotating by the negative angle about the centre turns the child from its rotated
            // rectangle back into this layout's bounds. Save and Restore keep the rotation out of
            // later drawing.
            canvas.Rotate(-angle, Width / 2f, Height / 2f);
            base.DispatchDraw(canvas);
            canvas.Restore();
        }

        /// <summary>
        /// Invalida la View impostandone una nuova
        /// </summary>
        /// <param name="location" type="System.Int32">
        ///     <para>
        ///         Punto di inizio sul quale impostare la view.
        ///     </para>
        /// </param>
        /// <param name="dirty" type="Android.Graphics.Rect">
        ///     <para>
        ///         Dimensioni del rettangolo sul quale impostare la view.
        ///     </para>
        /// </param>
        /// <returns>
        ///     <para>
        ///         Restituisce la rotazione della view.
        ///     </para>
        ///     <para>
        ///         Type: <see cref="Android.Views.IViewParent"/>
        ///     </para>
        /// </returns>
        public override IViewParent InvalidateChildInParent(int[] location, Rect dirty)
        {
            // The child reports its dirty area in unrotated coordinates, so the whole layout is
            // invalidated to cover where it actually appears.
            Invalidate();
            return base.InvalidateChildInParent(location, dirty);
        }

        /// <summary>
        /// Esegue la trasformazione di un angolo in gradi.
        /// </summary>
        /// <param name="angle" type="System.Int32">
        ///     <para>
        ///         Angolo da trasformare.
        ///     </para>
        /// </param>
        /// <returns>
        ///     <para>
        ///         Restituisce la direzione impostata.
        ///     </para>
        ///     <para>
        ///         Type: <see cref="System.Int32"/>
        ///     </para>
        /// </returns>
        private int fixAngle(int angle)
        {
            // Integer division truncates toward zero: 135 gives 90, -135 gives -90 and 45 gives 0.
            return angle / 90 * 90;
        }
    }
}
