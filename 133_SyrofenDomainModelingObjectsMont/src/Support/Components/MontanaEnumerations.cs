namespace Syrofen.Domain.ModelingObjects.Montana.Support.Components
{
    // Enumerated field values of the pond data set that the data source's upgrade steps read and
    // write; each value is the stored number of the member of the same name. Only the members the
    // upgrade steps name are listed. Where another data set stores the same choice (the storm-sewer
    // enumerations of 137 and 202), its number is taken; the rest follow from the comments of the
    // upgrade steps.

    /// <summary>
    /// A catchment's runoff method (RunoffMethodType).
    /// </summary>
    public enum RunoffMethodType
    {
        UnitHydrograph = 0
    }

    /// <summary>
    /// A catchment's loss method (LossMethodType).
    /// </summary>
    public enum LossMethodType
    {
        ScsCurveNumber = 2
    }

    /// <summary>
    /// A unit hydrograph catchment's method (UnitHydrographMethodType); the Santa Barbara urban
    /// hydrograph follows the generic, SCS and RTK methods of the storm-sewer sets.
    /// </summary>
    public enum UnitHydrographMethodType
    {
        GenericUnitHydrograph = 0,
        ScsUnitHydrograph = 1,
        SantaBarbaraUrbanHydrograph = 3
    }

    /// <summary>
    /// How a catchment's curve number is given (CNInputType): one value, or the detailed list of
    /// areas.
    /// </summary>
    public enum CurveNumberInputType
    {
        DetailedElement = 1
    }

    /// <summary>
    /// How a catchment's time of concentration is given (TcComputeType): the value 1 computes it
    /// from the catchment's Tc data list.
    /// </summary>
    public enum HydrologyTcComputeTypeType
    {
        TimeOfConcentration = 1
    }

    /// <summary>
    /// The group of a storm event (StormEventGroupType).
    /// </summary>
    public enum StormGroupType
    {
        Rainfall = 0,
        Runoff = 1
    }

    /// <summary>
    /// The kind of the rows of a storm event (StormEventType), set from its group.
    /// </summary>
    public enum StormEventType
    {
        Unknown = 0,
        Hyetograph = 1,
        Hydrograph = 2
    }

    /// <summary>
    /// The kind of a weir in a composite outlet structure (WeirType).
    /// </summary>
    public enum WeirType
    {
        Standard = 0
    }

    /// <summary>
    /// The plate arch shapes as the design-based catalog types stored them before schema
    /// 8.11.0.268.
    /// </summary>
    public enum DesignBasedCatalogTypesType
    {
        RectangularTribtShowPlateArch = 9,
        RectangularClearSpacePlateArch = 10
    }

    /// <summary>
    /// The plate arch shapes of a catalog conduit (CatalogConduitShape), after the eight shapes of
    /// the storm-sewer catalog (CatalogConduitShapeEnum).
    /// </summary>
    public enum CatalogConduitShapeType
    {
        CATALOG_RECT_TRIBSHOW_PLATE_ARCH = 8,
        CATALOG_RECT_CLEAR_SPACE_PLATE_ARCH = 9
    }
}
