/*
 * Reads a delimited job file line by line and applies each recognised record to the project held
 * by the exporter. LoadFile splits every line on the message separator and uses the first field as
 * a section tag to pick one handler. The handler gets the whole split line. The three Read
 * handlers shown walk the remaining fields, split each into a fixed-width key and a trailing
 * value, and update the project's VolumeStore or LineStore. Each of them persists its store to the
 * project database before returning.
 */
using System;
using System.IO;

using Android.App;

using MIRITIA.Core;

namespace Surveying
{
	partial class SurveyExporter
	{
		private const float DefaultScale = 1.0f;

		/// <summary>
		/// Held as a field so the finally block in LoadFile can close whichever reader was opened.
		/// </summary>
		private StreamReader reader;
		private StreamWriter writer;
		/// <summary>
		/// The job being filled; every handler writes into its stores and saves through its
		/// Database.
		/// </summary>
		private CommandLineInvoker project;
		// SurveyExporter.LocalizationWriting.cs reads the job as AppState.
		private CommandLineInvoker AppState { get { return project; } }

		public SurveyExporter(CommandLineInvoker xp)
		{
			project = xp;
			// The writer starts unset, and nothing in LoadFile or its handlers opens it.
			writer = null;
		}

		public void LoadFile(string fileName)
		{
			try
			{
				reader = new StreamReader(fileName);
				String line = reader.ReadLine();
				while (line != null)
				{
					// The first element is the section tag, but the full array, tag included, goes
					// to the handler, which picks its own starting index.
					var array = line.Split(Constantes.c_sepMessageChar);
					if (array.Length > 0)
					{
						string section = array[0];
						// Tags are tested in order and the first match wins; a line whose tag
						// matches none of them is skipped without any message.
						if (section == StringTable.GetString2(13425))
							ReadHeader(array);
						else if (section == StringTable.GetString2(29543))
							ReadGeometry(array);
						else if (section == StringTable.GetString2(29550))
							ReadDimensions(array);
						else if (section == StringTable.GetString2(29557))
							ReadGridNames(array);
						else if (section == StringTable.GetString2(29564))
							ReadElevationSettings(array);
						else if (section == StringTable.GetString2(29571))
							ReadLocalizationSettings(array);
						else if (section == StringTable.GetString2(29578))
							ReadPointCoordinates(array);
						else if (section == StringTable.GetString2(29585))
							ReadStationRecords(array);
						else if (section == StringTable.GetString2(29592))
							LoadProjectionSection(array);
						else if (section == StringTable.GetString2(29599))
							LoadDatumSection(array);
						else if (section == StringTable.GetString2(29606))
							LoadEllipsoidSection(array);
						else if (section == StringTable.GetString2(29613))
							LoadRemarksSection(array);
						else if (section == StringTable.GetString2(29620))
							ImportTopoPoint(array);
						else if (section == StringTable.GetString2(29627))
							ImportFieldbookNote(array);
						else if (section == StringTable.GetString2(29634))
							ImportGpsRecords(array);
						else if (section == StringTable.GetString2(29641))
							ParseGpsMeasure(array);
						else if (section == StringTable.GetString2(29648))
							ParseGpsCovariance(array);
						else if (section == StringTable.GetString2(29655))
							ParseDistanceRecord(array);
						else if (section == StringTable.GetString2(29662))
							ImportFieldbookMeasure(array);
						else if (section == StringTable.GetString2(21058))
							ImportTpsRecords(array);
						else if (section == StringTable.GetString2(29669))
							ImportSurveyDrawing(array);
						else if (section == StringTable.GetString2(29676))
							ImportRectangleDrawing(array);
						else if (section == StringTable.GetString2(29683))
							BuildRectangleFromTwoPoints(array);
						else if (section == StringTable.GetString2(29690))
							BuildRectangleFromThreePoints(array);
						else if (section == StringTable.GetString2(29697))
							BuildRectangleFromThreePointsRecreated(array);
						else if (section == StringTable.GetString2(29704))
							BuildDistanceMeasurement(array);
						else if (section == StringTable.GetString2(29711))
							ImportCirclePoints(array);
						else if (section == StringTable.GetString2(29718))
							AttachGisData(array);
					}

					// Reading stops when ReadLine returns null at end of file.
					line = reader.ReadLine();
				}
			}
			catch (Exception ex)
			{
				// An exception ends the import at the failing line; stores already saved by
				// earlier handlers keep their changes, and the user sees the exception text after
				// a table message.
				MIRITIA.Messages.MessageError(Application.Context, StringTable.GetString2(29725) + MIRITIA.Core.Common.CRCR + ex.Message);
			}
			finally
			{
				// Runs on success and on failure, so the file handle is released either way.
				if (reader != null)
					reader.Close();	// fermer le fichier
			}
		}

		private void ReadHeader(string[] fields)
		{
			// Both the first index and the step come from the resource table, so which fields are
			// examined depends entirely on those values.
			for (int i = ResourceIds.GetInt(160267); i < fields.Length; i += ResourceIds.GetInt(160291))
			{
				// A field is only split once it is longer than this threshold, because Substring
				// throws when asked for characters past the end.
				if (fields[i].Length > ResourceIds.GetInt(160271))
				{
					// The key is a fixed slice of the field; the language or sensitivity value is
					// the rest of the field from a separate offset.
					string value = fields[i].Substring(ResourceIds.GetInt(160275), ResourceIds.GetInt(160279));
					if (value == StringTable.GetString2(29774))
						project.VolumeStore.c_StrLanguage = fields[i].Substring(ResourceIds.GetInt(160283));
					else if (value == StringTable.GetString2(29779))
						project.VolumeStore.c_sensibility = fields[i].Substring(ResourceIds.GetInt(160287));
				}
			}

			// Written once after the loop, even when no field matched, so the store is saved with
			// whatever values it already held.
			project.VolumeStore.Write(project.Database);
		}

