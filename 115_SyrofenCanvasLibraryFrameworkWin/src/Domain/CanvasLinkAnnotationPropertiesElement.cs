/*
 * Annotation properties for links that add one flag, AlignTextWithPipes, to the base annotation
 * properties. Read and Write run the base class first, then handle the extra flag as an attribute
 * on the same XML element.
 */
using Syrofen.Support.Storage;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain
{
	public class CanvasLinkAnnotationPropertiesElement
		: CanvasAnnotationPropertiesElement
	{
		#region Fields

		private bool m_boolAlignTextWithPipes;

		#endregion Fields

		#region Constructors

		public CanvasLinkAnnotationPropertiesElement() : base()
		{
		}

		#endregion Constructors

		public override string Name
		{
			get { return "CanvasLinkAnnotationPropertiesElement"; }
		}

		public override int Id
		{
			// Returns the fixed id 2 for this properties type.
			get { return 2; }
		}

		#region Properties

		public bool AlignTextWithPipes
		{
			get { return m_boolAlignTextWithPipes; }
			set { m_boolAlignTextWithPipes = value; }
		}

		#endregion Properties

		#region Methods

		public override void Read(IStorageReadStream stream, int version)
		{
			base.Read(stream, version);

            IStorageXmlReadStream modelReadStream = (IStorageXmlReadStream)stream;
            // The flag reads as false when the attribute is absent.
            AlignTextWithPipes = modelReadStream.ReadBooleanAttribute("AlignTextWithPipes", false);
		}

		public override void Write(IStorageWriteStream stream)
		{
			base.Write(stream);
            IStorageXmlWriteStream modelWriteStream = (IStorageXmlWriteStream)stream;
            modelWriteStream.WriteAttribute("AlignTextWithPipes", AlignTextWithPipes);
		}

		#endregion Methods
	}
}
