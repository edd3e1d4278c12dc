using System;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;

#region Class Diagram: Importer

//
// Importer Class Diagram.
//   This diagram supports the Importer and ImporterDataSource classes 
//   created to import domain model data from external data sources.
//
// ++==========================================================================++
// ||                            Class Diagram: Importer                       ||
// ++==========================================================================++
//        +------------------------+                                              
//        |   IImporterDataSource  |                                              
//        | (from DataExchange)    |                                              
//        +------------------------+                                              
//        | + GetAlternativeID()   |                                              
//        | + GetCalculationID()   |                                              
//        | + GetSupportElementID()|                                              
//        +----------+-------------+  
//                   ^ 
//                   | 
//                   | 
//        +----------+-------------+     +------------+                           
//        | ImporterDataSourceBase |----*|  Importer  |                           
//        | (from DataExchange)    |     +------------+                           
//        +------------------------+     | + Execute()|                           
//        | + Close()              |     +------+-----+                           
//        +------------------------+            |                                 
//                                              | <<bind>>                        
//                                              | <<transf>>                      
//                                              | <<shouldAdd>>                   
//                                              | <<subsch>>                      
//                 ++===========================+                                  
//                 || Domain                                                       
//        +--------+|-----------------------+                                     
//        | DataTransformation              |                                     
//        | (from DataExchange)             |                                     
//        +---------------------------------+                                     
//        | + TransformValue(int,int,object)|                                     
//        +---+-----------------------------+                                     
//           ^                                                                    
//           |                                                                    
//           |<<generalize>>                                                      
//           |                                                                    
//           +----+------------------------------+------------------+              
//           |

#endregion


namespace Syrofen.Domain.DataExchange {

	#region class Importer

