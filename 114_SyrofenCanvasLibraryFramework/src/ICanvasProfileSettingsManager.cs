/*
 * Stores ICanvasProfileSettings under integer ids and also exposes an annotation table field
 * manager.
 */
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework
{
    #region ICanvasProfileSettingsManager
    public interface ICanvasProfileSettingsManager : IStorageElement, IStorageAtom, INamable
    {
        ICanvasAnnotationTableFieldElementManager CanvasAnnotationTableFieldElementManager { get; set; }
        void Add(int id, ICanvasProfileSettings options);
        void Remove(int id);
        /// <summary>
        /// Takes a position, whereas Add, Remove and CanvasProfileSettingsFor take an id.
        /// </summary>
        ICanvasProfileSettings this[int index] { get; }
        ICanvasProfileSettings CanvasProfileSettingsFor(int id);
        int Count
        {
            get;
        }
    }
    #endregion
}
