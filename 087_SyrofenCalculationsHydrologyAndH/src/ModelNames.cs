// The element, alternative and field names and the type ids that the loaders read the model by.
namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading
{
    /// <summary>The element and alternative type names of the channel loaders.</summary>
    public static class FieldGroupDefinition
    {
        public const string CompositeOutletStructureFieldGroupName = "CompositeOutletStructure";
        public const string ConduitFieldGroupName = "Conduit";
        public const string OutputFieldGroupName = "Output";
        public const string PhysicalFieldGroupName = "Physical";
    }

    /// <summary>The alternative type names of the volume and catchment loaders.</summary>
    public static class AlternativeTypes
    {
        public const string Hydrologic = "Hydrologic";
        public const string InfiltrationAndInflow = "InfiltrationAndInflow";
        public const string Physical = "Physical";
    }

    /// <summary>The domain element type names of the volume and catchment loaders.</summary>
    public static class ModelTypes
    {
        public const string Catchment = "Catchment";
        public const string Pond = "Pond";
    }

    /// <summary>The support element type name of the composite outlet structure.</summary>
    public static class SupportGroupType
    {
        public const string CompositeOutletStructure = "CompositeOutletStructure";
    }

    /// <summary>The alternative type of the system record that names the storm event.</summary>
    public static class SystemRecordType
    {
        public const string RainfallRunoff = "RainfallRunoff";
    }

    /// <summary>The alternative type names of a pond.</summary>
    public static class PondLibrary
    {
        public const string Physical = "Physical";
    }

    /// <summary>The field names of a pond.</summary>
    public static class PondInput
    {
        public const string VolumeTypeField = "VolumeType";
    }

    /// <summary>The field names of a composite outlet structure.</summary>
    public static class CompositeOutletStructureInput
    {
        public const string HeadwaterTypeField = "HeadwaterType";
        public const string OutletStructuresField = "OutletStructureList";
        public const string OutletStructuresField_E1 = "OutletStructureList_E1";
        public const string OutletStructuresField_E2 = "OutletStructureList_E2";
        public const string SpotElevationsHWField = "SpotElevationsHW";
        public const string SpotElevationsHWField_SpotElevation = "SpotElevationsHW_SpotElevation";
        public const string TailwaterTypeField = "TailwaterType";
    }

    /// <summary>The domain element and alternative type ids of catchments and ponds.</summary>
    public static class ElementType
    {
        public const int Catchment = 6;
        public const int GeometryAlternative = 6;
        public const int HydrologicAlternative = 7;
        public const int Pond = 7;
        public const int System = 1;
    }

    /// <summary>The domain element type id of a conduit.</summary>
    public static class DomainEnum
    {
        public const int Conduit = 3;
    }

    /// <summary>The support element type id of a tailwater rating table.</summary>
    public static class SupportComponentType
    {
        public const int ElevationFlowTailwater = 117;
    }

    /// <summary>The modeling element type of the weir coefficient tables (support elements).</summary>
    public static class eSupportDataIndex
    {
        public const int OutletStructureWeir = 4;
    }

    /// <summary>The support element type ids of the weir coefficient tables.</summary>
    public static class eSupportData
    {
        public const int OutletStructureWeirDepthCoefficient = 111;
        public const int OutletStructureWeirSubmergence = 112;
    }

    /// <summary>The modeling element type of a composite outlet structure's headers (a support element).</summary>
    public static class EngTimeBasedSetTypeID
    {
        public const int NoTime = 4;
    }

    /// <summary>The element type id of a composite outlet structure's headers.</summary>
    public static class EngSetTypeID
    {
        public const int Default = 2;
    }

    /// <summary>The modeling element type of a network node's headers (a domain element).</summary>
    public static class ElementCategory
    {
        public const int Node = 3;
    }

    /// <summary>The element type ids of a node's catchment, outfall and pond headers.</summary>
    public static class NodeDataCategory
    {
        public const int Boundary = 5;
        public const int Hydrology = 6;
        public const int Storage = 7;
    }

    /// <summary>The modeling element type of a network element's headers.</summary>
    public static class DataTypeCategory
    {
        public const int NetworkElement = 3;
    }

    /// <summary>The element, alternative, field and message names of the pond volume loaders.</summary>
    public static class Tokens
    {
        public const string DataType_Pond = "Pond";
        public const string ValidationSource = "ValidationSource";

        public static class Pond
        {
            public const int DataType_StorageChamberSystem_ID = 124;
            public const string Physical_CollectionName = "Physical";
            public const string Physical_UseVoidSpace = "Physical_UseVoidSpace";
            public const string Physical_VoidSpace = "Physical_VoidSpace";
            public const string PipeType_DownstreamInvert = "PipeType_DownstreamInvert";
            public const string PipeType_Length = "PipeType_Length";
            public const string PipeType_NumberOfBarrels = "PipeType_NumberOfBarrels";
            public const string PipeType_PipeDiameter = "PipeType_PipeDiameter";
            public const string PipeType_SliceWidth = "PipeType_SliceWidth";
            public const string PipeType_UpstreamInvert = "PipeType_UpstreamInvert";
            public const string PipeType_VeritcalIncrement = "PipeType_VeritcalIncrement";
            public const string PlanimeterListItem_CollectionName = "PlanimeterListItem";
            public const string PlanimeterType_PlanimeterScale = "PlanimeterType_PlanimeterScale";
            public const string Pond_ElevationVolumeIncrement = "Pond_ElevationVolumeIncrement";
            public const string StorageChamberSystemType_ChambersInHeader = "StorageChamberSystemType_ChambersInHeader";
            public const string StorageChamberSystemType_ChambersPerRow = "StorageChamberSystemType_ChambersPerRow";
            public const string StorageChamberSystemType_EndFill = "StorageChamberSystemType_EndFill";
            public const string StorageChamberSystemType_FillBaseDepth = "StorageChamberSystemType_FillBaseDepth";
            public const string StorageChamberSystemType_FillCoverDepth = "StorageChamberSystemType_FillCoverDepth";
            public const string StorageChamberSystemType_FillSideSlope = "StorageChamberSystemType_FillSideSlope";
            public const string StorageChamberSystemType_FillVoidSpace = "StorageChamberSystemType_FillVoidSpace";
            public const string StorageChamberSystemType_HeaderDistance = "StorageChamberSystemType_HeaderDistance";
            public const string StorageChamberSystemType_HeaderStorageChamberID = "StorageChamberSystemType_HeaderStorageChamberID";
            public const string StorageChamberSystemType_IncludeHeader = "StorageChamberSystemType_IncludeHeader";
            public const string StorageChamberSystemType_NumberOfRows = "StorageChamberSystemType_NumberOfRows";
            public const string StorageChamberSystemType_RowSpacing = "StorageChamberSystemType_RowSpacing";
            public const string StorageChamberSystemType_SideFill = "StorageChamberSystemType_SideFill";
            public const string StorageChamberSystemType_StorageChamberID = "StorageChamberSystemType_StorageChamberID";
            public const string StorageChamberSystemType_StorageSystemElevation = "StorageChamberSystemType_StorageSystemElevation";
            public const string TrapezoidalType_BottomElevation = "TrapezoidalType_BottomElevation";
            public const string TrapezoidalType_BottomLength = "TrapezoidalType_BottomLength";
            public const string TrapezoidalType_BottomWidth = "TrapezoidalType_BottomWidth";
            public const string TrapezoidalType_LengthOffset = "TrapezoidalType_LengthOffset";
            public const string TrapezoidalType_TopElevation = "TrapezoidalType_TopElevation";
            public const string TrapezoidalType_TopLength = "TrapezoidalType_TopLength";
            public const string TrapezoidalType_TopWidth = "TrapezoidalType_TopWidth";
            public const string TrapezoidalType_VerticalIncrement = "TrapezoidalType_VerticalIncrement";
            public const string TrapezoidalType_WidthOffset = "TrapezoidalType_WidthOffset";
        }

        public static class UserNotification
        {
            public const string FillVoidSpaceInvalid = "FillVoidSpaceInvalid";
            public const string InvalidPlanimeterScale = "InvalidPlanimeterScale";
            public const string PondBottomElevExceedsTopELev = "PondBottomElevExceedsTopELev";
            public const string PondBottomLengthLeftOffsetExceedsToplength = "PondBottomLengthLeftOffsetExceedsToplength";
            public const string PondBottomWidthTopOffsetExceedsTopWidth = "PondBottomWidthTopOffsetExceedsTopWidth";
            public const string StorageChamberOneChamber = "StorageChamberOneChamber";
            public const string StorageChamberTwoChambers = "StorageChamberTwoChambers";
            public const string TableNoItems = "TableNoItems";
            public const string TableNotSorted = "TableNotSorted";
        }

        public static class UnitCollections
        {
            public const string ShortLength = "ShortLength";
        }
    }
    /// <summary>The element, alternative, support element and field names of the catchment and unit hydrograph loaders.</summary>
    public static class Constants
    {
        public const string CATCHMENT = "Catchment";
        public const string HYDROLOGIC = "Hydrologic";
        public const string LABEL = "Label";
        public const string RATIONALQQPTYPE_QQPTEMPLATEID = "RationalQqpType_QqpTemplateID";
        public const string TRIANGULARTYPE_SHAPEFACTOR = "TriangularType_ShapeFactor";
        public const string DIMENSIONLESSUNITHYDROGRAPH = "DimensionlessUnitHydrograph";
        public const string DIMENSIONLESSUNITHYDROGRAPHTYPE_DIMENSIONLESSUNITHYDROGRAPHID = "DimensionlessUnitHydrographType_DimensionlessUnitHydrographID";
        public const string DIMENSIONLESSUNITHYDROGRAPHCURVE = "DimensionlessUnitHydrographCurve";
        public const string DIMENSIONLESSUNITHYDROGRAPHCURVE_TOVERTP = "DimensionlessUnitHydrographCurve_TOverTp";
        public const string DIMENSIONLESSUNITHYDROGRAPHCURVE_QOVERQP = "DimensionlessUnitHydrographCurve_QOverQp";
        public const string GENERICUNITHYDROGRAPH = "GenericUnitHydrograph";
        public const string GENERICUNITHYDROGRAPH_CONVOLUTIONTIMESTEP = "GenericUnitHydrograph_ConvolutionTimeStep";
        public const string GENERICUNITHYDROGRAPHCURVE = "GenericUnitHydrographCurve";
        public const string GENERICUNITHYDROGRAPHCURVE_UNITHYDROGRAPHTIME = "GenericUnitHydrographCurve_UnitHydrographTime";
        public const string GENERICUNITHYDROGRAPHCURVE_UNITHYDROGRAPHFLOW = "GenericUnitHydrographCurve_UnitHydrographFlow";
    }
}
