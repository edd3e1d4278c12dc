/*
 * Loads drainage design rule values from a text file of key=value lines into fields exposed
 * through read/write properties. When the file does not exist, ReadRules returns without changes,
 * so defaults or earlier values remain. A line is parsed only if it is non-blank, does not start
 * with '*', and starts with uppercase 'P'. On such a line the key is matched case-insensitively at
 * character 4 and the text after '=' is converted. Lines that match no key are ignored. Any value
 * can also be set through its property.
 */
using System;
using System.IO;

namespace Syrofen.MX.Data
{
	//***********************************************************************
    public class MXRules
    {
		private double m_mannings;
		private double m_gutterMannings;
		private double m_intensity;
		private double m_grateArea;
		private double m_kerbLength;
		private double m_kerbOpeningHeight;
		private double m_depressionDepth;
		private double m_depressionWidth;
		private double m_grateLength;
		private double m_grateWidth;
		private double m_gratePerimiter;
		private double m_gratingParameter;
		private byte m_grateType;
		private string m_grateDescription;
		private double m_mininumGradeEfficiency;
		private double m_mininumSumpEfficiency;
		private double m_maxPondingDepth;
		private bool m_useHec22Design;
		private bool m_resultsAsArea;

		//***********************************************************************
		public MXRules()
		{}

		//***********************************************************************
		public void ReadRules( string cFilename )
		{
			// cRead keeps the original case and supplies the values. cUp is an uppercase copy used
			// only for matching keys, so keys match in any case while the grate description keeps
			// its casing.
			string cRead = "";
			string cUp = "";

			FileInfo fi = new FileInfo( cFilename );

			if ( fi.Exists ==  true )
			{
				// FileShare.ReadWrite lets the file open even while another process has it open
				// for writing.
				using ( FileStream fs = new FileStream( cFilename, 
					System.IO.FileMode.Open, 
					System.IO.FileAccess.Read, 
					System.IO.FileShare.ReadWrite ) )
				using ( StreamReader sr = new StreamReader( fs ) )
				{
					// Peek returns -1 at end of stream, so the loop reads every remaining line,
					// including blank ones, which the next test skips.
					while ( sr.Peek() >= 0 ) 
					{
						cRead = sr.ReadLine().Trim();

						//convert to uppercase
						cUp = cRead.ToUpper();

						// Blank lines and lines starting with '*' are skipped. The 'P' test below
						// is made on cRead, so it is case-sensitive, and lines starting with
						// lowercase 'p' are ignored.
						if (( cRead.Length > 0 ) && ( string.Compare("*", cRead.Substring(0,1)) != 0 ))
						{
							if ( string.Compare("P", cRead.Substring(0,1)) == 0 )
							{				
								// The first four characters are not checked beyond the leading
								// 'P'. The key occupies characters 4 to 17 and the value starts at
								// 18. Requiring a length above 18 ensures both the Substring and a
								// non-empty value. A 23-character line with "rulesmannings=" at
								// index 4 yields Substring(18, 5) as the value.
								if (( cRead.Length > 18 ) && (string.Compare("RULESMANNINGS=", cUp.Substring(4,14)) == 0))
								{
									//convert string to double
									m_mannings = Convert.ToDouble( cRead.Substring(18, cRead.Length-18) );
								}
								if (( cRead.Length > 19 ) && (string.Compare("GUTTERMANNINGS=", cUp.Substring(4,15)) == 0))
								{
									//convert string to double
									m_gutterMannings = Convert.ToDouble( cRead.Substring(19, cRead.Length-19) );
								}
								else if (( cRead.Length > 14 ) && (string.Compare("INTENSITY=", cUp.Substring(4,10)) == 0))
								{
									//convert string to double
									m_intensity = Convert.ToDouble( cRead.Substring(14, cRead.Length-14) );
								}
								else if (( cRead.Length > 15 ) && (string.Compare("KERBLENGTH=", cUp.Substring(4,11)) == 0))
								{
									//convert string to double
									m_kerbLength = Convert.ToDouble( cRead.Substring(15, cRead.Length-15) );
								}
								else if (( cRead.Length > 22 ) && (string.Compare("HEIGHTKERBOPENING=", cUp.Substring(4,18)) == 0))
								{
									//convert string to double
									m_kerbOpeningHeight = Convert.ToDouble( cRead.Substring(22, cRead.Length-22) );
								}
								else if (( cRead.Length > 20 ) && (string.Compare("DEPRESSIONDEPTH=", cUp.Substring(4,16)) == 0))
								{
									//convert string to double
									m_depressionDepth = Convert.ToDouble( cRead.Substring(20, cRead.Length-20) );
								}
								else if (( cRead.Length > 20 ) && (string.Compare("DEPRESSIONWIDTH=", cUp.Substring(4,16)) == 0))
								{
									//convert string to double
									m_depressionWidth = Convert.ToDouble( cRead.Substring(20, cRead.Length-20) );
								}							
								else if (( cRead.Length > 14 ) && (string.Compare("GRATETYPE=", cUp.Substring(4,10)) == 0))
								{
									//convert string to byte
									m_grateType = Convert.ToByte( cRead.Substring(14, cRead.Length-14) );
								}
								else if (( cRead.Length > 14 ) && (string.Compare("GRATEAREA=", cUp.Substring(4,10)) == 0))
								{
									//convert string to double
									m_grateArea = Convert.ToDouble( cRead.Substring(14, cRead.Length-14) );
								}
								else if (( cRead.Length > 16 ) && (string.Compare("GRATELENGTH=", cUp.Substring(4,12)) == 0))
								{
									//convert string to double
									m_grateLength = Convert.ToDouble( cRead.Substring(16, cRead.Length-16) );
								}
								else if (( cRead.Length > 15 ) && (string.Compare("GRATEWIDTH=", cUp.Substring(4,11)) == 0))
								{
									//convert string to double
									m_grateWidth = Convert.ToDouble( cRead.Substring(15, cRead.Length-15) );
								}
								else if (( cRead.Length > 19 ) && (string.Compare("GRATEPERIMETER=", cUp.Substring(4,15)) == 0))
								{
									//convert string to double
									m_gratePerimiter = Convert.ToDouble( cRead.Substring(19, cRead.Length-19) );
								}
								else if (( cRead.Length > 21 ) && (string.Compare("GRATINGPARAMETER=", cUp.Substring(4,17)) == 0))
								{
									//convert string to double
									m_gratingParameter = Convert.ToDouble( cRead.Substring(21, cRead.Length-21) );
								}
								else if (( cRead.Length > 21 ) && (string.Compare("GRATEDESCRIPTION=", cUp.Substring(4,17)) == 0))
								{
									// The description is stored as text with its original case.
									// Only the whole line was trimmed, so spaces after '=' remain.
									m_grateDescription = cRead.Substring(21, cRead.Length-21);
								}
								else if (( cRead.Length > 27 ) && (string.Compare("MININUMGRADEEFFICIENCY=", cUp.Substring(4,23)) == 0))
								{
									//convert string to double
									m_mininumGradeEfficiency = Convert.ToDouble( cRead.Substring(27, cRead.Length-27) );
								}
								else if (( cRead.Length > 26 ) && (string.Compare("MININUMSUMPEFFICIENCY=", cUp.Substring(4,22)) == 0))
								{
									//convert string to double
									m_mininumSumpEfficiency = Convert.ToDouble( cRead.Substring(26, cRead.Length-26) );
								}
								else if (( cRead.Length > 20 ) && (string.Compare("MAXPONDINGDEPTH=", cUp.Substring(4,16)) == 0))
								{
									//convert string to double
									m_maxPondingDepth = Convert.ToDouble( cRead.Substring(20, cRead.Length-20) );
								}
								else if (( cRead.Length > 19 ) && (string.Compare("USEHEC22DESIGN=", cUp.Substring(4,15)) == 0))
								{
									// The value is compared in uppercase, so "true" or "True" sets
									// the flag. Any other text, such as "yes" or "1", clears it.
									if (string.Compare("TRUE", cUp.Substring(19, cRead.Length-19)) == 0)
									{
										m_useHec22Design = true;
									}
									else
									{
										m_useHec22Design = false;
									}
								}
								else if (( cRead.Length > 18 ) && (string.Compare("RESULTSASAREA=", cUp.Substring(4,14)) == 0))
								{
									// This flag uses the same rule: only the word TRUE, in any
									// case, sets it, and every other value sets it to false.
									if (string.Compare("TRUE", cUp.Substring(18, cRead.Length-18)) == 0)
									{
										m_resultsAsArea = true;
									}
									else
									{
										m_resultsAsArea = false;
									}
								}
							}
						}
					}
				}
			}
		}
		
