/*
 * Looks up point IDs in two in-memory collections and produces point names that the survey does
 * not yet use. Every naming method picks a starting candidate, then keeps passing it to
 * GetNextName while Survey still finds a point with that name. The candidate is either the stored
 * last name in LineStore, advanced once, or, if that name is empty, a string-table entry or a slot
 * of pointNames. Survey, LineStore and the lists must be assigned before these methods run.
 */
using System.Collections.Generic;

namespace Surveying
{
	public partial class CommandLineInvoker
	{
		/// <summary>
		/// Scanned first by TryFindPoint; the first entry with a matching ID supplies the position.
		/// </summary>
		private System.Collections.Generic.List<XPAD.Document.ModifiedTopoPoint> modifiedPoints;
		/// <summary>
		/// Only membership matters here: a match sets isListed and never touches the position.
		/// </summary>
		private System.Collections.Generic.List<uint> pointIds;

		/// <summary>
		/// Fallback seed names, read at indexes 0 to 3, so at least four entries are needed before
		/// NextPointNameFromList7 is called.
		/// </summary>
		private string[] pointNames;
		
		public XPAD.Survey.SurveyDocument Survey;
		public MeasurementSettings LineStore;

		/// <summary>
		/// Returns true when the ID is in either list. Example: an ID only in pointIds returns true
		/// with isListed true and position left as the caller passed it. An ID in both lists takes
		/// the modified position and also sets isListed.
		/// </summary>
		public bool TryFindPoint(uint id
			, ref MIRITIA.Core.XYZPoint position, out bool isListed)
		{
			bool found = false;
			isListed = false;

			XPAD.Document.ModifiedTopoPoint modified;
			for (int n = 0; n < modifiedPoints.Count; n += 1)
			{
				modified = modifiedPoints[n];
				if (modified.ID == id)
				{
					position = modified.Position;
					found = true;
					break;
				}
			}

			uint listedId;
			for (int n = 0; n < pointIds.Count; n += 1)
			{
				listedId = pointIds[n];
				if (listedId == id)
				{
					isListed = true;
					found = true;
					break;
				}
			}

			return found;
		}

		public string NextPointName()
		{
			string name;

			// An empty stored name means nothing was measured yet, so the string-table default is
			// used unadvanced; otherwise the last name is advanced once.
			if (LineStore.LastPoint.PointName.Length == 0)
			{
				name = StringTable.GetString2(15691);
			}
			else
				name = MIRITIA.Core.Common.GetNextName(LineStore.LastPoint.PointName);
			
			XPAD.Survey.TTopoPoint tempPoint;
			// Skips every taken name. Example: if the seed and its successor both exist in the
			// survey, the name is advanced twice.
			while (Survey.FindPointByName(name, false, false, out tempPoint))
				name = MIRITIA.Core.Common.GetNextName(name);

			return name;
		}

		public string NextPointNameFromList2()
		{
			string name;

			// The fallback comes from pointNames[0] as it is, not advanced, though the loop below
			// still skips it if taken.
			if (LineStore.Report.LastPointName2.Length == 0)
				name = pointNames[0];
			else
				name = MIRITIA.Core.Common.GetNextName(LineStore.Report.LastPointName2);

			XPAD.Survey.TTopoPoint tempPoint;
			while (Survey.FindPointByName(name, false, false, out tempPoint))
				name = MIRITIA.Core.Common.GetNextName(name);

			return name;
		}

		public string NextPointNameFromList3()
		{
			string name;

			if (LineStore.Report.LastPointName3.Length == 0)
				name = pointNames[1];
			else
				name = MIRITIA.Core.Common.GetNextName(LineStore.Report.LastPointName3);

			XPAD.Survey.TTopoPoint tempPoint;
			while (Survey.FindPointByName(name, false, false, out tempPoint))
				name = MIRITIA.Core.Common.GetNextName(name);

			return name;
		}

		public string NextPointNameFromList4()
		{
			string name;

			if (LineStore.Report.LastPointName4.Length == 0)
				name = pointNames[2];
			else
				name = MIRITIA.Core.Common.GetNextName(LineStore.Report.LastPointName4);

			XPAD.Survey.TTopoPoint tempPoint;
			while (Survey.FindPointByName(name, false, false, out tempPoint))
				name = MIRITIA.Core.Common.GetNextName(name);

			return name;
		}

		public string NextPointNameFromList5()
		{
			string name;

			if (LineStore.Report.LastPointName5.Length == 0)
			{
				name = StringTable.GetString2(15698);
			}
			else
				name = MIRITIA.Core.Common.GetNextName(LineStore.Report.LastPointName5);

			XPAD.Survey.TTopoPoint tempPoint;
			while (Survey.FindPointByName(name, false, false, out tempPoint))
				name = MIRITIA.Core.Common.GetNextName(name);

			return name;
		}

		public string NextPointNameFromList6()
		{
			string name;

			if (LineStore.Report.LastPointName6.Length == 0)
			{
				name = StringTable.GetString2(15713);
			}
			else
				name = MIRITIA.Core.Common.GetNextName(LineStore.Report.LastPointName6);

			XPAD.Survey.TTopoPoint tempPoint;
			while (Survey.FindPointByName(name, false, false, out tempPoint))
				name = MIRITIA.Core.Common.GetNextName(name);

			return name;
		}

		public string NextPointNameAfter(string nextToBeUsedAsTemporarySpeedOptimization)
		{
			// The argument is always advanced at least once, so it is never returned itself, even
			// when unused.
			string name = MIRITIA.Core.Common.GetNextName(nextToBeUsedAsTemporarySpeedOptimization);
			XPAD.Survey.TTopoPoint tempPoint;
			while (Survey.FindPointByName(name, false, false, out tempPoint))
				name = MIRITIA.Core.Common.GetNextName(name);

			return name;
		}

		public string NextPointNameFromList7()
		{
			string name;

			// Falls back to pointNames[3], the highest index this code reads.
			if (LineStore.Report.LastPointName7.Length == 0)
				name = pointNames[3];
			else
				name = MIRITIA.Core.Common.GetNextName(LineStore.Report.LastPointName7);

			XPAD.Survey.TTopoPoint tempPoint;
			while (Survey.FindPointByName(name, false, false, out tempPoint))
				name = MIRITIA.Core.Common.GetNextName(name);

			return name;
		}
	}
}
