using System;
using System.Collections.Generic;
using System.Data;

using Syrofen.Support.Library;
using Syrofen.Support.FileParser;

namespace Syrofen.StormSewer.Support.StormEvents.Australia
{
	/// <summary>
	/// Summary description for FrequentImporter
	/// </summary>
	public class FrequentRainfallImporter : AustraliaRainfallImporerBase
	{
		public FrequentRainfallImporter(AustralianIDFCollectionFieldListManager idfCollection, bool isDepthData): base (idfCollection, isDepthData)
		{}

		/// <summary>
		/// The header must start with the Duration and Duration in Min columns, followed by one
		/// column per exceedance-per-year event.
		/// </summary>
		public override DataTable Import(string filename, string header)
		{
			// Remove unwanted characters from the header string
			header = header.Replace("#", "");
			header = header.Replace("*", "");
			// Removing "EY" lets a header such as "0.5EY" parse as 0.5.
			header = header.Replace("EY", "");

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
				System.Double EY = Syrofen.Support.Library.StringLibrary.ParseDoubleAny(header_in, Double.NaN);

				string fieldSql;
				string fieldHeader;
				// The match uses exact double equality, so each parsed header must equal an EY
				// value held in AustralianRainfallRunoffData.
				AustralianRainfallRunoff ARR_ = AustralianRainfallRunoffData.Find(delegate (AustralianRainfallRunoff d) { return d.EY == EY; });

				InitializeColumn("FrequenthHeader", ii, ARR_.ARI.ToString(), ARR_.EY.ToString(), out fieldSql, out fieldHeader);

				// columnNames holds only the event columns, so its entries sit two places behind
				// their matching fields.
				columnNames.Add(fieldSql);
				fields.Add(new TextField(fieldHeader, TypeCode.Double));
			}

			DataTable table = this.ParseAndAssignColumnCaptions(filename, fields, columnNames);

			ConvertDepthToIntensity(table);
			
			return table;
		}

	}
}
