/*
 * Defines the polygon variant of a symbology element type. It adds an integer Style, saved as an
 * XML attribute after the base attributes, and a TransparencyCached value used by the transparency
 * field. Symbology definition add, get, set and remove requests go to the polygon-specific methods
 * of SymbologyDefinition, keyed by the element's ID.
 */
using System.Drawing;

using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Units;
using Syrofen.Support.User;

using Syrofen.Domain;


namespace Syrofen.Mapping.Support
{
	/// <summary>
	/// Summary description for ElementSymbologyPolygonElementType.
	/// </summary>
	public class ElementSymbologyPolygonElementType
		:
		ElementSymbologyElementType
	{
		#region Constructor
		public ElementSymbologyPolygonElementType(int id, Syrofen.Framework.Manager.IElementListManager manager, string defaultLabel, SymbologyDefinitionsManager symbologyDefinitionsManager)
			:
			base(id, manager, defaultLabel, symbologyDefinitionsManager)
		{
		}

        public ElementSymbologyPolygonElementType(
                int id, 
                Syrofen.Framework.Manager.IElementListManager manager, 
                string defaultLabel, 
                SymbologyDefinitionsManager symbologyDefinitionsManager, 
                Color defaultColor,
                SymbolStyle displayStyle)
			:
			base(id, manager, defaultLabel, symbologyDefinitionsManager, defaultColor, displayStyle)
		{
		}
		#endregion Constructor


		#region Public Methods
		public override void ReadElement(IStorageReadStream astream, int aiVersion)
		{
			// Base attributes are read first, then Style. The stream must be an XML read stream,
			// or the cast throws.
			base.ReadElement(astream, aiVersion);
			IStorageXmlReadStream strm = (IStorageXmlReadStream)astream;
			Style = strm.ReadIntAttribute("Style");
		}

		public override void WriteElement(IStorageWriteStream astream)
		{
			base.WriteElement(astream);
			IStorageXmlWriteStream strm = (IStorageXmlWriteStream)astream;

			strm.WriteAttribute("Style", Style);
		}
		#endregion Public Methods

		#region Public Properties
		public override SymbologyDefinitionDataBase RemoveFromSymbologyDefinition(SymbologyDefinition symDef)
		{
			return symDef.RemovePolygonElementTypeData(ID);
		}

		public override SymbologyDefinitionDataBase GetSymbologyDefinitionData(SymbologyDefinition symbologyDefinition, int id)
		{
			// Returns null when no definition is given. The lookup uses the id argument, not ID.
			if(symbologyDefinition == null)
			{
				return null;
			}
			
			return symbologyDefinition.GetPolygonElementTypeData(id);
		}
		
		public override void SetSymbologyDefinitionData(SymbologyDefinition symbologyDefinition, SymbologyDefinitionDataBase data)
		{
			// The data must be polygon data, or the cast throws.
			symbologyDefinition.SetPolygonElementTypeData(ID, (SymbologyDefinitionPolygonElementTypeData)data);
		}

		/// <summary>
		/// Holds the exact transparency last set through the transparency field, so reads are not
		/// limited to the 1/255 steps of the colour's alpha. ReadElement and WriteElement do not
		/// store it, and it starts at 0.
		/// </summary>
		public double TransparencyCached
		{
			get
			{
				return m_transparencyCached;
			}
			set
			{
				m_transparencyCached = value;
			}
		}

		public int Style
		{
			get
			{
				return m_style;
			}
			set
			{
				m_style = value;
			}
		}
		#endregion Public Properties

		#region Protected Methods
		protected override void AddSymbologyDefinitionDataToSymbologyDefinition(SymbologyDefinition symbologyDefinition)
		{
			symbologyDefinition.AddPolygonElementTypeData(ID);
		}
		#endregion

		#region private member variables
		private double m_transparencyCached;
		private int m_style;
		#endregion
	}
}
