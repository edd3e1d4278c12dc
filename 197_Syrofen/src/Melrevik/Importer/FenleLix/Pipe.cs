/*
 * Holds one 102-line pipe record as trimmed strings, together with the conduit, manhole, outfall
 * and catchment objects it describes. ReadData fills the raw fields, and CreateOutfall marks the
 * last record before its elements are built.
 */
using System;
using System.IO;

namespace Syrofen.Melrevik.Importer.FenleLix
{
	public partial class Pipe
	{
		private Conduit m_conduit;
		private GravityJunction m_gravityJunction;
		private Outfall m_outfall;
		private Catchment m_catchment;

		private string[] m_strPipeFields;

		public Pipe()
		{
			m_strPipeFields = new string[102];
			m_gravityJunction = new GravityJunction();
			m_gravityJunction.InvertLevel = double.MaxValue;
			m_conduit = new Conduit();
			m_outfall = new Outfall();
			m_catchment = new Catchment();
		}

		public void ReadData( StreamReader astreamReader )
		{
			int iCounter = 0 ;
			do
			{
				// Each of the 102 lines is trimmed; a missing line makes ReadNextLine throw
				// FenleLixImportInvalidFileFormat.
				m_strPipeFields[iCounter] = Convert.ToString(FenleLixFile.ReadNextLine(astreamReader).Trim());
                ++iCounter;
			}
			while( 102 > iCounter );

			ValidateManholeLabels();
		}

		public bool HasCatchment()
		{
			bool hasCatchment ;
			// Field 5 is parsed as a number with the current culture, so "0.4" gives true and "0"
			// gives false. Text that is not a number throws FormatException.
			if( Convert.ToDouble( m_strPipeFields[5] ) != 0 )
			{
				hasCatchment = true ;
			}
			else
			{
				hasCatchment = false ;
			}
			return hasCatchment ;
		}

		public void CreateOutfall()
		{
			m_strPipeFields[28] = "Outfall" ;
		}

		public Conduit Conduit
		{
			get
			{
				return m_conduit;
			}
		}

		public GravityJunction GravityJunction
		{
			get
			{
				return m_gravityJunction;
			}
		}

		public Outfall Outfall
		{
			get
			{
				return m_outfall;
			}

		}

		public string PipeLabel
		{
			get
			{
				return m_strPipeFields[ 0 ];
			}
		}

		public Catchment Catchment
		{
			get
			{
				return m_catchment;
			}

		}

		private string[] PipeFields
		{
			get
			{
				return m_strPipeFields;
			}
		}
	}
}
