/*
 * Holds a GIS feature as an identifier, a name and a list of attributes, and copies one feature
 * into another or finds an attribute by name or identifier. Both constructors call the same
 * initializer, so every new instance starts with ID 0, an empty name and an empty attribute list.
 */
using System;
using System.Collections.Generic;

using Java.IO;

namespace XPAD.GIS
{
    public class GISFeature : Java.Lang.Object
    {
        #region Data memebers

        public uint ID;
        public String Name;
        public List<GISAttribute> Attributes;
        #endregion

        #region Constructors

        public GISFeature ()
            : base ()
        {
            CreateInstance ();
        }

        public GISFeature (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
            : base (handle, transfer)
        {
            CreateInstance ();
        }

        private void CreateInstance()
        {
            ID = 0;
            Name = "";

            // Starting with an empty list rather than null lets Assign and both lookups loop over
            // it without a null check.
            Attributes = new List<GISAttribute> ();
        }
        #endregion

        #region GISFeature members

        public void Assign(GISFeature feature)
        {
            ID = feature.ID;
            Name = feature.Name;
            // Clearing first leaves exactly the source's attributes instead of adding them after
            // old ones.
            Attributes.Clear ();

            int i = 0;
            while (i < feature.Attributes.Count)
            {
                Attributes.Add (feature.Attributes[i]);
                i++;
            }
        }

        public bool FindAttribute(String sAttributeName, out GISAttribute attribute)
        {
            bool bFound = false;
            attribute = null;

            // Names match regardless of case by comparing upper-case forms, and the first match is
            // returned; with no match the result is false and attribute stays null.
            foreach (GISAttribute a in Attributes)
            {
                if (a.Name.ToUpper() == sAttributeName.ToUpper ())
                {
                    attribute = a;
                    bFound = true;
                    break;
                }
            }
            return bFound;
        }
    
        public bool FindAttribute(uint idAttribute, out GISAttribute attribute)
        {
            bool bFound = false;
            attribute = null;

            int i = 0;
            while (i < Attributes.Count)
            {
                GISAttribute a = Attributes[i];
                // The first attribute with a matching identifier wins, so any later duplicate is
                // never returned.
                if (a.ID == idAttribute)
                {
                    attribute = a;
                    bFound = true;
                    break;
                }
                i++;
            }
            return bFound;
        }
        #endregion
    }
}
