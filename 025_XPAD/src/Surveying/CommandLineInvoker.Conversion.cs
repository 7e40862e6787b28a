/*
 * Copies single records from one record file into another. Each method builds the record class for
 * one block and place, loads it from source at the given offset, and sets the field that records
 * where it is stored. It then saves the record to target and, for most classes, passes an
 * identifying field to UpdateMaxId with maxId by reference. All the methods share one parameter
 * list, so a caller can choose any of them by record type and call it the same way.
 * SaveHorizontalElement and SaveVerticalElement hold the steps common to the road element classes.
 */
using XPAD;
using XPAD.Roads;
using XPAD.Surfaces;

namespace Surveying
{
    /// <summary>
    /// ImportDocument's converters that CommandLineInvoker.Converters does not hold, in its shape: load the
    /// record from source, mark it as not yet stored (each class's own mark, as its constructor or
    /// Save sets it), save it to target and track its id. Each takes the record class that the
    /// opening's reader of the same block and place loads; the road records (the auxiliary block)
    /// are those that ReadRecords attaches to an axis, and TAxis comes first.
    /// </summary>
    public partial class CommandLineInvoker
    {
        /// <summary>
        /// The storage field iRecPos is set to a constant from TMapsManager.Consts rather than to
        /// -1 or 0. No id goes to UpdateMaxId, so maxId leaves this method unchanged.
        /// </summary>
        private void ImportExtendedRecord(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId)
        {
            XPAD.MAP.TMapsManager record = new XPAD.MAP.TMapsManager();
            record.Load(source, offset, version);
            record.iRecPos = XPAD.MAP.TMapsManager.Consts.BLOCKMAP_RESERVED;
            record.Save(target);
        }

        private void ImportSurveyRecord7(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId)
        {
            FieldbookMeasurePicPoint record = new FieldbookMeasurePicPoint();
            record.Load(source, offset, version);
            // Handle is reset before Save so the saved record does not carry the value it had in
            // source. The id is read after Save, from the record as saved.
            record.Handle = 0;
            record.Save(target);
            UpdateMaxId(record.Id, ref maxId);
        }

        private void ImportSurveyRecord8(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId)
        {
            FieldbookMeasureMonitorTPS record = new FieldbookMeasureMonitorTPS();
            record.Load(source, offset, version);
            // Unlike the neighbouring converters, which use 0 or a literal, this Handle value
            // comes from ResourceIds.
            record.Handle = ResourceIds.GetInt(117774);
            record.Save(target);
            UpdateMaxId(record.Id, ref maxId);
        }

        private void ImportSurveyRecord9(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId)
        {
            FieldbookTPSSetup record = new FieldbookTPSSetup();
            record.Load(source, offset, version);
            record.Handle = 0;
            record.Save(target);
            UpdateMaxId(record.Id, ref maxId);
        }

        private void ImportSurveyRecord10(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId)
        {
            XPAD.Survey.ESounderLine record = new XPAD.Survey.ESounderLine();
            record.Load(source, offset, version);
            // The reset value here is long.MaxValue, not 0 or -1, so each record class keeps its
            // own marker value.
            record.Handle = long.MaxValue;
            record.Save(target);
            UpdateMaxId(record.Id, ref maxId);
        }

        private void ImportSurveyRecord11(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId)
        {
            XPAD.Survey.StakeoutData record = new XPAD.Survey.StakeoutData();
            // StakeoutData is loaded with length as its third argument where the other converters
            // pass version, and Save also receives length. No id is reported, so maxId is
            // untouched.
            record.Load(source, offset, length);
            record.iRecPos = -1;
            record.Save(target, length);
        }

        private void ImportSurveyRecord12(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId)
        {
            XPAD.Catasto.DatiStatistici record = new XPAD.Catasto.DatiStatistici();
            record.Load(source, offset, version);
            // As with TMapsManager, nothing goes to UpdateMaxId after this Save.
            record.iRecPos = -1;
            record.Save(target);
        }

        private void ImportSurveyRecord20(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId)
        {
            XPAD.GIS.GISFeatures record = new XPAD.GIS.GISFeatures(this);
            string features;
            // Loading takes two calls. Load reads the record at offset, then LoadBase reads with
            // version and fills features through its out parameter. Save needs that string, so
            // LoadBase must run before Save.
            record.Load(source, offset);
            record.LoadBase(source, version, out features);
            // The storage field is set to 0 here, unlike the -1 that StakeoutData and
            // DatiStatistici use.
            record.iRecPos = 0;
            record.Save(target, features);
        }

