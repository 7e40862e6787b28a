/*
 * Models a straight grade of a vertical profile. EndPoint is derived as StartPoint plus (Length,
 * Length×Slope); for example, a Length of 100 with a Slope of 0.02 raises Y by 2. VertexesLength
 * is stored after the base fields, and geometry is recomputed after each Load and Save. Elevation
 * at a station is a linear interpolation between the two points.
 */
using MIRITIA.Cad;
using MIRITIA.Core;
using Surveying;


namespace XPAD.Roads
{
    public class TVALGrade : TVALElement
    {
        /// <summary>
        /// Only read and written. No geometry shown here uses it.
        /// </summary>
        public XDouble VertexesLength;

        

        public TVALGrade(uint iIDSubDoc) : base(iIDSubDoc)
        {
        }

        #region "TENTITY METHODS"

        public override int EntityType()
        {
            return ResourceIds.GetInt(44508);
        }

        public override ushort EntityVersion()
        {
            return (ushort)ResourceIds.GetInt(44512);
        }

        /// <summary>
        /// The start mark is drawn only when DrawLine succeeds, and each outcome returns its own
        /// resource flag.
        /// </summary>
        public override bool DrawBase(XCAD cad, DrawingMode mode, short iColor, short iLType, short iWidth, float dGlobalLTScale)
        {
            if (cad.DrawLine(StartPoint.X, StartPoint.Y, ResourceIds.GetDouble(44516), EndPoint.X, EndPoint.Y, ResourceIds.GetDouble(44524), iColor, iLType, (short)(ResourceIds.GetInt(44532) * iWidth), LineTypeScale2 * dGlobalLTScale, mode))
            {   // start mark
                cad.DrawMarkPoint(StartPoint.X, StartPoint.Y, ResourceIds.GetDouble(44536));

                return ResourceIds.GetInt(44544) != 0;
            }
            return ResourceIds.GetInt(44548) != 0;
        }

        
        /// <summary>
        /// Reads VertexesLength after the base fields, matching Save, then rebuilds EndPoint
        /// because it is not stored.
        /// </summary>
        public override void Load(RecordFile db, long iPos, uint iIDSubPrj)
        {
            base.Load(db, iPos, iIDSubPrj);

            VertexesLength = db.ReadXDouble();
            CalculateGeometry();
        }
        /// <summary>
        /// VertexesLength is written and the record committed only if base.Save opened it for
        /// editing.
        /// </summary>
        public override void Save(RecordFile db)
        {
            base.Save(db);

            if (bEdit)
            {
                db.Write(VertexesLength);

                db.CommitRecord();
            }

            CalculateGeometry();
        }

        #endregion


        private void CalculateGeometry()
        {
            EndPoint.X = StartPoint.X + Length;
            EndPoint.Y = StartPoint.Y + Length*Slope;
        }

        public override string GetLabel()
        {
            return StringTable.GetString2(9155) + MainActivity.AppActivity.Document.DocumentSettings.FormatDistance(Length);
        }

        /// <summary>
        /// Inside the tolerance band around StartPoint.X to EndPoint.X, the elevation is
        /// interpolated along the straight line. Outside it, the default value and flag are
        /// returned.
        /// </summary>
        public override bool Station2Elevation(double dStation, out double dElev)
        {
            bool bFound = ResourceIds.GetInt(44552) != 0;
            dElev = ResourceIds.GetDouble(44556);
            if (dStation >= StartPoint.X - ResourceIds.GetDouble(44564))
            {
                if (dStation <= EndPoint.X + ResourceIds.GetDouble(44572))
                {
                    dElev = Maths.Interpolate(StartPoint.X, StartPoint.Y, EndPoint.X, EndPoint.Y, dStation);
                    bFound = ResourceIds.GetInt(44580) != 0;
                }
            }

            return bFound;
        }
    }
}
