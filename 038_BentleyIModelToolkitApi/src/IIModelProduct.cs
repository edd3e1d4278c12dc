/*
 * Description of a product: license id, name, three version numbers, display strings, and toolkit
 * and config paths; ExtendedPlatform is its only settable member.
 */
namespace Bentley.IModelToolkit.Api
{
    public interface IIModelProduct
    {
        int LicenseId { get; }

        string Name { get; }

        int MajorVersion { get; }

        int MinorVersion { get; }

        int BuildVersion { get; }

        string DisplayName { get; }

        string DisplayVersion { get; }

        string IModelToolkitPath { get; }

        string IModelConfigFilePath { get; }

        bool InIModelEngineProcess { get; }

        string ExtendedPlatform { get; set; }
    }
}
