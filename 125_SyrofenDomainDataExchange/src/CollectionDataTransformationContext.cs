namespace Syrofen.Domain.DataExchange{
	///<summary>The transformation context of one cell of a collection: the owning element and the row being written.</summary>
	public class CollectionDataTransformationContext: DataTransformationContext {

		#region Fields
		private int m_index;

		#endregion

		#region Constructor(s)
		public CollectionDataTransformationContext( int oldElementID, int elementID, int index ) : base( oldElementID, elementID ){
			this.m_index=index;
		}
		#endregion

		#region Public Members

		/// <summary>
		/// Row of the target collection being written.
		/// </summary>
		public int Index{get{return this.m_index;} set{this.m_index=value;}}
		#endregion

	}
}
