using System;
using System.Collections.Generic;
using System.IO;
using MIRITIA.Core;
using Android.OS;

namespace Surveying
{
    /// <summary>
    /// Gestisce i dati di una layer
    /// </summary>
	public class LayerInfo : Java.Lang.Object, Java.IO.ISerializable
	{
        public long Handle;
		/// <summary>
		/// numero progressivo di layer
		/// </summary>
		public int Flags;
		/// <summary>
		/// nome della layer
		/// </summary>
		public string Name;
        /// <summary>
        /// descrizione della layer
        /// </summary>
        public string Description ;
		/// <summary>
		/// caratteristiche di layer
		/// </summary>
		public float[] Metrics = new float[(int) LayerList.ValueCount];

		/// <summary>
		/// costruttore per creazione istanza vuota.
		/// </summary>
		public LayerInfo()
		{
			Initialize();
		}

        /// <summary>
        /// Costruttore per supportare l'ereditarietà di Java.Lang.Object utilizzato nella deserializzazione dell'oggetto
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="transfer"></param>
        public LayerInfo(System.IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
            Initialize();
        }

        /// <summary>
        /// inizializzazione attributi in costruzione oggetto
        /// </summary>
        public void Initialize()
        {
            Flags = 0;
            Handle = 0;
            Name = "";
            Description = "";
            // This slot is overwritten by the loop below, so after construction every metric holds
            // EmptyValue.
            Metrics[ResourceIds.GetInt(106634)] = ResourceIds.GetSingle(106638);
            for (int i = 0; i < LayerList.ValueCount; i++)
            {
                // EmptyValue marks the end of the used metrics; WriteDump stops at the first one
                // it meets.
                Metrics[i] = LayerList.EmptyValue;
            }
        }

        /// <summary>
        /// Carica i valori di una layer a partire da una struttura locale
        /// </summary>
        /// <param name="file"></param>
        /// <param name="handle"></param>
        public void ReadFrom(RecordFile file, long handle)
        {
            Handle = handle;

            //gestisco il numero progressivo di layer
            Flags = file.ReadInt();

            //salvo il nome layer
            Name = file.ReadString();

            //salvo la descrizione layer
            Description = file.ReadString();

            //per ogni caratteristica di una layer
            for (int index = 0; index < LayerList.ValueCount; index++)
            {
                Metrics[index] = file.ReadFloat();
            }
        }

        /// <summary>
        /// Salva i dati di una layer su file system locale
        /// </summary>
        /// <param name="file"></param>
        public void WriteTo(RecordFile file)
        {
            lock (file.SyncRoot)
            {
                bool newLayer = false;

                // A zero handle means the layer has no record yet, so a new one is appended and
                // the handle kept for later saves.
                if (Handle == 0)
                {
                    //aggiungo un nuovo record
                    Handle = file.AppendRecord(16, 0x80, 0x00000010);
                    // A non-positive handle from AppendRecord counts as failure and nothing is
                    // written.
                    newLayer = Handle > 0;
                }
                else
                {
                    // If the existing record cannot be opened for editing, the save is skipped
                    // silently.
                    newLayer = file.TryBeginEdit(Handle);
                }

                //eseguo aggiornamenti se tutto ok
                if (newLayer)
                {
                    // The field order must match ReadFrom exactly: flags, name, description, then
                    // ValueCount floats.
                    file.Write(Flags);
                    file.WriteString(Name);
                    file.WriteString(Description);
                    for (int index = 0; index < LayerList.ValueCount; index++)
                    {
                        file.Write(Metrics[index]);
                    }
                    // Commit happens only inside the lock, so another writer on the same file
                    // cannot interleave fields.
                    file.CommitRecord();
                }
            }
        }