		private void ReadGeometry(string[] fields)
		{
			for (int i = ResourceIds.GetInt(160295); i < fields.Length; i += ResourceIds.GetInt(160367))
			{
				if (fields[i].Length > ResourceIds.GetInt(160299))
				{
					// The key picks which unit to change; the option is the text after the key and
					// picks the enum value through the resource table.
					string value = fields[i].Substring(ResourceIds.GetInt(160303), ResourceIds.GetInt(160307));
					string option = fields[i].Substring(ResourceIds.GetInt(160311));
					if (value == StringTable.GetString2(29784))
					{
						// An option matching none of these strings leaves AngleUnit as it was.
						if (option == StringTable.GetString2(29804))
							project.LineStore.DistanceUnits2.AngleUnit = (AngleType)ResourceIds.GetInt(160315);
						else if (option == StringTable.GetString2(29811))
							project.LineStore.DistanceUnits2.AngleUnit = (AngleType)ResourceIds.GetInt(160319);
						else if (option == StringTable.GetString2(29820))
							project.LineStore.DistanceUnits2.AngleUnit = (AngleType)ResourceIds.GetInt(160323);
						else if (option == StringTable.GetString2(29827))
							project.LineStore.DistanceUnits2.AngleUnit = (AngleType)ResourceIds.GetInt(160327);
					}
					else if (value == StringTable.GetString2(29789))
					{
						// Same pattern for distance units: five recognised options, and any other
						// option leaves DistanceUnit unchanged.
						if (option == StringTable.GetString2(29834))
							project.LineStore.DistanceUnits2.DistanceUnit = (MIRITIA.Core.DistanceUnits)ResourceIds.GetInt(160331);
						else if (option == StringTable.GetString2(29845))
							project.LineStore.DistanceUnits2.DistanceUnit = (MIRITIA.Core.DistanceUnits)ResourceIds.GetInt(160335);
						else if (option == StringTable.GetString2(29854))
							project.LineStore.DistanceUnits2.DistanceUnit = (MIRITIA.Core.DistanceUnits)ResourceIds.GetInt(160339);
						else if (option == StringTable.GetString2(29867))
							project.LineStore.DistanceUnits2.DistanceUnit = (MIRITIA.Core.DistanceUnits)ResourceIds.GetInt(160343);
						else if (option == StringTable.GetString2(29880))
							project.LineStore.DistanceUnits2.DistanceUnit = (MIRITIA.Core.DistanceUnits)ResourceIds.GetInt(160347);
					}
					else if (value == StringTable.GetString2(29794))
					{
						// Slope has two recognised options; others leave SlopeUnit unchanged.
						if (option == StringTable.GetString2(13888))
							project.LineStore.DistanceUnits2.SlopeUnit = (SlopeType)ResourceIds.GetInt(160351);
						else if (option == StringTable.GetString2(29897))
							project.LineStore.DistanceUnits2.SlopeUnit = (SlopeType)ResourceIds.GetInt(160355);
					}
					else if (value == StringTable.GetString2(29799))
					{
						// Unlike the groups above, this one has an else, so any other option,
						// including an empty one, sets the second angle value.
						if (option == StringTable.GetString2(29811))
							project.LineStore.DistanceUnits2.AngleUnit = (AngleType)ResourceIds.GetInt(160359);
						else
							project.LineStore.DistanceUnits2.AngleUnit = (AngleType)ResourceIds.GetInt(160363);
					}
				}
			}

			// One save covers all unit changes from this line.
			project.LineStore.Save(project.Database);
		}

		private void ReadDimensions(string[] fields)
		{
			for (int i = ResourceIds.GetInt(160371); i < fields.Length; i += ResourceIds.GetInt(160423))
			{
				if (fields[i].Length > ResourceIds.GetInt(160375))
				{
					// Several keys here are the same table strings tested in ReadGeometry, but in
					// this record they choose a decimal count instead of a unit.
					string value = fields[i].Substring(ResourceIds.GetInt(160379), ResourceIds.GetInt(160383));
					string option = fields[i].Substring(ResourceIds.GetInt(160387));
					// The parsed integer is cast to short; in the default unchecked context a
					// value outside the short range keeps only its low 16 bits.
					if (value == StringTable.GetString2(29784))
						project.LineStore.Precision.AngleDecimals = (short)MIRITIA.Core.Common.StringToInt(option);
					else if (value == StringTable.GetString2(29902))
						project.LineStore.Precision.CoordinateDecimals = (short)MIRITIA.Core.Common.StringToInt(option);
					else if (value == StringTable.GetString2(4060))
						project.LineStore.Precision.HeightDecimals = (short)MIRITIA.Core.Common.StringToInt(option);
					else if (value == StringTable.GetString2(29789))
						project.LineStore.Precision.DistanceDecimals = (short)MIRITIA.Core.Common.StringToInt(option);
					else if (value == StringTable.GetString2(29907))
						project.LineStore.Precision.AreaDecimals = (short)MIRITIA.Core.Common.StringToInt(option);
					else if (value == StringTable.GetString2(29794))
						project.LineStore.Precision.SlopeDecimals = (short)MIRITIA.Core.Common.StringToInt(option);
					else if (value == StringTable.GetString2(29799))
						project.LineStore.Precision.SlopeAngleDecimals = (short)MIRITIA.Core.Common.StringToInt(option);
				}
			}

			// Saved once after all fields, as in ReadGeometry.
			project.LineStore.Save(project.Database);
		}
	}
}
