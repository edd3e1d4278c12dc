/*
 * Pairs a conduit shape label with a description format string and its preview text, and saves the
 * format and preview as XML attributes. The shape label is set by the constructor or by
 * InitializeElement, but Read and Write never touch it. After a Read, the label keeps whatever
 * value the instance already had. A static helper turns a localized shape display name, compared
 * against text from TextManager.Current, into a fixed format key name. InitializeElement copies
 * all three strings from another instance.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Storage;

namespace Syrofen.StormSewer.Manager.ConduitDescription
{
	public class ConduitDescriptionOptionsShapeGridElement : IStorageAtom
	{
		#region Constructors (1) 

		/// <summary>
		/// The parameters come in the order label, format, preview. Callers must pass them in that
		/// order, even though the body assigns them in a different order.
		/// </summary>
		public ConduitDescriptionOptionsShapeGridElement(string astrShapeLabel, string astrDescriptionFormat, string astrDescriptionPreview)
		{
			DescriptionFormat = astrDescriptionFormat;
			DescriptionPreview = astrDescriptionPreview;
			ShapeLabel = astrShapeLabel;
		}

		#endregion Constructors 

		#region Properties (4) 

		public string DescriptionFormat
		{
			get { return m_strDescriptionFormat; }
			set { m_strDescriptionFormat = value; }
		}

		public string DescriptionPreview
		{
			get { return m_strDescriptionPreview; }
			set { m_strDescriptionPreview = value; }
		}

		/// <summary>
		/// The label is kept only in memory. It is not part of the stored attributes, so its value
		/// has to come from the constructor or from InitializeElement.
		/// </summary>
		string m_strShapeLabel;

		string m_strDescriptionFormat;

		string m_strDescriptionPreview;

		public string Name
		{
			get { return "ConduitDescriptionOptionsShapeGridElement"; }
		}

		public string ShapeLabel
		{
			get { return m_strShapeLabel; }
			set { m_strShapeLabel = value; }
		}

		#endregion Properties 

		#region Methods (4) 

		// Public Methods (4) 

		public void Read(IStorageReadStream astorageReadStream, int aiVersion)
		{
			// Only the format and preview are restored here. aiVersion is ignored, and ShapeLabel
			// is left as it was.
			IStorageXmlReadStream xmlReadStream = astorageReadStream as IStorageXmlReadStream;

			DescriptionFormat = xmlReadStream.ReadStringAttribute("DescriptionFormat");
			DescriptionPreview = xmlReadStream.ReadStringAttribute("DescriptionPreview");
		}

		/// <summary>
		/// The attribute names must match those in Read for the values to come back on load.
		/// </summary>
		public void Write(IStorageWriteStream astorageWriteStream)
		{
			IStorageXmlWriteStream xmlWriteStream = astorageWriteStream as IStorageXmlWriteStream;

			xmlWriteStream.WriteAttribute("DescriptionFormat", DescriptionFormat);
			xmlWriteStream.WriteAttribute("DescriptionPreview", DescriptionPreview);
		}

		/// <summary>
		/// Tests the given label against the current localized text for nine shape keys, one after
		/// another, and returns the key name of the first match. For example, if the label equals
		/// the localized CircularPipe text, the result is "HmCircularPipeLabelFormat". The
		/// comparison is an exact string equality against the text set active now, so a label
		/// captured under a different text set may match none of the keys.
		/// </summary>
		public static string GetStanardardShapeLabel(string astrSelectedLabel)
		{
			// This stays the empty string when no branch matches, and callers receive that empty
			// string.
			string strSelectedLabelFound = string.Empty;

			if ( TextManager.Current["ConduitDescriptionOptionsShapeGridManager.ConduitShape.BoxPipe"] == astrSelectedLabel)
			{
				strSelectedLabelFound = "HmBoxPipeLabelFormat";
			}
			else if ( TextManager.Current["ConduitDescriptionOptionsShapeGridManager.ConduitShape.CircularPipe"] == astrSelectedLabel)
			{
				strSelectedLabelFound = "HmCircularPipeLabelFormat";
			}
			else if ( TextManager.Current["ConduitDescriptionOptionsShapeGridManager.ConduitShape.EllipticalPipe"] == astrSelectedLabel)
			{
				strSelectedLabelFound = "HmEllipticalPipeLabelFormat";
			}
			else if ( TextManager.Current["ConduitDescriptionOptionsShapeGridManager.ConduitShape.Virtual"] == astrSelectedLabel)
			{
				strSelectedLabelFound = "HmVirtualLabelFormat";
			}
			else if ( TextManager.Current["ConduitDescriptionOptionsShapeGridManager.ConduitShape.TriangularChannel"] == astrSelectedLabel)
			{
				strSelectedLabelFound = "HmTriangularChannelLabelFormat";
			}
			else if ( TextManager.Current["ConduitDescriptionOptionsShapeGridManager.ConduitShape.PipeArch"] == astrSelectedLabel)
			{
				strSelectedLabelFound = "HmArchPipeLabelFormat";
			}
			else if ( TextManager.Current["ConduitDescriptionOptionsShapeGridManager.ConduitShape.CatalogConduit"] == astrSelectedLabel)
			{
				strSelectedLabelFound = "HmCatalogPipeLabelFormat";
			}
			else if ( TextManager.Current["ConduitDescriptionOptionsShapeGridManager.ConduitShape.IrregularChannel"] == astrSelectedLabel)
			{
				strSelectedLabelFound = "HmIrregularChannelLabelFormat";
			}
			else if ( TextManager.Current["ConduitDescriptionOptionsShapeGridManager.ConduitShape.TrapezoidalChannel"] == astrSelectedLabel)
			{
				strSelectedLabelFound = "HmTrapezoidalChannelLabelFormat";
			}

			return strSelectedLabelFound;
		}

		/// <summary>
		/// Unlike Read, this also copies ShapeLabel, so it gives a complete copy of the other
		/// instance. aelementSelected must not be null.
		/// </summary>
		public void InitializeElement(ConduitDescriptionOptionsShapeGridElement aelementSelected)
		{
			ShapeLabel = aelementSelected.ShapeLabel;
			DescriptionFormat = aelementSelected.DescriptionFormat;
			DescriptionPreview = aelementSelected.DescriptionPreview;
		}

		#endregion Methods 
	}
}
