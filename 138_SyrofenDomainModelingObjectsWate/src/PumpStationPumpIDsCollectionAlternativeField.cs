/*
 * Builds a read-only, per-alternative collection value that lists the pumps belonging to a pump
 * station, each paired with its pump definition ID. GetValue asks GetPumpIds for the IDs of pump
 * elements whose pump-station field, read in the current alternative, equals the station's ID. It
 * then adds one list-manager row per pump, in the order the query returns them. Standard pumps and
 * variable speed pump batteries get their definition column from that type's own definition field,
 * while other pump types keep only the pump ID. Both SetValue overrides discard the value passed
 * in.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Water
{
    public class PumpStationPumpIDsCollectionAlternativeField : DomainElementCollectionAlternativeFieldBase
    {
        private const int PumpElementTypeID = 59;
        private const int StandardPumpElementTypeID = 68;
        private const int VariableSpeedPumpBatteryElementTypeID = 72;

        public PumpStationPumpIDsCollectionAlternativeField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker) : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker) {}

        public override object GetValue(int elementID) 
        {
            var listManager = GetEmptyCollectionFieldListManager();
            var pumpField = listManager.Field("PumpStationPumpIDs_PumpId") as IEditField;
            var pumpDefinitionField = listManager.Field("PumpStationPumpIDs_PumpDefinitionID") as IEditField; 

            // Both reference fields are resolved once per call against the current alternative, so
            // the loop reuses them for every pump instead of looking fields up row by row.
            var stdPumpDefinitionRefField = new ReferenceField(DomainDataSet.FieldManager.AlternativeField("Physical_PumpDefinitionID",
                "Physical",
                "StandardPump",
                AlternativeID()) as IEditField);

            var vsbPumpDefinitionRefField = new ReferenceField(DomainDataSet.FieldManager.AlternativeField("Physical_VspbDefinition",
                "Physical", 
                "VariableSpeedPumpBattery", 
                AlternativeID()) as IEditField);

            HmIDCollection pumpIds = GetPumpIds(elementID);

            for (int i = 0; i < pumpIds.Count; i++)
            {
                int pumpID = pumpIds[i];
                int index = listManager.Add();
                pumpField.SetValue(index, pumpID);
                // The pump's element type decides which definition field is read; for any other
                // type the row's definition column stays as listManager.Add left it.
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
                // The selected IDs are copied into a new collection before the finally block
                // disposes the one SelectElementIDs returned, so the caller gets a copy that
                // outlives that disposal.
                return new HmIDCollection(ids);
            } finally {
                DisposeLibrary.SafeDispose(ref ids);
            }
        }

        private IField GetPumpStationIDField()
        {
            return DomainDataSet.FieldManager.AlternativeField("Physical_PumpStation", "Physical", "BasePump", AlternativeID());
        }

    }
}
