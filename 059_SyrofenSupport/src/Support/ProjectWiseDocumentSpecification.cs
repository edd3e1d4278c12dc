/*
 * Identifies a document by data source, folder, document name and file GUID, and converts between
 * those parts and a path-like text form. TagLabel joins the parts with separators and inserts the
 * Documents folder when the folder lacks it. ToString puts the internal pw:\\ specifier in front
 * of that label. Deserialize recognizes the prefixed form and splits it back into parts, handing
 * any other string to the base class, and Read and Write move the same four parts through storage
 * attributes. Equality and hashing use ToString, which leaves the GUID out.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;

namespace Syrofen.Support.Support
{
	public class ProjectWiseDocumentSpecification : SyrofenDocumentSpecification
	{
		#region Bits and pieces moved from ProjectWiseDataWarehouseStoragePath.cs

		// Folders are specified relative to "$Documents$\"
		internal const string	PW_INTERNAL_FORMAT_SPECIFIER						= "pw:\\\\";
		public const string		PW_DOCUMENT_SPECIFIER_STRING						= "Documents\\";
		public const string		PW_DOCUMENTS										= "Documents";

		#endregion // Bits and pieces moved from ProjectWiseDataWarehouseStoragePath.cs

		#region Constructors
        public ProjectWiseDocumentSpecification() { }

		/// <summary> Constructor. </summary>
		/// <param name="dataSource"> The datasource. </param>
		/// <param name="folder"> Path to the folder. </param>
		/// <param name="document"> Document name like 'Network.WTG'. </param>
		public ProjectWiseDocumentSpecification( string dataSource, string folder, string document )
			: this( dataSource, folder, document, Guid.Empty )
		{}

		/// <summary> Constructor. </summary>
		/// <param name="dataSource"> The datasource. </param>
		/// <param name="folder"> Path to the folder. </param>
		/// <param name="document"> Document name like 'Network.WTG'. </param>
		/// <param name="pwFileGUID"> The PW file's unique identifier. </param>
		public ProjectWiseDocumentSpecification( string dataSource, string folder, string document, Guid pwFileGUID )
		{
			DataSourceName = dataSource;
			Folder = folder;
			DocumentName = document;
			GUID = pwFileGUID;
		}

		/// <summary>
		/// Fills the parts by parsing the string through Deserialize, so a string without the
		/// internal prefix goes to the base class's handling.
		/// </summary>
		public ProjectWiseDocumentSpecification( string aProjectWiseDocumentSpecificationString )
		{
			this.Deserialize( aProjectWiseDocumentSpecificationString );
		}

		#endregion Constructors

		#region Public Members

		/// <summary>
		/// The prefix test lowercases first, so both PW:\\ and pw:\\ are accepted.
		/// </summary>
		public override void Deserialize( string serializedRepresentation )
		{
			if( serializedRepresentation.ToLowerInvariant().StartsWith( PW_INTERNAL_FORMAT_SPECIFIER ) )
			{
				DeserializeFromPWInternalString( serializedRepresentation );
				return;
			}

			base.Deserialize( serializedRepresentation );
		}
		#endregion Public Members

		#region Public Properties

		/// <summary>
		/// Unlike TagSerializedPrefix, which is a fixed string, this text is looked up by key from
		/// TextManager.Current on every read.
		/// </summary>
		public static string TagLabelPrefix
		{
			get
			{
				return TextManager.Current["projectWiseTagPrefix"];
			}
		}

		public static string TagSerializedPrefix
		{
			get
			{
				return "DocumentSpecificationProjectWiseFile";
			}
		}

		public string DocumentName
		{
			get
			{
				return m_DocumentName;
			}

			set
			{
				m_DocumentName = value;
			}
		}

		public string DataSourceName
		{
			get
			{
				return m_DataSourceName;
			}

			set
			{
				m_DataSourceName = value;
			}
		}

		public string Folder
		{
			get
			{
				return m_Folder;
			}

			set
			{
				m_Folder = value;
			}
		}

		public Guid GUID
		{
			get { return m_PWFileGUID; }
			set { m_PWFileGUID = value; }
		}

		public override string Prefix
		{
			get
			{
				return TagLabelPrefix;
			}
		}

		public override string SerializedPrefix
		{
			get
			{
				return TagSerializedPrefix;
			}
		}

		#endregion Public Properties

		#region operator overloads

		/// <summary>
		/// Casts to object to avoid recursing into this operator. Two nulls are equal and null
		/// never equals an instance. Non-null specifications compare by ToString, so two that
		/// differ only in GUID are equal.
		/// </summary>
		public static bool operator == ( ProjectWiseDocumentSpecification doc1, ProjectWiseDocumentSpecification doc2 )
		{
			bool areEqual = false;
			if( ( System.Object )doc1 == null || ( System.Object )doc2 == null )
			{
				areEqual = doc1 == ( System.Object )doc2;
			}
			else
			{
				if( doc1.ToString() == doc2.ToString() )
				{
					areEqual = true;
				}
			}
			return areEqual;
		}

		public static bool operator != ( ProjectWiseDocumentSpecification doc1, ProjectWiseDocumentSpecification doc2 )
		{
			return ! ( doc1 == doc2 );
		}

		#endregion operator overloades

		#region Overrides and Implements

		public override bool Equals( Object obj )
		{
			return ( obj is ProjectWiseDocumentSpecification && this == ( ProjectWiseDocumentSpecification )obj );
		}

		public override int GetHashCode()
		{
			return ToString().GetHashCode();
		}

		/// <summary>
		/// Data source "srv", folder "Proj" and document "Net.wtg" yield srv\Documents\Proj\Net.wtg
		/// with a backslash separator. A folder that already contains Documents\ gets no extra
		/// Documents segment, so "Documents\Proj" gives the same result.
		/// </summary>
		public override string TagLabel()
		{
			StringBuilder returnString = new StringBuilder( DataSourceName );
			if( Folder != null && DocumentName != null )
			{
				if( !Folder.Contains( PW_DOCUMENT_SPECIFIER_STRING ) )
				{
					returnString.Append( Delimiter( returnString.ToString(), PW_DOCUMENTS ) );
					returnString.Append( PW_DOCUMENTS );
				}
				returnString.Append( Delimiter( PW_DOCUMENTS, Folder ) );
				returnString.Append( Folder );
				returnString.Append( Delimiter( Folder, DocumentName ) );
			}
			returnString.Append( DocumentName );

			return returnString.ToString();
		}

		public override string ToString()
		{
			return PW_INTERNAL_FORMAT_SPECIFIER + TagLabel();
		}

		/// <summary>
		/// Reads all four attributes but applies them only when DataSource is not blank; otherwise
		/// the existing parts stay and false is returned. A missing GUID attribute reads as
		/// Guid.Empty.
		/// </summary>
		public override bool Read( IStorageXmlReadStream aisxws )
		{
			bool returnVal = false;

			string dataSource = aisxws.ReadStringAttribute( "DataSource" );
			string folder = aisxws.ReadStringAttribute( "Folder" );
			string document = aisxws.ReadStringAttribute( "Document" );
			Guid fileGUID = aisxws.ReadGuidAttribute( "GUID", Guid.Empty );
			if( !StringLibrary.IsBlank( dataSource ) )
			{
				DataSourceName = dataSource;
				Folder = folder;
				DocumentName = document;
				GUID = fileGUID;
				returnVal = true;
			}

			return returnVal;
		}

		public override void Write( IStorageWriteStream aisxws )
		{
			aisxws.WriteAttribute( "DataSource", this.DataSourceName );
			aisxws.WriteAttribute( "Folder", this.Folder );
			aisxws.WriteAttribute( "Document", this.DocumentName );
			aisxws.WriteAttribute( "GUID", this.GUID );
		}

		/// <summary>
		/// Gives public access to the protected XML builder, which wraps Write's four attributes in
		/// a DocumentSpecification element.
		/// </summary>
		public string GetProjectWiseDocumentSpecificationXMLString()
		{
			return GetDocumentSpecificationXMLString();
		}

		protected override string GetDocumentSpecificationXMLString()
		{
			StringWriter sw = new StringWriter( CultureInfo.InvariantCulture );
			XmlTextWriter tw = new XmlTextWriter( sw );
			XmlStorageWriteStream stream = new XmlStorageWriteStream( null, tw );

			stream.WriteStartElement( "DocumentSpecification" );
			Write( stream );
			stream.WriteEndElement();

			return sw.ToString();
		}
		#endregion Overrides and Implements

		#region Private Members

		/// <summary>
		/// Returns one directory separator only when neither side already has a slash or backslash
		/// at the join. ("srv", "Documents") gives the separator, while ("srv\", "Documents") gives
		/// an empty string.
		/// </summary>
		private string Delimiter( string string1, string string2 )
		{
			if( !string1.EndsWith( "\\" ) && !string1.EndsWith( "/" ) && !string2.StartsWith( "\\" ) && !string2.StartsWith( "/" ) )
			{
				return new string( Path.DirectorySeparatorChar, 1 );
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Parsing pw:\\srv\Documents\Proj\Net.wtg: the five-character prefix is skipped, and the
		/// data source runs from index 5 to the backslash at 8, giving srv. The Documents\ just
		/// after it is skipped, so the folder starts at 19. The last backslash, at 23, ends the
		/// folder Proj, and the rest is the document Net.wtg.
		/// </summary>
		private void DeserializeFromPWInternalString( string pwInternalSerializedFileInfo )
		{
			int tokenStartingIndex = PW_INTERNAL_FORMAT_SPECIFIER.Length;
			int firstTokenIndex = pwInternalSerializedFileInfo.IndexOf( '\\', tokenStartingIndex );
			// With no backslash after the data source, nothing is set.
			if( firstTokenIndex <= 0 )
			{
				return;
			}
			DataSourceName = pwInternalSerializedFileInfo.Substring( tokenStartingIndex, firstTokenIndex - tokenStartingIndex );

			int lastTokenIndex = pwInternalSerializedFileInfo.LastIndexOf( '\\' );
			// With only one backslash after the prefix there is no folder, so only DataSourceName
			// has been set and the other parts keep their previous values.
			if( lastTokenIndex <= 0 || lastTokenIndex <= firstTokenIndex )
			{
				return;
			}
			int secondTokenIndex = firstTokenIndex + 1;
			// The Documents\ segment is skipped only when it starts right after the data source,
			// which makes the stored folder relative to it, as TagLabel expects.
			if( pwInternalSerializedFileInfo.IndexOf( PW_DOCUMENT_SPECIFIER_STRING, secondTokenIndex ) == secondTokenIndex )
			{
				secondTokenIndex += PW_DOCUMENT_SPECIFIER_STRING.Length;
			}
			DocumentName = pwInternalSerializedFileInfo.Substring( lastTokenIndex + 1 );
			Folder = pwInternalSerializedFileInfo.Substring( secondTokenIndex, lastTokenIndex - secondTokenIndex );
		}

		#endregion Private Members

		#region Members

		private string m_DataSourceName = null;
		private string m_Folder = null;
		private string m_DocumentName = null;
		private Guid m_PWFileGUID = Guid.Empty;

		#endregion Members
	}
}
