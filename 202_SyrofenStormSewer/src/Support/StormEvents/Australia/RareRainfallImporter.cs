using System;
using System.Collections.Generic;
using System.Data;

using Syrofen.Support.Library;
using Syrofen.Support.FileParser;

namespace Syrofen.StormSewer.Support.StormEvents.Australia
{
	/// <summary>
	/// Summary description for RareImporter
	/// </summary>
	public class RareRainfallImporter : AustraliaRainfallImporerBase
	{
		public RareRainfallImporter(AustralianIDFCollectionFieldListManager idfCollection, bool isDepthData): base (idfCollection, isDepthData)
		{}

		/// <summary>
		/// Only the "1 in " prefix is removed here; "#", "*" and "%" are kept in rare headers.
		/// </summary>
		public override DataTable Import(string filename, string header)
		{
			// Remove unwanted characters from the header string
			header = header.Replace("1 in ", "");

			// Split header into an array
			string[] columnHeaders = Syrofen.Support.Library.StringLibrary.TokenizeCsv(header);

			// Create file reader textField collection for this import
			TextFieldCollection fields = new TextFieldCollection();

			fields.Add(new TextField(DURATION_FIELD, TypeCode.String));
			
			fields.Add(new TextField(DURATION_IN_MIN_FIELD, TypeCode.Double));

			List<string> columnNames = new List<string>();
			
			// Skip the first two header columns. (Duration and Duration in Min)
			for (int ii = 2; ii < columnHeaders.Length; ii++)
			{
				string header_in = columnHeaders[ii];
				System.Double AEP1x = Syrofen.Support.Library.StringLibrary.ParseDoubleAny(header_in, Double.NaN);

				string fieldSql;
				string fieldHeader;
				// Each parsed value must exactly equal an AEP1x held in
				// AustralianRainfallRunoffData.
				AustralianRainfallRunoff ARR_ = AustralianRainfallRunoffData.Find(delegate (AustralianRainfallRunoff d) { return d.AEP1x == AEP1x; });

				InitializeColumn("RareHeader", ii, ARR_.ARI.ToString(), ARR_.AEP1x.ToString(), out fieldSql, out fieldHeader);

				columnNames.Add(fieldSql);
				fields.Add(new TextField(fieldHeader, TypeCode.Double));
			}

			DataTable table = this.ParseAndAssignColumnCaptions(filename, fields, columnNames);
			ConvertDepthToIntensity(table);
			return table;
		}

	}
}
