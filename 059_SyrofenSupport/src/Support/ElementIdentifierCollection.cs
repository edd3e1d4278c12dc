/*
 * Keeps pairs of an element type number and an ID as objects that cannot change after
 * construction, in a list built on CollectionBase, whose untyped List stores them as objects that
 * the indexer casts back.
 */
using System.Collections;

namespace Syrofen.Support.Support
{
	public class ElementIdentifier
	{
		private int m_elementTypeID;
		private int m_id;

		public ElementIdentifier( int elementTypeID, int id ) 
		{
			m_elementTypeID = elementTypeID;
			m_id = id;
		}

		public int ElementTypeID
		{
			get
			{
				return m_elementTypeID; 
			}
		}

		public int ID
		{
			get
			{
				return m_id;
			}
		}
	}

	/// <summary>
	/// Summary description for ElementCollection.
	/// </summary>
	public class ElementIdentifierCollection : CollectionBase
	{
		#region Public Interface

		public void Add(ElementIdentifier elementIdentifier)
		{
			List.Add( elementIdentifier );
		}

		public void Remove( ElementIdentifier elementIdentifier )
		{
			// Matching is by reference, since ElementIdentifier does not override Equals, so an
			// equal-valued new instance is not removed.
			List.Remove( elementIdentifier );
		}

		public ElementIdentifier this[ int aindex ]  
		{
			get  
			{
				return (ElementIdentifier) List[ aindex ];          
			}
			set  
			{
				List[ aindex ] = value;     
			}
		}
		#endregion
	} 
}
