/*
 * Holds one GPS survey point: name, code, position and measuring flags. The constructor gives
 * empty strings, a new position and false flags, so no reference starts null.
 */
using System;

namespace XPAD.Glass
{	public class GlassGPSSurveyData
	{
		public GlassGPSSurveyData()
		{
			Type = typeof(GlassGPSSurveyData).ToString();
			PointName = "";
			PointCode = "";
			IsLastMeasured = false;
			Pos = new GlassGPSData_Position();
			Measuring = false;
		}

		public string Type { get; set;}
		public string PointName { get; set;}
		public string PointCode { get; set;}
		public bool IsLastMeasured { get; set;}
		public GlassGPSData_Position Pos { get; set;}		
		public bool Measuring { get; set;}
    }
}
