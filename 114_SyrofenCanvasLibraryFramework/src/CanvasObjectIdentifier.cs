/*
 * Names a canvas object by its layer ID and its ID within that layer, as a mutable value that
 * stores both integers in binary form.
 */
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework
{
    public struct CanvasObjectIdentifier : IStorageAtom, INamable
    {
        #region Fields

        private int m_layerId;
        private int m_canvasObjectId;

        #endregion Fields

        #region Constructors

        public CanvasObjectIdentifier(int layerId, int canvasObjectId)
        {
            m_layerId = layerId;
            m_canvasObjectId = canvasObjectId;
        }

        #endregion Constructors

        #region Properties

        public string Name
        {
            // The same constant name is returned by every instance.
            get { return "CanvasObjectIdentifier"; }
        }

        public int LayerID
        {
            get { return m_layerId; }
            set { m_layerId = value; }
        }

        public int CanvasObjectID
        {
            get { return m_canvasObjectId; }
            set { m_canvasObjectId = value; }
        }

        #endregion Properties

        #region Methods

        public void Write(IStorageWriteStream stream)
        {
            // Writes layer ID then object ID; Read expects the same order, and the cast throws for
            // a non-binary stream.
            IStorageBinaryWriteStream binaryStream = (IStorageBinaryWriteStream)stream;

            binaryStream.Write(m_layerId);
            binaryStream.Write(m_canvasObjectId);
        }

        public void Read(IStorageReadStream stream, int version)
        {
            // The version argument is not used.
            IStorageBinaryReadStream binaryStream = (IStorageBinaryReadStream)stream;

            m_layerId = binaryStream.ReadInt();
            m_canvasObjectId = binaryStream.ReadInt();
        }

        #endregion Methods
    }
}
