/*
 * Holds one survey code's attributes (code text, description, type, symbol, layer, colour,
 * linetype, feature and last-use time) as a Java-visible object that can go through Java object
 * serialization. Both constructors set the same defaults. Assign copies every field from another
 * instance. The exported readObject and writeObject hooks stream the fields in one fixed order, so
 * the two must stay in step.
 */
using System;
using Java.IO;
using Android.Runtime;
using Surveying;
namespace XPAD.Survey
{
    /// <summary>
    /// Deriving from Java.Lang.Object and implementing ISerializable gives the type a Java peer
    /// that Java serialization can handle.
    /// </summary>
    public class SurveyCode :  Java.Lang.Object , Java.IO.ISerializable {
        public String Code, Description;
        public SurveyCodeType Type;
        public short SymbolID;
        public float SymbolSize;
        public int LayerID;
        public short Color, LinetypeID;
        public String LayerName, LinetypeName, FeatureName;
        public long LastUsedDateTime;
        /// <summary>
        /// Text fields start as empty strings rather than null. The numeric defaults come from
        /// ResourceIds, and the linetype defaults come from LayerList.
        /// </summary>
        public SurveyCode() :
            base(){
            Code = "";
            Description = "";
            // The stored integer is narrowed to short before the enum cast, which matches the
            // short width used for Type in the stream.
            Type = (SurveyCodeType)(short)ResourceIds.GetInt(155177);
            SymbolID = (short)ResourceIds.GetInt(155181);
            SymbolSize = ResourceIds.GetSingle(155185);
            LayerID = ResourceIds.GetInt(155189);
            LayerName = "";
            Color = (short)ResourceIds.GetInt(155193);
            LinetypeID = LayerList.BaseIndex;
            LinetypeName = LayerList.FirstLayerName;
            // The int result is widened to the long field.
            LastUsedDateTime = ResourceIds.GetInt(155197);
            FeatureName = "";
        }
        /// <summary>
        /// The runtime uses this constructor when it builds a managed wrapper for an existing Java
        /// object; it repeats the default assignments so such instances start with the same values.
        /// </summary>
        public SurveyCode(System.IntPtr handle , Android.Runtime.JniHandleOwnership transfer) : base(handle , transfer){
            Code = "";
            Description = "";
            Type = (SurveyCodeType)(short)ResourceIds.GetInt(155177);
            SymbolID = (short)ResourceIds.GetInt(155181);
            SymbolSize = ResourceIds.GetSingle(155185);
            LayerID = ResourceIds.GetInt(155189);
            LayerName = "";
            Color = (short)ResourceIds.GetInt(155193);
            LinetypeID = LayerList.BaseIndex;
            LinetypeName = LayerList.FirstLayerName;
            LastUsedDateTime = ResourceIds.GetInt(155197);
            FeatureName = "";
        }
        /// <summary>
        /// Copies all twelve fields one by one, sharing string references. A null argument throws
        /// on the first field read.
        /// </summary>
        public void Assign(SurveyCode code) {
            this.Code = code.Code;
            this.Description = code.Description;
            this.Type = code.Type;
            this.SymbolID = code.SymbolID;
            this.SymbolSize = code.SymbolSize;
            this.LayerID = code.LayerID;
            this.LayerName = code.LayerName;
            this.Color = code.Color;
            this.LinetypeID = code.LinetypeID;
            this.LinetypeName = code.LinetypeName;
            this.LastUsedDateTime = code.LastUsedDateTime;
            this.FeatureName = code.FeatureName;
        }
        /// <summary>
        /// Export publishes the method under the name Java serialization looks for and declares the
        /// checked exceptions it may raise.
        /// </summary>
        [Java.Interop.Export("readObject", Throws = new System.Type[]{typeof(Java.IO.IOException),typeof(Java.Lang.ClassNotFoundException)})]
        private void readObject(ObjectInputStream inputStream) {
            inputStream.DefaultReadObject();
            // The read order and types must mirror writeObject exactly (UTF, UTF, short, short,
            // float, int, UTF, short, short, long, UTF); any mismatch misreads every later field.
            this.Code = inputStream.ReadUTF();
            this.Description = inputStream.ReadUTF();
            this.Type = (SurveyCodeType)inputStream.ReadShort();
            this.SymbolID = inputStream.ReadShort();
            this.SymbolSize = inputStream.ReadFloat();
            this.LayerID = inputStream.ReadInt();
            this.LayerName = inputStream.ReadUTF();
            this.Color = inputStream.ReadShort();
            // LinetypeName has no slot in the stream, so reading leaves its current value
            // untouched.
            this.LinetypeID = inputStream.ReadShort();
            this.LastUsedDateTime = inputStream.ReadLong();
            this.FeatureName = inputStream.ReadUTF();
        }
        [Java.Interop.Export("writeObject", Throws = new System.Type[]{typeof(Java.IO.IOException),typeof(Java.Lang.ClassNotFoundException)})]
        private void writeObject(ObjectOutputStream outputStream) {
            outputStream.DefaultWriteObject();
            outputStream.WriteUTF(this.Code);
            outputStream.WriteUTF(this.Description);
            // Type goes out as its short value, and readObject casts it back to the enum.
            outputStream.WriteShort((short)this.Type);
            outputStream.WriteShort(this.SymbolID);
            outputStream.WriteFloat(this.SymbolSize);
            outputStream.WriteInt(this.LayerID);
            outputStream.WriteUTF(this.LayerName);
            outputStream.WriteShort(this.Color);
            outputStream.WriteShort(this.LinetypeID);
            outputStream.WriteLong(this.LastUsedDateTime);
            outputStream.WriteUTF(this.FeatureName);
        }
    }}
