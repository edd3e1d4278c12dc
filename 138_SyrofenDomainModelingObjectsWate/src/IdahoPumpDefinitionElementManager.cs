/*
 * Exposes the pump definition type field of Idaho pump definition elements. The field is fetched
 * by name on first read, and PumpDefinitionTypes returns its values.
 */
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Water
{
    public class IdahoPumpDefinitionElementManager : SupportElementManagerBase
    {
        private IEditField pumpdefinitiontypefield;

        public IdahoPumpDefinitionElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker)
            : base(domainDataSet, supportElementManagerDataBroker)
        {
            AssignFields();
        }

        public IDictionary PumpDefinitionTypes()
        {
            return PumpDefinitionTypeField.GetValues();
        }

        public IEditField PumpDefinitionTypeField
        {
            get
            {
                // The field is fetched once and cached. Setting null makes the next read fetch it
                // again, and the fetched field must implement IEditField for the cast.
                if (pumpdefinitiontypefield == null)
                {
                    pumpdefinitiontypefield = (IEditField)SupportElementField("PumpDefinitionType");
                }
                return pumpdefinitiontypefield;
            }
            set
            {
                pumpdefinitiontypefield = value;
            }
        }

        private void AssignFields()
        {
        }
    }
}
