/*
 * Drives a data import from an XML map. The map stream from the importer data source is read with
 * a forward-only reader, and a defaultsettings block is stored by name. Each later element then
 * either runs a custom action, expands XML returned by one, switches sub-schema handling, or
 * describes a manager whose field list is collected and handed to the ImportFieldsAndElementsBasic
 * hook. Field transformations, should-add and on-add triggers and sub-schema deciders are built by
 * reflection from class names in the map, falling back to default settings and then to generic
 * classes, and cached per name. Warnings go to a capped list that is published to the project's
 * notification manager after the run; without a project they are thrown instead. Trigger and
 * sub-schema class lookups search the assembly given to SetReflectionAssembly first, so it must be
 * set before they run.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections;
using System.Reflection;
using System.Diagnostics;

using Syrofen.Framework.Application ;
using Syrofen.Framework.Manager ;
using Syrofen.Support.Library ;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.DataObjects ;

namespace Syrofen.Domain.DataExchange
{
	public abstract partial class DataExchangeBase
	{
		/// <summary>
		/// Takes the numeric presentation manager from the project when one is given. With a
		/// project, warnings are collected and published; without one they are thrown (see
		/// AddWarningUserNotificationBasic). A data source deriving from ImporterDataSourceBase is
		/// given this instance so it can call back into the importer.
		/// </summary>
		public DataExchangeBase( IImporterDataSource importerDataSource, IDomainDataSet domainDataSet, IProject project )
		{
			m_domainDataSet = domainDataSet ;
			m_sourceIDToAssignedID = new Hashtable() ;
			m_enumFieldsTransformations = new Hashtable() ;
			m_defaultSettings = new Hashtable() ;
			m_onAddTriggerMap = new Hashtable() ;
			m_shouldAddTriggerMap = new Hashtable() ;
			m_shouldCreateSubSchemaMap = new Hashtable() ;
			m_numericPresentationManager = ( project != null ) ? project.NumericPresentationManager : null ;
			m_project = project ;
			m_importerDataSource = importerDataSource ;
			m_userNotifications = null ;
			m_reflectionAssembly = null ;
			ImporterDataSourceBase importerDataSourceBase = importerDataSource as ImporterDataSourceBase ;
			if( importerDataSourceBase != null )
				importerDataSourceBase.SetImporter( this ) ;
		}

		/// <summary>
		/// Variant with no project. m_project stays null, so BeforeExecute creates no notification
		/// list and Execute rethrows import errors. Every AddWarningUserNotification call throws an
		/// ApplicationException carrying the notification label.
		/// </summary>
		public DataExchangeBase( IImporterDataSource importerDataSource, IDomainDataSet domainDataSet, NumericPresentationManager numericPresentationManager )
		{
			m_domainDataSet = domainDataSet ;
			m_sourceIDToAssignedID = new Hashtable() ;
			m_enumFieldsTransformations = new Hashtable() ;
			m_defaultSettings = new Hashtable() ;
			m_onAddTriggerMap = new Hashtable() ;
			m_shouldAddTriggerMap = new Hashtable() ;
			m_shouldCreateSubSchemaMap = new Hashtable() ;
			m_numericPresentationManager = numericPresentationManager ;
			m_project = null ;
			m_importerDataSource = importerDataSource ;
			m_reflectionAssembly = null ;
			ImporterDataSourceBase importerDataSourceBase = importerDataSource as ImporterDataSourceBase ;
			if( importerDataSourceBase != null )
				importerDataSourceBase.SetImporter( this ) ;
		}

		public IImporterDataSource ImporterDataSource
		{
			get{ return m_importerDataSource ; }
		}

		public IDomainDataSet DomainDataSet
		{
			get{ return m_domainDataSet ; }
		}

		public NumericPresentationManager NumericPresentationManager
		{
			get{ return m_numericPresentationManager ; }
		}

		public IProject Project
		{
			get{ return m_project ; }
		}

		/// <summary>
		/// Never returns null: when Initialize has not been called or was given null, a
		/// NullProgressIndicator is created on first access and kept.
		/// </summary>
		public IProgressIndicator ProgressIndicator
		{
			get{ 
				if( m_progressIndicator == null )
					m_progressIndicator = new NullProgressIndicator() ;
				return m_progressIndicator ;
			}
		}

		/// <summary>
		/// Optional; call it before Execute so sub-schema loading reports progress to this
		/// indicator instead of to a NullProgressIndicator.
		/// </summary>
		public void Initialize( IProgressIndicator progressIndicator )
		{
			m_progressIndicator = progressIndicator ;
		}

		/// <summary>
		/// Records the ID an imported element received for its ID in the source. A second call for
		/// the same source ID overwrites the earlier value, and entries stay until
		/// ClearAssignedIDForSourceIDMap.
		/// </summary>
		public void SetAssignedIDForSourceID( int sourceID, int assignedID )
		{
			m_sourceIDToAssignedID[sourceID] = assignedID ;
		}

		/// <summary>
		/// Entries have boxed int keys (source IDs) and boxed int values (assigned IDs), in no
		/// defined order because the map is a Hashtable.
		/// </summary>
		public IDictionaryEnumerator GetAssignedIDForSourceIDEnumerator()
		{
			return m_sourceIDToAssignedID.GetEnumerator() ;
		}

		/// <summary>
		/// Picks a transformation in three steps. If the field's map attributes name a class under
		/// transformationTagName, that class is built, loaded from the transformationassembly
		/// attribute when present. Otherwise the defaultsettings entry for the field's data type is
		/// used; for example, an Integer field looks up integerfields and builds its
		/// transformationclass. Otherwise a generic transformation chosen by data type is returned.
		/// The default-settings step always reads transformationclass, whatever tag name was
		/// passed.
		/// </summary>
		public IDataTransformation GetDataTransformation( IField field, IDictionary fieldAttributes, string transformationTagName )
		{
			IDataTransformation dataTransformation ;
			if( fieldAttributes.Contains( transformationTagName ) == true )
			{
				dataTransformation = GetDataTransformationBasic( (string)fieldAttributes[ "transformationassembly" ], (string)fieldAttributes[ transformationTagName ], field, fieldAttributes ) ;
			}
			else
			{
				string defaultSettingName = DefaultSettingName( field.FieldDataType ) ;
				if( m_defaultSettings.Contains( defaultSettingName ) == true )
				{
					IDictionary attributes = (IDictionary)m_defaultSettings[ defaultSettingName ] ;
					dataTransformation = GetDataTransformationBasic( (string)attributes[ "transformationassembly" ], (string)attributes[ "transformationclass" ], field, fieldAttributes ) ;
				}
				else
				{
					dataTransformation = DefaultTransformationFor( field, fieldAttributes, this ) ;
				}
			}
			return dataTransformation ;
		}

		/// <summary>
		/// Uses the standard transformationclass attribute as the tag name.
		/// </summary>
		public IDataTransformation GetDataTransformation( IField field, IDictionary fieldAttributes )
		{
			return GetDataTransformation( field, fieldAttributes, "transformationclass" ) ;
		}

		/// <summary>
		/// Runs the whole import. The map stream is opened, the reader is moved to the root
		/// element, BeforeExecute checks it and reads default settings, ExecuteBasic processes the
		/// elements, and AfterExecute publishes collected notifications. A
		/// HaltDataExchangeException ends the run quietly. Any other exception becomes an error
		/// notification when a project is present and is rethrown otherwise. The reader is closed
		/// in every case.
		/// </summary>
		public void Execute()
		{
			//import can be stopped by throwing a new HaltDataExchangeException
			XmlTextReader xmlReader = null ;
			Exception exceptionEncountered = null ;
			try
			{
				Stream mapDriverStream = GetMapDriverStream() ;

				// At the most detailed trace level the whole map is logged first. This needs a
				// seekable stream with a known Length, and Position is reset to 0 so the XML
				// reader still starts at the beginning.
				if( TraceLibrary.CurrentTraceLevel >= HmTraceLevel.Debug2 )
				{
					int length = (int)mapDriverStream.Length ;
					byte[] bytes = new byte[ length ] ;
					mapDriverStream.Read( bytes, 0, length ) ;
					mapDriverStream.Position = 0 ;
					string mapText = Encoding.Default.GetString( bytes, 0, length ) ;
					TraceLibrary.WriteLine( HmTraceLevel.Debug2, mapText ) ;
				}

                xmlReader = new XmlTextReader( mapDriverStream );
				// With no resolver, DTDs and external entities referenced by the map are not
				// fetched.
				xmlReader.XmlResolver = null ;

				// Skips the XML declaration and whitespace so that BeforeExecute sees the root
				// element name.
				ReadNextNode( xmlReader ) ;
				BeforeExecute( xmlReader ) ;

				try
				{				
					ExecuteBasic( xmlReader, true ) ;	
				}
                catch (HaltDataExchangeException)
                {
                    /* Do nothing. */
                }
                catch (Exception ex)
                {
                    // The message is registered in TextManager under itself because the
                    // notification below takes it in the text-key position.
                    exceptionEncountered = ex;

                    if (m_project != null)
                    {
                        TextManager.Current.PutString(exceptionEncountered.Message, exceptionEncountered.Message);
                        m_userNotifications.Add(new StandardUserNotification((int)ElementType.NotElementDependent, NotificationLevel.Error,
                           exceptionEncountered.Message, "importer.info.EmptySourceKey"));
                    }
                    else
                    {
                        throw exceptionEncountered;
                    }
                }
				finally
				{
					// Runs even after a halt or an error, so notifications gathered up to that
					// point, including the error added above, are published.
					AfterExecute( xmlReader ) ; 
				}
			}
			finally
			{
				if( xmlReader != null )
					xmlReader.Close() ;
			}
		}

		/// <summary>
		/// Every AddWarningUserNotification overload builds a warning-level
		/// StandardUserNotification and passes it to AddWarningUserNotificationBasic. That method
		/// throws when there is no project and otherwise applies the notification cap. This
		/// overload takes the element type explicitly, along with message parameters.
		/// </summary>
		public void AddWarningUserNotification( int elementTypeID, int elementID, string messageKey, string[ ] @params, string sourceKey )
		{
			AddWarningUserNotificationBasic( new StandardUserNotification( elementTypeID, NotificationLevel.Warning, messageKey, sourceKey, elementID, string.Empty, (int)PropertyBagCollectionID.None, @params ) ) ;
		}

		/// <summary>
		/// Same as the overload above, but with an empty parameter array.
		/// </summary>
		public void AddWarningUserNotification( int elementTypeID, int elementID, string messageKey, string sourceKey )
		{
			string[] parameters = new string [0] ;
			AddWarningUserNotificationBasic( new StandardUserNotification( elementTypeID, NotificationLevel.Warning, messageKey, sourceKey, elementID, string.Empty, (int)PropertyBagCollectionID.None, parameters ) ) ;
		}

		/// <summary>
		/// Looks up the element type from the element ID; an ID unknown to the data set is reported
		/// as not element dependent.
		/// </summary>
		public void AddWarningUserNotification( int elementID, string messageKey, string[ ] @params, string sourceKey )
		{
			int elementTypeID = GetElementTypeID( elementID ) ;
			AddWarningUserNotificationBasic( new StandardUserNotification( elementTypeID, NotificationLevel.Warning, messageKey, sourceKey, elementID, string.Empty, (int)PropertyBagCollectionID.None, @params ) ) ;
		}

		public void AddWarningUserNotification( int elementID, string messageKey, string sourceKey )
		{
			int elementTypeID ;
			string[] parameters = new string [0] ;
			elementTypeID = GetElementTypeID( elementID ) ;
			AddWarningUserNotificationBasic( new StandardUserNotification( elementTypeID, NotificationLevel.Warning, messageKey, sourceKey, elementID, string.Empty, (int)PropertyBagCollectionID.None, parameters ) ) ;
		}

		/// <summary>
		/// Uses the exception message as the notification key, registering it in TextManager under
		/// itself so that it displays as written.
		/// </summary>
		public void AddWarningUserNotification( int elementID, Exception ex, string sourceKey )
		{
			TextManager.Current.PutString( ex.Message, ex.Message ) ;
			AddWarningUserNotificationBasic( new StandardUserNotification( GetElementTypeID( elementID ), NotificationLevel.Warning, ex.Message, sourceKey, elementID ) ) ;
		}

		/// <summary>
		/// Returns null when no setting of that name was read or set.
		/// </summary>
		protected IDictionary GetDefaultSettings( string settingName )
		{
			return (IDictionary)m_defaultSettings[ settingName ] ;
		}

		/// <summary>
		/// Replaces any existing entry of that name; entries are also filled from the map by
		/// ReadDefaultSettings.
		/// </summary>
		protected void SetDefaultSettings( string settingName, IDictionary attributes )
		{
			m_defaultSettings[ settingName ] = attributes ;
		}

		/// <summary>
		/// Called for each added element. If the data source handles triggers itself, it is
		/// notified first. The trigger list for managerSubType is then built on first use from the
		/// comma-separated onaddtriggerclass attribute and cached, so attributes passed on later
		/// calls for the same subtype are not reread. A subtype without that attribute caches an
		/// empty list. Triggers run in list order; for example, "A,B" builds A and B and runs A
		/// first.
		/// </summary>
		protected void InvokeOnAddTrigger( string managerType, string managerSubType, IDictionary managerAttributes, DataTransformationContext context )
		{
			IExplicitTriggerHandler explicitTriggerHandler = m_importerDataSource as IExplicitTriggerHandler ;
			if( explicitTriggerHandler != null )
				explicitTriggerHandler.OnElementAdded( managerType, managerSubType, managerAttributes, context ) ;

			IList onAddTriggerList = (IList)m_onAddTriggerMap[ managerSubType ] ;
			if( onAddTriggerList == null )
			{
				onAddTriggerList = new ArrayList();
				string onAddTriggerClasses = (string)managerAttributes[ "onaddtriggerclass" ] ;
				if( onAddTriggerClasses != null )
				{
					char[] chars = new char[ 1 ] ;
					chars[ 0 ] = ',' ;
					string [] triggerClassArray = StringLibrary.GetTokens( onAddTriggerClasses, chars ) ;
					for( int i = 0; i < triggerClassArray.Length; ++i )
					{
						IDomainDataSet domainDataSet = m_domainDataSet ;
						onAddTriggerList.Add( GetOnAddTriggerBasic( triggerClassArray[ i ], domainDataSet, managerAttributes ) ) ;
					}
				}
				m_onAddTriggerMap[ managerSubType ] = onAddTriggerList ;
			}
			for( int i = 0; i < onAddTriggerList.Count; ++i )
			{
				IOnAddTrigger oat = (IOnAddTrigger)onAddTriggerList[ i ] ;
				oat.OnAdd( context ) ;
			}
		}

		/// <summary>
		/// Decides whether a source element is added and lets the trigger set assignedID. The
		/// trigger is cached per managerName and chosen on first use: the manager's
		/// shouldaddtriggerclass attribute, else the shouldaddtriggerclass of the defaultsettings
		/// entry named triggers, else GenericShouldAddTrigger.
		/// </summary>
		protected bool InvokeShouldAddTrigger( string managerName, string managerType, IDictionary managerAttributes, int sourceID, ref int assignedID )
		{
			IShouldAddTrigger shouldAddTrigger = (IShouldAddTrigger)m_shouldAddTriggerMap[ managerName ] ;
			if( shouldAddTrigger == null )
			{
				string shouldAddTriggerClass = (string)managerAttributes[ "shouldaddtriggerclass" ] ;
				if( shouldAddTriggerClass != null )
				{
					IDomainDataSet domainDataSet = m_domainDataSet ;
					shouldAddTrigger = GetShouldAddTriggerBasic( shouldAddTriggerClass, domainDataSet ) ;
				}
				else
				{
					string defaultSettingsKey = "triggers" ;
					IDictionary defaultSettings = (IDictionary)m_defaultSettings[ defaultSettingsKey ] ;
					if( defaultSettings != null )
					{
						IDomainDataSet domainDataSet = m_domainDataSet ;
						shouldAddTrigger = GetShouldAddTriggerBasic( (string)defaultSettings[ "shouldaddtriggerclass" ], domainDataSet ) ;
					}
					else
					{
						shouldAddTrigger = new GenericShouldAddTrigger( m_domainDataSet, this ) ;
					}
				}
				m_shouldAddTriggerMap[ managerName ] = shouldAddTrigger ;
			}
			return shouldAddTrigger.ShouldAdd( managerType, managerAttributes, sourceID, ref assignedID ) ;
		}

		/// <summary>
		/// Uses the same selection and caching as InvokeShouldAddTrigger, keyed by sub-schema name:
		/// the shouldcreatesubschemaclass attribute, else the subschemas default setting, else
		/// GenericShouldCreateSubSchema.
		/// </summary>
		protected bool InvokeShouldCreateSubSchema( string name, IDictionary subSchemaAttributes )
		{
			IShouldCreateSubSchema shouldCreateSubSchema = (IShouldCreateSubSchema)m_shouldCreateSubSchemaMap[ name ] ;
			if( shouldCreateSubSchema == null )
			{
				string shouldCreateSubSchemaClass = (string)subSchemaAttributes[ "shouldcreatesubschemaclass" ] ;
				if( shouldCreateSubSchemaClass != null )
				{
					IDomainDataSet domainDataSet = m_domainDataSet ;
					shouldCreateSubSchema = GetShouldCreateSubSchemaBasic( shouldCreateSubSchemaClass, domainDataSet ) ;
				}
				else
				{
					string defaultSettingsKey = "subschemas" ;
					IDictionary defaultSettings = (IDictionary)m_defaultSettings[ defaultSettingsKey ] ;
					if( defaultSettings != null )
					{
						IDomainDataSet domainDataSet = m_domainDataSet ;
						shouldCreateSubSchema = GetShouldCreateSubSchemaBasic( (string)defaultSettings[ "shouldcreatesubschemaclass" ], domainDataSet ) ;
					}
					else
					{
						shouldCreateSubSchema = new GenericShouldCreateSubSchema( m_domainDataSet, this ) ;
					}
				}
				m_shouldCreateSubSchemaMap[ name ] = shouldCreateSubSchema ;
			}
			return shouldCreateSubSchema.ShouldCreateSubSchema( subSchemaAttributes ) ;
		}

		/// <summary>
		/// Acts only when the reader is on a defaultsettings tag; on anything else nothing is read.
		/// Each child element is stored as an attribute table under its own element name, so
		/// &lt;integerfields transformationclass="X"/&gt; becomes
		/// m_defaultSettings["integerfields"]. Each child is expected to have no content, because
		/// only one node is read past it. Reading stops at the closing defaultsettings tag and
		/// leaves the reader on the node after it.
		/// </summary>
		protected void ReadDefaultSettings( XmlTextReader xmlReader )
		{
			if( xmlReader.Name.Equals( "defaultsettings" ) )
			{
				ReadNextNode( xmlReader ) ;
				string defaultsettingsTag = "defaultsettings" ;
				// When the next node is already the closing tag, as in
				// <defaultsettings></defaultsettings>, nothing is stored.
				if( xmlReader.Name.Equals( defaultsettingsTag ) == false  )
				{
					do
					{
						string attributeListName = xmlReader.Name ;
						IDictionary attributeList = ReadAttributes( xmlReader ) ;
						m_defaultSettings[ attributeListName ] = attributeList ;
						do{ xmlReader.Read() ; }while( xmlReader.Name.Equals( string.Empty ) ) ;
					}while( xmlReader.Name.Equals( defaultsettingsTag ) == false  ) ;
				}
				ReadNextNode( xmlReader ) ;
			}
		}

		/// <summary>
		/// Prepares the run. With a project, the project's notifications are cleared and the list
		/// that warnings are collected in is created. The reader must be on the importermapdriver
		/// root or an XmlException is thrown. Afterwards the reader is left on the first element
		/// after any default settings.
		/// </summary>
		protected virtual void BeforeExecute( XmlTextReader xmlReader )
		{
            if (m_project != null)
            {
                m_project.UserNotificationManager.Clear();
                m_userNotifications = new ArrayList();
            }

			IExplicitTriggerHandler explicitTriggerHandler = m_importerDataSource as IExplicitTriggerHandler ;
			if( explicitTriggerHandler != null )
				explicitTriggerHandler.OnBeforeExecute() ;

			string tagLabel = "importermapdriver" ;
			if( xmlReader.Name.Equals( tagLabel ) == false )
				throw new XmlException( "Missing expected TAG." ) ;
			// Inline form of ReadNextNode, moving to the first child of the root.
			do{ xmlReader.Read() ; }while( xmlReader.Name.Equals( string.Empty ) ) ;

			ReadDefaultSettings( xmlReader ) ;
		}

		/// <summary>
		/// Processes sibling elements until the closing importermapdriver tag or the end of input,
		/// with each element name selecting the action. A manager element is followed by
		/// field-group children, each ending with its own closing tag, and the collected field list
		/// goes to ImportFieldsAndElementsBasic. For dynamic XML this method is called recursively
		/// with reportTiming false, so only the outermost run adds the completion notification.
		/// </summary>
		protected virtual void ExecuteBasic( XmlTextReader xmlReader, bool reportTiming )
		{
			int ticksBefore = Environment.TickCount ;

			// importSubSchema is set from CheckForSubSchema on each opening subschema tag and
			// decides whether manager elements are imported. isSubSchemaData flips on every
			// subschema node, opening or closing, so attributes are read only on the opening one.
			bool importSubSchema = true ;
			bool isSubSchemaData = false ;
			while( xmlReader.EOF == false && xmlReader.Name.Equals( "importermapdriver" ) == false )
			{
				ArrayList fieldList = new ArrayList() ;

				string managerType = xmlReader.Name ;

				if( managerType.Equals( "customaction" ) )
				{
					IDictionary customActionAttributes = ReadAttributes( xmlReader ) ;
					// The invoked method's return value is ignored here.
					InvokeCustomAction( customActionAttributes ) ;
				}
				else if( managerType.Equals( "dynamicxml" ) )
				{
					IDictionary customActionAttributes = ReadAttributes( xmlReader ) ;
					// The invoked method returns map XML as a string, which a nested ExecuteBasic
					// runs with its own reader. The returned XML's root must be importermapdriver,
					// and a null or empty result is skipped. Default settings, caches and
					// notifications carry over because they live on this instance.
					object ret = InvokeCustomAction( customActionAttributes ) ;

					string xmlText = (string)ret ;
					if( string.IsNullOrEmpty( xmlText ) == false )
					{
						XmlTextReader xmlTextReader = new XmlTextReader( new StringReader( xmlText ) ) ;			
						xmlTextReader.XmlResolver = null ;
						try
						{
							ReadNextNode( xmlTextReader ) ;
							CheckForTag( xmlTextReader.Name, "importermapdriver" ) ;

							ReadNextNode( xmlTextReader ) ;
							ExecuteBasic( xmlTextReader, false ) ;
						}
						finally
						{
							xmlTextReader.Dispose() ;
						}
					}
				}
				else if( managerType.Equals( "subschema" ) )
				{
					if( isSubSchemaData == false )
					{
						IDictionary subSchemaAttributes = ReadAttributes( xmlReader ) ;
						importSubSchema = CheckForSubSchema( subSchemaAttributes ) ;
					}
					isSubSchemaData = ( isSubSchemaData == false ) ? true : false ;
				}
				else if( importSubSchema == true )
				{																		 
					// Manager attributes are read while the reader is still on the manager's start
					// tag, before it moves to the first child.
					IDictionary managerAttributes = ReadAttributes( xmlReader ) ;

					ReadNextNode( xmlReader ) ;
					// When the next node is the manager's closing tag, there are no field groups
					// and an empty field list is passed on.
					if( managerType != xmlReader.Name )
					{
						do
						{
							string fieldTag = xmlReader.Name ;
							IDictionary fieldAttributes = ReadAttributes( xmlReader ) ;
							// With includeallfields, the group is handed to AddSupportedFields
							// instead of being read from child field elements.
							if( fieldAttributes.Contains( "includeallfields" ) == true )
							{
								AddSupportedFields( xmlReader, fieldTag, fieldList, m_domainDataSet, managerType, managerAttributes, fieldAttributes) ;
							}
							else
							{
								ReadNextNode( xmlReader ) ;
								// The group tag is passed both as the owner tag that ends the
								// field loop and as the field type.
								ReadRegularFields( xmlReader, fieldTag, fieldList, m_domainDataSet, managerType, managerAttributes, fieldTag, fieldAttributes ) ;
							}
							ReadNextNode( xmlReader ) ;
						}while( managerType != xmlReader.Name ) ;
					}
					ImportFieldsAndElementsBasic( managerType, managerAttributes, fieldList ) ;
				}
				// Moves past the closing tag of the element just handled, or past a self-contained
				// element.
				do{ xmlReader.Read() ; }while( xmlReader.Name.Equals( string.Empty ) ) ;
			}

			// Timing is reported only while notifications are being collected, that is, with a
			// project. The tick difference is in milliseconds and is divided down to whole
			// seconds; for example, ticksAfter - ticksBefore = 2500 gives "2".
			if( reportTiming == true && m_userNotifications != null )
			{
				int ticksAfter = Environment.TickCount ;
				string[] ticksAfterString = new string[ 1 ] ;
				ticksAfterString[ 0 ] = ( ( ticksAfter - ticksBefore ) / 1000 ).ToString() ;
				m_userNotifications.Add( new StandardUserNotification( (int)ElementType.NotElementDependent, NotificationLevel.Information, "hdd.info.OperationCompleted", "importer.info.EmptySourceKey", 0, string.Empty, (int)PropertyBagCollectionID.None, ticksAfterString ) ) ;
			}
		}

		/// <summary>
		/// Publishes all collected notifications in one batch. Auto-refresh is off during AddRange
		/// so the manager refreshes once at the end, and duplicates are ignored. The project's
		/// manager is cast to UserNotificationManager, so it must be that class.
		/// </summary>
		protected virtual void AfterExecute( XmlTextReader xmlReader )
		{
            if (m_project != null)
            {
                // add user notifications.
                ((UserNotificationManager)m_project.UserNotificationManager).AutoRefresh = false;
                ((UserNotificationManager)m_project.UserNotificationManager).IgnoreDuplicates = true;
                m_project.UserNotificationManager.AddRange(m_userNotifications);
                ((UserNotificationManager)m_project.UserNotificationManager).AutoRefresh = true;
                m_project.UserNotificationManager.Refresh();
            }
		}

		/// <summary>
		/// Hook for subclasses, called once per manager element with its attributes and a list of
		/// Pair entries. Each entry holds what GetField returned, or the field name for
		/// engineeringlibrary managers, together with that field's attribute table. The base
		/// version does nothing.
		/// </summary>
		protected virtual void ImportFieldsAndElementsBasic( string managerType, IDictionary managerAttributes, IList fieldList )
		{
		}

		/// <summary>
		/// Subclasses may override this to take the map from elsewhere. The stream is closed
		/// through the reader at the end of Execute.
		/// </summary>
		protected virtual Stream GetMapDriverStream()
		{
			return m_importerDataSource.GetImportMapDriverStream() ;
		}

		/// <summary>
		/// Called with the reader on an enumfield start tag. Each enum child is one member whose
		/// sourcevalue may list several comma-separated values, and every value becomes a key in
		/// the enummembers table pointing at the same member attributes. targetvalue is parsed as
		/// an int, and the member's nested fields are read into its fields list. enumdatatype is
		/// set from the kind of each value, so the last value read decides it.
		/// </summary>
		protected virtual void ReadEnumField( XmlTextReader xmlReader, IDictionary fieldAttributes, IDomainDataSet domainDataSet, string managerType, IDictionary managerAttributes, string fieldType, IDictionary fieldTypeAttributes ) 
		{
			ReadNextNode( xmlReader ) ;

			IDictionary enumMembers = new Hashtable() ;
			fieldAttributes[ "enummembers" ] = enumMembers ;

			// An enumfield with no members is already on its own closing tag here and gets an
			// empty enummembers table.
			if( xmlReader.NodeType != XmlNodeType.EndElement )
			{
				while( xmlReader.Name.Equals( "enumfield" ) == false )
				{
					CheckForTag( xmlReader.Name, "enum" ) ;

					IDictionary memberAttributes = ReadAttributes( xmlReader ) ;           

					string targetValueString = (string)memberAttributes[ "targetvalue" ] ;
					// A targetvalue that is not a whole number makes int.Parse throw a
					// FormatException.
					memberAttributes[ "targetvalue" ] = int.Parse( targetValueString ) ;//For possible value conversion when added to the member.

					IList fields = new ArrayList( ) ;
					memberAttributes.Add( "fields", fields ) ;

					ReadNextNode( xmlReader ) ;
					// Nested fields are read until the closing enum tag. ReadRegularFields may
					// stop on that tag without consuming it, in which case the step below moves
					// past it.
					ReadRegularFields( xmlReader, "enum", fields, domainDataSet, managerType, managerAttributes, fieldType, fieldTypeAttributes ) ;
					if( isXmlEndElement( xmlReader, "enum" ) == true )
						ReadNextNode( xmlReader ) ;

					string valuesString = (string)memberAttributes[ "sourcevalue" ] ;
					char[] chars = new char[ 1 ] ;
					chars[ 0 ] = ',' ;
					string [] values = Syrofen.Support.Library.StringLibrary.GetTokens( valuesString, chars ) ;
					for( int i = 0; i < values.Length; ++i )
					{
						string valueString = values[ i ] ;
						object value ;
						FieldDataType enumDataType ;
						// Each token is classified on its own. "3" becomes int 3 with Integer, and
						// "True" or "false" in any case become a bool with Boolean. Anything else,
						// such as "red", is kept as Text.
						if( Syrofen.Support.Library.StringLibrary.IsWholeNumber( valueString ) == true )
						{
							value = int.Parse( valueString ) ;
							enumDataType = FieldDataType.Integer ;
						}
						else if( valueString.ToUpper().Equals( "TRUE" ) == false && valueString.ToUpper().Equals( "FALSE" ) == false )
						{
							value = valueString ;
							enumDataType = FieldDataType.Text ;
						}
						else
						{
							bool boolValue = bool.Parse( valueString ) ;
							value = boolValue ;
							enumDataType = FieldDataType.Boolean ;
						}
						fieldAttributes[ "enumdatatype" ] = enumDataType ;
						// Hashtable.Add throws if the same value appears twice across members.
						enumMembers.Add( value, memberAttributes ) ;
					}
					
					if( xmlReader.NodeType == XmlNodeType.EndElement )//Check to make sure EnumField doesn't contain Data.
						break ;
				}
			}
		}

		/// <summary>
		/// Reads field elements until the closing ownerTag. Each field is an enumfield, a
		/// collectionfield or a plain field; any other tag throws an XmlException. Fields marked
		/// ignore are only logged. Kept fields are added as a Pair of GetField's result and the
		/// field's attributes, except for engineeringlibrary managers and collection sub-fields,
		/// which keep the field name instead.
		/// </summary>
		protected void ReadRegularFields( XmlTextReader xmlReader, string ownerTag, IList fieldList, IDomainDataSet domainDataSet, string managerType, IDictionary managerAttributes, string fieldType, IDictionary fieldTypeAttributes )
		{
			if( xmlReader.NodeType != XmlNodeType.EndElement )
			{
				while( xmlReader.Name.Equals( ownerTag ) == false )
				{
					string fieldTag = xmlReader.Name ;
					IDictionary fieldAttributes = ReadAttributes( xmlReader ) ;

					if( fieldTag.Equals( "enumfield" ) )
					{
						ReadEnumField( xmlReader, fieldAttributes, domainDataSet, managerType, managerAttributes, fieldType, fieldTypeAttributes ) ;
					}
					else if( fieldTag.Equals( "collectionfield" ) )
					{
						ReadCollectionField( xmlReader, fieldAttributes, domainDataSet, managerType, managerAttributes, fieldType, fieldTypeAttributes ) ;
					}
					else
					{
						CheckForTag( fieldTag, "field" ) ;
					}

					if( fieldAttributes.Contains( "ignore" ) == false )
					{
						if( managerType.Equals( "engineeringlibrary" ) == false && fieldType.Equals( "collectionsubfields" ) == false ) 
							fieldList.Add( new Pair( GetField( domainDataSet, managerType, managerAttributes, fieldType, fieldTypeAttributes, fieldAttributes ), fieldAttributes ) ) ;
						else
							fieldList.Add( new Pair( fieldAttributes[ "name" ], fieldAttributes ) ) ;
					}
					else
					{
						Debug.Write( "Field ignored: ") ;
						Debug.WriteLine( (string)fieldAttributes[ "name" ] ) ;
					}

					// Moves to the next field. Reaching an end element means the owner's closing
					// tag has been reached, so the loop stops without consuming it.
					do{ xmlReader.Read() ; }while( xmlReader.Name.Equals( string.Empty ) ) ;
					if( xmlReader.NodeType == XmlNodeType.EndElement )//Check to make sure RegularField doesn't contain Data.
						break ;
				}
			}
		}

		/// <summary>
		/// Called with the reader on a collectionfield start tag. With includeallfields, the
		/// sub-fields come from the schema for the collection field selected by the group type.
		/// Otherwise child field and enumfield elements are read into a fields list of Pair(name,
		/// attributes), and any other child tag throws an XmlException.
		/// </summary>
		protected void ReadCollectionField( XmlTextReader xmlReader, IDictionary fieldAttributes, IDomainDataSet domainDataSet, string managerType, IDictionary managerAttributes, string fieldType, IDictionary fieldTypeAttributes )
		{
			if( fieldAttributes.Contains( "includeallfields" ) == true )
			{
				AddSupportedCollectionFields( fieldType, m_domainDataSet, managerAttributes, fieldTypeAttributes, fieldAttributes) ;
			}
			else
			{
				IList fields = new ArrayList() ;

				ReadNextNode( xmlReader ) ;

				// An empty collectionfield, with its closing tag next, yields an empty fields
				// list.
				if( xmlReader.NodeType != XmlNodeType.EndElement )
				{
					string collectionFieldTag = "collectionfield" ;
					string regularfieldTag = "field" ;
					do
					{
						if( xmlReader.Name.Equals( collectionFieldTag ) == true )
							break ;

						string fieldTag = xmlReader.Name ;
						IDictionary memberAttributes = ReadAttributes( xmlReader ) ;

						if( fieldTag.Equals( "enumfield" ) )
						{
							// Passing collectionsubfields as the field type makes
							// ReadRegularFields store names, not GetField results, for the enum
							// members' nested fields.
							ReadEnumField( xmlReader, memberAttributes, domainDataSet, managerType, managerAttributes, "collectionsubfields", fieldTypeAttributes ) ;
						}
						else if( fieldTag.Equals( regularfieldTag ) == false )
						{
							throw new XmlException( "Missing expected TAG." ) ;
						}

						if( memberAttributes.Contains( "ignore" ) == false )
						{
							fields.Add( new Pair( memberAttributes[ "name" ], memberAttributes ) ) ;
						}
						
						do{ xmlReader.Read() ; }while( xmlReader.Name.Equals( string.Empty ) ) ;

					}while( xmlReader.NodeType != XmlNodeType.EndElement ) ;
				}

				// Hashtable.Add throws if the map already gave the collectionfield an attribute
				// named fields.
				fieldAttributes.Add( "fields", fields ) ;
			}
		}

		/// <summary>
		/// GetOnAddTriggerBasic, GetShouldAddTriggerBasic and GetShouldCreateSubSchemaBasic search
		/// this assembly first. GetDataTransformationBasic does too when no assembly name is given.
		/// It therefore has to be set before any of them runs.
		/// </summary>
		protected virtual void SetReflectionAssembly( Assembly assembly ) 
		{
			m_reflectionAssembly = assembly ;
		}

		protected void ClearAssignedIDForSourceIDMap()
		{
			m_sourceIDToAssignedID.Clear() ;
		}

		/// <summary>
		/// The object whose public parameterless methods customaction and dynamicxml elements call
		/// by name; this is the importer data source unless a subclass overrides it.
		/// </summary>
		protected virtual object CustomActionTargetInstance
		{
			get{ return m_importerDataSource ; }
		}

		/// <summary>
		/// Builds one on-add trigger from its class name. The reflection assembly is searched
		/// first, then Type.GetType, which needs an assembly-qualified name for types in other
		/// assemblies. The class must have a public constructor taking (IDomainDataSet,
		/// DataExchangeBase, IDictionary).
		/// </summary>
		private IOnAddTrigger GetOnAddTriggerBasic( string triggerClass, IDomainDataSet domainDataSet, IDictionary managerAttributes ) 
		{
			Type type = m_reflectionAssembly.GetType( triggerClass ) ;
			if( type == null )
			{
				type = Type.GetType( triggerClass ) ;
			}
			Debug.Assert( type != null ) ;

			Type[] argTypes = new Type[ 3 ] ;
			argTypes[ 0 ] = typeof( IDomainDataSet ) ;
			argTypes[ 1 ] = typeof( DataExchangeBase ) ;
			argTypes[ 2 ] = typeof( IDictionary ) ;

			object[] constructorArgs = new object[ 3 ] ;
			constructorArgs[ 0 ] = domainDataSet ;
			constructorArgs[ 1 ] = this ;
			constructorArgs[ 2 ] = managerAttributes ;

			return (IOnAddTrigger)type.GetConstructor( argTypes ).Invoke( constructorArgs ) ;
		}

		/// <summary>
		/// Uses the same type lookup. The class needs a public constructor taking (IDomainDataSet,
		/// Importer) and receives this instance as the second argument.
		/// </summary>
		private IShouldAddTrigger GetShouldAddTriggerBasic( string triggerClass, IDomainDataSet domainDataSet ) 
		{
			Type type = m_reflectionAssembly.GetType( triggerClass ) ;
			if( type == null )
			{
				type = Type.GetType( triggerClass ) ;
			}
			Debug.Assert( type != null ) ;

			Type[] argTypes = new Type[ 2 ] ;
			argTypes[ 0 ] = typeof( IDomainDataSet ) ;
			argTypes[ 1 ] = typeof( Importer ) ;

			object[] constructorArgs = new object[ 2 ] ;
			constructorArgs[ 0 ] = domainDataSet ;
			constructorArgs[ 1 ] = this ;

			return (IShouldAddTrigger)type.GetConstructor( argTypes ).Invoke( constructorArgs ) ;
		}

		/// <summary>
		/// Returns the transformation cached for the field ID, building and caching it on first
		/// use. Fields whose type is a shared enumerated member field are rebuilt on every call,
		/// and the new transformation replaces the cached entry.
		/// </summary>
		private IDataTransformation GetDataTransformationForField( IField field, IDictionary fieldAttributes )
		{
			IDataTransformation dataTransformation = (IDataTransformation)m_enumFieldsTransformations[ field.Id ] ;
			IDomainField domainField = (IDomainField)field ;
			if( dataTransformation == null || domainField.FieldType.IsSharedEnumeratedMemberField == true ) //per member enumerated fields
			{
				dataTransformation = GetDataTransformation( field, fieldAttributes, "transformationclass" ) ;
				m_enumFieldsTransformations[ field.Id ] = dataTransformation ;
			}
			return dataTransformation ;
		}

		/// <summary>
		/// Uses the same type lookup; the required constructor signature is (IDomainDataSet,
		/// DataExchangeBase).
		/// </summary>
		private IShouldCreateSubSchema GetShouldCreateSubSchemaBasic( string className, IDomainDataSet domainDataSet ) 
		{
			Type type = m_reflectionAssembly.GetType( className ) ;
			if( type == null )
			{
				type = Type.GetType( className ) ;
			}
			Debug.Assert( type != null ) ;

			Type[] argTypes = new Type[ 2 ] ;
			argTypes[ 0 ] = typeof( IDomainDataSet ) ;
			argTypes[ 1 ] = typeof( DataExchangeBase ) ;

			object[] constructorArgs = new object[ 2 ] ;
			constructorArgs[ 0 ] = domainDataSet ;
			constructorArgs[ 1 ] = this ;

			return (IShouldCreateSubSchema)type.GetConstructor( argTypes ).Invoke( constructorArgs ) ;
		}

		/// <summary>
		/// When the map gives an assembly name, that assembly is loaded with Assembly.Load and
		/// searched instead of the reflection assembly. The class needs a public constructor taking
		/// (IField, IDictionary, DataExchangeBase).
		/// </summary>
		private IDataTransformation GetDataTransformationBasic( string assemblyName, string typeName, IField field, IDictionary fieldAttributes ) 
		{
			Assembly assembly = m_reflectionAssembly ;
			if( string.IsNullOrEmpty( assemblyName ) == false )
                assembly = Assembly.Load( assemblyName );
			Type type = assembly.GetType( typeName ) ;
			if( type == null )
			{
				type = Type.GetType( typeName ) ;
			}
			Debug.Assert( type != null ) ;

			Type[] argTypes = new Type[ 3 ] ;
			argTypes[ 0 ] = typeof( IField ) ;
			argTypes[ 1 ] = typeof( IDictionary ) ;
			argTypes[ 2 ] = typeof( DataExchangeBase ) ;

			object[] constructorArgs = new object[ 3 ] ;
			constructorArgs[ 0 ] = field ;
			constructorArgs[ 1 ] = fieldAttributes ;
			constructorArgs[ 2 ] = this ;

			ConstructorInfo ti = type.GetConstructor( argTypes );
			try
			{
                return (IDataTransformation)ti.Invoke( constructorArgs ) ;
			}
            catch (Exception ex)
			{
				// ConstructorInfo.Invoke wraps constructor exceptions in a
				// TargetInvocationException, so the inner exception is rethrown for callers to see
				// the transformation's own error.
				if( ex.InnerException != null )
					throw ex.InnerException ;
				throw ex ;
			}
		}

		/// <summary>
		/// Invokes the public method named by invokemethod on CustomActionTargetInstance with no
		/// arguments and returns its result.
		/// </summary>
		private object InvokeCustomAction( IDictionary customActionAttributes)
		{
			string methodName = (string)customActionAttributes[ "invokemethod" ] ;
			MethodInfo mi = CustomActionTargetInstance.GetType().GetMethod( methodName );
			try
			{
				object ret = mi.Invoke( CustomActionTargetInstance, new object[ 0 ] ) ;
				return ret ;
			}
			catch( Exception ex )
			{
				// MethodInfo.Invoke wraps the method's exceptions; the inner exception is rethrown
				// when there is one.
				if( ex.InnerException == null )
					throw ex;
				throw ex.InnerException;
			}
		}

		/// <summary>
		/// Returns true when the sub-schema already exists under the current data set type, or when
		/// the should-create decider agrees and the sub-schema is created. It returns false only
		/// when the decider declines. Creating the sub-schema reads a binary schema file named by
		/// the file attribute, relative to the running assembly's directory, and loads it into a
		/// new sub data set type inside a schema edit.
		/// </summary>
		private bool CheckForSubSchema( IDictionary subschemaAttributes )
		{
			string subschemaName = (string)subschemaAttributes[ "name" ] ;
			IDataSource dataSource = m_domainDataSet.DomainDataSetManager.DataSource ;
			int parentDomainDataSetTypeId = m_domainDataSet.DomainDataSetType().Id ;
			bool importSubSchema = true ;

			if( dataSource.SubDomainDataSetTypeExists( parentDomainDataSetTypeId, subschemaName) == false )
			{
				if( InvokeShouldCreateSubSchema( subschemaName, subschemaAttributes ) == true )
				{
					string [] parameters = new string[ 1 ] ;
					parameters[ 0 ] = subschemaName ;
					// Progress is reported as one task with a single step, and the task is ended
					// in the finally block even if loading fails.
					if( m_progressIndicator == null )
						m_progressIndicator = new NullProgressIndicator() ;
					m_progressIndicator.AddTask( TextManager.Current[ "importer.info.LoadingSubSchema", parameters ] ) ;
					if( m_progressIndicator == null )
						m_progressIndicator = new NullProgressIndicator() ;
					m_progressIndicator.IncrementTask() ;
					if( m_progressIndicator == null )
						m_progressIndicator = new NullProgressIndicator() ;
					m_progressIndicator.BeginTask( 1 ) ;
					
					try
					{  
						string subschemaFile = (string)subschemaAttributes[ "file" ] ;
						// CodeBase is a URI, so the combined path starts with its scheme prefix;
						// the first six characters are removed to leave a file system path.
						subschemaFile = Path.Combine( Path.GetDirectoryName( Assembly.GetExecutingAssembly().CodeBase ), subschemaFile );
						subschemaFile = subschemaFile.Remove( 0, 6 ) ;
						SchemaVersion schemaVersion = new SchemaVersion() ;
						BinaryReader reader = new BinaryReader( new FileStream( subschemaFile, FileMode.Open, FileAccess.Read ) );
						try
						{
							// The header is read before the schema edit begins, so an unreadable
							// file fails before the data source is changed.
							schemaVersion.ReadWithHumanReadableHeader( reader ) ;
							((IDataSourceConnection)dataSource).BeginSchemaEdit() ;
							// The permission assert covers adding and loading the sub type. The
							// finally block reverts the assert and ends the schema edit.
							StandardElementTypePermission.Assert() ;
							IDomainDataSetType domainDataSetType =  dataSource.AddSubDomainDataSetType( subschemaName, parentDomainDataSetTypeId ) ;
							try
							{
								Syrofen.Domain.ModelingObjects.DomainDataSetTypeLoaderLibrary.LoadDomainDataSetType( domainDataSetType, schemaVersion ) ;
							}
							finally
							{
								StandardElementTypePermission.RevertAssert();
								((IDataSourceConnection)dataSource).EndSchemaEdit();
							}
						}
						finally
						{
							reader.Close() ;
						}
					}
					finally
					{
						if( m_progressIndicator == null )
							m_progressIndicator = new NullProgressIndicator() ;
						m_progressIndicator.EndTask() ;
					}
				}
				else
				{
					importSubSchema = false ;
				}
			}
			return importSubSchema ;
		}

		/// <summary>
		/// Maps an element ID to its domain or support element type ID. Missing elements and other
		/// modeling types give NotElementDependent.
		/// </summary>
		private int GetElementTypeID( int elementID )
		{
			int elementTypeID = (int)ElementType.NotElementDependent ;
			if( m_domainDataSet.Exists( elementID ) == true )
			{
				ModelingElementType mType = m_domainDataSet.ModelingElementType( elementID ) ;
				if( mType == ModelingElementType.DomainElement )
					elementTypeID = m_domainDataSet.DomainElementTypeID( elementID ) ;
				else if( mType == ModelingElementType.SupportElement )
					elementTypeID = m_domainDataSet.SupportElementTypeID( elementID ) ;
			}
			return elementTypeID ;
		}
	
		/// <summary>
		/// Without a project there is nowhere to collect warnings, so the label is thrown as an
		/// ApplicationException, which stops the import. Otherwise up to MaxNotificationCount
		/// entries are kept. The call that finds exactly 500 stored adds one error saying the limit
		/// was reached, making 501, and every later warning is dropped because neither branch
		/// matches.
		/// </summary>
		private void AddWarningUserNotificationBasic( IUserNotification userNotification )
		{
			if( m_project == null )
				throw new ApplicationException( userNotification.Label ) ;

			if( m_userNotifications.Count < MaxNotificationCount )
			{
				m_userNotifications.Add( userNotification ) ;
			}
			else if( m_userNotifications.Count == MaxNotificationCount )
			{
				string[] parameters = new string[ 1 ] ;
				parameters[ 0 ] = MaxNotificationCount.ToString() ;
				m_userNotifications.Add( new StandardUserNotification( (int)ElementType.NotElementDependent, NotificationLevel.Error, MessageKeys.MaximumUserNotificationCountReached.ToString(), string.Empty, (int)ElementType.NotElementDependent, string.Empty, (int)PropertyBagCollectionID.None, parameters ) ) ;
			}
		}

		/// <summary>
		/// Maps a field data type to the defaultsettings entry name that GetDataTransformation
		/// consults; for example, Real uses unitizedfields. Types not listed give an empty name.
		/// </summary>
		private static string DefaultSettingName( FieldDataType fieldType )
		{
			switch( fieldType )
			{
				case FieldDataType.Integer : 
					return "integerfields" ;
				case FieldDataType.Real : 
					return "unitizedfields" ;
				case FieldDataType.DateTime : 
					return "datetimefields" ;
				case FieldDataType.Boolean : 
					return "booleanfields" ;
				case FieldDataType.LongBinary : 
					return "longbinaryfields" ;
				case FieldDataType.Referenced :
					return "referencedfields" ;
				case FieldDataType.Collection :
					return "collectionfields" ;
				case FieldDataType.Enumerated :
					return "enumeratedfields" ;
				default :
					return string.Empty ;
			}
		}

		/// <summary>
		/// Built-in fallback used when neither the field nor the default settings name a class.
		/// </summary>
		private static IDataTransformation DefaultTransformationFor( IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange )
		{
			switch( field.FieldDataType )
			{
				case FieldDataType.Referenced : 
					return new GenericReferencedIDDataTransformation( field, fieldAttributes, dataExchange ) ;
				case FieldDataType.Collection : 
					return new GenericCollectionDataTransformation( field, fieldAttributes, dataExchange ) ;
				case FieldDataType.Enumerated : 
					return new GenericEnumeratedDataTransformation( field, fieldAttributes, dataExchange ) ;
				default : 
					return new GenericDataTransformation( field, fieldAttributes, dataExchange ) ;
			}
		}

		/// <summary>
		/// Fills fieldAttributes from the schema with the same enummembers structure that
		/// ReadEnumField builds from the map. Every member maps its enumeration value to itself,
		/// and its supported edit fields are listed, with nested collection and enumerated fields
		/// expanded recursively. When two members share a value, the first is kept. If the field
		/// type has a default value, an extra member keyed "*" maps to it with no fields.
		/// </summary>
		private static void AddSupportedEnumMemberFields( IEnumeratedField enumField, IDictionary fieldAttributes )
		{
			Syrofen.Support.Support.IEditField editField ;
			IEnumeratedMember enumMember ;
			IDictionary fieldAttribs ;
			int index ;
			FieldCollection fields ;
			IDictionary memberAttributes ;
			int memberIndex ;
			IDictionary members ;

			IEnumeratedMember[   ] enumMembers = enumField.GetEnumeratedMembers( ) ;
			members = new Hashtable( enumMembers.Length ) ;
			fieldAttributes[ "enummembers" ] = members ;

			// Schema-derived enumerations always get the Integer type here.
			fieldAttributes[ "enumdatatype" ] = FieldDataType.Integer ;

			for( memberIndex = 0; memberIndex < enumMembers.Length ; ++memberIndex )
			{
				enumMember = enumMembers[memberIndex] ;
				memberAttributes = new Hashtable( ) ;
				memberAttributes[ "sourcevalue" ] = enumMember.EnumerationValue ;
				memberAttributes[ "targetvalue" ] = enumMember.EnumerationValue ;
				fields = enumMember.SupportedFields( ) ;
				IList memberList = new ArrayList( fields.Count ) ;
				memberAttributes.Add( "fields", memberList ) ;
				for( index = 0; index < fields.Count ; ++index )
				{
					editField = fields[index] as Syrofen.Support.Support.IEditField ;
					if( editField != null )
					{
						fieldAttribs = new Hashtable( ) ;
						fieldAttribs[ "name" ] = editField.Name ;
						memberList.Add( new Pair( editField, fieldAttribs ) ) ;
						switch( editField.FieldDataType ) 
						{
							case FieldDataType.Collection :
								AddSupportedCollectionFields( (ICollectionField)editField, fieldAttribs ) ;
								break ;
							case FieldDataType.Enumerated :
								AddSupportedEnumMemberFields( (IEnumeratedField)editField, fieldAttribs ) ;
								break ;
						}
					}
				}
				if( members.Contains( enumMember.EnumerationValue ) == false )
				{
					members.Add( enumMember.EnumerationValue, memberAttributes ) ;
				}
			}

			object defaultValue = ((IDomainField)enumField).FieldType.DefaultValue() ;
			if( defaultValue != null )
			{
				memberAttributes = new Hashtable() ;
				memberAttributes[ "sourcevalue" ] = "*" ;
				memberAttributes[ "targetvalue" ] = defaultValue ;
				memberAttributes.Add( "fields", new ArrayList( 0 ) ) ;
				members.Add( "*", memberAttributes ) ;
			}
		}

		/// <summary>
		/// Lists the supported fields of an empty collection of this field type as Pair(name,
		/// attributes) under fields. Enumerated member fields are skipped, and enumerated
		/// sub-fields are expanded into their members.
		/// </summary>
		private static void AddSupportedCollectionFields( ICollectionField collectionField, IDictionary fieldAttributes )
		{
			IDomainField domainField ;
			
			FieldCollection fieldCollection = collectionField.GetEmptyCollectionFieldListManager().SupportedFields() ;

			IDictionary attributes ;
			IList fields = new ArrayList( fieldCollection.Count );
			fieldAttributes[ "fields" ] = fields ;

			for( int i = 0; i < fieldCollection.Count; ++i )
			{
				domainField = (IDomainField)fieldCollection[i] ;
				if( domainField.FieldType.IsEnumeratedMemberField == false )
				{
					attributes = new Hashtable() ;
					attributes[ "name" ] = domainField.Name ;
					fields.Add( new Pair( domainField.Name, attributes ) ) ;
					if( domainField.FieldDataType == FieldDataType.Enumerated )
						AddSupportedEnumMemberFields( (IEnumeratedField)domainField, attributes ) ;
				}
			}
		}

		/// <summary>
		/// Finds the collection field by name on the owner type named by the manager's type
		/// attribute. The group type chooses between alternative, support element and domain
		/// element fields. Alternative fields also need the alternative type taken from the group's
		/// type attribute.
		/// </summary>
		private static void AddSupportedCollectionFields( string fieldType, IDomainDataSet domainDataSet, IDictionary managerAttributes, IDictionary fieldTypeAttributes, IDictionary fieldAttributes )
		{
			IDomainField collectionField = null;
			string ownerType = (string)managerAttributes[ "type" ];
			string fieldName = (string)fieldAttributes[ "name" ];

			IDomainDataSetType domainDataSetType = domainDataSet.DomainDataSetType();

			if( fieldType.Equals( "alternativefields" ) )
			{
				string alternativeType = (string)fieldTypeAttributes["type"] ;
				int alternativeTypeID = domainDataSetType.AlternativeType( alternativeType ).Id ;
				int domainElementTypeID = domainDataSetType.DomainElementType( ownerType ).Id ;
				collectionField = (IDomainField)domainDataSet.FieldManager.AlternativeField( fieldName, alternativeTypeID, domainElementTypeID, 0 ) ;
			}
			if( fieldType.Equals( "supportelementfields" ) )
			{
				int supportElementTypeID = domainDataSetType.SupportElementType( ownerType ).Id ;
				collectionField = (IDomainField)domainDataSet.FieldManager.SupportElementField( fieldName, supportElementTypeID ) ;
			}
			if( fieldType.Equals( "domainelementfields" ) )
			{
				int domainElementTypeID = domainDataSetType.DomainElementType( ownerType ).Id ;
				collectionField = (IDomainField)domainDataSet.FieldManager.DomainElementField( fieldName, domainElementTypeID ) ;
			}

			AddSupportedCollectionFields( (ICollectionField)collectionField, fieldAttributes ) ;
		}

		/// <summary>
		/// True only on a closing tag with the given name, not on a start tag of that name.
		/// </summary>
		private static bool isXmlEndElement( XmlTextReader xmlReader, string label )
		{
			return ( xmlReader.Name.Equals( label ) && ( xmlReader.NodeType == XmlNodeType.EndElement ) ) ;
		}

		/// <summary>
		/// Throws when the tag name differs, so a malformed map fails with an XmlException instead
		/// of being read out of step.
		/// </summary>
		protected static void CheckForTag( string currentTag, string expectedTag )
		{
			if( currentTag.Equals( expectedTag ) == false )
				throw new XmlException( "Missing expected TAG." ) ;
		}

		/// <summary>
		/// Advances to the next node that has a name, skipping whitespace, text and other unnamed
		/// nodes. Callers rely on landing on an element or end tag.
		/// </summary>
		protected static void ReadNextNode( XmlTextReader xmlReader )
		{
			do{ xmlReader.Read() ; }while( xmlReader.Name.Equals( string.Empty ) ) ;
		}

		/// <summary>
		/// Gives a display label for a manager, checked in order. Domain element, support element
		/// and alternative managers use their type label, and embedded sticky object and selection
		/// set managers get fixed text. Any other manager is labelled as calculation options.
		/// </summary>
		protected static string GetLabelForManager( IModelingElementManager manager )
		{
			IDomainElementManager domainElementManager = manager as IDomainElementManager ;
			if( domainElementManager != null )
				return domainElementManager.DomainElementType().Label ;

			ISupportElementManager supportElementManager = manager as ISupportElementManager ;
			if( supportElementManager != null )
				return supportElementManager.DomainDataSet.DomainDataSetType().SupportElementType( supportElementManager.SupportElementTypeID ).Label ;

			IAlternativeManager alternativeManager = manager as IAlternativeManager ;
			if( alternativeManager != null )
				return alternativeManager.AlternativeType().Label ;

			if( manager is IEmbeddedStickyObjectManager )
				return TextManager.Current[ "importer.info.EmbeddedStickyObjects" ] ;
			
			if( manager is ISelectionSetManager )
				return TextManager.Current[ "importer.info.SelectionSet" ] ;

			return TextManager.Current[ "importer.info.CalculationOptions" ] ;
		}

		/// <summary>
		/// Collects every attribute of the current element into a new table; an element without
		/// attributes gives an empty table. The reader is left on the last attribute, so the next
		/// Read continues after the element's start tag.
		/// </summary>
		protected static IDictionary ReadAttributes( XmlTextReader xmlReader )
		{
			IDictionary dictionary = new Hashtable() ;
			if( xmlReader.MoveToNextAttribute() )
			{
				do
				{
					dictionary.Add( xmlReader.Name, xmlReader.Value ) ;
				} while( xmlReader.MoveToNextAttribute() ) ;
			}
			return dictionary ;
		}

		/// <summary>
		/// Calls a public method by name on obj and casts its result. Unlike InvokeCustomAction,
		/// exceptions from the method reach the caller wrapped in a TargetInvocationException.
		/// </summary>
		protected static HmIDCollection GetCustomElementIDs( object obj, string methodName, object[] @params )
		{
			return (HmIDCollection)( obj.GetType().GetMethod( methodName ).Invoke( obj, @params ) ) ;
		}

		protected static HmIDCollection GetCustomElementIDs( object obj, string methodName )
		{
			object[] @params = new object[ 0 ] ;
			return (HmIDCollection)( obj.GetType().GetMethod( methodName ).Invoke( obj, @params ) ) ;
		}

		#region Non-public properties and methods

		private IDomainDataSet m_domainDataSet;
		/// <summary>
		/// Source ID to assigned ID, filled through SetAssignedIDForSourceID.
		/// </summary>
		private IDictionary m_sourceIDToAssignedID;
		/// <summary>
		/// Transformations cached by field ID for GetDataTransformationForField.
		/// </summary>
		private IDictionary m_enumFieldsTransformations;
		/// <summary>
		/// Named attribute tables from the defaultsettings block, such as integerfields, triggers
		/// or subschemas.
		/// </summary>
		private IDictionary m_defaultSettings;
		/// <summary>
		/// On-add trigger lists keyed by manager subtype; a subtype without triggers maps to an
		/// empty list.
		/// </summary>
		private IDictionary m_onAddTriggerMap;
		/// <summary>
		/// Should-add triggers keyed by manager name.
		/// </summary>
		private IDictionary m_shouldAddTriggerMap;
		/// <summary>
		/// Should-create deciders keyed by sub-schema name.
		/// </summary>
		private IDictionary m_shouldCreateSubSchemaMap ;
		private IProgressIndicator m_progressIndicator;
		private NumericPresentationManager m_numericPresentationManager ;
		private IProject m_project ;
		private IImporterDataSource m_importerDataSource ;
        /// <summary>
        /// Null until BeforeExecute runs with a project.
        /// </summary>
        private IList m_userNotifications ;
		private Assembly m_reflectionAssembly ;

		/// <summary>
		/// Cap used by AddWarningUserNotificationBasic; one extra error notification is added when
		/// it is reached.
		/// </summary>
		const int MaxNotificationCount = 500 ;

		#endregion
	}
}
