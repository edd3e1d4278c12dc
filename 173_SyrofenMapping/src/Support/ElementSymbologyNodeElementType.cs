/*
 * Defines the node variant of a symbology element type. Symbol is held on the object itself, while
 * the symbol size multiplier and the show-attached-link-decorations flag live in the node data
 * object of the current symbology definition. Reading and writing extend the base element's XML
 * attributes, and only Symbol is written. Data older than version 3 also carries the other two
 * values, which are read back into the current definition data. The remaining overrides send add,
 * get, set and remove requests to the node-specific methods of SymbologyDefinition, keyed by the
 * element's ID.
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
	/// Summary description for ElementSymbologyNodeElementType.
	/// </summary>
	public class ElementSymbologyNodeElementType
		:
		ElementSymbologyElementType
	{
		#region Constructor
		public ElementSymbologyNodeElementType(int id, Syrofen.Framework.Manager.IElementListManager manager, string defaultLabel, SymbologyDefinitionsManager symbologyDefinitionsManager)
			:
			base(id, manager, defaultLabel, symbologyDefinitionsManager)
		{
		}

        public ElementSymbologyNodeElementType(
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
			// Base attributes are read first, then the node's own attributes from the same stream.
			// A stream that is not an IStorageXmlReadStream makes the cast throw.
			base.ReadElement(astream, aiVersion);
			IStorageXmlReadStream strm = (IStorageXmlReadStream)astream;
			Symbol = strm.ReadIntAttribute("Symbol");
			// Data before version 3 carries these two attributes. They are read with defaults 1.0
			// and true and go into the current definition data through the property setters. Later
			// versions do not read them here.
			if(aiVersion < 3)
			{
				SymbolSizeMultiplier = strm.ReadDoubleAttribute("SymbolSizeMultiplier", 1.0);
				ShowAttachedLinkDecorations = strm.ReadBooleanAttribute("ShowAttachedLinkDecorations", true);
			}
		}

		public override void WriteElement(IStorageWriteStream astream)
		{
			base.WriteElement(astream);
			IStorageXmlWriteStream strm = (IStorageXmlWriteStream)astream;

			strm.WriteAttribute("Symbol", Symbol);
		}
		#endregion Public Methods

		#region Public Properties
		public override SymbologyDefinitionDataBase RemoveFromSymbologyDefinition(SymbologyDefinition symDef)
		{
			return symDef.RemoveNodeElementTypeData(ID);
		}

		public override SymbologyDefinitionDataBase GetSymbologyDefinitionData(SymbologyDefinition symbologyDefinition, int id)
		{
			// Returns null when no definition is given. The lookup uses the id argument, not this
			// element's ID.
			if(symbologyDefinition == null)
			{
				return null;
			}
			
			return symbologyDefinition.GetNodeElementTypeData(id);
		}
		
		public override void SetSymbologyDefinitionData(SymbologyDefinition symbologyDefinition, SymbologyDefinitionDataBase data)
		{
			// The data must be node data, or the cast throws.
			symbologyDefinition.SetNodeElementTypeData(ID, (SymbologyDefinitionNodeElementTypeData)data);
		}

		public double SymbolSizeMultiplier
		{
			get
			{
				// Reads through to the current definition's node data, so the value depends on
				// which definition the base reports as current.
				return GetCurrentSymbologyDefinitionNodeElementTypeData().SymbolSizeMultiplier;
			}
			set
			{
				GetCurrentSymbologyDefinitionNodeElementTypeData().SymbolSizeMultiplier = value;
			}
		}

		public int Symbol
		{
			get
			{
				return m_symbol;
			}
			set
			{
				m_symbol = value;
			}
		}

		public bool ShowAttachedLinkDecorations
		{
			get
			{
				return GetCurrentSymbologyDefinitionNodeElementTypeData().ShowAttachedLinkDecorations;
			}
			set
			{
				GetCurrentSymbologyDefinitionNodeElementTypeData().ShowAttachedLinkDecorations = value;
			}
		}
		#endregion Public Properties

		#region Protected Methods
		protected override void AddSymbologyDefinitionDataToSymbologyDefinition(SymbologyDefinition symbologyDefinition)
		{
			symbologyDefinition.AddNodeElementTypeData(ID);
		}

		protected SymbologyDefinitionNodeElementTypeData GetCurrentSymbologyDefinitionNodeElementTypeData()
		{
			// The cast throws if the base's current data is not node data.
			return (SymbologyDefinitionNodeElementTypeData)GetCurrentSymbologyDefinitionData();
		}
		#endregion Protected Methods

		#region private member variables
		private int m_symbol;
		#endregion
	}
}
