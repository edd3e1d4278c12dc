/*
 * Persists a drawing's display settings as XML attributes through the storage element interface:
 * scale, symbol and text sizing, text alignment, colour coding, aerial view and GIS connection
 * data. Write and Read must use the same attribute names. Read gives several attributes fallbacks
 * so that data written before those attributes existed still loads. Without ResetDefaults the
 * fields hold zero, false and null. The scale and multiplier setters pass values through strictly
 * positive validators, which the options manager also attaches to its editable fields.
 */
namespace Syrofen.Drawing.Domain
{
	using Syrofen.Framework.Support;
	using Syrofen.Support.Storage;
	using Syrofen.Support.Support;
	using Syrofen.Support.Units;

	public class DrawingOptions : IStorageElement
	{
		private bool	m_Scaled;
		private double	m_Scale;
	    private double  m_ScaleSI;
		private double	m_SymbolSizeMultiplier;
		private double	m_TextHeightMultiplier;
		private bool	m_AlignTextWithPipes;
		private bool	m_ApplyColorCodingToText;
		private bool	m_boolAerialViewAutoViewPort;

		private string	m_ConnectionString;
		private int		m_WorkspaceType;

		/// <summary>
		/// Id, Name and Version are fixed storage identifiers. Read ignores its version argument,
		/// so format changes depend on the attribute fallbacks rather than on Version.
		/// </summary>
		public int Id
		{
			get
			{
				return 4;
			}
		}

		public string Name
		{
			get
			{
				return "DrawingOptions";
			}
		}

		public int Version
		{
			get
			{
				return 1;
			}
		}

		public bool LazyRead
		{
			get
			{
				return false;
			}
		}

		public void PostRead()
		{
		}

		public void Write(IStorageWriteStream astream)
		{
			// The cast gives null for a stream that is not an XML stream, so callers must pass
			// one.
			IStorageXmlWriteStream writer2 = astream as IStorageXmlWriteStream;
			writer2.WriteAttribute("Scaled", m_Scaled);
			writer2.WriteAttribute("Scale", m_Scale);
            writer2.WriteAttribute("ScaleSI", m_ScaleSI);
			writer2.WriteAttribute("SymbolSizeMultiplier", m_SymbolSizeMultiplier);
			writer2.WriteAttribute("TextHeightMultiplier", m_TextHeightMultiplier);

			writer2.WriteAttribute("AlignTextWithPipes", m_AlignTextWithPipes);

			writer2.WriteAttribute("ConnectionString", m_ConnectionString);
			writer2.WriteAttribute("WorkspaceType", m_WorkspaceType);
			// Stored under the name AutoViewPort rather than the property name, and Read must use
			// the same name.
			writer2.WriteAttribute("AutoViewPort", m_boolAerialViewAutoViewPort);

			writer2.WriteAttribute("ApplyColorCodingToText", m_ApplyColorCodingToText);
		}

		public void Read(IStorageReadStream astream, int aiVersion)
		{
			IStorageXmlReadStream reader2 = astream as IStorageXmlReadStream;
			m_Scaled = reader2.ReadBooleanAttribute("Scaled");
			m_Scale = reader2.ReadDoubleAttribute("Scale");
            // ScaleSI, WorkspaceType, AutoViewPort and ApplyColorCodingToText are read with a
            // second argument, the value taken when the attribute is absent. The other reads have
            // none.
            m_ScaleSI = reader2.ReadDoubleAttribute("ScaleSI", 500);
			m_SymbolSizeMultiplier = reader2.ReadDoubleAttribute("SymbolSizeMultiplier");
			m_TextHeightMultiplier = reader2.ReadDoubleAttribute("TextHeightMultiplier");

			m_AlignTextWithPipes = reader2.ReadBooleanAttribute("AlignTextWithPipes");

			m_ConnectionString = reader2.ReadStringAttribute("ConnectionString");
			// A missing WorkspaceType reads as 0, which is Access in EnumGdbWorkspaceType, while
			// ResetDefaults and ClearGISConnectionData use -1, which is NotSet.
			m_WorkspaceType = reader2.ReadIntAttribute("WorkspaceType", 0);
			m_boolAerialViewAutoViewPort = reader2.ReadBooleanAttribute("AutoViewPort", true);

			m_ApplyColorCodingToText = reader2.ReadBooleanAttribute("ApplyColorCodingToText", true);
		}

