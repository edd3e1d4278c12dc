/*
 * Writes a list of child document specifications as attributes (Type, Count, then Document0,
 * Document1, and so on, each holding one child's Serialize text) and reads them back. Read
 * rebuilds each child through the factory and reports how complete the result is.
 * GetDocumentSpecificationXMLString runs Write inside a MultifileDocumentSpecification element to
 * produce XML text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using Syrofen.Support.Storage;

namespace Syrofen.Support.Support
{
	/// <summary>
	/// A document made of several files of one kind: each child specification is stored in its own
	/// serialized form, and read back through SyrofenDocumentSpecificationFactory.
	/// </summary>
	public class SyrofenMultifileDocumentSpecification : SyrofenDocumentSpecification, IMultifileDocumentSpecification
	{
		private SyrofenDocumentSpecificationType m_documentSpecificationType = SyrofenDocumentSpecificationType.Invalid;
		private List<IDocumentSpecification> m_documentSpecifications = new List<IDocumentSpecification>();

		public SyrofenMultifileDocumentSpecification()
		{
		}

		public SyrofenMultifileDocumentSpecification(SyrofenDocumentSpecificationType documentSpecificationType)
		{
			m_documentSpecificationType = documentSpecificationType;
		}

		public static string TagSerializedPrefix
		{
			get { return "DocumentSpecificationMultifile"; }
		}

		public override string SerializedPrefix
		{
			get { return TagSerializedPrefix; }
		}

		public List<IDocumentSpecification> DocumentSpecifications
		{
			get { return m_documentSpecifications; }
		}

		/// <summary>
		/// Joins the children's ToString texts with "; "; with no children this gives an empty
		/// string.
		/// </summary>
		public override string TagLabel()
		{
			List<string> labels = new List<string>();
			foreach (IDocumentSpecification documentSpecification in m_documentSpecifications)
				labels.Add(documentSpecification.ToString());
			return string.Join("; ", labels.ToArray());
		}

		public override bool Read(IStorageXmlReadStream aisxws)
		{
			// Enum.Parse throws when the stored text names no SyrofenDocumentSpecificationType
			// member.
			m_documentSpecificationType = (SyrofenDocumentSpecificationType)Enum.Parse(typeof(SyrofenDocumentSpecificationType),
				aisxws.ReadStringAttribute("Type", SyrofenDocumentSpecificationType.Invalid.ToString()));
			int count = aisxws.ReadIntAttribute("Count", 0);

			// Clearing first makes a second Read replace the children rather than add to them.
			m_documentSpecifications.Clear();
			for (int i = 0; i < count; i++)
			{
				// Builds the name with the invariant culture so it matches what Write produced,
				// such as "Document0".
				IDocumentSpecification documentSpecification = SyrofenDocumentSpecificationFactory.CreateAndDeserialize(
					aisxws.ReadStringAttribute("Document" + i.ToString(CultureInfo.InvariantCulture)));
				if (documentSpecification != null)
					m_documentSpecifications.Add(documentSpecification);
			}

			// With Count 3 and one child that the factory returns as null, two children are kept
			// and Read returns false.
			return m_documentSpecifications.Count == count;
		}

		public override void Write(IStorageWriteStream aisxws)
		{
			aisxws.WriteAttribute("Type", m_documentSpecificationType.ToString());
			// Count goes out before the children so that Read knows how many Document attributes
			// to read.
			aisxws.WriteAttribute("Count", m_documentSpecifications.Count);
			for (int i = 0; i < m_documentSpecifications.Count; i++)
				aisxws.WriteAttribute("Document" + i.ToString(CultureInfo.InvariantCulture), m_documentSpecifications[i].Serialize());
		}

		protected override string GetDocumentSpecificationXMLString()
		{
			StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);
			XmlTextWriter tw = new XmlTextWriter(sw);
			XmlStorageWriteStream stream = new XmlStorageWriteStream(null, tw);

			stream.WriteStartElement("MultifileDocumentSpecification");
			Write(stream);
			stream.WriteEndElement();

			return sw.ToString();
		}
	}
}
