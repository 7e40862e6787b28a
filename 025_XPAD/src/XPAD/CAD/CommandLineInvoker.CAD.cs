using System.Collections.Generic;
using MIRITIA.Cad;
using XPAD.CAD;

namespace Surveying
{
    /// <summary>
    /// The job document as the drawing screen and its settings pages reach it: the record file
    /// under the names they save through, the job file's path, the CAD settings, and the
    /// entities the drawing hands to the screens it opens.
    /// </summary>
    public partial class CommandLineInvoker
    {
        public RecordFile DocumentFolderPath { get { return reader; } }
        public RecordFile mFileName { get { return reader; } }
        public RecordFile CadFileName { get { return reader; } }
        public RecordFile DataStore { get { return reader; } }
        public RecordFile ProjectDb { get { return reader; } }
        public RecordFile ProjectMemory { get { return reader; } }
        public RecordFile PointsDB { get { return reader; } }
        public RecordFile MapDocument { get { return reader; } }
        public RecordFile LocationFile { get { return reader; } }
        public RecordFile mstrProjectManager { get { return reader; } }

        public string CurrentFilePath { get { return FilePath; } }
        /// <summary>A shared drawing picture goes beside the job, in its files folder.</summary>
        public const string ImageFolderSuffix = FilesFolderSuffix;
        public const string ImageFileExtension = ImageExtension;

        public XPAD.CAD.CADSettings DrawingParameters { get { return CadConfig; } }
        public XPAD.MAP.TMapsManager XPadOptions { get { return MapSettings; } }

        /// <summary>The drawing's selection, which the drawing hands to the screen it opens.</summary>
        private CadHandOff HandOff { get { return new CadHandOff(Drawing); } }
        public CadHandOff Selection { get { return HandOff; } }
        public CadHandOff CommonDataCad { get { return HandOff; } }
        public CadHandOff oMap2DSrcData { get { return HandOff; } }
        public CadHandOff CADGraph { get { return HandOff; } }
        public CadHandOff SelectedItemList { get { return HandOff; } }
        public CadHandOff StakeoutObjects { get { return HandOff; } }
        public CadHandOff mCadDataModel { get { return HandOff; } }
        public CadHandOff SystemCommonInputsData { get { return HandOff; } }

        /// <summary>Draws the entities again with their layer's attributes (a highlight taken off,
        /// or the entities changed).</summary>
        public void RefreshEntities(XCAD cad, List<CadEntity> entities)
        {
            foreach (CadEntity entity in entities)
                entity.DrawWithLayer(this, cad, DrawingMode.cdmNormal);
        }

        /// <summary>Takes the selection's highlight off the entities (they are drawn normally again).</summary>
        public void UnselectEntities(XCAD cad, List<CadEntity> entities)
        {
            RefreshEntities(cad, entities);
        }

        public void RedrawEntities(XCAD cad, List<CadEntity> entities)
        {
            RefreshEntities(cad, entities);
        }

        public void RedrawEntity(XCAD cad, CadEntity entity)
        {
            entity.DrawWithLayer(this, cad, DrawingMode.cdmNormal);
        }

        /// <summary>Draws the picked entities as selected.</summary>
        public void HighlightEntities(XCAD cad, List<CadEntity> entities)
        {
            foreach (CadEntity entity in entities)
                entity.DrawWithLayer(this, cad, DrawingMode.cdmSelected);
        }
    }
}
