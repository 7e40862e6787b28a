using System.Collections.Generic;

namespace MIRITIA.Cad
{
    /// <summary>
    /// Handler per gestire l'evento relativo alla richiesta del caricamento delle entities
    /// dell'area interessata alla richiesta
    /// </summary>
    /// <param name="renderer">renderer OpenGL</param>
    /// <param name="lstEntities">lista delle entities da caricare</param>
    public delegate void OnLoadEntitiesEventHandler(GL3DRenderer renderer, List<GLBasicEntity> lstEntities);
}
