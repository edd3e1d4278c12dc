/*
 * Builds a read-only collection value that lists the pumps attached to a pump station, each with
 * its pump definition ID, reading every field at the domain-element level. GetValue gets the
 * matching pump IDs from GetPumpIds, which queries pump elements filtered on their pump-station
 * field. It adds one list-manager row per pump, in the order the query returns them. Standard
 * pumps and variable speed pump batteries get their definition ID from the field for their type,
 * and other types get a row holding only the pump ID. The two SetValue overrides do nothing.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Water
{
    public class PumpStationPumpIDsCollectionField : DomainElementCollectionFieldBase
    {
        private const int PumpElementTypeID = 59;
        private const int StandardPumpElementTypeID = 68;
        private const int VariableSpeedPumpBatteryElementTypeID = 72;

        public PumpStationPumpIDsCollectionField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType deType, IAlternativeRecordDataBroker alternativeRecordDataBroker) : base(domainDataSet, fieldType, deType, alternativeRecordDataBroker){}

        public override object GetValue(int elementID)
        {
            var listManager = GetEmptyCollectionFieldListManager();
            var pumpField = listManager.Field("PumpStationPumpIDs_PumpId") as IEditField;
            var pumpDefinitionField = listManager.Field("PumpStationPumpIDs_PumpDefinitionID") as IEditField; 

            // Resolved once per call and reused in the loop; each field is read only for pumps of
            // the matching element type, as the switch below selects.
            var stdPumpDefinitionRefField = new ReferenceField(DomainDataSet.FieldManager.DomainElementField("Physical_PumpDefinitionID",
                "Physical",
                "StandardPump") as IEditField);

            var vsbPumpDefinitionRefField = new ReferenceField(DomainDataSet.FieldManager.DomainElementField("Physical_VspbDefinition",
                "Physical", 
                "VariableSpeedPumpBattery") as IEditField);

            HmIDCollection pumpIds = GetPumpIds(elementID);

            for (int i = 0; i < pumpIds.Count; i++)
            {
                int pumpID = pumpIds[i];
                // Add returns the index of the new row, which the two column fields then use to
                // write that row's values.
                int index = listManager.Add();
                pumpField.SetValue(index, pumpID);
                switch (DomainDataSet.DomainElementTypeID(pumpID))
                {
                    case StandardPumpElementTypeID:
                        pumpDefinitionField.SetValue(index, (int)stdPumpDefinitionRefField.GetValue(pumpID));
                        break;
                    case VariableSpeedPumpBatteryElementTypeID:
                        pumpDefinitionField.SetValue(index, (int)vsbPumpDefinitionRefField.GetValue(pumpID));
                        break;
                }
            }

            return listManager;
        }

        public override void SetValue(int elementID, bool makeLocal, object value) {}
        public override void SetValue(int elementID, object value) {}

        private HmIDCollection GetPumpIds(int pumpStationID)
        {
            var pumpStationIDField = GetPumpStationIDField();
            var pumpManager = DomainDataSet.DomainElementManager(PumpElementTypeID);
            var filterContext = new FilterContextCollection();
            filterContext.Add(pumpStationIDField, Syrofen.Support.Support.ComparisonOperator.EqualTo, pumpStationID);
            HmIDCollection ids = null;
            try {
                ids = (HmIDCollection)pumpManager.SelectElementIDs(new SortContextCollection(), filterContext);
                // Copying into a new collection lets the finally block dispose the queried
                // collection while the caller keeps its own.
                return new HmIDCollection(ids);
            } finally
            {
                DisposeLibrary.SafeDispose(ref ids);
            }
        }

        private IField GetPumpStationIDField()
        {
            return DomainDataSet.FieldManager.DomainElementField("Physical_PumpStation", "Physical", "BasePump");
        }

    }
}
