/*
 * Stores the color used for modified snapshot items and saves it as an XML attribute. The
 * constructor and Read both fall back to the default color from GlobalUserOptionsBase. Read and
 * Write expect XML storage streams.
 */
using System;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;

namespace Syrofen.ModelBuilder.Support
{
	public class SnapshotDiffPreviewOptionsElement : StorageElementBase
	{
		public SnapshotDiffPreviewOptionsElement()
		{
			SnapshotModifiedColor = GlobalUserOptionsBase.DefaultSnapshotModifiedColor;
		}

		#region StorageElementBase Methods

		public override void Read(IStorageReadStream astream, int aiVersion)
		{
			// For a non-XML stream "as" yields null, and the next line then throws
			// NullReferenceException.
			IStorageXmlReadStream stream = astream as IStorageXmlReadStream;

			this.SnapshotModifiedColor = stream.ReadDrawingColorAttribute(SnapshotDiffPreviewFieldNames.SnapshotModifiedColor, GlobalUserOptionsBase.DefaultSnapshotModifiedColor);
		}

		public override void Write(IStorageWriteStream astream)
		{
			IStorageXmlWriteStream stream = astream as IStorageXmlWriteStream;

			stream.WriteAttribute(SnapshotDiffPreviewFieldNames.SnapshotModifiedColor, this.SnapshotModifiedColor);
		}


		public override int Id
		{
			get
			{
				// PLease, do not change this ID. Magic number.
				return 54;
			}
		}

		public override string Name
		{
			get
			{
				return "SnapshotDiffPreviewOptionsElement";
			}
			// The setter ignores its value, so the stored name is fixed.
			set { }
		}

		public override int Version
		{
			get
			{
				return 1;
			}
		}

		#endregion

		#region Properties

		public DrawingColor SnapshotModifiedColor { get; set; }
		
		#endregion

	}
}
