using System;
using System.IO;
using System.Text.RegularExpressions;
using Syrofen.Melrevik.Importer.FenleLix.Exceptions;
using System.Diagnostics;

namespace Syrofen.Melrevik.Importer.FenleLix
{
	/// <summary>
	/// Summary description for GlobalVariables.
	/// </summary>
	public partial class GlobalVariables
	{
		public string CV;

		public GlobalVariables()
		{
		}

		public void ReadBlock(StreamReader astreamReader)
		{
			try
			{
				int lineNumber = 0;
					
				System.Text.RegularExpressions.Regex RegSpaceMatch = new Regex( @"\s+" );

				// The block is assumed to be exactly 21 lines; all are read so the stream ends up
				// past the block.
				for (lineNumber = 0; lineNumber < 21; lineNumber++)
				{
					string strline = FenleLixFile.ReadNextLine( astreamReader );

					// The fourteenth line carries the CV coefficient as its third
					// whitespace-separated field.
					if (lineNumber == 13)
					{
						// CV is this field
						// 'The Global Variables block for the SWMM runoff calculation method (2) is:
						// '        Antecedent Moisture Correction for Rational Formula [1.25] '1.0 
						// '        Horton infiltration decay rate in 1/hour
						// '        Horton lmax infiltration rate minimum in/hour
						// '        Horton rmax infiltration rate maximum in/hour
						// '        CV COEFFICIENT FOR HADEN RUNOFF HYDROGRAPH
						String[] strResults = RegSpaceMatch.Split(strline.Trim());
						
						// At least five fields are required, matching the five values listed
						// above.
						if (strResults.Length < 5)
						{
							throw new FenleLixImportInvalidFileFormat();
						}

						// An unusable CV value is replaced with "0" rather than failing the
						// import.
						if (!IsValidCVField(strResults[2]) )
						{
							strResults[2]="0";
						}
 
						CV=strResults[2];
					}

					Debug.WriteLine( lineNumber.ToString() + "  " + strline );
				}
			}
			catch ( FormatException ex )
			{
				throw new FenleLixImportInvalidFileFormat( ex );
			}
			catch ( Exception )
			{
				throw new FenleLixImportInvalidFileFormat();
			}
		}
	}
}
