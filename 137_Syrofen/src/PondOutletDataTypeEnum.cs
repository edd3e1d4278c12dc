using Syrofen.Support.Support;
/// <summary>
/// The composite outlet is 0, so an unset field has an outlet, not none.
/// </summary>
public enum PondOutletDataTypeEnum
{
	PondCompositeOutletType,
	NoPondOutletType,
        // Members that 076's input creators and validation name.
        PondOutletStructure = 76000,
        OutletStructure = 76001,
        CompositeOutletStructure = 76002,
        Riser = 76003,
        OutletInvertElevation = 76004,
        PondOutletDataTypeEnum_CompositeOutlet = 76005,
        Simple = 76006,
        ControlStructure = 76007,
        Structure = 76008,
        // Kinds the SWMM input builder (107) names.
        Attenuation = 10701
}
