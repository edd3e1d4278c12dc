using System.Linq;
using Syrofen.StormSewer.Support.InRoads.Data;

namespace Syrofen.StormSewer.Support.InRoads.Export
{
	/// <summary>
	/// The IDF exporter's global storm: it is the data set's IDF
	/// table (the last one the IDF import wrote), turned back into the file's rows as
	/// InRoadsIDFImporter.WriteToLibrary turns the file into it: a row per duration (in hours) with a
	/// depth per frequency. With no table, m_IDFTable stays null and ExportFile writes nothing.
	/// </summary>
	public partial class InRoadsIDFExporter
	{
		private void GetGlobalStorm()
		{
			var idf = m_DomainDataSet.IdfMgr().Tables.LastOrDefault();
			if (idf == null)
				return;
			m_IDFTable = new InRoadsIDF();
			m_IDFTable.NumberOfFrequencies = idf.Frequencies.Count;
			foreach (var frequency in idf.Frequencies)
				m_IDFTable.Frequencies.Add(double.Parse(frequency.Label, System.Globalization.CultureInfo.InvariantCulture));
			foreach (int duration in idf.Durations)
			{
				InRoadsIDFReturnPeriod period = new InRoadsIDFReturnPeriod();
				period.Period = duration / 60.0;
				foreach (var frequency in idf.Frequencies)
					period.Values.Add(idf.Depth(duration, frequency.DatabaseKey));
				m_IDFTable.ReturnPeriods.Add(period);
			}
		}
	}
}
