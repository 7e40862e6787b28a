/*
 * Compares two TStationInfo items by their Station value so generic sorts can order them by it.
 */
using System;
using System.Collections;
using MIRITIA.Core;
using Surveying;

namespace XPAD.Roads
{
  public class TStationInfoSortClass : System.Collections.Generic.IComparer<TStationInfo>
  {
    Int32 System.Collections.Generic.IComparer<TStationInfo>.Compare (TStationInfo left, TStationInfo right)
    {
      if(left.Station < right.Station) return ResourceIds.GetInt(46260);
      if(left.Station > right.Station) return ResourceIds.GetInt(46264);
      // Reached when neither Station is smaller.
      return ResourceIds.GetInt(46268);
    }
  }
}
