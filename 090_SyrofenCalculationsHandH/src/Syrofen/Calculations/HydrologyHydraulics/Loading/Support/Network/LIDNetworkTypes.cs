using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyHydraulics.Loading.Support.Network
{
    // The kinds the storm-sewer H&H run's LID network (LIDNetworkBuilder) and its engine adapter's header sort
    // tell apart.

    /// <summary>The vertex kinds of the LID network: a catchment (an LID's parent or underdrain target) and its outflow node.</summary>
    public enum StormSewerVertexType : short
    {
        Catchment = 1,
        Outfall = 2
    }

    /// <summary>The edge kind of the LID network: an LID's link from its catchment to where it drains.</summary>
    public enum HHEdgeType : short
    {
        LIDEdge = 1
    }

    /// <summary>The solver form of an LID in the catchment queue.</summary>
    public static class HHSolverForm
    {
        public const DataType ActiveLID = DataType.EpaSwmmLID;
    }

    /// <summary>
    /// The solver forms of the link headers the engine adapter sorts: a storm-sewer (overtopping) weir, and an
    /// LID underdrain, which the network joins as an add link.
    /// </summary>
    public static class HHSolverElementType
    {
        public const DataType StormSewerWeir = DataType.FRMOTWEIR;
        public const DataType LidUnderdrain = DataType.FRMLINKCOMBINE;
    }
}
