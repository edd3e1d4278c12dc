/*
 * Receives exported elements and writes each one as an instance in an iModel file. Add opens an
 * XML element for a new instance in an in-memory buffer, the field setters write child elements
 * into it, and the geometry field supplies a native graphics pointer. The instance reaches
 * IModelDgnServices.CreateInstance only when the next Add, Close or FlushCache flushes it. Calls
 * therefore run in order: Add first, then that element's field values, and a final Close or
 * FlushCache to emit the last instance. GetExportMapDriverStream produces the map driver XML that
 * drives this exchange.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.IO;
using System.Collections;
using Bentley.IModelToolkit.DgnApi;
using Syrofen.Support.Units;
using Bentley.IModelToolkit.Api;
using System.Xml;
using Syrofen.Domain.DataExchange.IModel.Support;
using Syrofen.Support.Support;
using System.Globalization;

#endregion

namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
	public abstract partial class ExporterDataTarget : IExporterDataTarget, IExporterDataTargetResults, IExporterDataTargetEx
	{

		#region Class Data

		/// <summary>
		/// Supplies the credentials that choose a map driver builder, plus the field metadata that
		/// builder reads.
		/// </summary>
		private IModelPlugInContext m_currentContext;
		/// <summary>
		/// File path, schema and extended data passed to every CreateInstance call.
		/// </summary>
		private IModelCreateContext m_imodelCreateContext;
		/// <summary>
		/// Writer over m_currentBusinessDataBuffer for the pending instance; it is null before the
		/// first Add and after each flush, so Add must run before any field setter.
		/// </summary>
		private XmlWriter m_currentBusinessDataWriter;
		private StringBuilder m_currentBusinessDataBuffer;
		/// <summary>
		/// Native geometry of the pending instance, or IntPtr.Zero when none has been set since the
		/// last flush.
		/// </summary>
		private IntPtr m_currentGraphics;
		private IDomainDataSet m_dataSet;
		private bool m_is3DDgn;
		/// <summary>
		/// Symbology keyed by source element ID; when it is null, graphics get no symbology.
		/// </summary>
		private IDictionary<int,ElementSymbology> m_symbologyMap;
		private Exporter m_exporter;

		#endregion

		#region Constructor

		public ExporterDataTarget( IModelPlugInContext context, 
			IModelCreateContext imodelCreateContext, IDomainDataSet dataSet, bool is3DDgn )
		{
			m_currentContext = context;
			m_imodelCreateContext = imodelCreateContext;
			m_dataSet = dataSet;
			m_is3DDgn = is3DDgn;
		}

		#endregion

		#region IExporterDataTarget Members

		public virtual int Add( IDictionary managerAttributes, IDictionary fieldAttributes, int suggestedID ) {
			// The manager's "type" attribute becomes the XML element name, so it must be a valid
			// element name.
			string elementType = (string)managerAttributes["type"];

			// Emits the previous pending instance, if any, and starts a fresh buffer and writer
			// for this one.
			FlushCurrentFeature( true );

			m_currentBusinessDataWriter.WriteStartElement( elementType );
			// The element stays open so that the following field setters add children to it; the
			// suggested ID is used as given and returned.
			m_currentBusinessDataWriter.WriteAttributeString( "instanceID", suggestedID.ToString() );

			return suggestedID;
		}

		public virtual void Close() {
			// Emits the last pending instance without opening a new buffer.
			FlushCurrentFeature( false );
		}

		public virtual Stream GetExportMapDriverStream() {
			MemoryStream stream = new MemoryStream();

			// Convention over configuration.
			String assemblyName = m_currentContext.GetCredential( StandardCredentials.MapDriverBuilderAssemblyName );
			MapDriverBuilder generator;

			// When a credential names a builder assembly, the class named by a second credential
			// is loaded and built with its parameterless constructor; the cast throws unless it is
			// a MapDriverBuilder.
			if ( assemblyName != null ) {
				String className = m_currentContext.GetCredential( StandardCredentials.MapDriverBuilderClassName );
				generator = (MapDriverBuilder)System.Reflection.Assembly.Load( assemblyName ).GetType( className ).GetConstructor( new Type[0] ).Invoke( new Object[0] );
			}
			else {
				// Use the built-in generator...
				generator = new MapDriverBuilder();
			}

		    // Use live data to generate the file.
		    // CurrentDataSet is not always assigned.
			generator.Generate( m_currentContext, stream, 
			    m_dataSet.DomainDataSetType(), m_is3DDgn );

			// Rewinds so the caller reads the driver from its start.
			stream.Position = 0;
			return stream;
		}

		public virtual void Open( String fileName ) {
		}

		public virtual void SetAlternativeFieldValue( int sourceElement, Object value, int sourceAlternativeID,
			IDictionary fieldAttributes ) {
			String fieldName = (String)fieldAttributes[ "name" ];

			/*
			 * Process graphics first.  The graphics could require some additional
			 * tasks to complete after the element has been created.
			 */
			if ( fieldName.Equals( "HMIGeometry" ) ) {
				// Geometry arrives as a boxed native pointer; any other type makes the unboxing
				// cast throw.
				IntPtr valuePtr = (IntPtr)value;

				// Symbology is applied before the pointer is stored; the pointer is handed to
				// CreateInstance at the next flush.
				ProcessGraphics( sourceElement, valuePtr );
				m_currentGraphics = valuePtr;
			}
			else {
				SetValueBasic( value, fieldName );
			}
		}

		public virtual void SetModelingElementFieldValue( int sourceElementID, Object value, IDictionary fieldAttributes ) {
			String fieldName = (String)fieldAttributes[ "name" ];

			SetValueBasic( value, fieldName );
		}

		public virtual void SetSupportElementFieldValue( int sourceElementID, Object value, IDictionary fieldAttributes ) {
		}

		public virtual void SetSystemRecordFieldValue( int sourceAlternativeID, Object value, IDictionary fieldAttributes ) {
		}

		#endregion

		#region IExporterDataTargetEx Members

		public virtual bool ExportFieldsThenElementIds {
			// Reports false for this ordering option; subclasses can override it.
			get { return false; }
		}

		#endregion

		#region IExporterDataTargetResults Members

		public virtual void SetResultFieldValue( int sourceElementID, object value, IDictionary fieldAttributes )
		{
			// For consistency sake, omit these.
			if ( value != null && value.GetType() == typeof( double )
				&& Double.IsNaN( (double)value ) )
			{
				// NaN doubles are skipped, so the instance simply has no element for that result.
				return;
			}

			String fieldName = (String)fieldAttributes[ "name" ];
			SetValueBasic( value, fieldName );

		}

		#endregion

		#region Public Methods

		public virtual void SetExporter( object exporter )
		{
			// Throws InvalidCastException when the argument is not an Exporter.
			m_exporter = (Exporter)exporter;
		}

		public void FlushCache()
		{
			// Emits the pending instance as Close does; the generated map driver invokes this as a
			// custom action after each element type.
			FlushCurrentFeature( false );
		}

		#endregion

		#region Class Properties

		public IModelPlugInContext Context
		{
			get { return m_currentContext; }
		}

		public IDictionary<int,ElementSymbology> SymbologyMap
		{
			get { return m_symbologyMap; }
			set { m_symbologyMap = value; }
		}

		#endregion

		#region Protected Methods

		protected virtual void FlushCurrentFeature( bool newFragmentAfterFlush ) {
			// Flush current feature...
			XmlWriter writer = m_currentBusinessDataWriter;

			if ( writer != null ) {
				// Closes the instance element opened by Add; the flush that follows makes sure all
				// written text is in the buffer before it is read.
				writer.WriteEndElement();
				m_currentBusinessDataWriter.Flush();

				IntPtr graphics = m_currentGraphics;
				String createString = m_currentBusinessDataBuffer.ToString();

				m_currentBusinessDataWriter.Close();
				m_currentBusinessDataWriter = null;

				// Time consuming line of code that calls many unmanaged code blocks including creation of the DGN.
				IModelCreateContext context = m_imodelCreateContext;
				// The pending XML and the graphics pointer become one instance in the file named
				// by the create context.
				IModelDgnServices.CreateInstance( context.FileNamePath,
					context.SchemaFullPath, context.SchemaMajorVersion,
					context.SchemaMinorVersion, createString, graphics, context.ExtendedData );
				// Do NOT clone the graphics.  IModelToolkit does this.

				m_currentBusinessDataBuffer = null;
				// Clearing the pointer keeps the next instance from reusing this geometry when it
				// gets none of its own.
				m_currentGraphics = IntPtr.Zero;
			}

			// Add passes true to get a new writer; Close and FlushCache pass false, which leaves
			// the writer null.
			if ( newFragmentAfterFlush ) {
				m_currentBusinessDataBuffer = new StringBuilder();

				XmlWriterSettings settings = new XmlWriterSettings();
				settings.Indent = false;
				settings.OmitXmlDeclaration = true;
				// Fragment conformance lets the writer produce a bare element with no XML
				// declaration.
				settings.ConformanceLevel = ConformanceLevel.Fragment;

				StringBuilder builder = m_currentBusinessDataBuffer;
				m_currentBusinessDataWriter = XmlWriter.Create( builder, settings );
			}
		}

		/// <summary>
		/// Applies the symbology mapped to the source element ID to the graphics; elements with no
		/// entry, or a null map, are left as they are.
		/// </summary>
		protected virtual void ProcessGraphics( int sourceElementID, IntPtr graphics ) {
			ElementSymbology elementSymbology;
			if ( SymbologyMap != null && SymbologyMap.TryGetValue(sourceElementID, out elementSymbology ) ) {
				AssignSymbology( elementSymbology, graphics );
			}
		}

		protected IModelCreateContext CreateContext {
			get { return m_imodelCreateContext; }
		}
		protected XmlWriter CurrentBusinessDataWriter {
			get { return m_currentBusinessDataWriter; }
		}
		protected StringBuilder CurrentBusinessDataBuffer {
			get { return m_currentBusinessDataBuffer; }
		}
		protected IntPtr CurrentGraphics {
			get { return m_currentGraphics; }
		}
		protected IDomainDataSet DataSet {
			get { return m_dataSet; }
		}
		protected bool Is3D
		{
			get { return m_is3DDgn; }
		}

		protected Exporter Exporter
		{
			get { return m_exporter; }
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Maps a length unit to a unit code and writes an extra factor through the pointer. The
		/// factor is set to 1 first, so only Centimeters and Millimeters change it, to 1/1000, and
		/// both share the Meters code. A unit not listed throws IndexOutOfRangeException.
		/// </summary>
		private unsafe int GetUstnUnit( LengthUnit lengthUnit, Double* pExtraConversionFactor ) {
			*pExtraConversionFactor = 1;

			switch ( lengthUnit ) {
				case LengthUnit.Miles :
					return 2075;
				case LengthUnit.Kilometers :
					return 2050;
				case LengthUnit.Inches :
					return 2100;
				case LengthUnit.Feet :
					return 2125;
				case LengthUnit.USSurveyFoot :
					return 2090;
				case LengthUnit.Meters :
					return 1100;

				// Cm and mm must be scaled by 1000
				case LengthUnit.Centimeters :
					*pExtraConversionFactor = 1.0 / 1000.0;
					return 1100;
				case LengthUnit.Millimeters :
					*pExtraConversionFactor = 1.0 / 1000.0;
					return 1100;

				case LengthUnit.Yards :
					return 1125;
				case LengthUnit.Fathoms :
					return 1075;
				case LengthUnit.NauticalMiles :
					return 1050;
				default :
					throw new IndexOutOfRangeException();
			}
		}

		/// <summary>
		/// Writes a field as child elements of the pending instance; a null value writes nothing.
		/// </summary>
		private void SetValueBasic( Object value, String fieldName ) {
			if ( value != null ) {
				string stringValue;

				if ( value.GetType() == typeof( KeyValuePair<int,string> ) ) {
					// An enumeration writes both its key and its label; for example, key 3 with
					// label "Open" for field "Status" gives
					// <Status>3</Status><Status_Label>Open</Status_Label>.
					KeyValuePair<int,string> pairValue = (KeyValuePair<int,string>)value;
					int enumerationValue = pairValue.Key;

					m_currentBusinessDataWriter.WriteElementString( fieldName, enumerationValue.ToString() );
					m_currentBusinessDataWriter.WriteElementString( fieldName + "_Label",
						pairValue.Value );
				}
				else if ( value.GetType() != typeof( String ) ) {
					// The invariant culture keeps numbers culture-neutral, so 1.5 is written as
					// "1.5" and never as "1,5".
					stringValue = Convert.ToString( value, CultureInfo.InvariantCulture );
					m_currentBusinessDataWriter.WriteElementString( fieldName, stringValue );
				}
				else {
					// String values must have data
					stringValue = (string)value;

					// Don't bother adding empty string values
					if ( !String.IsNullOrEmpty( stringValue ) && stringValue[0] != '\0' ) {
						// Strings that begin with a NUL character count as empty too and are
						// skipped.
						m_currentBusinessDataWriter.WriteElementString( fieldName, stringValue );
					}
				}
			}
		}

		/// <summary>
		/// Copies the embedded seed DGN for the unit's group into the temp folder and returns its
		/// path. Miles, Kilometers, Inches, Feet and USSurveyFoot pick one resource, and all other
		/// units pick the other.
		/// </summary>
		private String ExtractShapefileSeedFile( LengthUnit unit ) {
			

			String fileName;
			FileStream fileStream;
			Stream manifestStream = null;
			BinaryReader reader;
			BinaryWriter writer;
			byte[] data;
			const int chunkSize = 16 * 1024;

			if ( unit == LengthUnit.Miles ||
				unit == LengthUnit.Kilometers ||
				unit == LengthUnit.Inches ||
				unit == LengthUnit.Feet ||
				unit == LengthUnit.USSurveyFoot ) {
				fileName = "hmimodelseed2dsi.dgn";
			}
			else {
				fileName = "hmimodelseed2dus.dgn";
			}

			String destFileName = Path.Combine( Path.GetTempPath(), fileName );

			// The old copy is deleted first because OpenOrCreate would otherwise keep stale bytes
			// past the new data's length.
			if ( File.Exists( destFileName ) ) {
				File.Delete( destFileName );
			}

			try {
				manifestStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream( fileName );
				Debug.Assert( manifestStream != null );

				reader = new BinaryReader( manifestStream );



				// Copy the GIS Seed file to the temp directory.
				using ( reader )
				using ( fileStream = new FileStream( destFileName, FileMode.OpenOrCreate, FileAccess.ReadWrite ) )
				using ( writer = new BinaryWriter( fileStream ) ) {
					// Copies in 16 KB chunks until a read returns fewer bytes; a 40 KB resource
					// reads 16, 16 and 8 KB, and an exact multiple ends with an empty read.
					do {
						data = reader.ReadBytes( chunkSize );

						writer.Write( data );
					}
					while ( data.Length == chunkSize );

					writer.Flush();
				}
			}
			finally {
				manifestStream.Close();
			}

			return destFileName;
		}

		#endregion
	}
}
