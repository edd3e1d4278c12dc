namespace Syrofen.Domain
{
    /// <summary>
    /// Ids of the water domain element types under the product-model names (element_model) that
    /// the logical-control editors (217) give them when they list the element types a condition
    /// or an action may name. Each is the id of DomainElementType's element type of that kind.
    /// </summary>
    public enum HmiElementTypeBeta
    {
        Junction_JunctionModel = DomainElementType.IdahoJunctionElementManager,
        Hydrant_HydrantModel = DomainElementType.IdahoHydrantElementManager,
        Reservoir_ReservoirModel = DomainElementType.IdahoReservoirElementManager,
        Tank_TankModel = DomainElementType.IdahoTankElementManager,
        HydroPneumaticTank_TankModel = DomainElementType.HydropneumaticTankElementManager,
        SurgeTank_TankModel = DomainElementType.SurgeTank,
        GeneralPipe_PipeModel = DomainElementType.IdahoPipeElementManager,
        Pump_PumpModel = DomainElementType.StandardPumpElementManager,
        PumpStation_PumpStationModel = DomainElementType.PumpStationElementManager,
        ValveElement_GeneralPurposeValve = DomainElementType.GPVElementManager,
        ValveElement_FlowControlValve = DomainElementType.FCVElementManager,
        ValveElement_ThrottleControlValve = DomainElementType.TCVElementManager,
        ValveElement_PressureReducingValve = DomainElementType.PRVElementManager,
        ValveElement_PressureSustainingValve = DomainElementType.PSVElementManager,
        ValveElement_PressureBreakerValve = DomainElementType.PBVElementManager,
        // The sewer-product pressure elements (wet wells, pressure pipes and pressure junctions).
        WetWell_WetWellModel = DomainElementType.WetWellElementManager,
        PressurePipe_PipeModel = DomainElementType.PressurePipeElementManager,
        PressureJunction_JunctionModel = DomainElementType.PressureJunctionElementManager,
        /// <summary>
        /// The pressure relief valve: no data set here has such an element type, so its id is one
        /// no DomainElementType member takes.
        /// </summary>
        ValveElement_PressureReliefValve = -1917
    }
}
