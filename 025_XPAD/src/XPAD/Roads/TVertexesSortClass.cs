/*
 * Compares two TXYVertSection vertices by X so generic sorts can order them by that coordinate.
 */
using System;
using System.Collections;
using MIRITIA.Core;
using Surveying;

namespace XPAD.Roads
{
  public class TVertexesSortClass : System.Collections.Generic.IComparer<TXYVertSection>
  {
    Int32 System.Collections.Generic.IComparer<TXYVertSection>.Compare (TXYVertSection left, TXYVertSection right)
    {
      if(left.X < right.X) return ResourceIds.GetInt(46272);
      if(left.X > right.X) return ResourceIds.GetInt(46276);
      // Reached when neither X is smaller.
      return ResourceIds.GetInt(46280);
    }
  }
}
