/// <summary>
/// Summary description for LossMethodTypeEnum.
/// </summary>
public enum LossMethodTypeEnum
{
	/// <summary>
	/// Enumerated value "fLossType".
	/// </summary>
	fLossType = 0,
	/// <summary>
	/// Enumerated value "GreenAndAmptType".
	/// </summary>
	GreenAndAmptType = 1,
	/// <summary>
	/// Enumerated value "ScsCnType".
	/// </summary>
	ScsCnType = 2,
	/// <summary>
	/// Enumerated value "GenericHortonType".
	/// </summary>
	GenericHortonType = 3,
	// Kinds the SWMM input builder (107) names.
	UnitedStates = 10701, NRCS = 10702, InitialAndConstant = 10703,
        // The loss methods 204's element editor base names.
        CONSTANT_LOSS_RATE_FRACTION = 20600, INPUT_FLOW = 20601, KinematicWave = 20602, NRCSCNEffectivePrecip = 20603, RtkInitialAbstraction = 20604
}
