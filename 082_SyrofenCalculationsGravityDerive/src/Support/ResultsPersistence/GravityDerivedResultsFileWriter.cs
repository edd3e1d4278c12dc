/*
 * Writes a scenario's tap elevations to a binary file in this order: magic number, version, tap
 * count, one ID and elevation pair per tap, and the magic number again. The file goes to the base
 * class's CurrentFilePath, which is the scenario's tap results file unless an explicit file name
 * was given to the constructor. Write stores the list in a field that the private step methods
 * then read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain;
using System.IO;
using Syrofen.Domain.StormSewer.Library.DataLoaders;

namespace Syrofen.Calculations.GravityDerived.Support.ResultsPersistence
{
	public class GravityDerivedResultsFileWriter: GravityDerivedResultsIOBase
	{
		#region Class Members

		private IList<ITapNodeData> _TapData;

		/// <summary>
		/// Written straight after the leading magic number so the layout can be identified.
		/// </summary>
		public const Int32 EXPECTED_VERSION = 100;

		public const Int32 MAGIC_NUMBER = 516114522;

		#endregion // Class Members

		#region Construction

		public GravityDerivedResultsFileWriter(int scenarioID, IDomainDataSet dataSet)
			: base(dataSet, scenarioID)
		{
		}

		public GravityDerivedResultsFileWriter(string fileName)
			: base(fileName)
		{
		}

		#endregion // Construction

		#region Public Methods

		public void Write(IList<ITapNodeData> tapData)
		{
			_TapData = tapData;

			// FileMode.Create overwrites any existing file, and the using block closes the stream
			// even if a write throws.
			using (BinaryWriter writer = new BinaryWriter(File.Open(CurrentFilePath, FileMode.Create)))
			{
				WriteMagicNumber(writer);
				WriteVersion(writer);

				WriteTapCount(writer);
				WriteTapData(writer);

				// The magic number is repeated at the end, so a file cut short lacks its closing
				// marker.
				WriteMagicNumber(writer);
			}
		}

		private void WriteMagicNumber(BinaryWriter writer)
		{
			writer.Write(MAGIC_NUMBER);
		}

		private void WriteTapCount(BinaryWriter writer)
		{
			writer.Write(_TapData.Count);
		}

		private void WriteVersion(BinaryWriter writer)
		{
			writer.Write(EXPECTED_VERSION);
		}

		private void WriteTapData(BinaryWriter writer)
		{
			foreach (ITapNodeData nodeData in _TapData)
			{
				// Records follow list order, and their number matches the count written before
				// them.
				writer.Write(nodeData.ID);
				writer.Write(nodeData.Elevation);
			}
		}

		#endregion // Public Methods
	}
}