        private void ImportSingleRecord(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId)
        {
            TSurfaceTriangle record = new TSurfaceTriangle();
            // The triangle classes are loaded without version. DataFlags, not an Id property, is
            // the value passed to UpdateMaxId.
            record.Load(source, offset);
            record.Handle = -1;
            record.Save(target);
            UpdateMaxId(record.DataFlags, ref maxId);
        }

        private void ImportLastRecord(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId)
        {
            TVolumeTriangle record = new TVolumeTriangle();
            record.Load(source, offset);
            record.Handle = ResourceIds.GetInt(258193);
            record.Save(target);
            UpdateMaxId(record.DataFlags, ref maxId);
        }

        private void ImportAuxRecord0(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId)
        {
            // TAxis takes this invoker and an empty name. Its Offset is reset to 0, and its
            // RecordId is the value reported to UpdateMaxId.
            TAxis record = new TAxis(this, "");
            record.Load(source, offset, version);
            record.Offset = 0;
            record.Save(target);
            UpdateMaxId(record.RecordId, ref maxId);
        }

        private void SaveHorizontalElement(THALElement record, long offset, uint length, RecordFile source, RecordFile target, ref uint maxId)
        {
            // Shared by the three horizontal element converters, which differ only in the class
            // they construct. Each class is built with length and then loaded with the same
            // length, and DataFlags goes to UpdateMaxId.
            record.Load(source, offset, length);
            record.Handle = -1;
            record.Save(target);
            UpdateMaxId(record.DataFlags, ref maxId);
        }

        /// <summary>
        /// Each of these one-line converters forwards offset, length, source, target and maxId and
        /// drops version.
        /// </summary>
        private void ImportAuxRecord1(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId) { SaveHorizontalElement(new THALStraight(length), offset, length, source, target, ref maxId); }
        private void ImportAuxRecord2(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId) { SaveHorizontalElement(new THALCurve(length), offset, length, source, target, ref maxId); }
        private void ImportAuxRecord3(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId) { SaveHorizontalElement(new THALClothoid(length), offset, length, source, target, ref maxId); }

        private void SaveVerticalElement(TVALElement record, long offset, uint length, RecordFile source, RecordFile target, ref uint maxId)
        {
            // This mirrors SaveHorizontalElement, but Handle comes from ResourceIds instead of -1.
            record.Load(source, offset, length);
            record.Handle = ResourceIds.GetInt(44456);
            record.Save(target);
            UpdateMaxId(record.DataFlags, ref maxId);
        }

        private void ImportAuxRecord11(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId) { SaveVerticalElement(new TVALGrade(length), offset, length, source, target, ref maxId); }
        private void ImportAuxRecord12(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId) { SaveVerticalElement(new TVALCurve(length), offset, length, source, target, ref maxId); }
        private void ImportAuxRecord13(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId) { SaveVerticalElement(new TVALParabola(length), offset, length, source, target, ref maxId); }

        private void ImportAuxRecord14(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId)
        {
            TCrossSection record = new TCrossSection(length);
            record.Load(source, offset, length);
            // TCrossSection uses StoragePosition as its storage field and RecordId as its id.
            record.StoragePosition = -1;
            record.Save(target);
            UpdateMaxId(record.RecordId, ref maxId);
        }

        private void ImportAuxRecord15(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId)
        {
            TCrossSectionSurface record = new TCrossSectionSurface(length, 0);
            record.Load(source, offset, length);
            // Both cross-section surface classes are built with length and 0, have Position set to
            // 1L, and report no id.
            record.Position = 1L;
            record.Save(target);
        }

        private void ImportAuxRecord16(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId)
        {
            TCrossSectionSurfaceVertex record = new TCrossSectionSurfaceVertex(length, 0);
            record.Load(source, offset, length);
            record.Position = 1L;
            record.Save(target);
        }

        private void ImportAuxRecord17(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId)
        {
            TTemplatePosition record = new TTemplatePosition(length);
            record.Load(source, offset, length);
            // The three template and station-value classes set their lowercase position field from
            // ResourceIds and report idObject to UpdateMaxId.
            record.position = ResourceIds.GetInt(46152);
            record.Save(target);
            UpdateMaxId(record.idObject, ref maxId);
        }

        private void ImportAuxRecord18(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId)
        {
            TValueByStation record = new TValueByStation(length);
            record.Load(source, offset, length);
            record.position = ResourceIds.GetInt(46228);
            record.Save(target);
            UpdateMaxId(record.idObject, ref maxId);
        }

        private void ImportAuxRecord19(long offset, ushort version, uint length, RecordFile source, RecordFile target, ref uint maxId)
        {
            TPolylineReference record = new TPolylineReference(length);
            record.Load(source, offset, length);
            record.position = ResourceIds.GetInt(46192);
            record.Save(target);
            UpdateMaxId(record.idObject, ref maxId);
        }
    }
}
