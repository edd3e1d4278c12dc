/*
 * Reads an ASCII IDF table file into a results list of intensity columns. Parse first scans for a
 * line naming the unit system and returns false if the file ends before finding one. After that,
 * lines starting with ';' are skipped: the first other line gives the column count, the next gives
 * one return period label per column, and each later non-blank line is a duration in minutes
 * followed by intensities. In a finally block, IsLoading is lowered and Commit runs, so Commit
 * also runs on the false return and when parsing throws.
 */
using System;
using System.IO;
using System.Text;

using Syrofen.Support.Units;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

using Syrofen.Framework;
using Syrofen.Domain;

namespace Syrofen.StormSewer.Support.StormEvents
{
	/// <summary>
	/// Reads IDF tables from an InRoads IDF file.
	/// </summary>
	public class InRoadsIDFFile
	{
		#region Constants
		
		/// <summary>
		/// The first two are matched against the text after " - " on a line that splits into
		/// exactly two parts. The last two must equal the whole line, including the leading ';' and
		/// spaces.
		/// </summary>
		private const string METRIC_UNITS				= "Metric Units";
		private const string IMPERIAL_UNITS				= "Imperial Units";
		private const string USCUSTOMARY_UNITS			= ";  U.S. CUSTOMARY (CU) UNITS";
		private const string METRICSI_UNITS				= ";  METRIC (SI) UNITS";

		#endregion

		#region Members

		#endregion

		#region Constructors

		public InRoadsIDFFile(IDomainDataSet domainDataSet)
		{
			DomainDataSet = domainDataSet;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Parses the specified file.
		/// </summary>
		/// <param name="filename">The filename.</param>
		/// <param name="idfCollection">The IDF collection.</param>
		/// <returns></returns>
		public bool Parse(String filename, IIDFCollectionFieldListManager idfCollection)
		{
			using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				StreamReader sr = new StreamReader(fs, Encoding.ASCII);
				try
				{
					idfCollection.IsLoading = true;
					String line = sr.ReadLine();

					//detect unit
					UnitSystem unitSystem = GetUnitSystem(line);
					if ( unitSystem == UnitSystem.None)
					{
						// Reads on until a unit line is found; reaching the end returns false, and
						// the finally block still commits.
						while(unitSystem == UnitSystem.None && line != null)
						{
							line = sr.ReadLine();
							if (line == null)
							{
								break;
							}
							unitSystem = GetUnitSystem(line);
						}

						if (line == null)
						{
							return false;
						}
					}

					// State 0 expects the column count, state 1 the return period labels, and any
					// later state data rows.
					int state = 0;
					int columns = 0;
					String[] returnPeriods = new String[0];
					FieldCollection fields = new FieldCollection();
					line = sr.ReadLine();
					while(line != null)
					{
						if (line.StartsWith(";") == false)
						{
							//parse
							if (state == 0)
							{
								// int.Parse throws on a count line that is not a plain integer.
								columns = int.Parse(line.Trim());
								state++;
							}
							else if (state == 1)
							{
								//return periods
								returnPeriods = GetReturnPeriods(line, columns);
								// start parasing
								for (int i=0; i<returnPeriods.Length; i++)
								{
									// Each label gets a new column with a fresh Guid, in file
									// order, so fields[i] is the column for the i-th label.
									Guid guid = Guid.NewGuid();
									IField idf = idfCollection.AddReturnEvent(returnPeriods[i], guid);
									fields.Add(idf);
								}
								
								state++;
							}
							else if (line.Trim().Length > 0)
							{
								// data line
								AddDuration(idfCollection, fields, line, unitSystem);
							}
						}

						line = sr.ReadLine();
					}
				}
				finally
				{
					sr.Close();
					idfCollection.IsLoading = false;
					idfCollection.Commit();
				}
			}

			return true;
		}

