namespace Syrofen.Drawing.Domain
{
    /// <summary>
    /// Whether a layer's data comes from a file or from virtual maps.
    /// </summary>
    public enum EnumBackgoundLayerDefinitionDataType
    {
        File,
        VirtualMaps,
        // Other names this part and the main window (141) use.
        IBackgroundLayerFileDefinitionData = File, BackgroundLayerFileDefinitionData = File, FileDefinition = File, eData = File, BingMapDefinition = VirtualMaps
    }
}
