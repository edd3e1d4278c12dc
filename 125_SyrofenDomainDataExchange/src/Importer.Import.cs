using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange {

	/// <summary>
	/// The importer's passes: the scenario and alternative trees before the map is read, then each
	/// manager section of the map, field by field, and the fields that hang under enumeration
	/// members.
	/// </summary>
	public partial class Importer {

		/// <summary>
		/// Each field of the section is imported for every source element in turn. The should-add
		/// trigger decides per element whether it is added, matched or skipped; a manager with an
		/// elementidsperalternativemethod takes its alternative fields alternative by alternative.
		/// </summary>
		protected override void ImportFieldsAndElementsBasic( string managerType, IDictionary managerAttributes, IList fieldList ) {
			IModelingElementManager manager = null;
			HmIDCollection elementIDs = null;
			GetManagerAndElementIDs( managerType, managerAttributes, ref manager, ref elementIDs );

			if( elementIDs.Count == 0 )
				return;

			string managerSubType = (string)managerAttributes["type"];
			string sectionName = GetLabelForManager( manager );
			bool alternativesOutside = managerAttributes.Contains( "elementidsperalternativemethod" );

			for( int n = 0; n < fieldList.Count; n++ ){
				Pair pair = (Pair)fieldList[n];
				IEditField field = (IEditField)pair.First;
				IDictionary fieldAttributes = (IDictionary)pair.Second;

				ProgressIndicator.AddTask( TextManager.Current["importer.info.ProgressSectionName", sectionName, field.Label] );
				ProgressIndicator.IncrementTask();
				ProgressIndicator.BeginTask( elementIDs.Count );
				try{
					IDataTransformation transf = GetDataTransformation( field, fieldAttributes );
					if( alternativesOutside && field is IAlternativeField )
						ImportAlternativeFieldValues( elementIDs, managerType, managerSubType, managerAttributes, manager, field, fieldAttributes, transf );
					else
						ImportFieldValues( elementIDs, managerType, managerSubType, managerAttributes, manager, field, fieldAttributes, transf );
				}
				finally{
					ProgressIndicator.EndTask();
				}
			}
		}

		/// <summary>
		/// Copies the alternative trees of every alternative type the source supports, then the
		/// scenario tree with each scenario's alternatives and calculation options. The should-add
		/// trigger may match a source alternative or scenario to one of the target's instead of
		/// adding it. When the target has no active scenario, the source's active one becomes it.
		/// </summary>
		private void ImportScenariosAndAlternatives() {
			IDomainDataSetType dataSetType = DomainDataSet.DomainDataSetType();

			AlternativeTypeCollection alternativeTypes = dataSetType.AlternativeTypes();
			for( int i = 0; i < alternativeTypes.Count; i++ ){
				IAlternativeType alternativeType = alternativeTypes[i];
				if( !ImporterDataSource.SupportsAlternativeType( alternativeType.Name ) )
					continue;
				IAlternativeManager alternativeManager = DomainDataSet.AlternativeManager( alternativeType.Id );
				IDictionary managerAttributes = new Hashtable();
				managerAttributes["type"] = alternativeType.Name;
				HmIDCollection baseIDs = ImporterDataSource.BaseAlternativeIDs( alternativeType.Name );
				for( int n = 0; n < baseIDs.Count; n++ )
					ImportAlternativeTree( alternativeManager, managerAttributes, baseIDs[n], 0 );
			}

			NumericalEngineTypeCollection engineTypes = dataSetType.NumericalEngineTypes();
			for( int i = 0; i < engineTypes.Count; i++ ){
				IDictionary managerAttributes = new Hashtable();
				managerAttributes["type"] = engineTypes[i].Name;
				IListManager calculationOptionsManager = DomainDataSet.ScenarioManager.CalculationOptionsManager(engineTypes[i].Name);
				HmIDCollection optionsIDs = ImporterDataSource.ModelingElementIDs( ModelingElementType.CalculationOptions, engineTypes[i].Id );
				for( int n = 0; optionsIDs != null && n < optionsIDs.Count; n++ )
					ImportModelingElement( "calculationoptionsmanager", managerAttributes, optionsIDs[n], calculationOptionsManager, 0 );
			}

			HmIDCollection baseScenarioIDs = ImporterDataSource.BaseScenarioIDs();
			for( int n = 0; n < baseScenarioIDs.Count; n++ )
				ImportScenarioTree( baseScenarioIDs[n], 0 );

			IScenarioManager scenarioManager = DomainDataSet.ScenarioManager;
			int activeScenarioID = GetAssignedIDForSourceID( ImporterDataSource.ActiveScenarioID );
			if( activeScenarioID != 0 && ( scenarioManager.ActiveScenarioID == 0 || !scenarioManager.Exists( scenarioManager.ActiveScenarioID ) ) )
				scenarioManager.ActiveScenarioID = activeScenarioID;
		}

		private void ImportAlternativeTree( IAlternativeManager alternativeManager, IDictionary managerAttributes, int sourceID, int targetParentID ) {
			int assignedID = ImportModelingElement( "alternativeelementmanager", managerAttributes, sourceID, alternativeManager, targetParentID );
			if( assignedID == 0 )
				return;
			HmIDCollection childIDs = ImporterDataSource.GetAlternativeChildrenIDs( sourceID );
			for( int n = 0; childIDs != null && n < childIDs.Count; n++ )
				ImportAlternativeTree( alternativeManager, managerAttributes, childIDs[n], assignedID );
		}

		/// <summary>
		/// A scenario takes the target alternatives and calculation options that its source ones
		/// were given; a change to a matched scenario's alternative is told to the data source.
		/// </summary>
		private void ImportScenarioTree( int sourceID, int targetParentID ) {
			IScenarioManager scenarioManager = DomainDataSet.ScenarioManager;
			IDictionary managerAttributes = new Hashtable();
			managerAttributes["type"] = "Scenario";
			int assignedID = ImportModelingElement( "scenariomanager", managerAttributes, sourceID, scenarioManager, targetParentID );
			if( assignedID == 0 )
				return;

			IScenario scenario = (IScenario)scenarioManager.Element( assignedID );
			IExplicitTriggerHandler explicitTriggerHandler = ImporterDataSource as IExplicitTriggerHandler;
			IDomainDataSetType dataSetType = DomainDataSet.DomainDataSetType();

			AlternativeTypeCollection alternativeTypes = dataSetType.AlternativeTypes();
			for( int i = 0; i < alternativeTypes.Count; i++ ){
				IAlternativeType alternativeType = alternativeTypes[i];
				if( !ImporterDataSource.SupportsAlternativeType( alternativeType.Name ) )
					continue;
				int alternativeID = GetAssignedIDForSourceID( ImporterDataSource.GetAlternativeID( sourceID, alternativeType.Name ) );
				if( alternativeID == 0 || scenario.AlternativeID( alternativeType.Id ) == alternativeID )
					continue;
				scenario.AlternativeID( alternativeType.Id, alternativeID );
				if( explicitTriggerHandler != null )
					explicitTriggerHandler.OnScenarioAlternativeReferenceChanged( sourceID, scenario, alternativeType );
			}

			NumericalEngineTypeCollection engineTypes = dataSetType.NumericalEngineTypes();
			for( int i = 0; i < engineTypes.Count; i++ ){
				int optionsID = GetAssignedIDForSourceID( ImporterDataSource.GetCalculationOptionsID( sourceID, engineTypes[i].Name ) );
				if( optionsID != 0 && scenario.CalculationOptionsID( engineTypes[i].Name ) != optionsID )
					scenario.CalculationOptionsID( engineTypes[i].Name, optionsID );
			}

			HmIDCollection childIDs = ImporterDataSource.GetScenarioChildrenIDs( sourceID );
			for( int n = 0; childIDs != null && n < childIDs.Count; n++ )
				ImportScenarioTree( childIDs[n], assignedID );
		}

		/// <summary>
		/// Adds (under the given parent) or matches one scenario, alternative or calculation
		/// options element and records its target ID; 0 when the trigger skips it.
		/// </summary>
		private int ImportModelingElement( string managerType, IDictionary managerAttributes, int sourceID, IListManager manager, int targetParentID ) {
			int assignedID = 0;
			if( InvokeShouldAddTrigger( (string)managerAttributes["type"], managerType, managerAttributes, sourceID, ref assignedID ) ){
				IAlternativeManager alternativeManager = manager as IAlternativeManager;
				if( alternativeManager != null && targetParentID != 0 )
					assignedID = alternativeManager.Add( targetParentID );
				else{
					assignedID = manager.Add();
					if( targetParentID != 0 )
						((ITreeElement)((IModelingElementManager)manager).Element( assignedID )).ParentID = targetParentID;
				}
				SetAssignedIDForSourceID( sourceID, assignedID );
				InvokeOnAddTrigger( managerType, (string)managerAttributes["type"], managerAttributes, new DataTransformationContext( sourceID, assignedID ) );
			}
			else if( assignedID != 0 ){
				SetAssignedIDForSourceID( sourceID, assignedID );
			}
			return assignedID;
		}

		/// <summary>
		/// Imports the fields listed under the enumeration member that the source value selects
		/// (or under the "*" member when none matches).
		/// </summary>
		private void ImportSubEnumeratedFields( int sourceElementID, int assignedElementID, object sourceValue, IDictionary fieldAttributes, int sourceAlternativeID ) {
			IList fields = GetEnumMemberFields( fieldAttributes, sourceValue );
			for( int n = 0; fields != null && n < fields.Count; n++ ){
				Pair pair = (Pair)fields[n];
				IEditField field = (IEditField)pair.First;
				IDictionary attributes = (IDictionary)pair.Second;
				ImportValue( sourceElementID, assignedElementID, field, attributes, GetDataTransformation( field, attributes ), sourceAlternativeID );
			}
		}
	}
}
