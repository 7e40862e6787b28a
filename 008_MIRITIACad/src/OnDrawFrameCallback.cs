using Javax.Microedition.Khronos.Opengles;

namespace MIRITIA.Cad
{
	/// <summary>
	/// Delegato per l'evento OnDrawFrameCallback
	/// </summary>
	public delegate void OnDrawFrameCallback(IGL10 gl);
}