		//***********************************************************************
		public double Mannings
		{
			get { return m_mannings; }
			set { m_mannings = value; }
		}

		//***********************************************************************
		public double GutterMannings
		{
			get { return m_gutterMannings; }
			set { m_gutterMannings = value; }
		}

		public double Intensity
		{
			get { return m_intensity; }
			set { m_intensity = value; }
		}
		  
		public double GrateArea
		{
			get { return m_grateArea; }
			set { m_grateArea = value; }
		}		
		
		public double KerbLength
		{
			get { return m_kerbLength; }
			set { m_kerbLength = value; }
		}	
		
		public double KerbOpeningHeight
		{
			get { return m_kerbOpeningHeight; }
			set { m_kerbOpeningHeight = value; }
		}	
		
		public double DepressionDepth
		{
			get { return m_depressionDepth; }
			set { m_depressionDepth = value; }
		}	
		
		public double DepressionWidth
		{
			get { return m_depressionWidth; }
			set { m_depressionWidth = value; }
		}	
		
		public double GrateLength
		{
			get { return m_grateLength; }
			set { m_grateLength = value; }
		}	
		
		public double GrateWidth
		{
			get { return m_grateWidth; }
			set { m_grateWidth = value; }
		}	
		
		/// <summary>
		/// Filled from the GRATEPERIMETER= key. The property and field spell the name differently
		/// from the key.
		/// </summary>
		public double GratePerimiter
		{
			get { return m_gratePerimiter; }
			set { m_gratePerimiter = value; }
		}	
		
		public double GratingParameter
		{
			get { return m_gratingParameter; }
			set { m_gratingParameter = value; }
		}	
				
		/// <summary>
		/// Read with Convert.ToByte, so a value above 255 in the file throws OverflowException
		/// during ReadRules.
		/// </summary>
		public byte GrateType
		{
			get { return m_grateType; }
			set { m_grateType = value; }
		}						
				
		public string GrateDescription
		{
			get { return m_grateDescription; }
			set { m_grateDescription = value; }
		}		
		
		public double MininumGradeEfficiency
		{
			get { return m_mininumGradeEfficiency; }
			set { m_mininumGradeEfficiency = value; }
		}	
		
		public double MininumSumpEfficiency
		{
			get { return m_mininumSumpEfficiency; }
			set { m_mininumSumpEfficiency = value; }
		}	
		
		public double MaxPondingDepth
		{
			get { return m_maxPondingDepth; }
			set { m_maxPondingDepth = value; }
		}	
		
		public bool UseHec22Design
		{
			get { return m_useHec22Design; }
			set { m_useHec22Design = value; }
		}	
		
		public bool ResultsAsArea
		{
			get { return m_resultsAsArea; }
			set { m_resultsAsArea = value; }
		}	
	} 
}
