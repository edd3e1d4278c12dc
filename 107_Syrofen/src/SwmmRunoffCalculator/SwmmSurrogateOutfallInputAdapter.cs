/*
 * Writes one catchment into the SWMM input file as a junction, an outfall and a conduit from the
 * junction to the outfall. It then adds the sections built by the base node adapter. The nodes get
 * fixed placeholder coordinates, and the conduit gets a DUMMY cross section. The outfall name and
 * the element id are registered with the shared ISwmmRunoffFileBuilder. Wet weather loads for the
 * catchment are attached to the junction label. GetOutflowNodeID resolves a downstream node id
 * through outfall and headwall boundary settings.
 */
#region "Using Directives"
using System;
using System.Globalization;
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Manager;
using Syrofen.Garvivik.Tools.SwmmInputBuilder;
using Syrofen.SwmmInputBuilder;
using Syrofen.Calculations.StormSewer.Domain;
#endregion
namespace Syrofen.SwmmRunoffCalculator
{
    public class SwmmSurrogateOutfallInputAdapter : NodeSwmmInputAdapter2
    {
        #region Private Member Variables
        /// <summary>
        /// Built for the catchment element type and used only by ApplyLoads.
        /// </summary>
        private WetWeatherInflowAdapter2 _WetWeatherAdapter;
        private ISwmmRunoffFileBuilder _swmmRunoffFileBuilder;
        private const int PONDINLET = 1;
        private const int PONDOUTLET = 2;
        #endregion
        #region Constructors
        public SwmmSurrogateOutfallInputAdapter(IDomainElement el, DynamicDomainDataSet proj, SwmmInputFile file, IHydrologyHydraulicsRunner hhRunner,
            GarvivikSwmmInputBuilder builder, IUserNotificationManager amanagerUserNotifications, ISwmmRunoffFileBuilder swmmRunoffFileBuilder)
            : base(el, proj, file, hhRunner, builder)
        {
            _WetWeatherAdapter = new WetWeatherInflowAdapter2(file, DomainElementType.CatchmentElementManager, builder, proj);
            _swmmRunoffFileBuilder = swmmRunoffFileBuilder;
        }
        #endregion
        protected override void ApplyLoads()
        {
            // Loads are built and applied only when the adapter reports loads for this element id.
            if (_WetWeatherAdapter.HasLoads(IDomainElement.Id))
            {
                _WetWeatherAdapter.BuildLoads(IDomainElement.Id);
                // Because GetSwmmElementLabel returns the junction label, the loads land on the
                // junction rather than on the outfall.
                _WetWeatherAdapter.ApplyLoadToElement(GetSwmmElementLabel(), IDomainElement.Id);
            }
        }

        protected override int ElementType
        {
            get
            {
                return 5;
            }
        }

        public override void BuildSwmmInputSections()
        {
            // The junction, outfall and conduit rows are added before the base adapter's own
            // sections.
            BuildJunction();
            BuildOutlet();
            BuildConduit();
            base.BuildSwmmInputSections();
        }

        private void BuildOutlet()
        {
            string outletName = GetSwmmOutletLabel();

            SwmmOutfallInputSection outfallSection = (SwmmOutfallInputSection)InputFile.GetSection("OUTFALLS");
            SwmmInputRow row = outfallSection.NewInputRow();
            row.SetValue("Name", outletName);
            

            SwmmCoordinateInputSection coordsSection = (SwmmCoordinateInputSection)InputFile.GetSection("COORDINATES");
            SwmmInputRow coordRow = coordsSection.NewInputRow();
            coordRow.SetValue("Node", outletName);
            //we have to assign coordinate values for engine's input data validation, we do not have any idea what those values should be.
            //Because the engine is not going to run, any values will be fine.
            coordRow.SetValue("X-Coord", "0");
            coordRow.SetValue("Y-Coord", "0");

            // Records the outfall name, mapped to itself, in the builder's shared map.
            _swmmRunoffFileBuilder.SurrogateOutletMap.Add(outletName, outletName);
        }

        private void BuildConduit()
        {
            SwmmConduitInputSection conduitSection = (SwmmConduitInputSection)InputFile.GetSection("CONDUITS");
            SwmmInputRow conduitRow = conduitSection.NewInputRow();
            // For element 42 this adds conduit "42_Conduit" from "42_Junction" to "42_Outlet".
            conduitRow.SetValue("Name", GetConduitLabel());
            conduitRow.SetValue("InletNode", GetJunctionLabel());
            conduitRow.SetValue("OutletNode", GetSwmmOutletLabel());

            //add empty/dummy XSECTIONS section for generated/created conduit
            SwmmXSectionInputSection xSectionSection = (SwmmXSectionInputSection)InputFile.GetSection("XSECTIONS");
            SwmmInputRow xSectionRow = xSectionSection.NewInputRow();
            // The cross section row is keyed by the same conduit label, so the two rows match.
            xSectionRow.SetValue("Link", GetConduitLabel());
            //we must assign a XSECTION type for current conduit, we just use DUMMY.
            xSectionRow.SetValue("Type", SwmmXSectionInputSection.SectionTypes.DUMMY.ToString());
        }

