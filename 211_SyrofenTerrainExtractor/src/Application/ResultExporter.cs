using System.IO;

using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.TerrainExtractor.Forms;
using Syrofen.TerrainExtractor.Support;

namespace Syrofen.TerrainExtractor.Application
{
	/// <summary>
	/// Utility class for exporting TERex results to a file of a particular <see cref="ExportFormat"/>.
	/// </summary>
	public class ResultExporter
	{
		#region Constructors (1)

		/// <summary>
		/// Initializes a new instance of the <see cref="ResultExporter"/> class.
		/// </summary>
		public ResultExporter()
		{}

		#endregion Constructors

		#region Methods (1)

		/// <summary>
		/// Exports a list of <see cref="TRexElevationResult"/> to a file as either a tab delimited or comma delimited file, as specified
		/// by the export format.
		/// </summary>
		/// <param name="filename">The filename.</param>
		/// <param name="format">The format.</param>
		/// <param name="manager">The manager.</param>
		/// <param name="elevationFormatter">The elevation formatter.</param>
		/// <remarks>
		/// Elevations are stored in feet.
		/// </remarks>
		public static void ExportResults(string filename, ExportFormat format,
			TRexElevationResultManager manager, NumericFormatter elevationFormatter)
		{
			// The file is overwritten, not appended to. An exception before Close leaves the
			// writer open until it is finalized.
			StreamWriter writer = new StreamWriter(filename, false);

			// column headers
			writer.Write(TextManager.Current["eewLabel"]);
			// Only tab and comma add a separator. Any other format value runs the label and
			// elevation together with no delimiter.
			switch (format)
			{
				case ExportFormat.TabDelimited:
					writer.Write("\t");
					break;
				case ExportFormat.CommaDelimited:
					writer.Write(",");
					break;
			}
			writer.Write(TextManager.Current["eewGround_Elevation"]);
			writer.WriteLine();

			foreach (TRexElevationResult result in manager.Elements())
			{
				writer.Write(result.Label);
				switch (format)
				{
					case ExportFormat.TabDelimited:
						writer.Write("\t");
						break;
					case ExportFormat.CommaDelimited:
						writer.Write(",");
						break;
				}
				// Elevations are held in feet, so the formatter is told the source unit is feet.
				// It converts to its own display unit.
				writer.Write(elevationFormatter.StringFromDoubleUnit(result.Elevation, Unit.Feet));
				writer.WriteLine();
			}

			// Flush before Close keeps the last buffered rows from being lost.
			writer.Flush();
			writer.Close();
		}

		#endregion Methods
	}
}
