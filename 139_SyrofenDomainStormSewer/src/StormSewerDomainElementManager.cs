/*
 * Creates storm sewer elements and chooses which manager handles each list field that spans
 * elements. The choice is made by the field's name. InflowList and SanitaryLoads get dedicated
 * managers. Both are built with the data set, the field type, the broker, this manager's element
 * type id and the type of the ElementID field, which is looked up through the data set's field
 * manager for ModelingElementType.All. Any other name is handled by the base class.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{
    /// <summary>
    /// Implements <see cref="DomainElementManagerBase"/> for internal access to Storm Sewer Model SV Domain.
    /// Manages the properties of each "Storm Sewer Model object," AKA Generic Element.
    /// </summary>
    public class StormSewerDomainElementManager : DomainElementManagerBase
    {
        public StormSewerDomainElementManager(IDomainDataSet domainDataSet, int domainElementTypeID,
            IDomainElementManagerDataBroker domainElementManagerDataBroker)
            : base(
                domainDataSet, domainElementTypeID, domainElementManagerDataBroker)
        {
        }

        /// <summary>
        /// Factory Method that can be used by the public interface to create a
        /// <see cref="StormSewerDomainElement"/> Element.
        /// </summary>
        protected override IModelingElement NewModelingElement(int aid)
        {
            // The new element shares this manager's data broker, so it reads and writes through
            // the same connection as its manager.
            return new StormSewerDomainElement(aid, this, DomainElementManagerDataBroker);
        }

        /// <summary>
        /// Creates a cross-element field list manager for the specified field type.
        /// </summary>
        protected override ICrossElementFieldListManager NewCrossElementFieldListManager(IFieldType fieldType,
                                                                                         ICrossElementFieldListManagerDataBroker
                                                                                             broker)
        {
            // Matching is by exact field name; names that differ only in case go to the default
            // branch.
            switch (fieldType.Name)
            {
                case "InflowList":
                    return NewInflowListCrossElementFieldListManager(fieldType, broker);
                case "SanitaryLoads":
                    // The ElementID field is cast to IDomainField only to obtain its FieldType.
                    // That type is passed as the hmID field type the base list manager expects.
                    return new SanitaryLoadsCrossElementFieldListManager(DomainDataSet, fieldType
                        ,
                                                                         ((IDomainField)
                                                                          DomainDataSet.FieldManager.
                                                                              ModelingElementField("ElementID",
                                                                                                   ModelingElementType.
                                                                                                       All, 0)).
                                                                             FieldType, broker, ElementTypeID);
                default:
                    // All other list fields get the base class's generic manager.
                    return base.NewCrossElementFieldListManager(fieldType, broker);
            }
        }


        /// <summary>
        /// Virtual so that a derived manager can supply a different inflow list manager. It uses
        /// the same ElementID field type lookup and element type id as the SanitaryLoads case.
        /// </summary>
        protected virtual ICrossElementFieldListManager NewInflowListCrossElementFieldListManager(IFieldType fieldType,
                                                                                                   ICrossElementFieldListManagerDataBroker
                                                                                                       broker)
        {
            return new InflowListCrossElementFieldListManager(DomainDataSet, fieldType
                , ((IDomainField)DomainDataSet.FieldManager.ModelingElementField("ElementID",
                                                                                 ModelingElementType.All, 0)).
                      FieldType, broker, ElementTypeID);
        }
    }
}
