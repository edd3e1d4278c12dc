/*
 * Writes and reads data for a canvas through binary storage streams; PostRead gets the canvas but
 * no stream.
 */
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework
{
    #region ICanvasStorageAtom
    public interface ICanvasStorageAtom
    {
        void Write( ICanvas canvas, IStorageBinaryWriteStream stream );
        void Read( ICanvas canvas, IStorageBinaryReadStream stream );
        void PostRead( ICanvas canvas );
    }
    #endregion
}
