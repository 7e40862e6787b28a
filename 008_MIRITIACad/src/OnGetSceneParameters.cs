using MIRITIA.Core;

namespace MIRITIA.Cad
{
    /// <summary>
    /// Handler per gestire l'evento relativo alla richiesta dei parametri per la creazione della scena
    /// </summary>
    /// <param name="rectExtension">struttura extensions generale</param>
    public delegate void OnGetSceneParametersEventHandler(out Rectangle3D rectExtension);
}
