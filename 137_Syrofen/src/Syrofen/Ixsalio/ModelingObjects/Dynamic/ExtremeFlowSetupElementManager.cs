/*
 * Exposes a single editable support-element field keyed "ExtremeFlowSetupCollection". It is
 * resolved through the base class's SupportElementField on first read and cached until the setter
 * replaces it; a null from the lookup leaves the cache empty, so the lookup repeats.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic
{
	public class ExtremeFlowSetupElementManager : Syrofen.Domain.ModelingObjects.SupportElementManagerBase
	{
		#region Fields (1) 

		IEditField m_ExtremeFlowSetupCollection;

		#endregion Fields 
		#region Constructors (1) 

		public ExtremeFlowSetupElementManager(Syrofen.Domain.IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker) : base(domainDataSet, supportElementManagerDataBroker) { }
		#endregion Constructors 

		#region Properties (1) 

		public IEditField ExtremeFlowSetupCollectionField
		{
			get
			{
				if (m_ExtremeFlowSetupCollection == null)
				{
					m_ExtremeFlowSetupCollection = (IEditField)SupportElementField("ExtremeFlowSetupCollection");

				}
				return m_ExtremeFlowSetupCollection;
			}
			// Assigning here skips the lookup; assigning null forces it again on the next read.
			set { m_ExtremeFlowSetupCollection = value; }
		}

		#endregion Properties 
	}
}
