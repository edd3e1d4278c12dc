/*
 * Manager for SCADA elements whose only specialization is building a ScadaElement for each id the
 * base manager asks for.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Water
{
	public class ScadaElementManager : DomainElementManagerBase
	{
		public ScadaElementManager(IDomainDataSet domainDataSet, int domainElementTypeID, 
			IDomainElementManagerDataBroker domainElementManagerDataBroker) :
			base(domainDataSet, domainElementTypeID, domainElementManagerDataBroker)
		{
			AssignFields();
		}

		/// <summary>
		/// The new element shares this manager's data broker.
		/// </summary>
		protected override IModelingElement NewModelingElement (int aid)
		{
			return new ScadaElement(aid, this, DomainElementManagerDataBroker);
		}

		#region Fields
		private void AssignFields()
		{

		}
		#endregion
	}
}
