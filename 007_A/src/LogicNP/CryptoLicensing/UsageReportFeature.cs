using System;
using System.Collections;


namespace LogicNP.CryptoLicensing
{
	/// <summary>
	/// Represents a feature used in the usage reports.  A feature
	/// can be an activity and has a start time, end time, and list
	/// of custom data.
	/// </summary>
	public class UsageReportFeature
	{
		/// <summary>
		/// Never set by the constructor, so EntryID stays null until assigned elsewhere in the
		/// assembly.
		/// </summary>
		internal string entryID;
		internal DateTime startTime;
		internal DateTime endTime;
		internal string name;
		internal Hashtable customData;

		internal UsageReportFeature(string name, DateTime startTime, DateTime endTime)
		{
			this.name = name;
			this.startTime = startTime;
			this.endTime = endTime;
		}

		/// <summary>
		/// Returns the entry ID.
		/// </summary>
		public string EntryID { get { return entryID; } }

		/// <summary>
		/// Returns the start time.
		/// </summary>
		public DateTime StartTime { get { return startTime; } }

		/// <summary>
		/// Returns the end time.
		/// </summary>
		public DateTime EndTime { get { return endTime; } }

		/// <summary>
		/// Returns the name.
		/// </summary>
		public string Name { get { return name; } }

		/// <summary>
		/// Returns the custom data.
		/// </summary>
		public System.Collections.IDictionary CustomData
		{
			get
			{
				// Created on first read, so reading CustomData always yields a non-null
				// dictionary; callers may add entries to it directly.
				if (customData == null)
					customData = new Hashtable();
				return customData;
			}
		}

		internal bool HasCustomData
		{
			get
			{
				// A null table means CustomData was never read; an empty one means it was read but
				// nothing was added. Both count as no custom data.
				if (customData != null)
					return customData.Count > 0;
				return false;
			}
		}
	}
}
