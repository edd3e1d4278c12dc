/*
 * Wraps the base collection field so that reading reporting time steps for an element with none
 * comes back with one entry added. That entry is written back before the list is returned.
 */
namespace Syrofen.Domain.ModelingObjects.Water
{

    using Syrofen.Domain.DataObjects;

    public class ReportingTimeStepsCollectionField : ModelingElementCollectionFieldBase
    {
        public ReportingTimeStepsCollectionField(IDomainDataSet domainDataSet, IFieldType attributeType, IModelingElementManagerDataBroker modelingElementManagerDataBroker) : base(domainDataSet, attributeType, modelingElementManagerDataBroker) { }

        public override object GetValue(int elementID)
        {
            ICollectionFieldListManager collectionFieldListManager = (ICollectionFieldListManager)base.GetValue(elementID);
            
            if(collectionFieldListManager.Count == 0)
            {
                // Saving through SetValue stores the new entry, so later reads find it rather than
                // adding another.
                collectionFieldListManager.Add();
                
                //For completeness pass in the entire list. 
                SetValue(elementID, collectionFieldListManager);
            }

            return collectionFieldListManager;            
        }
    }
}
