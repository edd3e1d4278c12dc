namespace Syrofen.Calculations.StormSewer.Support
{
	#region Using Directives

	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using Syrofen.Support.NumericalMethods;

	#endregion

	/// <summary>
	/// Writes the DTM surface elevations along links to a binary file.
	/// </summary>
	public class LinkDTMElevationWriter
	{
		#region Private Members

		private IDTMSurfaceReader m_dtmSurfaceReader;

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="LinkDTMElevationWriter"/> class.
		/// </summary>
		/// <param name="dtmSurfaceReader">The DTM surface reader.</param>
		public LinkDTMElevationWriter(IDTMSurfaceReader dtmSurfaceReader)
		{
			m_dtmSurfaceReader = dtmSurfaceReader;
		}

		/// <summary>
		/// Writes the link DTM elevation to file.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		public void WriteLinkDTMElevationToFile(string fileName)
		{
			// File layout: an int link count, then for each link its int ID, an int point count
			// and that many float (x, y) pairs. Coordinates are narrowed from double to float.
			FileStream writeFileStream = File.Create(fileName);
			BinaryWriter writer = new BinaryWriter(writeFileStream);

			IList<int> linkIDs = m_dtmSurfaceReader.LinkIDs;
			writer.Write(linkIDs.Count);

			for (int i = 0; i < linkIDs.Count; i++)
			{
				int linkId = linkIDs[i];
				writer.Write(linkId);

				IList<Point> linkSurfaceElevations = m_dtmSurfaceReader.ReadLinkSurfaceElevations(linkId);
				writer.Write(linkSurfaceElevations.Count);
				for (int j = 0; j < linkSurfaceElevations.Count; j++)
				{
					Point point = linkSurfaceElevations[j];
					float x = (float)point.X;
					float y = (float)point.Y;

					writer.Write(x);
					writer.Write(y);
				}
			}

			// Closing the writer also closes the underlying file stream. An exception raised
			// earlier leaves both open, because nothing here disposes them.
			writer.Close();
		}
	}
}
