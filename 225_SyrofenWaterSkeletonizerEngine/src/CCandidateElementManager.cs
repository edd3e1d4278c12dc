using System;
using System.Collections;
using Syrofen.Support.Support;		     // Syrofen IDictionary/IList/ICollection

namespace Syrofen.Water.Skeletonizer.Engine
{
	public partial class CCandidateElementManager
	{

		private unsafe COperation*					m_pOperation;
		private unsafe CNonRemovableElementsManager*	m_pNonRemovableElementsManager;
		private unsafe CPropertyCache*				m_pPropertyCache;	// implicit

		private CImmuneElementManager m_pImmuneElementManager;
		private bool m_ExcludeNonRemovable;

		private int	m_PipeConditionCount;
		private  int	m_NodeConditionCount;

		// contains pipe properties in a dictionary to reduce
		// SetStatus and GetStatus [io]
		private unsafe CPipeData* m_PipeData;	

		// contains junction properties in a dictionary to reduce
		// demand manipulation [io]
		private unsafe CJunctionData* m_JunctionData;

		private bool m_PreviewMode;
		private CDataBrokerManager dataMan;

		#region Private Methods

		/// <summary>
		/// Existence is decided by the pipe broker, while junctions are looked up in the cached
		/// is-active dictionary, so junction answers can lag behind until the dictionary is
		/// refreshed.
		/// </summary>
		private bool FindPipe(int ID)
		{
			return dataMan.PipeBroker().Contains(ID);
		}


		private bool FindJunction(int ID)
		{

			return dataMan.GetJunctionIdIsActiveDictionary().Contains(ID);
		}

		#endregion  private methods
		
	}
}