	/// <summary>
	/// The data object importer's primary responsibility is to import collections of data objects into 
	/// data managers of the system, given external data.  <see cref="Importer">Importer</see> uses magic 
	/// strings to look up a mapping structure on how to retrieve, transform and insert data into the system.  
	/// In the mapping structure, the <see cref="Importer">Importer</see> is allowed to have transformation 
	/// and should create strategies.  Transformation strategies need to be in-place to handle field value 
	/// or type conversions.  Should create strategies also needs to be in-place to determine if elements should be created.  
	/// This class can be replaced with a more general importer, and references to <see cref="Importer">Importer</see> 
	/// in current specializations can be changed to this more general class.
	/// </summary>
	/// <remarks>
	///	The Importer class receives its data from <see cref="IImporterDataSource">DataSources</see>, 
	///	which are usually based on custom file formats.  Depending the type of data file generated 
	///	by the external application or executable, it sometimes become necessary to create 
	///	classes inheriting from ImporterDataSource that rephrases the structure of the data file, 
	///	or keep a temp data table representing a straight-forward understanding of the data.  
	///	The concept is illustrated below:
	///	<para><img src="Media/importer1.gif"/></para>
	///	<para><img src="Media/importer2.gif"/></para>
	///	1) The MODSPECIFIC_A_DataSet class in the above illustration is not an existing data transformation class.  
	///	It is a data source class depending on the nature of the data files or internal storage engine 
	///	of MODSPECIFIC_A_DataSet (branded by the external program).  For instance, if MODSPECIFIC_A_DataSet 
	///	is a set of arbitrary varying length text comma separated value files, It could be 
	///	convenient to import all the relevant data into a system table during some early on stage.  
	///	Then MODSPECIFIC_A_DataSet can act more like an interface to iterate the new table.  
	///	If MODSPECIFIC_B_DataSet is an external program with a fixed binary data format, it would 
	///	be easier to just read the data at a custom definition (that most likely is an int, a bool, a long int, 
	///	depends on the current state of the external program the last time a data file is saved) continuous to 
	///	the bytes then the next.  
	/// </p>
	///	<p>
	///	2) In the above illustration, the custom importer data source class also gets a 
	///	<see cref="IDataExchangeInformation">Information</see> object.  If the data source has special report that are needed, 
	///	the special reports are obtainable through this interface.  <see cref="DataExchangeBase">DataExchangeBase</see> 
	///	will send user classes attaching to the source or target objects allow that are implementing the 
	///	<see cref="IDataExchangeInformation">Information</see> interface a reference to the ImporterInformation object.
	/// </p>
	/// <p>
	/// 3) In the above illustration as well, the system has 
	/// a default <see cref="GenericShouldAddTrigger">GenericShouldAddTrigger</see>.  <see cref="IShouldAddTrigger">IShouldAddTrigger</see>'s 
	/// responsibility is to determine whether a data field in the data source indeed represent a new element in the domain 
	/// data model.  Remember data representation could be based on either object level or field level binding.  If an 
	/// object is bound for import, each field ( <see cref="DataTransformationBase">FieldImporters</see>) defined 
	/// under that object gets looped, every time one data element is encountered (on object binding case).  ShouldAdd 
	/// triggers establish itself at the object level.  ShouldAdd needs to decide whether a SourceElement 
	/// has already been related with an assigned element, if not, ShouldAdd needs to decide if a new element in the domain data model 
	/// should be added.  This class can be derived differently between different data exchanges.  Please refer to the 
	/// sample ShouldAdd trigger for hydraulics to get an understanding of what this method should accomplish.
	/// <b>Important:</b> By definition, this interface is only designed for data element (e.g. domain elements, alternative, 
	/// support elements and modeling elements) objects import.  For system records of editable data fields, the import solution is different.
	/// </p>
	/// <p>
	/// 4) Further in the above illustration, a default IShouldCreateSubSchema interface called <see cref="GenericShouldCreateSubSchema">GenericShouldCreateSubSchema</see> 
	/// is illustrated.  IShouldCreateSubSchema is sort of the "manager" of the data replication of a data object hierarchies as 
	/// they are the referenced id children items bound through key fields.  Which key referenced id child objects will be 
	/// created is another dynamic.  IShouldCreateSubSchema has gained a special status as a particular interface of its own 
	/// because it is dependant on both 1) data exchange definition, and 2) the nature of the external data format, which will have to be known 
	/// at the data exchange implementation time.  Note that in the data exchange here, we would normally only import data objects 
	/// that are relevant to the data we want to have full copies of.  There are, however, exceptions in cases where we need 
	/// data objects to be imported for its key references, for example, hydraulic pump objects.   If the external data file only 
	/// has indices to the related items for a certain element, IShouldCreateSubSchema can also support look up of those given 
	/// indices.
	/// </p>
	/// <p>
	/// RETURN VALUE IS NOT USED CURRENTLY.  Like in all data manager classes, we need to enforce complete data integrity when importing data 
	/// silently (e.g. the solution has the most potential to be merged with the DataExchange class, which has minimal user interaction.)  
	/// It is a known requirement that when data hierarchy "consistency layer", like Project, sees 
	/// that incoming data is a not valid import, it should reject the import, i.e. do not add a single element.  To accuretely 
	/// return the reject message, reasonable incoming data element raports will be defined.  <see cref="IDomainElementsReportCollection">Report</see>.
	/// Some data validation strategy may be used to determine the validity of the incoming data.  For inspection of incoming data as a whole, 
	/// strategies of I/O in exception based programming structure needs to be examined and scrutenized before writting the strategies or 
	/// subclassing these Importer related interfaces and classes.
	/// </p>
	/// <b>Important:</b> There should not be any slave data holding classes for the importer.
	/// </remarks>
	public partial class Importer : DataExchangeBase {

		#region Fields

		/// <summary>
		/// True unless a caller opts out; AfterExecute resets the project's undo history only when
		/// this is set and a project exists.
		/// </summary>
		private bool	m_resetUndoManager = true;

		#endregion


