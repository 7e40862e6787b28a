/*
 * Compares two TLabelPos items by Ymin so generic sorts can order labels by that value.
 */
using System;
using System.Collections;
using Surveying;

namespace XPAD.Roads
{
  public class TLabelPosSortClass : System.Collections.Generic.IComparer<TLabelPos>
  {
    Int32 System.Collections.Generic.IComparer<TLabelPos>.Compare (TLabelPos left, TLabelPos right)
    {
      if(left.Ymin < right.Ymin) return ResourceIds.GetInt(46284);
      if(left.Ymin > right.Ymin) return ResourceIds.GetInt(46288);
      // Reached when neither Ymin is smaller.
      return ResourceIds.GetInt(46292);
    }
  }
}
