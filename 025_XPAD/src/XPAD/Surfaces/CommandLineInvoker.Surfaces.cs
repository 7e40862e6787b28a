using System.Collections.Generic;
using MIRITIA.Cad;
using MIRITIA.Core;
using XPAD.Surfaces;

namespace Surveying
{
    /// <summary>
    /// The job's surfaces and volumes as the surface and volume screens reach them: the record
    /// file they save to, the list of surfaces (ListeDonnees), the job's volumes, and the lists
    /// that hand the surface or volume in hand from one screen to the next.
    /// </summary>
    public partial class CommandLineInvoker
    {
        // The job's record file, under the names the surface and volume code saves through.
        public RecordFile MyDocument { get { return reader; } }
        public RecordFile SchemaActif { get { return reader; } }
        public RecordFile SessionLabel { get { return reader; } }
        public RecordFile FileName_ModelPath { get { return reader; } }
        public RecordFile dbConnection { get { return reader; } }

        /// <summary>Off while a volume is computed (the calculation handles its own failures).</summary>
        public bool ManageException = true;

        /// <summary>The surfaces list, as the external (import) surface builders walk it.</summary>
        public TSurfaces ListeDonnees { get { return Surfaces; } }
        public TSurfaces SurfaceRecords { get { return Surfaces; } }
        public TSurfaces CAD3D { get { return Surfaces; } }

        /// <summary>The job's surfaces, as a list of surfaces in their order.</summary>
        public List<TSurface> SurfacesList
        {
            get
            {
                List<TSurface> list = new List<TSurface>();
                foreach (CadRecord record in Surfaces)
                {
                    TSurface surface = record as TSurface;
                    if (surface != null)
                        list.Add(surface);
                }
                return list;
            }
        }

        /// <summary>The file name of a drawing's picture that a volume report takes along.</summary>
        public const string XPADR_THUMBNAIL = "thumbnail" + ImageExtension;

        /// <summary>No surface chosen (the reference surface setting and the surface choice start there).</summary>
        public const int FIRST_SURFACE = 0;

        private TVolumes volumes;
        /// <summary>The job's computed volumes.</summary>
        public TVolumes Volumes
        {
            get
            {
                if (volumes == null)
                    volumes = new TVolumes(this);
                return volumes;
            }
        }
        public TVolumes mVolumeList { get { return Volumes; } }
        public TVolumes Model { get { return Volumes; } }

        /// <summary>The surface handed from the surfaces list to the screen it opens (properties,
        /// view, or the volume screen that asked for a surface).</summary>
        public List<TSurface> ListSurfaceProperties;
        public List<TSurface> mActiveSurfaceList { get { return ListSurfaceProperties; } set { ListSurfaceProperties = value; } }
        public List<TSurface> SelectedSurfaces { get { return ListSurfaceProperties; } set { ListSurfaceProperties = value; } }

        /// <summary>The volume handed to the volume view (by the volumes list or a new volume).</summary>
        public List<TVolume> VolumeEdited;
        public List<TVolume> mSelectedVolumes { get { return VolumeEdited; } set { VolumeEdited = value; } }
        public List<TVolume> VolumesList { get { return VolumeEdited; } set { VolumeEdited = value; } }

        /// <summary>Draws a surface or a volume alone in a CAD view (the surface and volume views).</summary>
        public void RegenSurface(XCAD cad, CadRecord record)
        {
            record.Regen(cad, new List<CadEntity>());
        }

        public void CADFillWithEntities(XCAD cad, CadRecord record)
        {
            RegenSurface(cad, record);
        }

        /// <summary>The survey's points, all or those in the view (CountTopoPoints,
        /// CountTopoPointsInView), under the names the volume view asks by.</summary>
        public void CountAllTopoPoints(out int iCount)
        {
            CountTopoPoints(out iCount);
        }

        public void CountVisibleTopoPoints(RectangleD rectView, out int iCount)
        {
            CountTopoPointsInView(rectView, out iCount);
        }

        /// <summary>
        /// Reads a volume's faces back from the job file, where its calculation saved them with the
        /// volume's id (SecondaryFlags) after the volume's own record, for the volume view, which
        /// drops them again when it closes. The records are walked from the volume's as
        /// ReadRecords walks an axis's; the faces are those of the type TVolumeTriangle saves.
        /// </summary>
        public void CreateVolumeTriangles(TVolume volume)
        {
            short faceType = (short)ResourceIds.GetInt(258197);
            lock (reader.SyncRoot)
            {
                try
                {
                    reader.Cursor = volume.StreamPosition;
                    while (!reader.HasData())
                    {
                        if (reader.RecordType == faceType)
                        {
                            TVolumeTriangle face = new TVolumeTriangle();
                            face.Load(reader, reader.RecordOffset);
                            if (face.SecondaryFlags == volume.RecordId)
                                volume.Triangles.Add(face);
                        }
                        reader.MovePrevious();
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>The job's busy flag (IsImporting), as the surface imports set it.</summary>
        public bool SessionStarting { get { return IsImporting; } set { IsImporting = value; } }
    }
}
