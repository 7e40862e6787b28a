/*
 * Orders topo points by X, then Y, then Z, returning -1, 0 or 1 so a generic sort can arrange them
 * in ascending order.
 */
using System.Collections;
using System.Collections.Generic;
using Android.Util;


namespace XPAD.Survey
{
	/// <summary>
	/// Questa classe permette l'ordinamento, per X, Y e Z, dei topopunti da trasferire in output
	/// </summary>
	public class TTopoPointsSortClass : IComparer<TTopoPoint>
	{
		#region " IComparer "

        int IComparer<TTopoPoint>.Compare(TTopoPoint TheFirstTopoPoint, TTopoPoint TheSecondTopoPoint)
        {
            // X decides first, so (1, 9) sorts before (2, 0) whatever their Y.
            if (TheFirstTopoPoint.PointPosition.X < TheSecondTopoPoint.PointPosition.X)
                return -1;
            if (TheFirstTopoPoint.PointPosition.X > TheSecondTopoPoint.PointPosition.X)
                return 1;

            if (TheFirstTopoPoint.PointPosition.Y < TheSecondTopoPoint.PointPosition.Y)
                return -1;
            if (TheFirstTopoPoint.PointPosition.Y > TheSecondTopoPoint.PointPosition.Y)
                return 1;

            // Z is compared only when both points carry a value. If either point lacks Z, points
            // tied on X and Y compare equal, so (1, 2, no Z) and (1, 2, 5) return 0.
            if (TheFirstTopoPoint.PointPosition.Z.IsValue && TheSecondTopoPoint.PointPosition.Z.IsValue)
            {
                if (TheFirstTopoPoint.PointPosition.Z.Value < TheSecondTopoPoint.PointPosition.Z.Value)
                    return -1;
                if (TheFirstTopoPoint.PointPosition.Z.Value > TheSecondTopoPoint.PointPosition.Z.Value)
                    return 1;
                return 0;
            }

            return 0;
        }

        #endregion
    }
}