        /// <summary>
        /// Metodo per salvare le caratteristiche di una layer in chiave - valore
        /// </summary>
        /// <param name="writer"></param>
        public void WriteDump(StreamWriter writer)
        {
            // Counts used metrics up to the first EmptyValue; metrics after a gap are neither
            // counted nor written. For example, metrics 2, 5, empty, 7 give a count of 2.
            int nIds = 0;
            for (int index = 0; index < LayerList.ValueCount; index++)
            {
                //al primo vuoto significa che ho finito
                if (Metrics[index] == LayerList.EmptyValue)
                {
                    break;
                }
                nIds++;
            }

            WriteKeyValue(writer, StringTable.GetString2(467), StringTable.GetString2(16231));
            WriteKeyValue(writer, StringTable.GetString2(543), MIRITIA.Core.Utils.ACADNameToString(Name));
            WriteKeyValue(writer, StringTable.GetString2(4065), Description);
            WriteKeyValue(writer, StringTable.GetString2(16126), StringTable.GetString2(467));
            WriteKeyValue(writer, StringTable.GetString2(16242), StringTable.GetString2(16247));
            // Readers of the dump use this count to know how many value entries follow.
            WriteKeyValue(writer, StringTable.GetString2(4573), (nIds).ToString());        //numero di valori da leggere
            // The fixed format and number format keep the decimal separator independent of the
            // device culture.
            WriteKeyValue(writer, StringTable.GetString2(16252), Metrics[ResourceIds.GetInt(106710)].ToString(StringTable.GetString2(9906), MIRITIA.Core.Common.nfs.nfi));
            for (int index = 0; index < LayerList.ValueCount; index++)
            {
                //al primo vuoto significa che ho finito
                if (Metrics[index] == LayerList.EmptyValue)
                {
                    break;
                }
                WriteKeyValue(writer, StringTable.GetString2(16257), Metrics[index].ToString(StringTable.GetString2(9906), MIRITIA.Core.Common.nfs.nfi));
            }
        }

        /// <summary>
        /// Metodo interno per scrivere la keyvalue pair del dato di una caratteristica di layer
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        private void WriteKeyValue(StreamWriter writer, string key, string value)
        {
            // Each key and each value goes on its own line, ending with CR.
            writer.Write(key + MIRITIA.Core.Common.CR);
            writer.Write(value + MIRITIA.Core.Common.CR);
        }

        #region "gestione da oggetto a file"

