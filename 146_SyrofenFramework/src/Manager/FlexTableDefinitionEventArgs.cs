/*
 * Carries the FlexTableManagerElement whose table definition changed to FlexTableDefinitionChanged
 * handlers; the element is set at construction and can only be read after that.
 */
using System;

namespace Syrofen.Framework.Manager
{
	public class FlexTableDefinitionEventArgs : EventArgs
	{
		private FlexTableManagerElement flexTableManagerElement;

		public FlexTableDefinitionEventArgs( FlexTableManagerElement flexTableManagerElement )
		{
			this.flexTableManagerElement = flexTableManagerElement;
		}

		public FlexTableManagerElement FlexTableManagerElement
		{
			get
			{
				return this.flexTableManagerElement;
			}
		}
	}
}
