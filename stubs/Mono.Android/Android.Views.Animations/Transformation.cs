// Stand-in for the Android platform: Transformation (alpha and matrix of an animated or transformed child).
namespace Android.Views.Animations
{
    public enum TransformationTypes { Identity = 0, Alpha = 1, Matrix = 2, Both = 3 }

    public partial class Transformation : Java.Lang.Object
    {
        public Android.Graphics.Matrix Matrix { get; } = new Android.Graphics.Matrix();
        public float Alpha { get; set; } = 1f;
        public TransformationTypes TransformationType { get; set; } = TransformationTypes.Both;
        public void Clear() { Matrix.Reset(); Alpha = 1f; }
    }
}
