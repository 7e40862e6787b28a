/*
 * Holds GPS data aimed at a named target: current and target positions, direction, distance,
 * tolerances, a limit and status flags. The constructor sets the strings, positions and two flags.
 * The numbers and OKConditions keep their default zero or false.
 */
using System;

namespace XPAD.Glass
{

	public class GlassGPSStkPointData
	{
		public GlassGPSStkPointData()
		{
			Type = typeof(GlassGPSStkPointData).ToString();
			TargetName = "";
			Pos = new GlassGPSData_Position();
			TargetPos = new GlassGPSData_Position();
			Measuring = false;
			IsLastMeasured = false;
		}

		public string Type { get; set;}
		public string TargetName { get; set;}
		public double TargetDir { get; set;}
		public double CurrRefDir { get; set;}
		public double Distance { get; set;}
		public bool IsLastMeasured { get; set;}
		public GlassGPSData_Position Pos { get; set;}
		public GlassGPSData_Position TargetPos { get; set;}
		public bool OKConditions { get; set;}
		public bool Measuring { get; set;}
		public double DistTolerance { get; set;}
		public double ElevTolerance { get; set;}
		public double ExternalLimit { get; set;}
	}
}
