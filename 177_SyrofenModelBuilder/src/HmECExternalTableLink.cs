/*
 * Keeps four settings on top of the base external table link: a description, a sequence generator
 * name, a spatial geometry field name and a flag saying whether a sequence generator is required.
 * Constructors fill some of these, and the properties change the rest. WriteFields and ReadFields
 * move the settings through XML storage before or after the base fields. ReadFields picks the
 * attribute names by file version. Clone copies all four onto the base class's copy.
 */
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

using Syrofen.Support.Storage;

namespace Syrofen.ModelBuilder
{
	/// <summary>
	/// HmECExternalTableLink represents a Table in an EC Database that is mapped to model features.
	/// </summary>
	public class HmECExternalTableLink : HmExternalTableLink
	{
		#region Constructors

      public HmECExternalTableLink(string atablename) : base(atablename)
		{
		}

      /// <summary>
      /// Every constructor chains to the name-only one so the base always receives the table name;
      /// settings a constructor does not take keep their field defaults.
      /// </summary>
      public HmECExternalTableLink(string atablename, bool sequenceGenRequired) 
         : this(atablename)
		{
         m_requiresSequenceGenerator = sequenceGenRequired;
		}

		public HmECExternalTableLink(string atablename, string description) 
         : this(atablename)
		{
			m_Description = description;
		}

      public HmECExternalTableLink(string atablename, string description, bool sequenceGenRequired) 
         : this(atablename)
		{
			m_Description = description;
			m_requiresSequenceGenerator = sequenceGenRequired;
		}

		#endregion

		#region Public Methods and Properties

		/// <summary>
		/// Read-only; the description can be set only by a constructor, by ReadFields or by Clone.
		/// </summary>
		public override string Description
		{
			get 
			{
				return m_Description; 
			}
		}

		public string SequenceGeneratorName
		{
			get 
			{
				return m_SequenceGeneratorName;
			}
			set 
			{
				m_SequenceGeneratorName = value;
			}
		}

		public bool RequiresSequenceGenerator
		{
			get
			{
				return m_requiresSequenceGenerator;
			}
			set
			{
				m_requiresSequenceGenerator = value;
			}
		}

      public string SpatialGeometryFieldName
      {
         get
         {
            return m_SpatialGeometryField;
         }
         set
         {
            m_SpatialGeometryField = value;
         }
      }

      #endregion

		#region Overriques

      protected override void WriteFields(IStorageWriteStream stream)
		{
         // The cast throws InvalidCastException if the stream is not an XML stream, so this link
         // can only be saved as XML.
         IStorageXmlWriteStream stream3 = (IStorageXmlWriteStream) stream;
			
         stream3.WriteAttribute(ECDescriptionString, m_Description);
         stream3.WriteAttribute(ECSequenceGeneratorString, m_SequenceGeneratorName);
         stream3.WriteAttribute(ECSpatialGeometryFieldString, m_SpatialGeometryField);
         // The EC attribute names are written here, which is why ReadFields expects them for
         // versions above 10.
         stream3.WriteAttribute(ECSequenceGeneratorRequiredString, m_requiresSequenceGenerator);
			base.WriteFields(stream);
		}

		protected override void ReadFields(IStorageReadStream stream, int version)
		{
         IStorageXmlReadStream stream3 = (IStorageXmlReadStream) stream;

			// Only Oracle 4.12 Release Candidate files and up are supported.
         if (version > 10)
         {
            m_Description = stream3.ReadStringAttribute(ECDescriptionString);
            m_SequenceGeneratorName = stream3.ReadStringAttribute(ECSequenceGeneratorString);
            m_SpatialGeometryField = stream3.ReadStringAttribute(ECSpatialGeometryFieldString);
            m_requiresSequenceGenerator = stream3.ReadBooleanAttribute(ECSequenceGeneratorRequiredString);
         }
         else
		   {
            // Older files carry no required flag, so m_requiresSequenceGenerator keeps the value
            // it already holds.
            m_Description = stream3.ReadStringAttribute(OracleDescriptionString);
            m_SequenceGeneratorName = stream3.ReadStringAttribute(OracleSequenceGeneratorString);
            m_SpatialGeometryField = stream3.ReadStringAttribute(OracleSpatialGeometryFieldString);
         }
         base.ReadFields(stream, version);
		}

		public override object Clone()
		{
			HmECExternalTableLink clone = (HmECExternalTableLink) base.Clone();
			// The backing field is set directly because Description has no setter.
			clone.m_Description = this.Description;
			clone.SequenceGeneratorName = this.SequenceGeneratorName;
         clone.SpatialGeometryFieldName = this.SpatialGeometryFieldName;
		   clone.RequiresSequenceGenerator = this.RequiresSequenceGenerator;
			return clone;
		}

      #endregion

		#region Constants

      private const string ECDescriptionString = "ECDescription";
      private const string ECSequenceGeneratorString = "ECSequenceGenerator";
      private const string ECSpatialGeometryFieldString = "ECSpatialGeometryField";
      private const string ECSequenceGeneratorRequiredString = "ECSequenceGeneratorRequired";

      private const string OracleDescriptionString = "OracleDescription";
      private const string OracleSequenceGeneratorString = "OracleSequenceGenerator";
      private const string OracleSpatialGeometryFieldString = "OracleSpatialGeometryField";

      #endregion

		#region Fields

		private bool m_requiresSequenceGenerator;
		/// <summary>
		/// Initialised to empty strings so that settings never assigned are written as empty
		/// attributes rather than null.
		/// </summary>
		private string m_Description = string.Empty;
		private string m_SequenceGeneratorName = string.Empty;
      private string m_SpatialGeometryField = string.Empty;

		#endregion //Fields
	}
}
