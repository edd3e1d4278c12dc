/*
 * Extends the wet well manager with a lazily fetched sanitary loading field and makes it create
 * IxsalioWetWellElement instances. It also gives the SanitaryLoads field type its own
 * cross-element list manager, while every other field type uses the base one.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic
{
	/// <summary>
	/// Wet well manager that adds a sanitary loading field and creates Ixsalio wet well elements.
	/// </summary>
	public class IxsalioWetWellElementManager : WetWellElementManager
	{
		public IxsalioWetWellElementManager(IDomainDataSet domainDataSet, int domainElementTypeID, IDomainElementManagerDataBroker domainElementManagerDataBroker) : base(domainDataSet, domainElementTypeID, domainElementManagerDataBroker)
		{

		}
	
		/// <summary>
		/// Fetched from the SanitaryLoads/SanitaryLoading domain element field on first read and
		/// then cached. Assigning null makes the next read fetch it again.
		/// </summary>
		public Syrofen.Support.Support.IEditField SanitaryLoadingField
		{
			get
			{
				if (m_SanitaryLoadingField == null)
				{
					m_SanitaryLoadingField = (Syrofen.Support.Support.IEditField)DomainElementField("SanitaryLoads", "SanitaryLoading");
				}
				return m_SanitaryLoadingField;
			}
			set
			{
				m_SanitaryLoadingField = value;
			}
		}

		/// <summary>
		/// Each modeling element this manager creates is an IxsalioWetWellElement bound to this
		/// manager and its data broker.
		/// </summary>
		protected override IModelingElement NewModelingElement(int aid)
		{
			return new IxsalioWetWellElement(aid, this, DomainElementManagerDataBroker);
		}

		/// <summary>
		/// For SanitaryLoads, the list manager is built with the field type of the ElementID
		/// modeling element field and with this manager's element type ID.
		/// </summary>
		protected override ICrossElementFieldListManager NewCrossElementFieldListManager(IFieldType fieldType, Syrofen.Domain.DataObjects.ICrossElementFieldListManagerDataBroker broker)
		{
			string fieldTypeName = fieldType.Name;
			if (fieldTypeName == "SanitaryLoads")
			{
				return new SanitaryLoadsCrossElementFieldListManager(DomainDataSet, fieldType, ((IDomainField)DomainDataSet.FieldManager.ModelingElementField("ElementID", ModelingElementType.All, 0)).FieldType, broker, ElementTypeID);
			}
			else
				return base.NewCrossElementFieldListManager(fieldType, broker);
		}

		private Syrofen.Support.Support.IEditField m_SanitaryLoadingField;
	}
}
