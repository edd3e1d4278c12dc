/*
 * Writes one storm-sewer conduit into a LandXML pipe element. LoadData reads the end inverts,
 * material, Manning's n and slope. LoadConduitShapeData then chooses either the conduit's own
 * dimension fields or a catalog size record, and passes those field names to a shape-specific
 * writer. Every shape value is read through GetShapeParameter, which uses _IsCatalogItem to pick
 * its source, so that flag and _CatalogConduitData must be set for the current conduit before any
 * shape is written.
 */
namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
    using Syrofen.Domain;
    using Syrofen.Domain.StormSewer;
    using Syrofen.Support.LandXML.Data;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;
    using Syrofen.Support.User;
    using System;
    using System.Collections.Generic;

    public class StormSewerProductLandXMLConduitExporter : StormSewerProductLandXMLLinkExporter
    {
        // Fields
        private bool _IsCatalogItem;
        /// <summary>
        /// Catalog size record for the current conduit, positioned on its pipe size by
        /// InitializeCatalogConduitData; set to null for user-defined conduits.
        /// </summary>
        private CatalogConduitData _CatalogConduitData;
        private const int USER_DEFINED = 0;
        private const int CATALOG = 1;

        // Methods
        public StormSewerProductLandXMLConduitExporter(IDomainDataSet dataSet, List<IUserNotification> listUserNotification, bool hasResults, StormSewerProductNodeLoaders nodeLoader, StormSewerProductLandXMLLinkDataLoader linkDataLoader, PipeNetworkManager manager, UnitConversionManager.UnitSystemIndex systemIndex, string calcEngine) : base(DomainElementType.ConduitElementManager, dataSet, listUserNotification, hasResults, nodeLoader, linkDataLoader, manager, calcEngine)
        {
        }

        /// <summary>
        /// Each end keeps the conduit's stored invert unless its set-invert flag is on and
        /// IsValidBoundingNode accepts the node; the node's invert from NodeLoaders then replaces
        /// it. For example, with the flag on, a manhole start node supplies the start invert, while
        /// a pond start node leaves the stored value.
        /// </summary>
        protected override void LoadData()
        {
            base.LoadData();
            int startNodeId = (int)base.LinkDataLoader.GetValue("HMITopologyStartNodeID", base.CurrentID);
            int stopNodeId = (int)base.LinkDataLoader.GetValue("HMITopologyStopNodeID", base.CurrentID);
            bool autoFill = (bool)this.ConduitLoader.GetValue("Physical_SetInvertToUpstream", base.CurrentID);
            bool autoFillDownstream = (bool)this.ConduitLoader.GetValue("Physical_SetInvertToDownstream", base.CurrentID);
            double invert = (double)this.ConduitLoader.GetValue("Physical_UpstreamInvert", base.CurrentID);
            // Despite its name, upInvert holds the downstream invert and is written as stopInvert.
            double upInvert = (double)this.ConduitLoader.GetValue("Physical_DownstreamInvert", base.CurrentID);
            if (autoFill && this.IsValidBoundingNode(startNodeId))
            {
                DomainElementType startNodeType = (DomainElementType)base.DomainDataSet.DomainElementTypeID(startNodeId);
                invert = (double)base.NodeLoaders.GetInvert(startNodeType, startNodeId);
            }
            base.LandXmlDomElement.SetValue("startInvert", invert);
            if (autoFillDownstream && this.IsValidBoundingNode(stopNodeId))
            {
                DomainElementType stopNodeType = (DomainElementType)base.DomainDataSet.DomainElementTypeID(stopNodeId);
                upInvert = (double)base.NodeLoaders.GetInvert(stopNodeType, stopNodeId);
            }
            base.LandXmlDomElement.SetValue("stopInvert", upInvert);
            string material = (string)this.ConduitLoader.GetValue("Physical_Material", base.CurrentID);
            base.LandXmlDomElement.SetValue("material", material);
            double roughness = (double)this.ConduitLoader.GetValue("Physical_ManningsN", base.CurrentID);
            base.LandXmlDomElement.SetValue("mannings", roughness);
            // Slope is the drop from start to stop invert over the base link length, using any
            // inverts taken from nodes; start 100.0, stop 99.0 and length 50.0 give 0.02, which is
            // positive when the start is higher.
            double slope = (invert - upInvert)/base.GetCurrentLength();
            base.LandXmlDomElement.SetValue("slope", slope);
            // A catalog conduit whose catalog entry cannot be found returns from here without
            // writing any shape fields; result and barrel data are still written after it.
            this.LoadConduitShapeData();
            // Both result loaders also filter on the engine name, so HasResults alone does not
            // ensure that result fields are written.
            if (base.HasResults)
            {
                this.LoadFlowResultsHyrdrualicGradeFields();
                this.LoadRatConduitResultsFields();
            }
            this.LoadMXData();
        }

        /// <summary>
        /// Only manholes, catch basins, outfalls, cross-section nodes and junction chambers may
        /// supply an invert to a conduit; any other element type, such as a pond or pump, returns
        /// false.
        /// </summary>
        protected override bool IsValidBoundingNode(int nodeID)
        {
            switch ((DomainElementType)base.DomainDataSet.DomainElementTypeID(nodeID))
            {
                case DomainElementType.ManholeElementManager:
                case DomainElementType.CatchBasinElementManager:
                case DomainElementType.OutfallElementManager:
                case DomainElementType.CrossSectionNodeElementManager:
                case DomainElementType.JunctionChamberElementManager:
                    return true;
            }
            return false;
        }

        // Properties
        protected StormSewerProductConduitDataLoader ConduitLoader
        {
            get
            {
                // The as cast yields null when LinkDataLoader is another type, so every GetValue
                // call in this class needs the constructor to receive a
                // StormSewerProductConduitDataLoader.
                return (base.LinkDataLoader as StormSewerProductConduitDataLoader);
            }
        }

        // Methods
        private global::ConduitShapeEnum CatalogConduitToConduitShapeEnum(global::CatalogConduitShapeEnum catalogConduitShape)
        {
            // Lets catalog and user-defined conduits share one shape dispatch; Elliptical becomes
            // EggConduitType and Rectangular becomes BoxConduitType.
            switch (catalogConduitShape)
            {
                case global::CatalogConduitShapeEnum.Circular:
                    return global::ConduitShapeEnum.CircularConduitType;

                case global::CatalogConduitShapeEnum.Archbarrel:
                    return global::ConduitShapeEnum.Arch;

                case global::CatalogConduitShapeEnum.Elliptical:
                    return global::ConduitShapeEnum.EggConduitType;

                case global::CatalogConduitShapeEnum.PipeArch:
                    return global::ConduitShapeEnum.PipeArchConduitType;

                case global::CatalogConduitShapeEnum.Trapezoidal:
                    return global::ConduitShapeEnum.TrapezoidalConduitType;

                case global::CatalogConduitShapeEnum.Rectangular:
                    return global::ConduitShapeEnum.BoxConduitType;

                case global::CatalogConduitShapeEnum.Triangular:
                    return global::ConduitShapeEnum.TriangularChannelType;
            }
            // Any catalog shape not listed falls back to Arch and is then written as a rise/span
            // shape.
            return global::ConduitShapeEnum.Arch;
        }

        /// <summary>
        /// The field name passed in must belong to the chosen source, catalog record or conduit,
        /// which LoadConduitShapeData ensures by choosing the names together with the flag.
        /// </summary>
        private double GetShapeParameter(string bentleyField)
        {
            if (this._IsCatalogItem)
            {
                return this._CatalogConduitData.GetValue(bentleyField);
            }
            return (double)this.ConduitLoader.GetValue(bentleyField, base.CurrentID);
        }

        private void InitializeCatalogConduitData(int catalogConduitID)
        {
            // The record is fetched by catalog pipe ID and then positioned on this conduit's size.
            // The size ID is stored as a string and parsed as a Guid, which throws if the string
            // is null or not in GUID form.
            this._CatalogConduitData = this.ConduitLoader.GetCatalogConduit(catalogConduitID);
            this._IsCatalogItem = true;
            string catalogPipeSizeId = (string)this.ConduitLoader.GetValue("CatalogPipeType_CatalogPipeSize", base.CurrentID);
            this._CatalogConduitData.EstablishCurrentIndex(new Guid(catalogPipeSizeId));
        }

        private void LoadConduitCirularData(string DiameterKeyFieldName)
        {
            // pipeShape 0 is used only for circular conduits, and the diameter is the only
            // dimension written.
            base.LandXmlDomElement.SetValue("pipeShape", 0);
            this.MapAttribute(DiameterKeyFieldName, "diameter");
        }

        private void LoadConduitShapeData()
        {
            ConduitShapeEnum conduitShape;
            string riseKeyFieldName;
            string spanKeyFieldName;
            string diameterKeyFieldName;
            string baseWidthKeyFieldName;
            string rightSlopeKeyFieldName;
            string leftSlopeKeyFieldName;
            bool isUserDefined = ((ConduitTypeEnum)this.ConduitLoader.GetValue("ConduitType", base.CurrentID)) != ConduitTypeEnum.CatalogConduit;
            if (isUserDefined)
            {
                riseKeyFieldName = "ConduitRise";
                spanKeyFieldName = "ConduitSpan";
                diameterKeyFieldName = "ConduitDiameter";
                baseWidthKeyFieldName = "TrapezoidalChannelType_BaseWidth";
                rightSlopeKeyFieldName = "TrapezoidalChannelType_RightSideSlope";
                leftSlopeKeyFieldName = "TrapezoidalChannelType_LeftSideSlope";
                conduitShape = (ConduitShapeEnum)this.ConduitLoader.GetValue("ConduitShape", base.CurrentID);
                // Clearing the catalog state here keeps GetShapeParameter from reading a previous
                // conduit's catalog record.
                this._CatalogConduitData = null;
                this._IsCatalogItem = false;
            }
            else
            {
                int? catalogPipeID = (int?)this.ConduitLoader.GetValue("CatalogPipeType_CatalogPipeID", base.CurrentID);
                // A null catalog pipe ID, or one not present in the data set, exports the conduit
                // with no shape fields.
                if ((catalogPipeID.HasValue && base.DomainDataSet.Exists(catalogPipeID.Value)) == false)
                {
                    return;
                }
                riseKeyFieldName = "ClassSizeCollection_Rise";
                spanKeyFieldName = "ClassSizeCollection_Span";
                diameterKeyFieldName = "ClassSizeCollection_InsideDiameter";
                baseWidthKeyFieldName = "ClassSizeCollection_BottomWidth";
                rightSlopeKeyFieldName = "ClassSizeCollection_RightSideSlope";
                leftSlopeKeyFieldName = "ClassSizeCollection_LeftSideSlope";
                // The catalog shape is read from the catalog pipe element's own ID rather than
                // from CurrentID.
                conduitShape = this.CatalogConduitToConduitShapeEnum((global::CatalogConduitShapeEnum)this.ConduitLoader.GetValue("CatalogConduitShape", catalogPipeID.Value));
                // This must run before the switch, because every shape writer reads through
                // GetShapeParameter.
                this.InitializeCatalogConduitData(catalogPipeID.Value);
            }
            // Arch and pipe arch share the rise/span writer; a shape value not listed here writes
            // nothing.
            switch (conduitShape)
            {
                case global::ConduitShapeEnum.CircularConduitType:
                    this.LoadConduitCirularData(diameterKeyFieldName);
                    return;

                case global::ConduitShapeEnum.Arch:
                    this.LoadRiseSpanData(riseKeyFieldName, spanKeyFieldName);
                    return;

                case global::ConduitShapeEnum.EggConduitType:
                    this.LoadEggPipeBoxData(riseKeyFieldName);
                    return;

                case global::ConduitShapeEnum.PipeArchConduitType:
                    this.LoadRiseSpanData(riseKeyFieldName, spanKeyFieldName);
                    return;

                case global::ConduitShapeEnum.TrapezoidalConduitType:
                    this.LoadTrapezoidalData(riseKeyFieldName, baseWidthKeyFieldName, rightSlopeKeyFieldName, leftSlopeKeyFieldName);
                    return;

                case global::ConduitShapeEnum.BoxConduitType:
                    this.LoadRectangularData(riseKeyFieldName, spanKeyFieldName);
                    return;

                case global::ConduitShapeEnum.TriangularChannelType:
                    this.LoadTriangularData(riseKeyFieldName, spanKeyFieldName);
                    return;
            }
        }

        private void LoadEggPipeBoxData(string RiseKeyFieldName)
        {
            base.LandXmlDomElement.SetValue("pipeShape", 3);
            this.MapAttribute(RiseKeyFieldName, "height");
        }

        /// <summary>
        /// Flow and hydraulic grade are written only for the four named engines. hasResults is set
        /// to true as soon as the engine matches, even when all three values are NaN and nothing
        /// else is written.
        /// </summary>
        private void LoadFlowResultsHyrdrualicGradeFields()
        {
            string numericalEngineTypeName = base.NumericalEngineTypeName;
            if ((((numericalEngineTypeName == "CivilStormDynamicEngine") || (numericalEngineTypeName == "GVFPressureEngine")) || (numericalEngineTypeName == "GVFEngine")) || (numericalEngineTypeName == "SwmmEngine"))
            {
                double number = (double)this.ConduitLoader.GetValue("BasicFlowResults_Flow", base.CurrentID);
                double upRENDATIA = (double)this.ConduitLoader.GetValue("BoundingHydraulicGradeResults_HydraulicGradeLineIn", base.CurrentID);
                double dnRENDATIA = (double)this.ConduitLoader.GetValue("BoundingHydraulicGradeResults_HydraulicGradeLineOut", base.CurrentID);
                base.LandXmlDomElement.SetValue("hasResults", true);
                if (!double.IsNaN(upRENDATIA))
                {
                    base.LandXmlDomElement.SetValue("rendatiaUp", upRENDATIA);
                }
                if (!double.IsNaN(dnRENDATIA))
                {
                    base.LandXmlDomElement.SetValue("rendatiaDown", dnRENDATIA);
                }
                if (!double.IsNaN(number))
                {
                    base.LandXmlDomElement.SetValue("flowIn", number);
                }
            }
        }

        /// <summary>
        /// Barrel count and culvert flag are written for every conduit, with or without results.
        /// </summary>
        private void LoadMXData()
        {
            int barrels = (int)this.ConduitLoader.GetValue("Physical_NumberOfBarrels", base.CurrentID);
            base.LandXmlDomElement.SetValue("numberofbarrels", barrels);
            bool isCulvert = (bool)this.ConduitLoader.GetValue("isCulvert", base.CurrentID);
            base.LandXmlDomElement.SetValue("isculvert", isCulvert);
        }

        /// <summary>
        /// Drainage area, runoff coefficient and inlet time are written only for GVFEngine, and
        /// each only when it is not NaN.
        /// </summary>
        private void LoadRatConduitResultsFields()
        {
            if (base.NumericalEngineTypeName == "GVFEngine")
            {
                double drainageArea = (double)this.ConduitLoader.GetValue("RatConduitResults_UpstreamInletDrainageArea", base.CurrentID);
                // Starting from NaN means a null runoff coefficient skips the write below, just as
                // a NaN one does.
                double runoffC = double.NaN;
                if (this.ConduitLoader.GetValue("RatConduitResults_UpstreamInletC", base.CurrentID) != null)
                {
                    runoffC = (double)this.ConduitLoader.GetValue("RatConduitResults_UpstreamInletC", base.CurrentID);
                }
                double inletTime = (double)this.ConduitLoader.GetValue("RatConduitResults_InletTime", base.CurrentID);
                if (!double.IsNaN(drainageArea))
                {
                    base.LandXmlDomElement.SetValue("areaCatchment", drainageArea);
                }
                if (!double.IsNaN(runoffC))
                {
                    base.LandXmlDomElement.SetValue("runoffCoeff", runoffC);
                }
                if (!double.IsNaN(inletTime))
                {
                    base.LandXmlDomElement.SetValue("timeInlet", inletTime);
                }
            }
        }

        /// <summary>
        /// Box conduits use pipeShape 2 with equal widths: the span is written as widthBottom and
        /// again as widthTop.
        /// </summary>
        private void LoadRectangularData(string riseFieldName, string spanFieldName)
        {
            base.LandXmlDomElement.SetValue("pipeShape", 2);
            double span = (double)this.MapAttribute(spanFieldName, "widthBottom");
            this.MapAttribute(riseFieldName, "height");
            base.LandXmlDomElement.SetValue("widthTop", span);
        }

        private void LoadRiseSpanData(string RiseKeyFieldName, string SpanKeyFieldName)
        {
            base.LandXmlDomElement.SetValue("pipeShape", 1);
            this.MapAttribute(RiseKeyFieldName, "height");
            this.MapAttribute(SpanKeyFieldName, "width");
        }

        /// <summary>
        /// Top width is derived from base width, height and both side slopes, each taken as
        /// horizontal run per unit of height. For example, base 2.0, height 1.5, left slope 3 and
        /// right slope 2 give 2.0 + 5 × 1.5 = 9.5.
        /// </summary>
        private void LoadTrapezoidalData(string RiseKeyFieldName, string TrapezoidalBaseWithKeyFieldName, string TrapezoidalRightSlopeWithKeyFieldName, string TrapezoidalLeftSlopeWithKeyFieldName)
        {
            base.LandXmlDomElement.SetValue("pipeShape", 2);
            double baseWith = (double)this.MapAttribute(TrapezoidalBaseWithKeyFieldName, "widthBottom");
            double height = (double)this.MapAttribute(RiseKeyFieldName, "height");
            double leftSlope = this.GetShapeParameter(TrapezoidalLeftSlopeWithKeyFieldName);
            double rightSlope = this.GetShapeParameter(TrapezoidalRightSlopeWithKeyFieldName);
            double span = baseWith + ((rightSlope + leftSlope) * height);
            base.LandXmlDomElement.SetValue("widthTop", span);
        }

        /// <summary>
        /// Triangles use pipeShape 2 with a zero bottom width, the rise as height and the span as
        /// top width.
        /// </summary>
        private void LoadTriangularData(string riseFieldName, string spanFieldName)
        {
            base.LandXmlDomElement.SetValue("pipeShape", 2);
            base.LandXmlDomElement.SetValue("widthBottom", 0.0);
            this.MapAttribute(riseFieldName, "height");
            this.MapAttribute(spanFieldName, "widthTop");
        }

        /// <summary>
        /// Returns the value boxed so that callers deriving further widths can cast it back to
        /// double.
        /// </summary>
        private object MapAttribute(string bentleyField, string landXmlField)
        {
            double value = this.GetShapeParameter(bentleyField);
            base.LandXmlDomElement.SetValue(landXmlField, value);
            return value;
        }
    }
}
