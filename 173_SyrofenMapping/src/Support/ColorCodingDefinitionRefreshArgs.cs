/*
 * Event data that hands one colour coding definition to a handler; the definition is fixed when
 * the arguments are built and is read back through a get-only property.
 */
using System;

namespace Syrofen.Mapping.Support
{
    #region ColorCodingDefinitionRefreshArgs

    public class ColorCodingDefinitionRefreshArgs : EventArgs
	{
		public ColorCodingDefinitionRefreshArgs(ElementSymbologyColorCodingDefinition colorCodingDefinition)
		{
			m_colorCodingDefinition = colorCodingDefinition;
		}

		public ElementSymbologyColorCodingDefinition ColorCodingDefinition
		{
			get
			{
				return m_colorCodingDefinition;
			}
		}
  		
		private ElementSymbologyColorCodingDefinition m_colorCodingDefinition;
	}
	#endregion	
}