		public void ResetDefaults()
		{
			m_Scaled						= true;
			// Scale and ScaleSI both start positive, at 480 and 500, so they pass the strictly
			// positive checks their setters apply.
			m_Scale							= 480.0;
            m_ScaleSI                       = 500;
			m_SymbolSizeMultiplier			= 1.0;
			m_TextHeightMultiplier			= 1.0;
			m_AlignTextWithPipes			= true;
			m_ConnectionString				= null;
			m_WorkspaceType					= -1;
			m_boolAerialViewAutoViewPort    = true;
			m_ApplyColorCodingToText		= true;
		}

		/// <summary>
		/// Each getter builds a new validator on every call. The setters below and the manager's
		/// field definitions both use these getters, so they apply one rule.
		/// </summary>
		public static NumericRangeValidater ScaleValidater
		{
			get { return NumericRangeValidater.StrictlyPositive(); }
		}

		public static NumericRangeValidater SymbolSizeMultiplierValidater
		{
			get { return NumericRangeValidater.StrictlyPositive(); }
		}

		public static NumericRangeValidater TextHeightMultiplierValidater
		{
			get { return NumericRangeValidater.StrictlyPositive(); }
		}

		public bool Scaled
		{
			get { return m_Scaled; }
			set { m_Scaled = value; }
		}

		public double Scale
		{
			get { return m_Scale; }
			set { m_Scale = ValidScale(value); }
		}

        public double ScaleSI
        {
            get { return m_ScaleSI; }
            set { m_ScaleSI = ValidScale(value); }
        }

		public double SymbolSizeMultiplier
		{
			get { return m_SymbolSizeMultiplier; }
			set { m_SymbolSizeMultiplier = ValidSymbolSizeMultiplier(value); }
		}

		public double TextHeightMultiplier
		{
			get { return m_TextHeightMultiplier; }
			set { m_TextHeightMultiplier = ValidTextHeightMultiplier(value); }
		}

		public bool AlignTextWithPipes
		{
			get { return m_AlignTextWithPipes; }
			set { m_AlignTextWithPipes = value; }
		}

		public string ConnectionString
		{
			get { return m_ConnectionString; }
			set { m_ConnectionString = value; }
		}

		public int WorkspaceType
		{
			get { return m_WorkspaceType; }
			set { m_WorkspaceType = value; }
		}

		public bool AerialViewAutoViewPort
		{
			get { return m_boolAerialViewAutoViewPort; }
			set { m_boolAerialViewAutoViewPort = value; }
		}

		public bool ApplyColorCodingToText
		{
			get { return m_ApplyColorCodingToText; }
			set { m_ApplyColorCodingToText = value; }
		}

		/// <summary>
		/// Sets only the connection string and workspace type back to their ResetDefaults values
		/// and leaves the scale and text settings unchanged.
		/// </summary>
		public void ClearGISConnectionData()
		{
			m_ConnectionString = null;
			m_WorkspaceType    = -1;
		}

		/// <summary>
		/// Hands the candidate and the current m_Scale to the validator and stores whatever
		/// ValidValue returns, cast back to double.
		/// </summary>
		private double ValidScale(double ad)
		{
			return (double) ScaleValidater.ValidValue(ad, m_Scale);
		}

		private double ValidSymbolSizeMultiplier(double ad)
		{
			return (double) SymbolSizeMultiplierValidater.ValidValue(ad, m_SymbolSizeMultiplier);
		}

		private double ValidTextHeightMultiplier(double ad)
		{
			return (double) TextHeightMultiplierValidater.ValidValue(ad, m_TextHeightMultiplier);
		}
	}
}

namespace Syrofen.Drawing.Domain
{
	/// <summary>
	/// The kind of geodatabase workspace the drawing options' WorkspaceType holds (as an int):
	/// none set (-1, the options' default), a personal (Access) or file geodatabase, or an ArcSDE
	/// connection, whose connection string the project explorer does not show.
	/// </summary>
	public enum EnumGdbWorkspaceType
	{
		NotSet = -1,
		Access = 0,
		File = 1,
		ArcSde = 2
	}
}
