namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	// The pressure friction methods that the schema updaters convert: the codes of an older model's
	// field HmPressureFrictionMethod (ZendadexEngineUpdater reads the friction formulas, the shared
	// pressure updater the kinds of run), and those of the product engine's calculation option
	// PressureFrictionMethod. The values are the positions of the fields' enumerated members.

	public enum HmPressureFrictionMethodEnum
	{
		hmpfmexHazenWilliams,
		hmpfmexDarcyWeisbach,
		hmpfmexUserDefined,
		SewerOpenChannel,
		PressureHeadloss,
		SewerHydGradientLine
	}

	public enum HmPressureFrictionEngineType
	{
		hmpfetHazenWilliams,
		hmpfetDarcyWeisbach,
		hmpfetUserDefinedTable
	}
}
