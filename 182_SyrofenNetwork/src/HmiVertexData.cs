/*
 * Wraps a native vertex data pointer and forwards the incoming and outgoing edge get and set calls
 * to it. HmiNetwork.SetVertexData reads this pointer back through GetDataObject.
 */
using static NativeMethods;

namespace Syrofen.Network
{	
	/// <summary>
	/// Summary description for HmiVertexData.
	/// </summary>
	public class HmiVertexData :
		IDirectedVertexData
	{
		protected	unsafe	CVertexData *	data;

		///
		/// constructor
		///
		unsafe public HmiVertexData(CVertexData * vertexData)
		{
			this.data = vertexData;
		}
			
		///
		/// default constructor
		///
		unsafe public HmiVertexData()
		{
			// With this constructor, data stays null unless a subclass assigns it, and the
			// properties pass it to native code as it is.
			this.data = null;
		}
				
		public virtual	unsafe	int IncomingEdge
		{
			get
			{
				return CVertexData_GetIncomingEdge(data);
			}
			set
			{
				CVertexData_SetIncomingEdge(data, value);
			}
		}
			
		public virtual	unsafe	int OutgoingEdge
		{
			get
			{
				return CVertexData_GetOutgoingEdge(data);
			}
			set
			{
				CVertexData_SetOutgoingEdge(data, value);
			}
		}
			
		/// extensions
		unsafe public CVertexData * GetDataObject()
		{
			return this.data;
		}
			
	}
}
