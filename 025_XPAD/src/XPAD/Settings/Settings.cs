using MIRITIA.Core;

namespace XPAD.Settings
{
	/// <summary>
	/// Typ akce na XDo tlacitku
	/// </summary>
	public enum XDoAction
	{
		/// <summary>
		/// Zadna
		/// </summary>
		None = 0,

		/// <summary>
		/// Mereni
		/// </summary>
		Measure = 1,

		/// <summary>
		/// Zameri a ziska bod
		/// </summary>
		MeasureAndSave = 2,

		/// <summary>
		/// ZIjizeni aktivni
		/// </summary>
		GPSStatus = 3,

		/// <summary>
		/// Instrumentalni x-pole
		/// </summary>
		XPole = 4,

		/// <summary>
		/// Dalsi bod
		/// </summary>
		NextPoint = 5,

		/// <summary>
		/// Vybrat target
		/// </summary>
		TPSSelectTarget = 6,

		/// <summary>
		/// Prepinani mod jenotky a tps
		/// </summary>
		TPSRobotic = 7,

		/// <summary>
		/// Prepinani prism search
		/// </summary>
		TPSPrismSearch = 8,

		/// <summary>
		/// Start/End line
		/// </summary>
		StartEndLine = 9,
		
		/// <summary>
		/// Prepinani target
		/// </summary>
		SwitchTarget = 10,

		// The actions the XDo settings screen offers for the survey and stakeout screens.
		Nothing = None,
		Image = 11,
		Point = 12,
		Line = 13,
		Area = 14,
		StakeSearch = 15,
		StakePoints = 16,
		StakeLines = 17,
		TPS_Measure = 18,
		TPS_MeasureAutomatically = 19,
		TPS_Point = 20,
		TPS_Line = 21,
		TPS_Area = 22,
		TPS_Backsight = 23,
		TPS_Record = 24,
		TPS_StakeSearch = 25,
		TPS_StakePoints = 26,
		TPS_StakeLines = 27,
		TPS_StakeMeasure = 28,
		TPS_StakeMeasureAutomatically = 29,
		TPS_StakeRecord = 30,
	}
}

namespace XPAD.SmartPole
{
	/// <summary>
	/// Unknown is first, so it is the default value of an unset field.
	/// </summary>
	public enum SmartLocalSystemStatus
	{
		Unknown,
		None,
		Calculated,
		Disconnected,
	}
}