		#region Constructors

		/// <summary>
		/// Lets the caller keep the undo history after import by passing false.
		/// </summary>
		public Importer( IImporterDataSource importerDataSource, IDomainDataSet domainDataSet, IProject project, bool resetUndoManager )
			: base( importerDataSource, domainDataSet, project ){

			m_resetUndoManager = resetUndoManager;
			// Reflection lookups resolve against the data source's own assembly, so custom methods
			// named in the mapping must live beside the data source type.
			SetReflectionAssembly( importerDataSource.GetType().Assembly );
		}

		public Importer( IImporterDataSource importerDataSource, IDomainDataSet domainDataSet, IProject project )
			: base( importerDataSource, domainDataSet, project ){

			m_resetUndoManager = true;
			SetReflectionAssembly( importerDataSource.GetType().Assembly );
		}

		/// <summary>
		/// No project is given here, so the undo reset is switched off; AfterExecute would skip it
		/// anyway with a null Project.
		/// </summary>
		public Importer( IImporterDataSource importerDataSource, IDomainDataSet domainDataSet, NumericPresentationManager numericPresentationManager )
			: base( importerDataSource, domainDataSet, numericPresentationManager ){

			m_resetUndoManager = false;
			SetReflectionAssembly( importerDataSource.GetType().Assembly );
		}

		#endregion
		
		/// <summary>
		/// Deletes every element in every scenario, calculation options, alternative, domain,
		/// prototype and support element manager. The active scenario is cleared first so no
		/// scenario stays selected while it is being deleted.
		/// </summary>
		public void CleanUpDataSet(){
			DomainDataSet.ScenarioManager.ActiveScenarioID=0;
			CleanUpModelingElementManager(DomainDataSet.ScenarioManager);
			foreach( IElementType engineType in DomainDataSet.DomainDataSetType().NumericalEngineTypes() ){
				CleanUpModelingElementManager(DomainDataSet.ScenarioManager.CalculationOptionsManager(engineType.Name));
			}
			foreach( IAlternativeType dbAlternativeType in DomainDataSet.DomainDataSetType().AlternativeTypes() ){
				CleanUpModelingElementManager(DomainDataSet.AlternativeManager(dbAlternativeType.Id));
			}
			foreach( IDomainElementType dbDomainElementType in DomainDataSet.DomainDataSetType().DomainElementTypes() ){
				CleanUpModelingElementManager(DomainDataSet.DomainElementManager(dbDomainElementType.Id));
				CleanUpModelingElementManager(DomainDataSet.PrototypeDomainElementManager(dbDomainElementType.Id));
			}
			foreach( ISupportElementType dbSupportElementType in DomainDataSet.DomainDataSetType().SupportElementTypes() ){
				CleanUpModelingElementManager(DomainDataSet.SupportElementManager(dbSupportElementType.Id));
			}
		}

		#region Override Methodsand Properties

		/// <summary>
		/// Scenarios and alternatives are imported before bulk-edit mode is entered, so their
		/// source-to-assigned ID mappings exist before any field value needs them.
		/// </summary>
		protected override void BeforeExecute(System.Xml.XmlTextReader xmlReader) {
			base.BeforeExecute(xmlReader);
			ProgressIndicator.AddTask( TextManager.Current["importer.info.Scenarios"] ); 
			ProgressIndicator.IncrementTask();
			ProgressIndicator.BeginTask(1);
			ImportScenariosAndAlternatives() ;
			ProgressIndicator.IncrementStep();
			ProgressIndicator.EndTask();
			
			ProgressIndicator.AddTask( TextManager.Current["importer.info.EnterBulkEdit"] ); 
			ProgressIndicator.IncrementTask();
			ProgressIndicator.BeginTask(1);
			// The cast throws if the data set does not support bulk operations.
			IDomainDataSetBulkOperations domainDataSet=(IDomainDataSetBulkOperations)this.DomainDataSet;
			domainDataSet.EnterBulkOperationState(BulkOperationType.Insert);
			ProgressIndicator.IncrementStep();
			ProgressIndicator.EndTask();
		}

