/// <summary>
/// Exposes the mask file, the style set, the add-to-existing-file setting and PPP path resolution.
/// </summary>
public interface IMXDTMImportExportProvider
{
    string MaskFile { get; set; }
    string StyleSet { get; set; }
    bool AddToExistingModelFile { get; }
    string ResolvePPPPath(string pppFile);
}
