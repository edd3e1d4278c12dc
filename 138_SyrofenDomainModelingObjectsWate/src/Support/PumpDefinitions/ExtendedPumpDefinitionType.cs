namespace Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions
{
    public enum ExtendedPumpDefinitionType
    {
        Standard = 0,
        Custom = 1,
        // The well drawdown form the combination pump curves (217) ask for.
        ExtendedWellDrawdown = 21721
    }
}