		/// <summary>
		/// The bounding-box cache is refreshed while still in bulk mode, before leaving it.
		/// </summary>
		protected override void AfterExecute(System.Xml.XmlTextReader xmlReader) {
			base.AfterExecute(xmlReader);
			
			ProgressIndicator.AddTask( TextManager.Current["importer.info.UpdatingBoundingBox"] ); 
			ProgressIndicator.IncrementTask();
			ProgressIndicator.BeginTask(1);
			((IDataSourceConnection)this.DomainDataSet.DomainDataSetManager.DataSource)
					.UpdateCaches(new CompactOperationContext(CompactOperationTask.RefreshBoundingBox));
			ProgressIndicator.IncrementStep();
			ProgressIndicator.EndTask();
			
			IDomainDataSetBulkOperations domainDataSet=(IDomainDataSetBulkOperations)this.DomainDataSet;
			// Exits bulk mode only if it is still active, so a state already left is not left
			// twice.
			if(domainDataSet.CurrentBulkOperationState!=BulkOperationType.None){
				ProgressIndicator.AddTask( TextManager.Current["importer.info.ExitBulkEdit"] ); 
				ProgressIndicator.IncrementTask();
				ProgressIndicator.BeginTask(1);
				domainDataSet.ExitBulkOperationState();
				ProgressIndicator.IncrementStep();
				ProgressIndicator.EndTask();
			}

			if( m_resetUndoManager && null != Project ){
				Project.UndoManager.Reset();
			}
		}

		/// <summary>
		/// Runs the should-add trigger per source element: a new target is added and mapped, an
		/// existing mapping is reused, and an element with no mapping is skipped but still counts
		/// as a progress step.
		/// </summary>
		private void ImportFieldValues( HmIDCollection elementIDs, string managerType, 
	 		string managerSubType, System.Collections.IDictionary managerAttributes, 
			IModelingElementManager manager, IEditField field, System.Collections.IDictionary fieldAttributes, 
			IDataTransformation transf )
		{
			int assignedElementID;
			int sourceElementID;

			for( int n = 0; n < elementIDs.Count; n++ ){
				//here we are not referring to old elements anymore
					sourceElementID = elementIDs[ n ];
					// Reset for each element because the trigger returns the existing target
					// through this ref argument.
					assignedElementID = 0;
					bool shouldAdd = InvokeShouldAddTrigger( managerSubType, managerType, managerAttributes, 
						sourceElementID, ref assignedElementID );
					
					if( shouldAdd ){
						// The ID mapping must be recorded before ImportValue so lookups during the
						// transform can find this element.
						assignedElementID = manager.Add();
						//this is just updating the int to datamanager identification
						SetAssignedIDForSourceID( sourceElementID, assignedElementID );
					}
					else{
						if( assignedElementID == 0 ){
							//has not already been related
							ProgressIndicator.IncrementStep();
							continue;
						}
					}

					//Here we need to be able to import data that exists in both another element and the return value of adding
					ImportValue( sourceElementID, assignedElementID, field, fieldAttributes, transf, 0 );
					
					// The on-add trigger fires only after the value has been written, so it sees
					// the populated element.
					if (shouldAdd){
						InvokeOnAddTrigger( managerType, managerSubType, managerAttributes, 
							new DataTransformationContext(sourceElementID,assignedElementID) );
					}
					
					ProgressIndicator.IncrementStep();
					
					// Cancellation is checked only after a whole element is done and is raised as
					// an exception, so elements already added stay in the data set.
					if(ProgressIndicator.IsAborted){
						throw new ApplicationException( TextManager.Current["importer.error.OperationCancelled"] );
					}
			}//loop elements

		}
		
