namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
    /// <summary>
    /// Display symbology for an exported element.
    /// </summary>
    public struct ElementSymbology
    {
        public uint Color;
        public uint Weight;
        // Style is a LineStyle Id
        public int Style;
        public uint LevelId;
    }
}
