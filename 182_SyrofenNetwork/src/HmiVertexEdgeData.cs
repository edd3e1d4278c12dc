/*
 * Gives id, type and active-status access to native graph element data, and hands the raw pointer
 * out through GetDataObject.
 */
using System;

using static NativeMethods;

namespace Syrofen.Network
{
	/// <summary>
	/// Summary description for HmiVertexEdgeData.
	/// </summary>
	public class HmiVertexEdgeData :
		IVertexEdgeData
	{
		/// <summary>
		/// No constructor here assigns it, so it stays null unless a subclass sets it before the
		/// properties are used.
		/// </summary>
		protected	unsafe	CGraphElementData *	data;

		///
		/// default constructor
		///
		public HmiVertexEdgeData()
		{
								
		}
			
		public virtual	unsafe	int	Id
		{
			get
			{
				return CGraphElementData_GetId(data);
			}
			set
			{
				CGraphElementData_SetId(data, value);
			}
									
		}
			
		public virtual	unsafe	short	Type
		{
			get
			{
				// The native value is narrowed to short by the cast.
				return (short)CGraphElementData_GetType(data);
			}
			set
			{
				CGraphElementData_SetType(data, value);
			}
		}
			
		public virtual	unsafe	bool	IsActive
		{
			get
			{
				return CGraphElementData_IsActive(data);
			}
			set
			{
				CGraphElementData_SetActiveStatus(data, value);							
			}
		}
			
		///
		/// extensions
		///
		unsafe public CGraphElementData * GetDataObject()
		{
			return data;
		}
	}
}