		/// <summary>
		/// A sourceAlternativeID of zero means every source alternative of the field's alternative
		/// type; any other value imports that single alternative.
		/// </summary>
		private void ImportValue(
				int sourceElementID, int assignedElementID,
				IEditField targetField, System.Collections.IDictionary fieldAttributes, 
				IDataTransformation transf, int sourceAlternativeID )
		{
			object sourceValue;
			HmIDCollection sourceAlternativeIDs;
			HmIDCollection sourceAlternativesToImport;
			int sourceAlternativeVariationID;

			// A constant value in the mapping replaces reading from the data source.
			string constantDataValue= (string)fieldAttributes[ "sourceconstantvalue" ];
			//alternative1 source, alternative2 source,  alternative3 source
			fieldAttributes["targetfieldname"]=targetField.Name;
			
			// Alternative fields need a value per alternative, so the target alternative is
			// switched before each write.
			if (targetField is IAlternativeField){
				IAlternativeField dominoField = (IAlternativeField) targetField;
				IAlternativeType alternativeType = dominoField.AlternativeType;
			
				if (sourceAlternativeID==0){
					sourceAlternativeIDs = ImporterDataSource.AlternativeIDs(alternativeType.Name);
				}
				else{
					sourceAlternativeIDs=new HmIDCollection();
					sourceAlternativeIDs.Add(sourceAlternativeID);
				}

				// now do we need to loop through alternative types? (i.e. distinct value for each alternativeTypeName)
				sourceAlternativesToImport = sourceAlternativeIDs ;

				string targetOwnerAlternative= alternativeType.Name;
				//check if attributes indicates this field belongs to a particular AlternativeType
				if(fieldAttributes.Contains("sourcealternativetype")){
					string sourceOwnerAlternative = (string)fieldAttributes["sourcealternativetype"];
					sourceAlternativesToImport	  = ImporterDataSource.AlternativeIDs(sourceOwnerAlternative);
					for (int i=sourceAlternativesToImport.Count; i<sourceAlternativeIDs.Count; i++)
					{
						sourceAlternativesToImport.Add(sourceAlternativesToImport[sourceAlternativesToImport.Count-1]);
					}
				}
				//end of checking attributes
				
				bool consistent= sourceAlternativeIDs.Count==sourceAlternativesToImport.Count? true : false;
				System.Diagnostics.Debug.Assert(consistent);
			
				//Iterate through the alternatives, for alternative types
				for( int n = 0; n < sourceAlternativeIDs.Count ; n++ )
				{
					sourceAlternativeVariationID	= sourceAlternativesToImport[n];
					sourceAlternativeID				= sourceAlternativeIDs[n];
					
					if( ImporterDataSource.IsAlternativeValueLocal( sourceElementID, sourceAlternativeID, fieldAttributes ) ){
						// Mapping from ImportScenariosAndAlternatives; the write goes to the
						// target alternative matching the source one.
						int targetAlternativeVariationID= GetAssignedIDForSourceID( sourceAlternativeID );
					
						dominoField.ActiveAlternativeID = targetAlternativeVariationID;

						//Check source value, using constants as a basic data source
						if (constantDataValue==null){
							//No constant data
							sourceValue=ImporterDataSource.GetAlternativeFieldValueFor( sourceElementID,
							sourceAlternativeVariationID, fieldAttributes );
						}
						else{
							//Using constants
							sourceValue = TypeLibrary.NewFromString(targetField.FieldDataType,constantDataValue);//int or string double or bool to string again		
						}
						//Transform data
						try{
							object targetValue=
								transf.TransformValue(new DomainElementDataTransformationContext(
								sourceElementID, assignedElementID, sourceAlternativeVariationID), sourceValue );
							
							if( !fieldAttributes.Contains( "readonly" ) ){
								//Send data to target
								try{
									targetField.SetValue( assignedElementID, targetValue );
								}
								finally{}
							}

							// Enumerated sub-fields are keyed by the source value unless the
							// mapping asks for the transformed value.
							if (IsFieldEnumerated(targetField,fieldAttributes)){
								if (GetUseTargetValueInEnumMap(fieldAttributes)){
									sourceValue=targetValue;
								}    
								ImportSubEnumeratedFields(sourceElementID,assignedElementID,sourceValue,
									fieldAttributes,sourceAlternativeVariationID);
							}

						}
						finally{}
					}// for being in a valid alternative field
				}//for looping through a specific alternative
			}
			///each alternative field is linked to a specific alternative type (i.e. condition, demandcollectionset, etc.)
			
			else{
				//Check source value, using constants as a basic data source
				if (constantDataValue==null){
					// sourceconstantid reads every element's value from one fixed source element;
					// the real ID is restored afterwards for the transform context.
					string constantSourceID=(string)fieldAttributes["sourceconstantid"];
					int originalSourceElementID=sourceElementID;
					if (constantSourceID!=null){
						sourceElementID=int.Parse(constantSourceID);
					}

					if (targetField is ISupportElementField){
						sourceValue=ImporterDataSource.GetSupportElementFieldValueFor( sourceElementID, fieldAttributes );
					}
					else if (targetField is IModelingElementField){
						sourceValue=ImporterDataSource.GetModelingElementFieldValueFor( sourceElementID, fieldAttributes );
					}
					else if (targetField is ISystemRecordField){
						// System records without a local value are left untouched, and no
						// transform is run.
						if( !ImporterDataSource.IsSystemRecordValueLocal( sourceElementID,  fieldAttributes ) ){
							return;
						}
						sourceValue=ImporterDataSource.GetSystemRecordFieldValueFor(sourceElementID, fieldAttributes );
					}
					else{ throw new NotSupportedException();}

					sourceElementID=originalSourceElementID;
				}
				else{
					//Using constants.
					if (constantDataValue.Equals(string.Empty)){
						sourceValue=null;
						System.Diagnostics.Debug.WriteLine("NULL constant value found.");								
					}
					else{
						sourceValue = TypeLibrary.NewFromString(targetField.FieldDataType,constantDataValue);//int or string double or bool to string again		
					}	
				}
				object targetValue = transf.TransformValue(new DataTransformationContext(sourceElementID, assignedElementID), sourceValue );
				if( !fieldAttributes.Contains( "readonly" ) ){
					targetField.SetValue( assignedElementID, targetValue );
				}

				if (IsFieldEnumerated(targetField,fieldAttributes)){
					if (GetUseTargetValueInEnumMap(fieldAttributes)){
						sourceValue=targetValue;
					}
					ImportSubEnumeratedFields(sourceElementID,assignedElementID,sourceValue,fieldAttributes,0);
				}
			}
		}
		

