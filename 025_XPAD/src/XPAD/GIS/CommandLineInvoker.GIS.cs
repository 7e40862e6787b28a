using System.Collections.Generic;
using XPAD.GIS;

namespace Surveying
{
    /// <summary>
    /// The job's GIS features (the feature library with its attributes) and the lists that hand a
    /// feature or an attribute from one GIS screen to the next.
    /// </summary>
    public partial class CommandLineInvoker
    {
        private GISFeatures gisFeatures;
        /// <summary>The job's GIS feature library.</summary>
        public GISFeatures LibraryGIS
        {
            get
            {
                if (gisFeatures == null)
                    gisFeatures = new GISFeatures(this);
                return gisFeatures;
            }
        }
        public GISFeatures DocumentGIS { get { return LibraryGIS; } }
        public GISFeatures m_UserPrefsTable { get { return LibraryGIS; } }
        /// <summary>The file the GIS library is kept in (the job's), whose name an exported library takes.</summary>
        public string LibraryConfigPath { get { return FilePath; } }

        /// <summary>The job's survey codes, as the GIS screens look a code's feature up.</summary>
        public XPAD.Survey.SurveyCodes Codes { get { return CodeLibrary; } }
        public XPAD.Survey.SurveyCodes m_CodeTable { get { return CodeLibrary; } }

        /// <summary>The record file's id counter, which gives a new feature or attribute its id.</summary>
        public RecordFile Counters { get { return reader; } }

        /// <summary>The feature chosen in the features list, handed to the screen that asked for it.</summary>
        public List<GISFeature> SelectedGISFeatures;
        public List<GISFeature> pSelectedFeatures { get { return SelectedGISFeatures; } set { SelectedGISFeatures = value; } }

        /// <summary>The feature being edited, handed to the attribute editor.</summary>
        public List<GISFeature> DocumentTemp;
        public List<GISFeature> FeatureCollection { get { return DocumentTemp; } set { DocumentTemp = value; } }

        /// <summary>The attribute being edited, handed between the feature editor, the attribute
        /// editor and the attribute values editor.</summary>
        public List<GISAttribute> ListViews;
        public List<GISAttribute> DocumentTempAttributes { get { return ListViews; } set { ListViews = value; } }
        public List<GISAttribute> GISAttributes { get { return ListViews; } set { ListViews = value; } }
    }
}
