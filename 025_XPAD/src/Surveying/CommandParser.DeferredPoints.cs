/*
 * Turns the deferred survey points into stored topo points. It sorts them, then drops each point
 * that matches the point before it within a tolerance. When insertion is deferred, each text
 * entity in the drawing names its nearest point and is then removed. Any point still unnamed gets
 * a name, and each point is saved and inserted into the survey's TopoPoints.
 */
using System.Collections.Generic;
using MIRITIA.Core;
using XPAD.Survey;

namespace Surveying
{
	public partial class CommandParser
	{
		/// <summary>
		/// Elabora la lista dei punti ed inserisce la lista
		/// dei punti nel database Topopoints.
		/// </summary>
		private void ProcessPoints()
		{
			IComparer<TTopoPoint> comparer = new TTopoPointsSortClass();
			// Sorting first matters because the duplicate pass below compares each point only with
			// the one just before it.
			this.deferredPoints.Sort( comparer );
			int index = ResourceIds.GetInt( 197567 );
			TTopoPoint point;
			XYZPoint previousPosition;
			previousPosition = default( XYZPoint );
			while ( index < this.deferredPoints.Count )
			{
				point = this.deferredPoints[index];
				if ( index > ResourceIds.GetInt( 197571 ) )
				{
					if ( Maths.SamePoint( point.PointPosition, previousPosition, ResourceIds.GetDouble( 197575 ) ) )
					{
						// The index does not advance here, because the next point shifts into this
						// slot.
						this.deferredPoints.RemoveAt( index );
						// The comparison is always against the last point examined, even a removed
						// one, so a chain of points each within tolerance of the one before
						// collapses.
						previousPosition = point.PointPosition;
						continue;
					}
				}
				index += ResourceIds.GetInt( 197583 );
				previousPosition = point.PointPosition;
			}
			CadEntity entity;
			TextEntity text;
			int nearestIndex;
			double distance;
			double minDistance;
			int pointIndex;
			if ( this.deferInsertion )
			{
				index = ResourceIds.GetInt( 197587 );
				while ( index < this.document.Drawing.Entities.Count )
				{
					entity = this.document.Drawing.Entities[index];
					if ( entity.EntityType() == ResourceIds.GetInt( 197591 ) )
					{
						text = (TextEntity)entity;
						nearestIndex = ResourceIds.GetInt( 197595 );
						minDistance = ResourceIds.GetDouble( 197599 );
						// This is a linear nearest search by 2D distance.
						for ( pointIndex = ResourceIds.GetInt( 197607 ); pointIndex < this.deferredPoints.Count; pointIndex += ResourceIds.GetInt( 197611 ) )
						{
							point = this.deferredPoints[pointIndex];
							distance = Maths.Distance2D( point.PointPosition, text.Location );
							if ( distance < minDistance )
							{
								minDistance = distance;
								nearestIndex = pointIndex;
							}
						}
						// nearestIndex moves off its starting value only if some point was closer
						// than the starting minimum.
						if ( nearestIndex >= ResourceIds.GetInt( 197615 ) )
						{
							point = this.deferredPoints[nearestIndex];
							// If several texts are nearest to one point, the last one processed
							// wins.
							point.PointName = text.Text.ToUpper().Trim();
							// The text is taken out of the drawing and deleted from the database,
							// without advancing the index.
							this.document.Drawing.Entities.RemoveAt( index );
							entity.Delete( this.document.Database );
						}
						else
							index += ResourceIds.GetInt( 197619 );
					}
					else
						index += ResourceIds.GetInt( 197623 );
				}
			}
			bool first = ResourceIds.GetInt( 197627 ) != 0;
			for ( index = ResourceIds.GetInt( 197631 ); index < this.deferredPoints.Count; index += ResourceIds.GetInt( 197643 ) )
			{
				point = this.deferredPoints[index];
				if ( point.PointName.Length == 0 )
				{
					if ( first )
					{
						// The first unnamed point takes the current layer name, and later ones
						// take document-generated names.
						point.PointName = this.currentLayer.ToUpper().Trim();
						first = ResourceIds.GetInt( 197635 ) != 0;
					}
					else
					{
						point.PointName = this.document.NextPointName();
					}
					this.document.LineStore.Report.LastPointName = point.PointName;
				}
				// Each point is saved, named or not, before it is inserted.
				point.Save( this.document.Database );
				this.document.Survey.TopoPoints.Insert( ResourceIds.GetInt( 197639 ), point );
			}
		}
	} 
}