		/// <summary>
		/// Loops alternatives outside and elements inside. With elementidsperalternativemethod set,
		/// each alternative gets its own element list from the data source.
		/// </summary>
		private void ImportAlternativeFieldValues( HmIDCollection elementIDs, string managerType, 
			string managerSubType, System.Collections.IDictionary managerAttributes, 
			IModelingElementManager manager, IEditField field, System.Collections.IDictionary fieldAttributes, 
			IDataTransformation transf )
		{

			string constantDataValue= (string)fieldAttributes[ "sourceconstantvalue" ];

			IAlternativeField alternativeField;
			IAlternativeType alternativeType;

			alternativeField=(IAlternativeField)field;
			alternativeType=alternativeField.AlternativeType ;

			int alternativeTypeID=alternativeType.Id;
			//Import every alternative of this specific alternative type in the source.  
			HmIDCollection sourceAlternativeIDs=ImporterDataSource.AlternativeIDs(alternativeType.Name) ;

			// Logic can be changed to have distinct value for each alternativeTypeName
			HmIDCollection sourceAlternativesToImport=sourceAlternativeIDs ;

			bool consistent= sourceAlternativeIDs.Count==sourceAlternativesToImport.Count? true : false;
			System.Diagnostics.Debug.Assert(consistent);
			
			int sourceAlternativeVariationID;
			int sourceAlternativeID;
			int targetAlternativeVariationID;
			string customMethodName;
			
			//Iterate through the alternatives for a given alternative type
			int progressStepFrequency = 0;
			int i;
			object sourceValue;

			for( int n = 0; n < sourceAlternativeIDs.Count ; n++ ){
				sourceAlternativeVariationID	= sourceAlternativesToImport[n];
				sourceAlternativeID				= sourceAlternativeIDs[n];
				targetAlternativeVariationID	= GetAssignedIDForSourceID( sourceAlternativeID );
				
				//Select all elements for a specific alternative, if importing a field directly through alternative field 
				alternativeField.ActiveAlternativeID = targetAlternativeVariationID;

				//Add support for custom element hietarchies for aternatives - this will override whatever the framework dictates
				customMethodName = managerAttributes[ "elementidsperalternativemethod" ] as string;
				if ( customMethodName != null ){
					elementIDs = GetCustomElementIDs( ImporterDataSource, customMethodName, 
						new object[]{ sourceAlternativeVariationID, managerAttributes } );
				}
				
				for( i = 0; i < elementIDs.Count; i++ ){
				int oldElementID=elementIDs[i];
				// Elements are never added here; they must already be mapped, otherwise the lookup
				// gives whatever the unmapped value is.
				int assignedElementID=GetAssignedIDForSourceID( oldElementID);
					if( ImporterDataSource.IsAlternativeValueLocal( oldElementID, sourceAlternativeID, fieldAttributes ) ){
						if (constantDataValue==null){
							//No constant data
							sourceValue=ImporterDataSource.GetAlternativeFieldValueFor( oldElementID,
							sourceAlternativeVariationID, fieldAttributes );
						}
						else{
							//Using constants
							sourceValue = TypeLibrary.NewFromString(field.FieldDataType,constantDataValue);//int or string double or bool to string again		
						}

						object targetValue=transf.TransformValue(new DomainElementDataTransformationContext(
							 oldElementID, assignedElementID, sourceAlternativeVariationID), sourceValue );
					    if( !fieldAttributes.Contains( "readonly" ) ){
							try{
								field.SetValue( assignedElementID, targetValue );
							}
							finally{}
						}
						//Introducing the System.Enumerator conversion here.
						if (IsFieldEnumerated(field,fieldAttributes)){
							if (GetUseTargetValueInEnumMap(fieldAttributes)){
								sourceValue=targetValue;
							}
							ImportSubEnumeratedFields(oldElementID,assignedElementID,sourceValue,fieldAttributes,
								sourceAlternativeVariationID);
						}

					}// for being in a valid alternative field
					// One progress step is counted per sourceAlternativeIDs.Count elements, not
					// per element; for example 3 alternatives and 9 elements give 3 steps per
					// alternative pass.
					progressStepFrequency++;
					if( progressStepFrequency == sourceAlternativeIDs.Count ){
						progressStepFrequency = 0;
						ProgressIndicator.IncrementStep() ;
						if( ProgressIndicator.IsAborted ){
							throw new ApplicationException( TextManager.Current["importer.error.OperationCancelled"] );
						}
					}
				}//for looping through elements

			}//for loop looping through alternatives.

		}
		#endregion


		#region Private Helper Methods
		/// <summary>
		/// IDs are copied before deleting so the collection is not changed while it is being
		/// walked; the manager must also be an IListManager.
		/// </summary>
		private static void CleanUpModelingElementManager(IModelingElementManager manager){
			HmIDCollection ids=	manager.ElementIDs();
			IListManager list=manager;
			for(int i=0;i<ids.Count;i++){
				list.Delete(ids[i]);
			}	
		}
		#endregion

	}

	#endregion

}
