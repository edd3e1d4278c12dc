using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic
{
	/// <summary>
	/// Wet well element whose manager is always the Ixsalio wet well manager.
	/// </summary>
	public class IxsalioWetWellElement : WetWellElement
	{
		public IxsalioWetWellElement(int id, IDomainElementManager manager, IDomainElementManagerDataBroker domainElementDataBroker)
			: base(id, manager, domainElementDataBroker)
		{
		}

		private IxsalioWetWellElementManager IxsalioWetWellElementManager
		{
			// The cast throws if the element was created by any other manager type.
			get { return (IxsalioWetWellElementManager)Manager; }
		}

	}
}
