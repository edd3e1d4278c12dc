namespace Syrofen.Domain.DataExchange{
	///<summary>The element a value is being transformed for: its id in the source and the id assigned to it in the target.</summary>
	public class DataTransformationContext {

		#region Fields
		private int m_oldElementID;
		private int m_elementID;

		#endregion

		#region Constructor(s)
		public DataTransformationContext( int oldElementID, int elementID ){
			this.m_oldElementID=oldElementID;
			this.m_elementID=elementID;
		}
		#endregion

		#region Public Members

		/// <summary>
		/// Id of the element in the source.
		/// </summary>
		public int OldElementID{get{return this.m_oldElementID;}}

		/// <summary>
		/// Id assigned to the element in the target.
		/// </summary>
		public int ElementID{get{return this.m_elementID;}}
		#endregion

	}
}
