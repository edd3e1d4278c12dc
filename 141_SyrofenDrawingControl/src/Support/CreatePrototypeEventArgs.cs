/*
 * Carries one element identifier, given whole or built from a type id and an element id, to
 * handlers of a prototype-creation request.
 */
using System;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.Support
{
	public class CreatePrototypeEventArgs : EventArgs
	{
		ElementIdentifier m_elementIdentifier;

		public CreatePrototypeEventArgs(int elementTypeID, int elementID)
			:this(new ElementIdentifier(elementTypeID, elementID))
		{
			
		}

		public CreatePrototypeEventArgs(ElementIdentifier identifier)
		{
			m_elementIdentifier = identifier;
		}

		public ElementIdentifier ElementIdentifier
		{
			get { return m_elementIdentifier; }
		}
	}
}
