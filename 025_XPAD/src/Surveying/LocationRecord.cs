using System;
using Java.Interop;


namespace Surveying
{
    /// <summary>
    /// La classe Station rappresenta una delle stazioni della poligonale (nella sequenza ordinata i-esima)
    /// </summary>
    public partial class LocationRecord : Java.Lang.Object, Java.IO.ISerializable
    {
        public bool IsValid;                 //Posizione di primo setup
        public bool IsActive;                  //Stazione usata per la misurazione o no

        public string Name;             //Nome della stazione inserito dall'utente
        public string Address;               //Nome interno di default

        public MIRITIA.Core.GPSPosition GpsPosition;         //Coordinate GPS
        public MIRITIA.Core.XYZPoint CartesianPosition;        //Coordinate UTM

        public bool IsEnabled;             //Altezza calcolata o misurata con precisione millimetrica
        public double Accuracy;                        //Altezza dello strumento sul punto
        public double Uncertainty;                        //Altezza del riflettore su punto prisma            
        public int Quality;                          //Tipo di punto prisma

        public LocationRecord()
        {
            Initialize();
        }

        /// <summary>
        /// Constructor used by the Android runtime when wrapping an existing Java instance; it
        /// resets the fields too.
        /// </summary>
        public LocationRecord(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
            : base(handle, transfer)
        {
            Initialize();
        }

      

        /// <summary>
        /// Called from both constructors, so every field has a defined value before any read or
        /// deserialisation.
        /// </summary>
        public void Initialize()
        {
            //Valori di default
            IsValid = ResourceIds.GetInt(315977) != 0;
            IsActive = ResourceIds.GetInt(315981) != 0;
            Name = "";                //Assegna "vuoto" al nome inserito dall'utente
            Address = "";         //Assegna "", al nome provvisorio

            //Coordinate GPS e UTM
            GpsPosition.Reset();
            CartesianPosition.Reset();

            //Altezze del prisma e dello strumento sul punto
            IsEnabled = ResourceIds.GetInt(315985) != 0;
            Accuracy = ResourceIds.GetDouble(315989);
            Uncertainty = ResourceIds.GetDouble(315997);
            Quality = ResourceIds.GetInt(316005);
        }

        /// <summary>
        /// Metodo per ottenere il nome della stazione, qual'ora presenti sia il nome interno che 
        /// il nome assegnato dall'utente vengono ritornati entrambi (nome interno e assegnato dall'utente)
        /// </summary>
        public string GetDisplayName()
        {
            // A position equal to the configured latitude and longitude pair is treated as unset,
            // and a localised placeholder name is returned instead of Name or Address.
            if (GpsPosition.Latitude == ResourceIds.GetDouble(316009))
                if (GpsPosition.Longitude == ResourceIds.GetDouble(316017))
                {
                    string[] c = MIRITIA.LanguageManager.LoadStrings(ResourceIds.GetInt(316025));
                    return c[ResourceIds.GetInt(316029)];
                }

            // An empty Name yields only Address; otherwise both names are joined with a separator
            // string.
            if (this.Name.Length > ResourceIds.GetInt(316033))
                return this.Name + StringTable.GetString2(3645) + this.Address;
            else return this.Address;
        }

        /// <summary>
        /// Metodo per clonare una stazione
        /// </summary>
        public void CopyFrom(LocationRecord source)
        {
            IsValid = source.IsValid;
            IsActive = source.IsActive;

            Name = source.Name;

            Address = source.Address;

            GpsPosition = source.GpsPosition;
            CartesianPosition = source.CartesianPosition;

            IsEnabled = source.IsEnabled;

            Accuracy = source.Accuracy;

            Uncertainty = source.Uncertainty;

            Quality = source.Quality;
        }

        //SERIALIZER SECTION

        [Java.Interop.Export("readObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        private void ReadObject(Java.IO.ObjectInputStream input)        
        {
            // The default fields are read first, then the custom fields in exactly the order
            // WriteObject writes them. Any change to one method must be mirrored in the other, or
            // older streams will read misaligned.
            input.DefaultReadObject();

            IsValid = input.ReadBoolean();
            IsActive = input.ReadBoolean();

            // ReadUTF and WriteUTF use Java's modified UTF-8 with a 16-bit length prefix, which
            // caps how long an encoded name can be.
            Name = input.ReadUTF();

            Address = input.ReadUTF();

            GpsPosition.Latitude = input.ReadDouble();
            GpsPosition.Longitude = input.ReadDouble();
            GpsPosition.Height = input.ReadDouble();
            CartesianPosition.X = input.ReadDouble();
            CartesianPosition.Y = input.ReadDouble();
            // Z is stored as a validity flag followed by its value, and the value is written even
            // when the flag is false.
            CartesianPosition.Z.IsValue = input.ReadBoolean();
            CartesianPosition.Z.Value = input.ReadDouble();

            IsEnabled = input.ReadBoolean();

            Accuracy = input.ReadDouble();

            Uncertainty = input.ReadDouble();

            Quality = input.ReadInt();
        }

        [Java.Interop.Export("writeObject", Throws = new Type[] { typeof(Java.IO.IOException), typeof(Java.Lang.ClassNotFoundException) })]
        private void WriteObject(Java.IO.ObjectOutputStream  output)         
        {
            output.DefaultWriteObject();

            output.WriteBoolean(IsValid);
            output.WriteBoolean(IsActive);

            // WriteUTF expects a non-null string; Initialize sets Name and Address to empty
            // strings.
            output.WriteUTF(Name);            

            output.WriteUTF(Address);

            output.WriteDouble(GpsPosition.Latitude);
            output.WriteDouble(GpsPosition.Longitude);
            output.WriteDouble(GpsPosition.Height);
            output.WriteDouble(CartesianPosition.X);
            output.WriteDouble(CartesianPosition.Y);
            output.WriteBoolean(CartesianPosition.Z.IsValue);
            output.WriteDouble(CartesianPosition.Z.Value);

            output.WriteBoolean(IsEnabled);

            output.WriteDouble(Accuracy);

            output.WriteDouble(Uncertainty);

            output.WriteInt(Quality);
        }
    }
}
