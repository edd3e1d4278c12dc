/*
 * Keeps one grid row per conduit shape, each holding a shape label, a description format and a
 * description preview, and saves and restores those rows through an XML storage stream. The
 * constructor seeds nine rows from localized labels, and NewElement fills each new row's format
 * from the domain data set when one is given. Rows sit in the base class's element list and are
 * also indexed by shape label in a dictionary created on first use. Reading builds temporary
 * elements and merges them into existing rows by label, so stored values overwrite the seeded
 * defaults and labels with no seeded row are appended.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Manager.ConduitDescription
{
	/// <summary>
	/// Description of Pipe and Channel Options shapes.
	/// </summary>
	public class ConduitDescriptionOptionsShapeGridManager : ObjectListManagerBase, IStorageElement
	{
		#region Constructors

		public ConduitDescriptionOptionsShapeGridManager(IDomainDataSet adomainDataSet)
		{
			// The data set may be null; GetDescriptionFormatDefaultValue then returns an empty
			// format.
			m_domainDataSet = adomainDataSet;

			// Each array holds label, format and preview in that order; NewElement takes only the
			// label and preview and replaces the empty format with the data set default.
			Add(new object[] { 
								 TextManager.Current[ "ConduitDescriptionOptionsShapeGridManager.ConduitShape.BoxPipe" ],							 
								 "",
								 ""
							});
			Add(new object[]{
								TextManager.Current[ "ConduitDescriptionOptionsShapeGridManager.ConduitShape.CircularPipe" ],
								"",
								""
							});
			Add(new object[]{
								TextManager.Current[ "ConduitDescriptionOptionsShapeGridManager.ConduitShape.EllipticalPipe" ],
								"",
								""
							});
			Add(new object[]{
								TextManager.Current[ "ConduitDescriptionOptionsShapeGridManager.ConduitShape.Virtual" ],								
								"",
								""
							});
			Add(new object[]{
								TextManager.Current[ "ConduitDescriptionOptionsShapeGridManager.ConduitShape.TriangularChannel" ],
								"",
								""
							});
			Add(new object[]{
								TextManager.Current[ "ConduitDescriptionOptionsShapeGridManager.ConduitShape.PipeArch" ],								
								"",
								""
							});
			Add(new object[]{
								TextManager.Current[ "ConduitDescriptionOptionsShapeGridManager.ConduitShape.CatalogConduit" ],								
								"",
								""
							});
			Add(new object[]{
								TextManager.Current[ "ConduitDescriptionOptionsShapeGridManager.ConduitShape.IrregularChannel" ],
								"",
								""
							});
			Add(new object[]{
								TextManager.Current[ "ConduitDescriptionOptionsShapeGridManager.ConduitShape.TrapezoidalChannel" ],	
								"",
								""
							});
		}

		#endregion

		#region IStorageElement Members

		public int Id
		{
			get
			{
				// Fixed identifier for this storage element; it is the same for every instance.
				int iClassCRC = 41;	
				return iClassCRC;
			}
		}

		public bool LazyRead
		{
			get
			{
				return false;
			}
		}

		public string Name
		{
			get
			{				
				return "ConduitDescriptionOptionsShapeGridManager";
			}
		}

		public int Version
		{
			get
			{
				// Read throws StorageVersionException for any stored version other than this one.
				return 1;
			}
		}
		public void PostRead()
		{
		}
		
		public void Read( IStorageReadStream astream, int aiVersion )
		{	
			if ( aiVersion != Version )
			{
				throw new StorageVersionException( this, aiVersion );
			}

			// The cast ties this manager to XML streams; any other stream type makes the cast
			// throw InvalidCastException.
			IStorageXmlReadStream storageStream = (IStorageXmlReadStream)astream;
			IList listGridElements = new ArrayList();

			// Written by Write on the parent element. A zero or negative count skips the loop, so
			// InitializeManager gets an empty list and the seeded rows stay unchanged.
			int iCount = storageStream.ReadIntAttribute( "ConduitDescriptionOptionsShapeGridManagerCount" );

			for ( ; iCount > 0; iCount-- )
			{	
				// Steps to the next child element before its three attributes are read, once for
				// each counted row.
				storageStream.NextContentNode();				
				
				string strShapeLabel = storageStream.ReadStringAttribute( "ShapeLabel" );
				string strDescriptionFormat = storageStream.ReadStringAttribute( "DescriptionFormat" );
				string strDescriptionPreview = storageStream.ReadStringAttribute( "DescriptionPreview" );

				ConduitDescriptionOptionsShapeGridElement element = 
					new ConduitDescriptionOptionsShapeGridElement(
					strShapeLabel, 
					strDescriptionFormat,
					strDescriptionPreview );

				listGridElements.Add( element );
			}
			
			// Merges instead of replacing. A stored row whose label matches a seeded row updates
			// that row in place; any other label becomes a new row.
			InitializeManager( listGridElements );			
		}


		public void Write( IStorageWriteStream astream )
		{
			IStorageXmlWriteStream storageStream =  (IStorageXmlWriteStream)astream;

			// The count goes on the parent element before any child is written, because Read reads
			// the count first and then loops over the children.
			storageStream.WriteAttribute( "ConduitDescriptionOptionsShapeGridManagerCount", Count );

			foreach( ConduitDescriptionOptionsShapeGridElement descriptionElement in Elements() )
			{
				storageStream.WriteStartElement( "ConduitDescriptionOptionsShapeGridElement" );

				storageStream.WriteAttribute( "ShapeLabel", descriptionElement.ShapeLabel );
				storageStream.WriteAttribute( "DescriptionFormat", descriptionElement.DescriptionFormat ); 
				storageStream.WriteAttribute( "DescriptionPreview", descriptionElement.DescriptionPreview );				
				
				storageStream.WriteEndElement();
			}
		}

		#endregion		
		
		#region IObjectListManager Members

		public void InitializeManager( IList alistManagers )
		{
			foreach ( ConduitDescriptionOptionsShapeGridElement element in alistManagers )
			{
				// HybridDictionary returns null for a missing key, so the as-cast covers both an
				// absent label and an entry of another type.
				ConduitDescriptionOptionsShapeGridElement existingElement = CurrentManagerElements[ element.ShapeLabel ] as ConduitDescriptionOptionsShapeGridElement;
				if ( existingElement != null )
				{
					existingElement.InitializeElement( element );				
				}
				else
				{
					AddElementToManager( element );
				}
			}	
		}

		public override Type ElementType
		{
			get
			{
				return typeof( ConduitDescriptionOptionsShapeGridElement );
			}
		}

		public override FieldCollection SupportedFields()
		{
			FieldCollection fields = new FieldCollection();

			fields.Add( 
				new ObjectListAttributeModel( 
					new DisconnectedAttributeDefinition( 
					"ConduitDescriptionOptionsShapeGridTableEditorModel.ShapeLabel", typeof( string ) ),
					this,
					"ShapeLabel" ) );

			fields.Add( 
				new ObjectListAttributeModel( 
				    new DisconnectedAttributeDefinition( 
				        "ConduitDescriptionOptionsShapeGridTableEditorModel.DescriptionFormat", typeof( string ) ),
				        this,
				        "DescriptionFormat" ) );

			fields.Add( 
				new ObjectListAttributeModel( 
					new DisconnectedAttributeDefinition( 
					    "ConduitDescriptionOptionsShapeGridTableEditorModel.DescriptionPreview", typeof( string ) ),
					this,
					"DescriptionPreview" ) );

			return fields;
		}

		protected override object NewElement( object[] aarrayArgs )
		{					
			ConduitDescriptionOptionsShapeGridElement element = new ConduitDescriptionOptionsShapeGridElement(
				(string)aarrayArgs[0],
				GetDescriptionFormatDefaultValue( (string)aarrayArgs[0] ),
				(string)aarrayArgs[2] );

			// Registers the new row in the label index; a repeated label replaces the earlier
			// entry.
			CurrentManagerElements[ element.ShapeLabel ] = element;

			return element;
		}

		private void AddElementToManager( ConduitDescriptionOptionsShapeGridElement aelementSelected )
		{
			// The indexer overwrites any entry with the same label, but Elements().Add always
			// appends, so the index and the list match one to one only while labels are unique.
			CurrentManagerElements[ aelementSelected.ShapeLabel ] = aelementSelected;
			Elements().Add( aelementSelected );			
		}

		private string GetDescriptionFormatDefaultValue( string astrShapeLabel )
		{
			if ( m_domainDataSet == null ) return String.Empty;

			// The field is looked up by the label passed through GetStanardardShapeLabel; its
			// value for this data set's Id, converted to text, becomes the default format.
			IEditField fieldDefault = (IEditField)m_domainDataSet.FieldManager.DomainDataSetField( ConduitDescriptionOptionsShapeGridElement.GetStanardardShapeLabel( astrShapeLabel ) );
			return fieldDefault.GetValue( m_domainDataSet.Id ).ToString();
		}

		#endregion

		#region Properties

		private IDictionary CurrentManagerElements
		{
			get
			{
				// Created on first access. HybridDictionary stores a few entries in a list and
				// moves to a hash table as the count grows.
				if ( m_dictionaryManagerElements == null )
				{
					m_dictionaryManagerElements = new HybridDictionary();
				}

				return m_dictionaryManagerElements;
			}
		}

		#endregion

		#region Fields

		private IDomainDataSet						m_domainDataSet;			
		/// <summary>
		/// Maps a shape label to its row; filled by NewElement and AddElementToManager.
		/// </summary>
		private IDictionary							m_dictionaryManagerElements;		
		
		#endregion
	}
}
