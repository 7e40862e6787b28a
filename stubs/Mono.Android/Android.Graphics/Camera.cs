// Stand-in for the Android platform: Graphics.Camera, the 3D transform helper (state only; the matrix it gives is untouched).
namespace Android.Graphics
{
    public partial class Camera : Java.Lang.Object
    {
        public void Save() { }
        public void Restore() { }
        public void Translate(float x, float y, float z) { }
        public void RotateX(float deg) { }
        public void RotateY(float deg) { }
        public void RotateZ(float deg) { }
        public void GetMatrix(Matrix matrix) { }
    }
}
