namespace Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions
{
    public enum ExtendedPumpDefinitionType
    {
        Standard = 0,
        Custom = 1
    }
}
