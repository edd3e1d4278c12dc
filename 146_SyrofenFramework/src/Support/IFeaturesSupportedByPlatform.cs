/*
 * Describes what the host platform supports, as read-only flags next to its PlatformType. Most
 * flags switch features on, such as geodatabase, drawing styles, contours or annotation sync. A
 * few change behaviour instead: passing null when marshalling strings, notifying the platform of
 * symbology undo, or loading certain DLLs by hand.
 */
namespace Syrofen.Framework.Support
{
    public interface IFeaturesSupportedByPlatform
    {
        PlatformType PlatformType { get; }
        bool HasGeoDatabaseSupport { get; }
        bool HasProjectWiseSupport { get; }
        bool HasExtendedGlobalOptionsSupport { get; }
        bool HasDrawingOptionsSupport { get; }
        bool HasSupportForVariousDrawingStyles { get; }
        bool HasSupportForBoxedAnnotation { get; }
        bool HasSupportForContourExportToNativeFormat { get; }
        bool HasSupportForAnnotationSync { get; }
        bool HasSupportForInsertingDXFInDrawing { get; }
        bool HasSupportForContourPreview { get; }
        bool HasSupportForGradiantAfterDraw { get; }
        bool RequiresNullForMarshallingStrings { get; }
        bool HasSupportForImportingIntoNewProject { get; }
        bool HasSupportForMultipleViewIndependence { get; }
        bool ShouldNotifyPlatformOfElementSymbologyUndo { get; }
        bool ShouldManuallyLoadBentleyDlls { get; }
    }
}
