/*
 * Represents a link element type. Its flow-arrow, symbol-size and line-width settings live in the
 * current symbology definition's link-element-type data, not in this object. Styles is the only
 * setting held on the instance. Reading migrates those three settings from older streams into the
 * current definition. All definition lookups, adds, sets and removes go to the link-element-type
 * calls on SymbologyDefinition.
 */
using System.Collections;
using System.Drawing;
using Syrofen.Framework.Manager;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;

namespace Syrofen.Mapping.Support
{
	public class ElementSymbologyLinkElementType : ElementSymbologyElementType
	{
		#region Constructors

			public ElementSymbologyLinkElementType(int id, IElementListManager manager, string defaultLabel, SymbologyDefinitionsManager symbologyDefinitionsManager) 
				: base(id, manager, defaultLabel, symbologyDefinitionsManager)
			{}

			public ElementSymbologyLinkElementType(int id, IElementListManager manager, string defaultLabel, SymbologyDefinitionsManager symbologyDefinitionsManager, 
				Color defaultColor, SymbolStyle displayStyle) 
				: base(id, manager, defaultLabel, symbologyDefinitionsManager, defaultColor, displayStyle)
			{}

		#endregion

		#region IStorageManager Members

		public override void ReadElement(IStorageReadStream astream, int aiVersion)
		{
			base.ReadElement(astream, aiVersion);
			// Streams before version 3 stored these three settings as attributes on the element.
			// Assigning them through the properties moves them into the current symbology
			// definition. Missing attributes default to true, 1.0 and 1.0.
			if(aiVersion < 3)
			{
				// put flow arrow, symbol size, and line width multiplier
				// into the current symbology definition.

				IStorageXmlReadStream xmlStream = (IStorageXmlReadStream)astream;
				this.ShowFlowArrows = xmlStream.ReadBooleanAttribute("ShowFlowArrows", true);
				this.SymbolSizeMultiplier = xmlStream.ReadDoubleAttribute("SymbolSizeMultiplier", 1.0);
				this.LineWidthMultiplier = xmlStream.ReadDoubleAttribute("LineWidthMultiplier", 1.0);

			}
		}

		public override void WriteElement(IStorageWriteStream astream)
		{
			// Writes only the base data. This method writes none of the three link settings as
			// attributes of the element.
			base.WriteElement (astream);
		}

		#endregion

		#region Methods

			public override SymbologyDefinitionDataBase RemoveFromSymbologyDefinition(SymbologyDefinition symDef)
			{
				return symDef.RemoveLinkElementTypeData(this.ID);
			}

		#endregion

		#region Overrides

			public override SymbologyDefinitionDataBase GetSymbologyDefinitionData(SymbologyDefinition symbologyDefinition, int id)
			{
				if (symbologyDefinition == null)
				{
					return null;
				}
				// A null definition gives null instead of throwing.
				return symbologyDefinition.GetLinkElementTypeData(id);
			}

			public override void SetSymbologyDefinitionData(SymbologyDefinition symbologyDefinition, SymbologyDefinitionDataBase data)
			{
				symbologyDefinition.SetLinkElementTypeData(this.ID, (SymbologyDefinitionLinkElementTypeData)data);
			}

		#endregion

		#region Properties

			/// <summary>
			/// Kept on this instance, so its value does not follow a change of the current
			/// definition. It starts as null.
			/// </summary>
			public System.Collections.ArrayList Styles
			{
				get { return m_styles; }
				set { m_styles = value; }
			}

            /// <summary>
            /// This property and the two multipliers below read and write the current definition's
            /// link data. Their values therefore depend on which symbology definition is current at
            /// the time of the call.
            /// </summary>
            public bool ShowFlowArrows
            {
                get { return this.GetCurrentSymbologyDefinitionLinkElementTypeData().ShowFlowArrows; }
                set { this.GetCurrentSymbologyDefinitionLinkElementTypeData().ShowFlowArrows = value; }
            }

            public double SymbolSizeMultiplier
            {
                get { return this.GetCurrentSymbologyDefinitionLinkElementTypeData().SymbolSizeMultiplier; }
                set { this.GetCurrentSymbologyDefinitionLinkElementTypeData().SymbolSizeMultiplier = value; }
            }

			public double LineWidthMultiplier
			{
                get { return this.GetCurrentSymbologyDefinitionLinkElementTypeData().LineWidthMultiplier; }
                set { this.GetCurrentSymbologyDefinitionLinkElementTypeData().LineWidthMultiplier = value; }
			}

		#endregion

		#region Private Data

			private System.Collections.ArrayList m_styles = null;

		#endregion

        protected override void AddSymbologyDefinitionDataToSymbologyDefinition(SymbologyDefinition symbologyDefinition)
        {
            symbologyDefinition.AddLinkElementTypeData(this.ID);
        }

        /// <summary>
        /// If the current definition data is not link-element-type data, the cast throws.
        /// </summary>
        protected SymbologyDefinitionLinkElementTypeData GetCurrentSymbologyDefinitionLinkElementTypeData()
        {
            return (SymbologyDefinitionLinkElementTypeData)base.GetCurrentSymbologyDefinitionData();
        }
	}
}
