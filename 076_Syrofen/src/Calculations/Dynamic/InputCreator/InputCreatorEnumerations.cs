// The kinds and codes that the input creators and the validation name. Values follow the
// callers' order.
namespace Syrofen.Calculations.Dynamic.InputCreator
{
    /// <summary>The kind of a catalog inlet (the catalog inlet's InletType field).</summary>
    public enum SupportInletTypeEnum
    {
        Grate, Curb, Combination, Slot, Ditch, GenericInletType, DepthCapturedFlow, InflowCapturedFlow,
        GrateInlet, CurbInlet, Combo, DitchInlet, DepthCapturedFlowInletType, grating_UK, kerb_UK,
        // Catalog inlet kinds 108's inlet result brokers test for: depressed and composite
        // depressions, and the DOT and IDOT sag inlets.
        Depressed = 108001, Composite = 108002, Sag_DOT = 108003, Sag_IDOT = 108004
    }

    /// <summary>The throat of a catalog curb inlet (the CurbInletThroatType field).</summary>
    public enum CurbInletThroatType { None, Other }

    /// <summary>How a catalog curb inlet's throat is given.</summary>
    public enum CurbInletThroatTypeEnum { ConfiguredInlet, CustomInlet }

    /// <summary>Which calculation a combination inlet on grade uses.</summary>
    public enum ActiveCombinationInletGradeEnum { UseCombinationInletCalculationOption, CurbInletCalculationOption, GrateInletCalculationOption }

    /// <summary>Which calculation a combination inlet in sag uses.</summary>
    public enum ActiveCombinationInletSagEnum { UseCombinationInletCalculationOption, CurbInletCalculationOption, GrateInletCalculationOption }

    /// <summary>The boundary a headwall gives the network.</summary>
    public enum HeadwallNetworkBoundaryType { FreeOutfall, FixedTailwater, ParabolicHeadwater, Pond, Custom }

    /// <summary>A headwall's boundary kind: outfall-like kinds end the network.</summary>
    public enum HeadWallBoundaryTypeEnum { EXTERNAL_HEADWALL, SEALED }

    /// <summary>A headwall's derived boundary (the HeadwallBoundaryType result).</summary>
    public enum HeadwallTypeEnum { InvertElevation, CriticalDepth, NormalDepth, InletControl, BoundaryElementType }

    /// <summary>A headwall point node's derived boundary (the HeadwallBoundaryType result).</summary>
    public enum HeadwallPointNodeHeadwallTypeEnum { Empty, Outfall, OtherNode, OnlineStructure, Onhold }

    /// <summary>The topology groups a pump's node filter reads.</summary>
    public enum DomainElementGroupType { HMITopologyGroup = 1, HMIActiveTopologyGroup }
}

namespace Syrofen.Calculations.Dynamic
{
    /// <summary>The conduit shape codes written to the solver's input.</summary>
    public enum DWConduitShape
    {
        Pipe = 1, Box, CMP, HorizontalElliptical, VerticalElliptical, CircularArch, BottomlessArch, BottomlessArchCrown,
        RSRC, RectangularRSRC, MultiPlateElliptical, HPA, VPA, ConSpan, Horizontal_HDPE, ProjecteOpeArch, VarapidDS,
        StructuralPipe, Embankment
    }
}

namespace Syrofen.Garvivik.Validation
{
    /// <summary>The domain a validation message belongs to; hydraulics is 0, as the validators' own notifications give.</summary>
    public enum DomainID { Hydraulics = 0 }

    /// <summary>The category of a domain validation message.</summary>
    public enum NotificationCategories { DomainValidation = 0 }

    /// <summary>The source the hydraulic validators give their messages.</summary>
    public static class ValidationConstants
    {
        public const string VALIDATION_SOURCE_HYDRAULICS = "HydraulicsValidationSource";
    }

    /// <summary>The component (field group) a validation message points at.</summary>
    public enum ComponentNotification
    {
        MANHOLE_CATCHBASIN = 1, CATALOG_INLET_DATA, CATALOG_INLET_TYPE, INLET_ADDITIONAL_CARRYOVER, INLET_ADDITIONAL_SUBSURFACE,
        INLET_BOTTOM_WIDTH, INLET_CURB_DEPRESSION, INLET_CURB_DEPRESSION_WIDTH, INLET_CURB_OPENING_HEIGHT, INLET_CURB_THROAT_ANGLE,
        INLET_GRATE_CLOGGING_FACTOR, INLET_GRATE_LENGTH, INLET_GRATE_WIDTH, INLET_MANNINGS_N, INLET_MAXIMUM_INFLOW,
        INLET_OPENING_LENGTH, INLET_OVERRIDE_FLOW, INLET_SLOT_LENGTH, INLET_SLOT_WIDTH, OPEN_INLET_LONG_SLOPE
    }
}

namespace Syrofen.Garvivik.Validation
{
    /// <summary>The property a storage validation message points at (its help id).</summary>
    public enum PropertyType
    {
        VolumeFunctionCoefficient = 1, VolumeFunctionExponent, SumpInitialWSElevation, SurfaceElevationAreaList,
        ElevationAreaDepth, ElevationAreaArea
    }

    /// <summary>A pond's infiltration method.</summary>
    public enum PondInfiltrationMethods { None, ConstantFlow, AverageInflitration, GreenAmpt }

    /// <summary>An outfall's boundary kind, as the node input reads it.</summary>
    public enum BoundaryKeyEnum { BCNone, BCBoundaryElement }

    /// <summary>Boundary kinds that a network boundary filter leaves out.</summary>
    public enum BoundaryType { Diversion = 1, EGLElevation }

    /// <summary>Notation kinds that the engine's notation filter leaves out.</summary>
    public enum NotationTypesEnum { Outfall = 1, GHM }

    /// <summary>Whether a cross section is taken from the catalog.</summary>
    public enum CrossSectionElementType { Catalog, NonCatalog }

    /// <summary>A headwall's boundary mode on the suction side of a pump.</summary>
    public enum HeadwallBoundaryType { HeadLossMode = 1 }

    /// <summary>A headwall's exit kind.</summary>
    public enum HeadwallBoundaryTypeEnum { HeadwallExitStructure = 1 }

}
