/*
 * Represents a geodatabase table link that may stand for one subtype of a feature class, carrying
 * a subtype name and code beside the base link's data. A code of -1 means no subtype. HasSubtype
 * tests for that value, and Description uses it to decide whether to append the subtype name. The
 * subtype pair is written and read as two named attributes ahead of the base fields. Clone copies
 * the pair onto the object returned by the base Clone.
 */
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.ModelBuilder.Support;

namespace Syrofen.ModelBuilder
{
	/// <summary>
	/// Summary description for HmGeodatabaseExternalTableLink.
	/// </summary>
	public class HmGeodatabaseExternalTableLink : HmExternalTableLink
	{
		private string m_subtypeString;
		/// <summary>
		/// -1 is the no-subtype sentinel that HasSubtype compares against, so any code equal to -1
		/// reads as no subtype.
		/// </summary>
		private int    m_subtypeCode = -1;

		public HmGeodatabaseExternalTableLink(string atablename) : base(atablename)
		{
		}

		/// <summary>
		/// Callers with no subtype pass an empty string and -1, which leaves HasSubtype false.
		/// </summary>
		public HmGeodatabaseExternalTableLink(string atablename, string asubtypeString,int asubtypeCode) :
			this(atablename)
		{
			SubtypeString = asubtypeString;
			SubtypeCode   = asubtypeCode;
		}

		public override bool HasSubtype
		{
			get{return(SubtypeCode != -1);}
		}

		public string SubtypeString
		{
			get {return m_subtypeString;}
			set {m_subtypeString = value;}
		}

		public int SubtypeCode
		{
			get {return m_subtypeCode;}
			set {m_subtypeCode = value;}
		}

		public override string Description
		{
			get 
			{
				if (HasSubtype)
				{
					// Fills a localized template with the base description and the subtype name.
					return TextManager.Current["MBGeoDatabaseTableDescription_Base_Subtype", new string[]{base.Description, SubtypeString}];
				}
				else
				{
					return base.Description;
				}
			
			}
		}

		public override string Name 
		{
			get {return "GeodatabaseExternalTableLink";}
		}


		protected override void WriteFields(IStorageWriteStream stream)
		{
			IStorageXmlWriteStream xstream = (IStorageXmlWriteStream)stream;
			// ReadFields reads these same two attribute names, so renaming one here needs the same
			// change there.
			stream.WriteAttribute("SubtypeString", m_subtypeString);
			stream.WriteAttribute("SubtypeCode", m_subtypeCode);
			
			base.WriteFields(stream);
		}

		protected override void ReadFields(IStorageReadStream stream, int version)
		{
			IStorageXmlReadStream xstream = (IStorageXmlReadStream)stream;
			m_subtypeString = stream.ReadStringAttribute("SubtypeString");
			m_subtypeCode   = stream.ReadIntAttribute("SubtypeCode");

			base.ReadFields(stream, version);
		}

		public override object Clone()
		{
			// The cast needs the base Clone to return this runtime type; the subtype pair is then
			// copied across.
			HmGeodatabaseExternalTableLink tableLink = (HmGeodatabaseExternalTableLink) base.Clone();
			tableLink.SubtypeString = SubtypeString;
			tableLink.SubtypeCode = SubtypeCode;
			return tableLink;
		}
	}
}
