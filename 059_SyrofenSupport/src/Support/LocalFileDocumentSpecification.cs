/*
 * Identifies a document by a single local file path so the surrounding document-specification
 * machinery can serialize, compare and hash it. The path is turned into an absolute form on
 * construction unless the caller asks for it verbatim. Read and Deserialize are the other ways the
 * path is set, and Write emits it. Equality and hashing both go through ToString, so they stay
 * consistent with each other.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;

namespace Syrofen.Support.Support
{
	public class LocalFileDocumentSpecification : SyrofenDocumentSpecification
	{
		#region Private Members

		private string m_AbsoluteFilename = null;

		#endregion Private Members

		#region Constructors
        public LocalFileDocumentSpecification() { }
		public LocalFileDocumentSpecification( string absoluteFilename )
			: this( absoluteFilename, false )
		{ }

		/// <summary>
		/// With acceptVerbatim false, Path.GetFullPath resolves a relative name against the current
		/// directory, so "a.txt" becomes a full path under it; with true the string is stored
		/// exactly as given.
		/// </summary>
		public LocalFileDocumentSpecification( string absoluteFilename, bool acceptVerbatim )
		{
			if( acceptVerbatim == false )
			{
				m_AbsoluteFilename = Path.GetFullPath( absoluteFilename );
			}
			else
			{
				m_AbsoluteFilename = absoluteFilename;
			}
		}
		#endregion Constructors

		#region Static Properties
		public static string TagSerializedPrefix
		{
			get { return "DocumentSpecificationLocalFile"; }
		}
		#endregion Static Properties

		#region Public Properties
		public override string SerializedPrefix
		{
			get { return TagSerializedPrefix; }
		}

		public string FileName
		{
			get { return m_AbsoluteFilename; }
		}

		#endregion Public Properties

		#region operator overloads
		/// <summary>
		/// Casting to object avoids recursing into this operator. Two nulls are equal and a null
		/// never equals an instance, while non-null operands compare by their ToString text.
		/// </summary>
		public static bool operator ==( LocalFileDocumentSpecification doc1, LocalFileDocumentSpecification doc2 )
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

		public static bool operator !=( LocalFileDocumentSpecification doc1, LocalFileDocumentSpecification doc2 )
		{
			return !( doc1 == doc2 );
		}

		#endregion operator overloades

		#region Overrides and Implements
		public override bool Equals( Object obj )
		{
			return ( obj is LocalFileDocumentSpecification && this == ( LocalFileDocumentSpecification )obj );
		}

		public override int GetHashCode()
		{
			return ToString().GetHashCode();
		}

		public override string TagLabel()
		{
			return m_AbsoluteFilename;
		}

		/// <summary> Reads the file path from the input stream. </summary>
		/// <param name="aisxws"> Input stream. </param>
		public override bool Read( IStorageXmlReadStream aisxws )
		{
			bool returnVal = false;

			// The field is overwritten with whatever was read, and the result is true only when
			// that text is not blank.
			m_AbsoluteFilename = aisxws.ReadStringAttribute( "Path" );
			if( !StringLibrary.IsBlank( m_AbsoluteFilename ) )
			{
				returnVal = true;
			}

			return returnVal;
		}

		public override void Write( IStorageWriteStream aisxws )
		{
			aisxws.WriteAttribute( "Path", this.ToString() );
		}

		/// <summary>
		/// A string without the serialized prefix that names an existing file is taken as a raw
		/// path, without GetFullPath; everything else, including any prefixed string, goes to the
		/// base class.
		/// </summary>
		public override void Deserialize( string serializedRepresentation )
		{
			if( !serializedRepresentation.StartsWith( TagSerializedPrefix ) &&
				File.Exists( serializedRepresentation ) )
			{
				m_AbsoluteFilename = serializedRepresentation;
			}
			else
			{
				base.Deserialize( serializedRepresentation );
			}
		}

		/// <summary>
		/// Wraps the attributes from Write in a LocalDocumentSpecification element and returns the
		/// text collected by the invariant-culture StringWriter.
		/// </summary>
		protected override string GetDocumentSpecificationXMLString()
		{
			StringWriter sw = new StringWriter( CultureInfo.InvariantCulture );
			XmlTextWriter tw = new XmlTextWriter( sw );
			XmlStorageWriteStream stream = new XmlStorageWriteStream( null, tw );

			stream.WriteStartElement( "LocalDocumentSpecification" );
			Write( stream );
			stream.WriteEndElement();

			return sw.ToString();
		}
		#endregion Overrides and Implements
	}
}