        private void BuildJunction()
        {
            // The cast requires the element to be a CatchmentElement; any other element throws
            // InvalidCastException.
            int outflowNodeID = _swmmRunoffFileBuilder.GetOutflowNodeID(((CatchmentElement)IDomainElement).Hydrologic_OutflowNode);
            
            SwmmJunctionInputSection juncSection = (SwmmJunctionInputSection)InputFile.GetSection("JUNCTIONS");
            SwmmInputRow row = juncSection.NewInputRow();
            row.SetValue("Name", GetJunctionLabel());
           
            SwmmCoordinateInputSection coordsSection = (SwmmCoordinateInputSection)InputFile.GetSection("COORDINATES");
            SwmmInputRow coordRow = coordsSection.NewInputRow();

            // The junction is placed at (10,10), unlike the outfall at (0,0), so the two node
            // coordinates differ.
            coordRow.SetValue("Node", GetJunctionLabel());
            //we have to assign coordinate values for engine's input data validation, we do not have any idea what those values should be.
            //Because the engine is not going to run, any values will be fine.
            coordRow.SetValue("X-Coord", "10");
            coordRow.SetValue("Y-Coord", "10");
            
            // Registers the catchment's element id with the shared builder.
            _swmmRunoffFileBuilder.AddNode(IDomainElement.Id);
        }

        protected override string GetSwmmElementLabel()
        {
            return GetJunctionLabel();
        }

        protected string GetSwmmOutletLabel()
        {
            return IDomainElement.Id.ToString(CultureInfo.InvariantCulture) + "_Outlet";
        }

        protected string GetJunctionLabel()
        {
            // Labels are the element id plus a fixed suffix, for example 42 gives "42_Junction".
            return IDomainElement.Id.ToString() + "_Junction";
        }

        protected string GetConduitLabel()
        {
            return IDomainElement.Id.ToString(CultureInfo.InvariantCulture) + "_Conduit";
        }

        protected override void ApplyNodeSpecificData(SwmmDataHelper.DataChunk dataChunk)
        {
            //No SWMM Node or Link specific data.
        }

        /// <summary>
        /// Resolves the node that receives the catchment's outflow. Outfalls and headwalls whose
        /// boundary condition is StormControl are replaced by the boundary element they reference.
        /// A headwall whose result boundary type equals 2 is replaced by its upstream pond. Any
        /// other node id is returned unchanged.
        /// </summary>
        private int GetOutflowNodeID(int outflowNodeID)
        {
            DomainElementType domainElementType = (DomainElementType)DynamicDomainDataSet.DomainElementTypeID(outflowNodeID);

            if (domainElementType == DomainElementType.OutfallElementManager)
            {
                Syrofen.Support.Support.IField outfallBcType = DynamicDomainDataSet.FieldManager.DomainElementField("BoundaryConditionType", "BoundaryCondition", "Outfall");
                BoundaryConditionTypeEnum outfallBC = (BoundaryConditionTypeEnum)outfallBcType.GetValue(outflowNodeID);
                // Any boundary condition other than StormControl keeps the outfall itself.
                if (outfallBC != BoundaryConditionTypeEnum.StormControl)
                    return outflowNodeID;
                
                DomainReferenceField boundaryElementTypeElementIDField = new DomainReferenceField(DynamicDomainDataSet.FieldManager.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition", "Outfall") as Syrofen.Support.Support.IEditField);
                int? result = (int?)boundaryElementTypeElementIDField.GetValue(outflowNodeID);

                // A missing referenced element yields 0, for example a StormControl outfall with
                // no boundary element set.
                return result.HasValue ? result.Value : 0;
            }
            else if (domainElementType == DomainElementType.Headwall)
            {
                Syrofen.Domain.IResultNonTimeVariantField outletType = 
                    DynamicDomainDataSet.FieldManager.ResultField("HeadwallBoundaryType", "GravityDerivedEngine", "HeadwallNodeDerivedResults") as Syrofen.Domain.IResultNonTimeVariantField;
                // When this result equals 2, the upstream pond id is returned and the headwall's
                // boundary condition is never read.
                if ((int)outletType.GetValue(outflowNodeID) == 2)
                {
                    DomainReferenceField upstreamPondIdField = new DomainReferenceField(DynamicDomainDataSet.FieldManager.DomainElementField("Physical_UpstreamPondID", "Physical", "Headwall") as Syrofen.Support.Support.IEditField);
                    int? pondID = (int?)upstreamPondIdField.GetValue(outflowNodeID);
                    return pondID.HasValue ? pondID.Value : 0;
                }

                // Reached only when the headwall's boundary type result is not 2; it then follows
                // the same StormControl rule as an outfall.
                Syrofen.Support.Support.IField headwallBcType = DynamicDomainDataSet.FieldManager.DomainElementField("BoundaryConditionType", "BoundaryCondition", "Headwall");
                BoundaryConditionTypeEnum headwallBC = (BoundaryConditionTypeEnum)headwallBcType.GetValue(outflowNodeID);
                if (headwallBC != BoundaryConditionTypeEnum.StormControl)
                    return outflowNodeID;

                DomainReferenceField hwBoundaryElementTypeElementIDField = new DomainReferenceField(DynamicDomainDataSet.FieldManager.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition", "Headwall") as Syrofen.Support.Support.IEditField);
                int? hwResult = (int?)hwBoundaryElementTypeElementIDField.GetValue(outflowNodeID);

                return hwResult.HasValue ? hwResult.Value : 0;
            }

            // Element types other than outfall and headwall pass through unchanged.
            return outflowNodeID;
        }

    }
}
