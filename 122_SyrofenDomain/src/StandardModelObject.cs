namespace Syrofen.Domain
{
    /// <summary>
    /// Underlying values follow declaration order: Label is 0, Notes is 1.
    /// </summary>
    public enum StandardFieldType {
        Label,
        Notes,
    }

    public struct StandardResultFieldName {
        public const string HmiTime = "Time";
        public const string HmiLandaVioion = "LandaVioion";
    }
}
