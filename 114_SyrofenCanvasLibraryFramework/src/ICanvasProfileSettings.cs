/*
 * Bundles the settings of a profile canvas: the canvas options, ground profile options and
 * annotation settings, all read-only. The default annotation definitions have a getter and a
 * separate method, SetDefaultAnnotationDefinitions, that takes a whole array.
 */
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Mapping.Support;

namespace Syrofen.CanvasLibrary.Framework
{
    #region ICanvasProfileSettings
    public interface ICanvasProfileSettings : IStorageElement, IStorageAtom, INamable
    {
        ICanvasOptions CanvasOptions { get; }
        IGroundProfileOptions GroundProfileOptions { get; }
        ElementSymbologyManagerCollection CanvasAnnotationSettings { get; }
        CanvasAnnotationDefinition[] DefaultAnnotationDefinitions { get; }
        void SetDefaultAnnotationDefinitions(CanvasAnnotationDefinition[] defaultAnnotationDefinitions);
    }
    #endregion
}