        /// <summary>
        /// in lettura
        /// </summary>
        /// <param name="input"></param>
        [Java.Interop.ExportAttribute("readObject", Throws=new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException)})]
        void ReadObject(Java.IO.ObjectInputStream input)
        {
            // Only Handle, Flags, Name and Description cross Java serialization; Metrics are not
            // sent, so a received copy holds its constructor defaults.
            input.DefaultReadObject();
            // The read order must mirror WriteObject field by field.
            Handle = input.ReadLong();
            Flags = input.ReadInt();
            Name = input.ReadUTF();
            Description = input.ReadUTF();
        }

        /// <summary>
        /// in scrittura
        /// </summary>
        /// <param name="output"></param>
        [Java.Interop.ExportAttribute("writeObject", Throws=new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException)})]
        void WriteObject(Java.IO.ObjectOutputStream output)
        {
            output.DefaultWriteObject();
            output.WriteLong(Handle);
            output.WriteInt(Flags);
            // WriteUTF needs non-null strings, so Name and Description must never be null here.
            output.WriteUTF(Name);
            output.WriteUTF(Description);
        }

        #endregion
    }

    /// <summary>
    /// Gestisce l'oggetto layer
    /// </summary>
	public class LayerList : List<LayerInfo>
	{
		/// <summary>
		/// costruttore per creazione lista vuota
		/// </summary>
		public LayerList()
		{
		}

        public static string FirstLayerName = StringTable.GetString2(16262);
        public static string FirstLayerDescription = StringTable.GetString2(16283);
        public static string SecondLayerName  = StringTable.GetString2(16304);
        public static string SecondLayerDescription = StringTable.GetString2(16317);
        public static string ThirdLayerName = StringTable.GetString2(16340);
        public static string ThirdLayerDescription = StringTable.GetString2(16353);

		/// <summary>
		/// numero massimo di layer in libraria
		/// </summary>
		public static short BaseIndex = (short)ResourceIds.GetInt(106818);

		/// <summary>
		/// numero di caratteristiche di layer
		/// </summary>
		public static short ValueCount = (short)ResourceIds.GetInt(106822);

		/// <summary>
		/// identifica la caratteristica non inizializzata
		/// </summary>
		public static sbyte EmptyValue = (sbyte)ResourceIds.GetInt(106826);

		/// <summary>
		/// Aggiunta nuova layer:
		/// - inizializza gli attributi della nuova layer
		/// - aggiunge la nuova layer in libreria
		/// </summary>
        /// <param name="file"></param>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="values"></param>
        public LayerInfo AddLayer(RecordFile file, string name, string description, float[] values)
        {
			//verifico il rispetto delle regole
			int position = FindIndexByName(name);
			// Names must be unique, compared exactly and case-sensitively; a duplicate returns
			// null and nothing is written.
			if (position < 0)
			{
				LayerInfo layer = new LayerInfo();

				layer.Name = name;
				layer.Description = description;

				//carico le prop della grafica
				for (int i = 0; i < ValueCount; i++)
				{
					// The values array must hold at least ValueCount items.
					layer.Metrics[i] = values[i];
				}

                //salvo la nuova layer su file
				layer.WriteTo(file);

				//salvo le modifiche nella libreria locale
				base.Add(layer);

				return layer;
			}

            //errore: layer esistente
            return null;
        }

		/// <summary>
		/// Cerca una layer a partire da nome.
		/// In caso di trovo restituisce la posizione in lista
		/// </summary>
        /// <param name="name"></param>
		public short FindIndexByName(string name)
		{
			// Returns the first match or -1; the index is cast to short, so it assumes fewer than
			// 32768 layers.
			short position = -1;

			//scorro TUTTA la lista delle layer definite dall'utente
			for (int i = 0; i < base.Count; i++)
			{
				LayerInfo layer = base[i];

				//Verifico se ho trovato l'occorrenza
				if (layer.Name == name)
				{
					position = (short)i;
				    break;
				}
			}

			return position;
		}

		/// <summary>
		/// metodo per inizializzare le layer di sistema
		/// </summary>
        /// <param name="file"></param>
        public void AddDefaultLayers(RecordFile file)
        {
            // One array is reused for all three layers, so each later layer inherits the earlier
            // layer's values unless it overwrites them.
            float[] values = new float[ValueCount];
           
            //inizializzo esplicitamente tutte le caratteristiche come vuote
			for (int index = 0; index < ValueCount; index++)
            {
                // EmptyValue is widened from sbyte to float here.
                values[index] = EmptyValue;
            }
            //costruisco la prima layer di sistema
            values[ResourceIds.GetInt(106754)] = ResourceIds.GetSingle(106758);
            values[ResourceIds.GetInt(106762)] = ResourceIds.GetSingle(106766);

            AddLayer(file, FirstLayerName, FirstLayerDescription, values);

            //costruisco la seconda layer di sistema
            values[ResourceIds.GetInt(106770)] = ResourceIds.GetSingle(106774);
            values[ResourceIds.GetInt(106778)] = ResourceIds.GetSingle(106782);
            values[ResourceIds.GetInt(106786)] = ResourceIds.GetSingle(106790);

            // Returns null if a layer with this name already exists.
            AddLayer(file, SecondLayerName, SecondLayerDescription, values);

            //costruisco la terza layer di sistema
            values[ResourceIds.GetInt(106794)] = ResourceIds.GetSingle(106798);
            values[ResourceIds.GetInt(106802)] = ResourceIds.GetSingle(106806);
            values[ResourceIds.GetInt(106810)] = ResourceIds.GetSingle(106814);

			// Running this on a list that already holds these names adds nothing.
			AddLayer(file, ThirdLayerName, ThirdLayerDescription, values);
        }
	}
}
