/*
 * Holds the horizontal and vertical justification of a text object as a small value type that can
 * be stored. Default gives left and bottom justification. Write stores both values as integers,
 * horizontal first, and Read takes them back in the same order, ignoring its version argument.
 */
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework
{
    public struct TextFormat : IStorageAtom
    {
		public TextFormat(HorizontalJustification horizontalJustification, VerticalJustification verticalJustification)
		{
			m_horizontalJustification = horizontalJustification;
			m_verticalJustification = verticalJustification;
		}
		public static TextFormat Default
		{
			// A new value is built on each access, so changing the returned copy never alters the
			// default.
			get { return new TextFormat(HorizontalJustification.Left, VerticalJustification.Bottom); }
		}
		#region IStorageAtom Members

		public string Name
		{
			get { return "TextFormat"; }
		}

		public void Write(IStorageWriteStream stream)
		{
			IStorageBinaryWriteStream binaryWriteStream = (IStorageBinaryWriteStream)stream;
			// Order matters: Read expects horizontal before vertical.
			binaryWriteStream.Write((int)m_horizontalJustification);
			binaryWriteStream.Write((int)m_verticalJustification);
		}

		public void Read(IStorageReadStream stream, int version)
		{
			IStorageBinaryReadStream binaryReadStream = (IStorageBinaryReadStream)stream;
			m_horizontalJustification = (HorizontalJustification)binaryReadStream.ReadInt();
			m_verticalJustification = (VerticalJustification)binaryReadStream.ReadInt();
		}

		#endregion
	
		public HorizontalJustification HorizontalJustification
		{
			get { return m_horizontalJustification; }
			set { m_horizontalJustification = value; }
		}

		public VerticalJustification VerticalJustification
		{
			get { return m_verticalJustification; }
			set { m_verticalJustification = value; }
		}
        #region Private Members

        private HorizontalJustification m_horizontalJustification;
        private VerticalJustification m_verticalJustification;

        #endregion
    }
}
