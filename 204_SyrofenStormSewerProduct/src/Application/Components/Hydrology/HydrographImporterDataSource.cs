using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DaoInterop;
using Syrofen.Domain.DataExchange.Gems;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Application.Components.Hydrology
{
    /// <summary>
    /// Importer data source of the hydrograph editor's import: reads the hydrographs of a pond model
    /// file (a Jet database of the GEMS layout, which HydrographEditorFormModel.IsValidFile checks) and
    /// hands them to the importer as "Hydrographs" support elements. The file's hydrographs are its
    /// HMIModelingElement rows of the hydrograph element type (hmiHydrograph) with their label; their
    /// times (seconds) are the HMIHydrograph row of the same ID (BeginTime, Increment, StopTime) and
    /// their flows (the model's storage unit) the HMIHydrographFlow rows of that HydrographID. The file
    /// brings no scenarios, alternatives or calculation options: only hydrographs are taken from it.
    /// </summary>
    public class HydrographImporterDataSource : GemsImporterDataSourceBase
    {
        public HydrographImporterDataSource()
        {
        }

        /// <summary>
        /// The hydrographs are the modeling elements of the hydrograph type; any other support
        /// element type is looked up by the GEMS base (which throws IndexOutOfRangeException for a
        /// type it cannot map, the error the editor's import reports).
        /// </summary>
        public override HmIDCollection SupportElementIDs(IDictionary managerAttributes)
        {
            if (HydrographsType.Equals(managerAttributes["type"]))
            {
                DaoQueryDef queryDef = Database.CreateQueryDef(@"PARAMETERS [@ElementTypeID] Long; SELECT ElementID FROM HMIModelingElement WHERE HMIModelingElement.ElementType = [@ElementTypeID] ORDER BY ElementID;");
                try
                {
                    queryDef.SetParameterValue("[@ElementTypeID]", (int)hmiModelingElementType.hmiHydrograph);
                    return GetElementIDsBasic(queryDef);
                }
                finally
                {
                    queryDef.Dispose();
                }
            }
            return base.SupportElementIDs(managerAttributes);
        }

        /// <summary>
        /// A hydrograph's values are read as modeling element values: the row of its ID in the
        /// source table, or the rows of its ID in the source collection table.
        /// </summary>
        public override object GetSupportElementFieldValueFor(int sourceElementID, IDictionary fieldAttributes)
        {
            return GetModelingElementFieldValueFor(sourceElementID, fieldAttributes);
        }

        public override HmIDCollection BaseScenarioIDs()
        {
            return new HmIDCollection();
        }

        public override HmIDCollection ModelingElementIDs(ModelingElementType type, int subTypeID)
        {
            return new HmIDCollection();
        }

        public override int GetAlternativeID(int sourceScenarioID, string alternativeType)
        {
            return 0;
        }

        public override bool SupportsAlternativeType(string alternativeType)
        {
            return false;
        }

        public override bool IsAlternativeValueLocal(int sourceElementID, int sourceAlternativeID, IDictionary fieldAttributes)
        {
            return false;
        }

        public override object GetAlternativeFieldValueFor(int sourceElementID, int sourceAlternativeID, IDictionary fieldAttributes)
        {
            return null;
        }

        public override bool IsSystemRecordValueLocal(int sourceAlternativeID, IDictionary fieldAttributes)
        {
            return false;
        }

        public override object GetSystemRecordFieldValueFor(int sourceAlternativeID, IDictionary fieldAttributes)
        {
            return null;
        }

        protected override string MapDriverResourceName
        {
            get { return "Syrofen.StormSewerProduct.Application.Components.Hydrology.HydrographImporter.MapDriver.xml"; }
        }

        private const string HydrographsType = "Hydrographs";
    }
}
