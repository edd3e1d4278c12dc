/*
 * Loads channel link data for the LandXML export. It adds three result entries, flow and inlet and
 * outlet hydraulic grade, on top of the base link loader's entries. The results are added only
 * when results are requested and the numerical engine name is one of four listed names. The
 * entries are stored under the keys that the channel exporter later reads by link ID.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
    /// <summary>
    /// Data Loader for StormSewerProduct Links.
    /// </summary>
    public class StormSewerProductChannelDataLoader : StormSewerProductLandXMLLinkDataLoader
    {

        public StormSewerProductChannelDataLoader(IDomainDataSet dataSet, UnitsLandXmlElement units, bool hasResults, string calcEngine)
            : base(dataSet, units, hasResults, DomainElementType.ChannelElementManager, calcEngine)
        {

        }

        protected override void InitializeFieldsAndReaders()
        {
            // Base fields load first, so the result dictionaries are added after the common link
            // entries.
            base.InitializeFieldsAndReaders();

            int tableKey = GetAlternativeID(AlternativeType.DesignAlternative);

            if (HasResults)
            {
                string type = NumericalEngineTypeName;
                // For any other engine name, no result entries are added for channels.
                if (type == "CivilStormDynamicEngine" || type == "GVFPressureEngine" ||
                    type == "GVFEngine" || type == "SwmmEngine")
                {
                    // The result fields are looked up on the conduit element manager, and the
                    // engine name and result group are passed along with each field name.
                    IDomainElementManager manager = DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);

                    IUnitizedField basicFlowResults_Flow = (IUnitizedField)manager.ResultField("BasicFlowResults_Flow", "IxsalioProductEngine", "BasicFlowResults");
                    IUnitizedField boundingHydraulicGradeResultsHydraulicGradeLineIn = (IUnitizedField)manager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineIn", "IxsalioProductEngine", "BoundingHydraulicGradeResults");
                    IUnitizedField boundingHydraulicGradeResultsHydraulicGradeLineOut = (IUnitizedField)manager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineOut", "IxsalioProductEngine", "BoundingHydraulicGradeResults");

                    // Working units are set before GetValues, so the dictionaries hold values
                    // already in the export's flow and elevation units.
                    basicFlowResults_Flow.WorkingUnitIndex = Units.FlowUnit;
                    boundingHydraulicGradeResultsHydraulicGradeLineIn.WorkingUnitIndex = Units.ElevationUnit;
                    boundingHydraulicGradeResultsHydraulicGradeLineOut.WorkingUnitIndex = Units.ElevationUnit;

                    AddDictionary("BasicFlowResults_Flow", basicFlowResults_Flow.GetValues());
                    AddDictionary("BoundingHydraulicGradeResults_HydraulicGradeLineIn", boundingHydraulicGradeResultsHydraulicGradeLineIn.GetValues());
                    AddDictionary("BoundingHydraulicGradeResults_HydraulicGradeLineOut", boundingHydraulicGradeResultsHydraulicGradeLineOut.GetValues());
                }
            }
        }

    }
}
