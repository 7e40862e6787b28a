/*
 * Estimates the instrument setup height from TPS measurements to reference points. Each measured
 * point with a known elevation becomes a known node in a network tied to one unknown setup node.
 * The network is then solved, and the setup node's correction and standard deviation are copied
 * out.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.OS;
using Android.Util;
using Android.Content;
using Android.Graphics;

using MIRITIA.Instruments.TPS;
using Surveying;

namespace XPAD.Monitor
{
	public partial class MonitorTPSPointTask : AsyncTask<Java.Lang.String, int, bool>
	{
		private bool CalculateHeights(out MIRITIA.Core.XDouble height, out MIRITIA.Core.XDouble heightStdDev, List<FieldbookMeasureTPS> setupPointMeasured)
		{
			bool									ok = ResourceIds.GetInt(326709) != 0;
			FieldbookMeasureTPS						measure;
			XPAD.Survey.TTopoPoint					topoPoint;
			Network									network;
			Node									setupNode;
			double									HTPS;
			int										i;
			int										errCod;
			
			// Both outputs are filled from resources first, so callers get these values whenever
			// solving fails.
			height.IsValue = ResourceIds.GetInt(326713) != 0;
			height.Value = ResourceIds.GetDouble(326717);
			heightStdDev.IsValue = ResourceIds.GetInt(326725) != 0;
			heightStdDev.Value = ResourceIds.GetDouble(326729);
			network = new Network();
			// The unknown setup node is seeded with height's initial value, and its solved
			// Correction becomes the result.
			setupNode = network.AddUnknownNode(ResourceIds.GetInt(326737), height.Value);
			i = ResourceIds.GetInt(326741);
			while (i<setupPointMeasured.Count)
			{
				measure=setupPointMeasured[i];
				// cerco il punto di riferimento
				errCod=document.Survey.FindReferencePointByID(measure.PointID, out topoPoint, ResourceIds.GetInt(326745) != 0);
				if (topoPoint!=null)
				{
					// The height difference from instrument to target comes from slope distance
					// and vertical angle, corrected by the profile's refraction setting.
					HTPS=TraverseCalculator.ComputeVerticalOffset(measure.SlopeDist.Value, measure.VertAngle, ResourceIds.GetInt(326749) != 0, instrument.TPSProfile.TPSSettings.RefractionSfericity);
					HTPS=HTPS+measure.InstrumentHeight-measure.PrismHeight;
					// Points without a known Z add nothing to the network.
					if (topoPoint.PointPosition.Z.IsValue)
					{
						network.AddKnownNode(i + ResourceIds.GetInt(326753), ResourceIds.GetDouble(326757));
						// Observed setup height is reference Z minus the height difference.
						network.AddMeasurement(i + ResourceIds.GetInt(326765), ResourceIds.GetInt(326769), topoPoint.PointPosition.Z.Value-HTPS, ResourceIds.GetDouble(326773));
					}
				}				
				i+=ResourceIds.GetInt(326781);				
			}
					
			if (network.TrySolve(ResourceIds.GetInt(326785) != 0))
			{
				height.IsValue=ResourceIds.GetInt(326789) != 0;
				height.Value=setupNode.Correction;
				heightStdDev.Value=setupNode.StdDev;
				heightStdDev.IsValue=ResourceIds.GetInt(326793) != 0;
			}
					
			return (ok);
		}
	}
}
