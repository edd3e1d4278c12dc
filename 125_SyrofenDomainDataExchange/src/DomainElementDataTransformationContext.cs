/*
 * Extends the transformation context with the source alternative ID, which the importer passes for
 * alternative field values; it is fixed at construction and read through AlternativeID.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange{
	///<summary>Contains information about the transformation for a specific domain element.</summary>
	public class DomainElementDataTransformationContext: DataTransformationContext {
		
		#region Fields
		private int m_alternativeID;

		#endregion
		
		#region Constructor(s)
		public DomainElementDataTransformationContext( int oldElementID,
 			int elementID, int alternativeID ) : base( oldElementID, elementID ){
				this.m_alternativeID=alternativeID;
		}
		#endregion

		#region Public Members

		public int AlternativeID{get{return this.m_alternativeID;}}
		#endregion

	}
}
