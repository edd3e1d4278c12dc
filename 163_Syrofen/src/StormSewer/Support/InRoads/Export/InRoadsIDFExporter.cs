/*
 * Writes the storm IDF table to a text file. GetGlobalStorm, defined elsewhere in this partial
 * class, must fill m_IDFTable first; if it stays null, nothing is written. The file holds
 * localized header lines, the frequency count, one row of frequencies, and then one row per return
 * period. The method returns 0 on success and -1 on a null table or any exception.
 */
using System;
using System.IO;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.Domain;

namespace Syrofen.StormSewer.Support.InRoads.Export
{
	public partial class InRoadsIDFExporter
	{
		InRoadsIDF m_IDFTable = null;
		IDomainDataSet m_DomainDataSet;

		public InRoadsIDFExporter(IDomainDataSet pDomainDataSet)
		{
			m_DomainDataSet = pDomainDataSet;
		}

		public int ExportFile(string fileName)
		{
			// ExportFile depends on this call to populate m_IDFTable.
			GetGlobalStorm();
			if( m_IDFTable == null )
			{
				return -1;
			}

			StreamWriter sw = null;
			try
			{
				sw = new StreamWriter(fileName);
	
				sw.WriteLine(TextManager.Current["IDFHeaderImperial"]);
				sw.WriteLine(";");
				sw.WriteLine(TextManager.Current["IDFHeader1"]);
				sw.WriteLine(TextManager.Current["IDFHeader2"]);
				sw.WriteLine(TextManager.Current["IDFHeader3"]);
				sw.WriteLine(TextManager.Current["IDFHeader4"]);
				sw.WriteLine(TextManager.Current["IDFHeader5"]);
				sw.WriteLine(";");
				sw.WriteLine(";");
				sw.WriteLine(TextManager.Current["IDFHeader6"]);
				sw.WriteLine(TextManager.Current["IDFHeader7"]);
				sw.WriteLine(";--------------------------------------------------------------------------");
	
				int numFreq = m_IDFTable.NumberOfFrequencies;
	
				// Writes the NumberOfFrequencies property, while the row below iterates
				// Frequencies.Count.
				sw.WriteLine("  " + numFreq.ToString() );
				string line;
				line = "          ";
				for(int col = 0; col < m_IDFTable.Frequencies.Count; col++)
				{
					// The unboxing cast needs a boxed double, or an InvalidCastException sends
					// control to the catch. For example, 15.0 becomes "15" left-aligned in 10
					// characters.
					line += String.Format("{0,-10:F0}", (double) m_IDFTable.Frequencies[col]);
				}
				sw.WriteLine(line);
				sw.WriteLine(";--------------------------------------------------------------------------");
	
				for(int r = 0; r < m_IDFTable.ReturnPeriods.Count; r++)
				{
					InRoadsIDFReturnPeriod pReturnPeriod = m_IDFTable.ReturnPeriods[r] as InRoadsIDFReturnPeriod;
					
					line = "";
					// The period is right-aligned in 4 characters, so 10 becomes "  10".
					line = String.Format("{0, 4}", pReturnPeriod.Period);
	
					for(int c = 0; c < pReturnPeriod.Values.Count; c++)
					{
						// Each value is right-aligned in 10 characters with two decimals, so 3.456
						// becomes "      3.46".
						line += String.Format("{0, 10:F2}",(double) pReturnPeriod.Values[c]);
					}
					sw.WriteLine(line);
				}
	
				// Closing flushes the buffered lines to disk before the method returns 0.
				sw.Close();

			}
			catch(Exception)
			{
				// Any I/O, formatting or cast failure is reported only as -1.
				return -1;
			}
		
			return 0;
		}
	}
}
