using System;
using System.Collections.Generic;
using System.Data;

using Syrofen.Support.Library;
using Syrofen.Support.FileParser;

namespace Syrofen.StormSewer.Support.StormEvents.Australia
{
	/// <summary>
	/// Summary description for IFDImporter
	/// </summary>
	public class IFDRainfallImporter : AustraliaRainfallImporerBase
	{
		public IFDRainfallImporter(AustralianIDFCollectionFieldListManager idfCollection, bool isDepthData)
			: base(idfCollection, isDepthData)
		{}

		/// <summary>
		/// The layout is the same as the frequent import, but here event columns are keyed by
		/// annual exceedance probability.
		/// </summary>
		public override DataTable Import(string filename, string header)
		{
			// Remove unwanted characters from the header string
			header = header.Replace("#", "");
			header = header.Replace("*", "");
			// Removing "%" lets a header such as "1%" parse as 1.
			header = header.Replace("%", "");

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
				System.Double AEP = Syrofen.Support.Library.StringLibrary.ParseDoubleAny(header_in, Double.NaN);
				
				string fieldSql;
				string fieldHeader;
				// Each event header must parse to an AEP held in AustralianRainfallRunoffData, and
				// equality is exact.
				AustralianRainfallRunoff ARR_ = AustralianRainfallRunoffData.Find(delegate(AustralianRainfallRunoff d) { return d.AEP == AEP; });
				
				InitializeColumn("IFDHeader", ii, ARR_.ARI.ToString(), ARR_.AEP.ToString(), out fieldSql, out fieldHeader);
				
				columnNames.Add(fieldSql);
				fields.Add(new TextField(fieldHeader, TypeCode.Double));
				
			}

			// fields and columnNames are filled in the same loop order, and the parse depends on
			// the two staying in step.
			DataTable table = this.ParseAndAssignColumnCaptions(filename, fields, columnNames);

			ConvertDepthToIntensity(table);
			
			return table;
		}

	}
}
