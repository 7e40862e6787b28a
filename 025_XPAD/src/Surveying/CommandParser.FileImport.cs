/*
 * Reads a text file of numbered group codes and values, in which the records that start with group
 * code 0 mark sections, tables, blocks and entities. ReadRecords collects the entities of one
 * named block into a list, and ImportFile loads table rows, point definitions and entity records
 * into the current document. Both keep their parsing state in fields shared with helpers such as
 * ReadNextLine, which sets groupCode and currentText. A helper that stops on the next code-0
 * record leaves its text in currentText so the main loop examines it again. ImportFile resets
 * those fields at its start, and its finally block processes deferred points, clears the importing
 * flag and may save the line store.
 */
using System.Collections.Generic;
using MIRITIA.Core;
namespace Surveying {
    public partial class CommandParser {
        /// <summary>
        /// Returns the entities found inside the first block whose name equals blockName, within
        /// the section that the section-start test enables; any other block, section or record type
        /// is skipped.
        /// </summary>
        public List<CadEntity> ReadRecords( string fileName, string blockName ){
            List<CadEntity> entities=new List<CadEntity>();
            string name;
            // Both flags start from resource values and are switched on only by the markers
            // matched below.
            bool inBlocks=ResourceIds.GetInt(195007) != 0;
            bool inBlock=ResourceIds.GetInt(195011) != 0;
            currentText  ="";
            try{
                reader = new System.IO.StreamReader(fileName);
                // A new line is read only when currentText is no longer than the threshold, so
                // clearing currentText is what moves the scan forward, while a non-empty leftover
                // token is checked again without reading.
                while(currentText.Length>ResourceIds.GetInt(195031) || ReadNextLine()) {
                    if(groupCode == 0 && currentText  == StringTable.GetString2(34638)) {
                        // The line after a section-start marker names the section; once inBlocks
                        // is set it is not re-evaluated, so a later section with the same name
                        // does not reset it.
                        ReadNextLine();
                        if(!inBlocks && groupCode==ResourceIds.GetInt(195015) && currentText == StringTable.GetString2(34714)){
                            inBlocks=ResourceIds.GetInt(195019) != 0;
                        }
                    } else if(groupCode == 0 && currentText  == StringTable.GetString2(34666)) {
                        // An end-of-section marker ends the whole scan only once the wanted
                        // section has been entered; earlier sections just pass through.
                        if(inBlocks) {
                            inBlocks=ResourceIds.GetInt(195023) != 0;
                            break;
                        }
                    }
                    if( inBlocks && groupCode==0) {
                        if( currentText == StringTable.GetString2(34727)){
                            // The continue skips the clearing further down, so any text
                            // ReadBlockName leaves in currentText is examined on the next pass; a
                            // block with a different name turns inBlock off again.
                            name=ReadBlockName();
                            inBlock=(name==blockName);
                            continue;
                        }
                    }
                    if(inBlock && groupCode==0){
                        // Reaching the block-end marker while inside the wanted block stops the
                        // scan, so a later block with the same name is never read.
                        if( currentText == StringTable.GetString2(34758)){
                            inBlock=ResourceIds.GetInt(195027) != 0;
                            currentText  = "";
                            break;
                        }
                    }
                    if(inBlock && groupCode==0) {
                        CadEntity entity;
                        // Each parse helper reads its own group pairs; a null result means the
                        // record was not turned into an entity, and it is left out of the list.
                        if( currentText == StringTable.GetString2(17089)){
                            entity=ParsePointPair();
                            if(entity != null){
                                entities.Add(entity);
                            }
                        }else if(currentText  == StringTable.GetString2(17136)){
                            entity=ReadLwPolyline();
                            if(entity != null){
                                entities.Add(entity);
                            }
                        }else if( currentText == StringTable.GetString2(34795)){
                            entity=ReadPolyline3d();
                            if(entity != null){
                                entities.Add(entity);
                            }
                        }else if( currentText == StringTable.GetString2(17180)){
                            entity=ParseOffsetPoint();
                            if(entity != null){
                                entities.Add(entity);
                            }
                        }else if(currentText  == StringTable.GetString2(17193)){
                            entity=ReadArcData();
                            if(entity != null){
                                entities.Add(entity);
                            }
                        }else{
                            // Unknown record types inside the block are cleared so the loop reads
                            // past them.
                            currentText  = "";
                        }
                    } else {
                        currentText  = "";
                    }
                }
            }catch(System.Exception ex) {
                // Any exception is shown in a toast together with its message, and the entities
                // parsed before it are still returned.
                Toast.MakeText(context, messages[ResourceIds.GetInt(195035)] + Common.CRCR + ex.Message, (Android.Widget.ToastLength)ResourceIds.GetInt(195039)).Show();
            } finally {
                if (reader != null) {
                    reader.Close();
                }
            }
            return entities;
        }
        public bool ImportFile(string fileName, bool compact, bool withTail, bool auxiliaryLines, bool deferInsert, string layerName, bool ignoreExcluded, List<string> allowed, bool all) {
            // Forwards to the full overload with resource defaults for blocks, nameMap and
            // pointId, and with no entity collection.
            return ImportFile(fileName, compact, withTail, auxiliaryLines, deferInsert, layerName, ignoreExcluded, ResourceIds.GetInt(195043) != 0, ResourceIds.GetInt(195047) != 0, ResourceIds.GetInt(195051), (EntityCollection)null, allowed, all);
        }
        public bool ImportFile(string fileName, bool compact, bool withTail, bool auxiliaryLines, bool deferInsert, string layerName, bool ignoreExcluded, bool blocks, bool nameMap, int pointId, EntityCollection entities, List<string> allowed, bool all) {
            // All parser fields are reset before reading, so no state from an earlier import
            // carries over; layerName must not be null because it is trimmed.
            allowedNames=allowed;
            bool result=ResourceIds.GetInt(195055) != 0;
            System.IO.FileInfo info = new System.IO.FileInfo(fileName);
            // FileInfo.Length throws for a missing file, and this happens before the try, so that
            // error reaches the caller instead of the toast.
            fileLength = info.Length;
            charsRead =ResourceIds.GetInt(195059);
            groupCode  =ResourceIds.GetInt(195063);
            completed =ResourceIds.GetInt(195067) != 0;
            currentLine ="";
            currentText  ="";
            compactOutput=compact;
            hasTail=withTail;
            ExportAuxiliaryLines=auxiliaryLines;
            currentLayer=layerName.Trim();
            deferInsertion=deferInsert;
            ignoreExcludedNames=ignoreExcluded;
            surface=null;
            // Point values read later are multiplied by scaleFactor, so a scale record only
            // affects points that come after it in the file.
            scaleFactor=ResourceIds.GetDouble(195071);
            importAll=all;
            importBlocks=blocks;
            hasNameMap=nameMap;
            entityList=entities;
            cachedPointId=pointId;
            bool readingRows=ResourceIds.GetInt(195079) != 0;
            bool readingEntities=ResourceIds.GetInt(195083) != 0;
            bool readingPoints=ResourceIds.GetInt(195087) != 0;
            // IsImporting is set here and always reset in the finally block, even when reading
            // fails.
            document.IsImporting =ResourceIds.GetInt(195091) != 0;
            try{
                reader = new System.IO.StreamReader(fileName);
                while(currentText.Length>ResourceIds.GetInt(195139) || ReadNextLine()) {
                    // A scale record is a marker with a non-zero code whose next line, if it has
                    // the expected group code, holds the number stored in scaleFactor.
                    if(groupCode == ResourceIds.GetInt(195095)) {
                        if(currentText  == StringTable.GetString2(34816)) {
                            ReadNextLine();
                            if(groupCode == ResourceIds.GetInt(195099)) {
                                scaleFactor=Common.StringToDouble(currentText);
                            }
                        }
                    }
                    if(groupCode == 0) {
                        // A table-start marker is followed by the table name, which switches on
                        // point or row parsing; the checks that follow see this newly read line.
                        if(currentText  == StringTable.GetString2(34679)) {
                            ReadNextLine();
                            if(!readingPoints && groupCode==ResourceIds.GetInt(195103)){
                                if(currentText == StringTable.GetString2(16231)){
                                    readingPoints=ResourceIds.GetInt(195107) != 0;
                                }
                            }
                            if(!readingRows && groupCode==ResourceIds.GetInt(195111)){
                                if(currentText   == StringTable.GetString2(16115)){
                                    readingRows=ResourceIds.GetInt(195115) != 0;
                                }
                            }
                        }
                    }
                    if(groupCode == 0) {
                        // An end-of-section marker turns off both table modes, so rows and points
                        // are only parsed between a matching table start and the end of its
                        // section.
                        if( currentText == StringTable.GetString2(34701)){
                            if(readingPoints) {
                                readingPoints=ResourceIds.GetInt(195119) != 0;
                            }
                            if(readingRows) {
                                readingRows=ResourceIds.GetInt(195123) != 0;
                            }
                        }
                    }
                    if(groupCode==0){
                        // Entity dispatch is switched on only by the section whose name matches
                        // the entity-section string, and switched off again at its end-of-section
                        // marker.
                        if( currentText == StringTable.GetString2(34638)){
                            ReadNextLine();
                            if(!readingEntities && groupCode==ResourceIds.GetInt(195127)){
                                if(currentText  == StringTable.GetString2(34771)){
                                    readingEntities=ResourceIds.GetInt(195131) != 0;
                                }
                            }
                        }
                    }
                    if(groupCode==0){
                        if( currentText == StringTable.GetString2(34666)){
                            if(readingEntities){
                                readingEntities=ResourceIds.GetInt(195135) != 0;
                            }
                        }
                    }
                    // ParseCoordinateRow consumes pairs up to the next code-0 record and leaves it
                    // in currentText; continue lets the loop handle that record without reading a
                    // new line.
                    if( readingRows && groupCode==0){
                        if( currentText == StringTable.GetString2(16115)){
                            ParseCoordinateRow();
                            continue;
                        }
                    }
                    if(readingPoints && groupCode==0){
                        if( currentText == StringTable.GetString2(16231)){
                            ParsePointBlock();
                            continue;
                        }
                    }
                    if(readingEntities && groupCode==0) {
                        // Within the entity section every code-0 record goes to DispatchToken;
                        // outside it, text is cleared and skipped.
                        DispatchToken();
                    }else{
                        currentText  = "";
                    }
                }
                // result takes its success value only after the loop ends without an exception; a
                // caught exception leaves the initial value.
                result=ResourceIds.GetInt(195143) != 0;
            }catch(System.Exception ex) {
                Toast.MakeText(context, messages[ResourceIds.GetInt(195147)] + Common.CRCR + ex.Message, (Android.Widget.ToastLength)ResourceIds.GetInt(195151)).Show();
            } finally {
                // Deferred points are processed in the finally block, so points collected before
                // an exception are still handled.
                if (deferPoints || deferInsertion) {
                    ProcessPoints();
                }
                if (reader != null) {
                    reader.Close();
                }
                document.IsImporting =ResourceIds.GetInt(195155) != 0;
                // completed is reset at the start and not changed in this file; the line store is
                // saved whenever it is still false at the end.
                if (!completed) {
                    document.LineStore.Save(document.Database);
                }
            }
            return result;
        }
        /// <summary>
        /// Reads the pairs of one table row up to the next code-0 record, then registers the row as
        /// a block entry, a document layer, or an excluded name.
        /// </summary>
        private void ParseCoordinateRow() {
            bool visible = ResourceIds.GetInt(195159) != 0;
            string name = "";
            short color = (short)ResourceIds.GetInt(195163);
            short flags = (short)ResourceIds.GetInt(195167);
            short layerIndex = LayerList.BaseIndex;
            PageEntry entry;
            PageEntry existing;
            while(ReadNextLine() && groupCode != 0) {
                int code = groupCode;
                if(code == ResourceIds.GetInt(195175)) {
                    name=currentText.ToUpper();
                    name=Utils.StringToACADName(name);
                } else if(code == ResourceIds.GetInt(195179)) {
                    currentText=Utils.StringToACADName(currentText);
                    layerIndex=document.LineTypes.FindIndexByName(currentText);
                    // A line-type name that is not found, or yields an index below the threshold,
                    // falls back to the base index.
                    if(layerIndex<ResourceIds.GetInt(195191)) {
                        layerIndex=LayerList.BaseIndex;
                    }
                } else if(code == ResourceIds.GetInt(195183)) {
                    color=(short) Common.StringToInt(currentText);
                    // Visibility comes from comparing the signed value with a threshold, while the
                    // stored color is the absolute value minus an offset, so the values 5 and -5
                    // give the same color.
                    visible = color>ResourceIds.GetInt(195195);
                    color=(short) (System.Math.Abs(color)-ResourceIds.GetInt(195199));
                } else if(code == ResourceIds.GetInt(195187)) {
                    flags = (short) Common.StringToInt(currentText);
                }
            }
            if(name.Length>ResourceIds.GetInt(195203)) {
                // Either of the two flag-bit tests can override visible with a fixed resource
                // value.
                if((flags & ResourceIds.GetInt(195207))==ResourceIds.GetInt(195211) || (flags & ResourceIds.GetInt(195215))==ResourceIds.GetInt(195219)) {
                    visible=ResourceIds.GetInt(195223) != 0;
                }
                if(importBlocks) {
                    if(blockTable  == null) {
                        blockTable=new Dictionary<string,PageEntry>();
                    }
                    entry=new PageEntry();
                    entry.Layer=color;
                    entry.Name=name;
                    // For duplicate names the first entry is kept and later ones are ignored.
                    if(!blockTable.TryGetValue(entry.Name, out existing)) {
                        blockTable.Add(entry.Name,entry);
                    }
                } else if (visible || ignoreExcludedNames) {
                    // With a null or empty allowed list every name passes; otherwise the
                    // uppercase, converted name must match an entry exactly, since List.Contains
                    // compares strings case-sensitively.
                    if (allowedNames==null || allowedNames.Count == 0 || allowedNames.Contains(name)) {
                        document.Layers.GetOrAdd(document.Database, name, visible, color, layerIndex);
                    }
                } else {
                    if(excludedNames==null) {
                        excludedNames=new List<string>();
                    }
                    // Names may be added here more than once when rows repeat.
                    excludedNames.Add(name);
                }
            }
        }
        /// <summary>
        /// Reads one point definition up to the next code-0 record and, unless block import is on,
        /// adds it as a layer carrying a name, description and value array.
        /// </summary>
        private void ParsePointBlock() {
            int index=ResourceIds.GetInt(195227);
            bool skip=ResourceIds.GetInt(195231) != 0;
            string name="";
            string description="";
            float[] values = new float[LayerList.ValueCount];
            // Slots that the record leaves unset keep LayerList.EmptyValue.
            for (int i = ResourceIds.GetInt(195235); i < LayerList.ValueCount; i += ResourceIds.GetInt(195239)) {
                values[i] = LayerList.EmptyValue;
            }
            while(ReadNextLine() && groupCode != 0) {
                int code = groupCode;
                // The name and description codes are found by their offset from a base code, and
                // they are tested before the two value codes.
                int offset = code - ResourceIds.GetInt(195243);
                if(offset == 0) {
                    name=Utils.StringToACADName(currentText);
                    // Reserved names and the first layer name are read but never added.
                    if( name == StringTable.GetString2(34833) || name == StringTable.GetString2(34848) || name == StringTable.GetString2(34863) || name == LayerList.FirstLayerName) {
                        skip=ResourceIds.GetInt(195255) != 0;
                    }
                } else if(offset == 1) {
                    description=currentText.ToUpper();
                } else if(code == ResourceIds.GetInt(195247)) {
                    values[ResourceIds.GetInt(195259)]=(float) (Common.StringToDouble(currentText) * scaleFactor);
                    // A first value equal to the resource sentinel marks the whole record as
                    // skipped.
                    if(values[ResourceIds.GetInt(195263)]==ResourceIds.GetSingle(195267)) {
                        skip=ResourceIds.GetInt(195271) != 0;
                    }
                } else if(code == ResourceIds.GetInt(195251)) {
                    // Each repeated value code moves to the next slot before storing, so values
                    // past LayerList.ValueCount are read and dropped.
                    index+=ResourceIds.GetInt(195275);
                    if(index < LayerList.ValueCount) {
                        values[index]=(float) (Common.StringToDouble(currentText) * scaleFactor);
                    }
                }
            }
            // In block import mode the record is still consumed, which keeps the stream aligned,
            // but nothing is added.
            if(importBlocks) {
                return;
            }
            // A record with an empty name is not added.
            if(!skip && name.Length>ResourceIds.GetInt(195279)) {
                document.LineTypes.AddLayer(document.Database, name, description, values);
            }
        }
    }
}