		/// <summary>
		/// Gets the unit system.
		/// </summary>
		/// <param name="line">The line.</param>
		/// <returns></returns>
		private UnitSystem GetUnitSystem(String line)
		{
			if (line == null)
			{
				return UnitSystem.None;
			}

			// For "Name - Metric Units" the split gives two tokens, and the second one selects Si.
			// A line that does not split into exactly two parts is compared whole against the
			// commented forms.
			String[] tokens = line.Split(new string[] {" - "}, StringSplitOptions.RemoveEmptyEntries);
			if (tokens.Length == 2)
			{
				String unit = tokens[1].Trim();
				if (unit == METRIC_UNITS)
				{
					return UnitSystem.Si;
				}
				else if (unit == IMPERIAL_UNITS)
				{
					return UnitSystem.UsCustomary;
				}
			}
			else
			{
				if (line == USCUSTOMARY_UNITS)
				{
					return UnitSystem.UsCustomary;
				}
				else if (line == METRICSI_UNITS)
				{
					return UnitSystem.Si;
				}
			}
			return UnitSystem.None;
		}

		/// <summary>
		/// Adds the duration.
		/// </summary>
		/// <param name="idfCollection">The IDF collection.</param>
		/// <param name="fields">The fields.</param>
		/// <param name="line">The line.</param>
		/// <param name="unitSystem">The unit system.</param>
		private void AddDuration(IIDFCollectionFieldListManager idfCollection, FieldCollection fields, String line, UnitSystem unitSystem)
		{
			// Tokens are split on tabs and spaces, and the first token is the duration. With three
			// columns, the line "5 4.1 3.2" has three tokens, passes the count check and fills
			// only the first two columns.
			String[] tokens = line.Split(new char[]{'\t', ' '}, StringSplitOptions.RemoveEmptyEntries);
			
			if (tokens.Length < fields.Count)
			{
				throw new IndexOutOfRangeException();
			}

			double duration = StringLibrary.ParseDouble(tokens[0], double.NaN, System.Globalization.NumberStyles.Any);
			// A line whose first token is not a number adds no row; a non-numeric intensity leaves
			// that cell unset.
			if (double.IsNaN(duration) == false)
			{
				int rowIndex = idfCollection.AddDuration(duration, UnitConversionManager.UnitIndex.Minutes);

				for (int i=1; i<tokens.Length; i++)
				{
					double intensity = StringLibrary.ParseDouble(tokens[i], double.NaN, System.Globalization.NumberStyles.Any);
					// The column's working unit is set before each write, so the value is read as
					// mm/h for Si files and as in/h for U.S. customary files.
					if (double.IsNaN(intensity) == false)
					{
						//set unit index;
						if (unitSystem == UnitSystem.Si)
						{
							(fields[i - 1] as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.MilliMetersPerHour;
						}
						else if (unitSystem == UnitSystem.UsCustomary)
						{
							(fields[i - 1] as IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.InchesPerHour;
						}
						(fields[i - 1] as IEditField).SetValue(rowIndex, intensity);
					}
				}
			}
		}
		
		/// <summary>
		/// Gets the return periods.
		/// </summary>
		/// <param name="line">The line.</param>
		/// <param name="nReturnPeriods">The n return periods.</param>
		/// <returns></returns>
		private string[] GetReturnPeriods(string line, int nReturnPeriods)
		{
			// Space-separated labels are tried first; if their count differs from the column
			// count, the line is split on tabs instead, and a second mismatch throws. A line
			// "2\t5\t10" with three columns gives one space token, then three tab tokens.
			String[] returnPeriods = line.Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries);
            
			if (returnPeriods.Length != nReturnPeriods)
			{
				returnPeriods = line.Split(new char[] {'\t'}, StringSplitOptions.RemoveEmptyEntries);
				if (returnPeriods.Length != nReturnPeriods)
				{
					throw new IndexOutOfRangeException();
				}
			}

			return returnPeriods;
		}

		#endregion

		#region Properties
		
		/// <summary>
		/// Gets or sets the domain data set.
		/// </summary>
		/// <value>The domain data set.</value>
		private IDomainDataSet DomainDataSet
		{
			get;
			set;
		}

		#endregion
	}
}
