/*
 * Holds the main document's subordinate CAD records as a list and fans display work out to them.
 * Each Regen method walks the list in order and hands its shared target to every record whose
 * IsSelected is true. These targets are a CAD view with a display list, a Google map with a bounds
 * builder, a GL 3D renderer with an entity list, or an OSM viewer. Unselected records are skipped
 * but stay in the list. ClearAll clears each record before dropping them all.
 */
using System.Collections.Generic;
using MIRITIA.Core;
using MIRITIA.Communication;
using MIRITIA;
using Surveying;

namespace XPAD.Document
{
    /// <summary>
    /// XPADドキュメント下位管理情報クラスの定義です。
    /// <para xml:lang="ja">
    /// 下位となるドキュメントは、ドキュメントオブジェクトの配列のリストとして保持する。
    /// </para>
    /// </summary>
    public class SubDocuments : List<CadRecord>
    {
        /// <summary>
        /// メインドキュメントのインスタンスを参照する
        /// </summary>
        protected CommandLineInvoker docMain;

        /// <summary>
        /// Stores the main document reference in docMain; nothing is added, so the list starts
        /// empty.
        /// </summary>
        public SubDocuments(CommandLineInvoker doc)
        {
            docMain = doc;
        }

        /// <summary>
        /// ドキュメント情報管理クラスに対してマップワールドの表示処理を行わせる
        /// </summary>
        public void Regen(MIRITIA.Cad.XCAD cad, List<CadEntity> lstDisplayList)
        {
            CadRecord xo;

            for (int i = 0; i < base.Count; i++)
            {
                xo = base[i];
                // The same cad and lstDisplayList instances go to every selected record in turn.
                if (xo.IsSelected)
                    xo.Regen(cad, lstDisplayList);
            }
        }

        /// <summary>
        /// ドキュメント情報管理クラスに対してマップワールドの表示処理を行わせる
        /// </summary>
        public void RegenGoogleMap(Android.Gms.Maps.GoogleMap map, ref Android.Gms.Maps.Model.LatLngBounds.Builder bounds)
        {
            CadRecord xo;

            for (int i = 0; i < base.Count; i++)
            {
                xo = base[i];
                // bounds is passed by ref, so if a record replaces the builder, the next record
                // and the caller receive the replacement.
                if (xo.IsSelected)
                    xo.RegenGoogleMap(map, ref bounds);
            }
        }

        public void RegenGL3DViewer(MIRITIA.Cad.GL3DRenderer renderer, List<MIRITIA.Cad.GLBasicEntity> lstEntities)
        {
            CadRecord xo;

            for (int i = 0; i < base.Count; i++)
            {
                xo = base[i];
                if (xo.IsSelected)
                    xo.RegenGL3DViewer(renderer, lstEntities);
            }
        }

        /// <summary>
        /// ドキュメント情報管理クラスに対してマップワールドの表示処理を行わせる
        /// </summary>
        public void RegenOsmMap(MIRITIA.GMaps.OsmMapViewer map)
        {
            CadRecord xo;

            for (int i = 0; i < base.Count; i++)
            {
                xo = base[i];
                if (xo.IsSelected)
                    xo.RegenOsmMap(map);
            }
        }

        /// <summary>
        /// 個別のバインドデータをすべてクリアする
        /// </summary>
        public void ClearAll()
        {
            CadRecord xo;

            for (int i = 0; i < base.Count; i++)
            {
                xo = base[i];
                // Each record is cleared before base.Clear, because once the list is emptied it no
                // longer reaches them.
                xo.ClearAll();
            }
            base.Clear();
        }
    }
}
