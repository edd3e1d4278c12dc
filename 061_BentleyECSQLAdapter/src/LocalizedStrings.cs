// The adapter's string table: each text written plainly from its
// name, with its numbered places kept for string.Format.
namespace Bentley.EC.SQLAdapter
{
    internal static class LocalizedStrings
    {
        internal static string AfterSelectDelegateForClass0AndProperty1IsNotRegistered { get { return "After select delegate for class {0} and property {1} is not registered. "; } }
        internal static string AtLeastOneConnectionShouldBeSet { get { return "At least one connection should be set. "; } }
        internal static string BaseSQLECPluginPrimaryKeyGenerationFunction { get { return "Base SQL EC plug-in primary key generation function. "; } }
        internal static string BeforeCommitDelegateForClass0AndProperty1IsNotRegistered { get { return "Before commit delegate for class {0} and property {1} is not registered. "; } }
        internal static string CanTRetrieveInstanceIDForClass0CaughtAnExceptionOfType1WithMessage2 { get { return "Can't retrieve instance ID for class {0} caught an exception of type {1} with message {2}. "; } }
        internal static string CanTRetrieveProperty0OfClass3CaughtAnExceptionOfType1WithMessage2 { get { return "Can't retrieve property {0} of class {3} caught an exception of type {1} with message {2}. "; } }
        internal static string CannotCheckExistenceOfNonSQLInstanceWithoutAnyIIsntanceConverterProvided { get { return "Cannot check existence of non SQL instance without any IInstance converter provided. "; } }
        internal static string CannotConvertWhereClause0ForTheMappingOfTheClass2IntoSQLBecause { get { return "Cannot convert where clause {0} for the mapping of the class {2} into SQL because "; } }
        internal static string CannotConvertWhereClause0IntoSQLBecauseNoClassMappingHasBeenProvided { get { return "Cannot convert where clause {0} into SQL because no class mapping has been provided. "; } }
        internal static string CannotDetermineTypeOfTheColumn0FromTheMappingOfTheClass1 { get { return "Cannot determine type of the column {0} from the mapping of the class {1}. "; } }
        internal static string CannotFindMappingForClass0 { get { return "Cannot find mapping for class {0}. "; } }
        internal static string CannotSelectSpecifiedInstanceOfClass0BecauseItsInstanceIDColumnAreNotMapped { get { return "Cannot select specified instance of class {0} because its instance ID column are not mapped. "; } }
        internal static string CannotSetSQLInstanceFullNameToNULL { get { return "Cannot set SQL instance full name to NULL. "; } }
        internal static string Column0HasnTBeenSelectedForTheClass1 { get { return "Column {0} hasn't been selected for the class {1}. "; } }
        internal static string CommitStatement0HasAffected1RowsWhileExpectedToAffectOnlyOne { get { return "Commit statement {0} has affected {1} rows while expected to affect only one. "; } }
        internal static string DatabaseHasFailedToExecuteParameterizedStatement0BecauseOfAnError1 { get { return "Database has failed to execute parameterized statement {0} because of an error {1}. "; } }
        internal static string DatabaseHasFailedToExecuteStatement0BecauseOfAnError1 { get { return "Database has failed to execute statement {0} because of an error {1}. "; } }
        internal static string DatabaseReturnedUnexpectedNumberOfFields0InsteadOf1WhileSelectingAnInstaceOfTheClass2 { get { return "Database returned unexpected number of fields {0} instead of {1} while selecting an instace of the class {2}. "; } }
        internal static string ExecutingSqlStatement { get { return "Executing SQL statement. "; } }
        internal static string FailedToExecuteCommitStatement3ForAnInstanceOfClass0BecauseOfAnExceptionOfTheType1WithTheMessage2 { get { return "Failed to execute commit statement {3} for an instance of class {0} because of an exception of the type {1} with the message {2}. "; } }
        internal static string FailedToExtractParametersFromAnInstanceOfTheClass0BecauseOfAnExceptionOfTheType1WithTheMessage2OnTheStatement3 { get { return "Failed to extract parameters from an instance of the class {0} because of an exception of the type {1} with the message {2} on the statement {3}. "; } }
        internal static string FailedToGenerate3StatementsForAnInstanceOfTheClass0BecauseOfAnExceptionOfTheType1WithTheMessage2 { get { return "Failed to generate {3} statements for an instance of the class {0} because of an exception of the type {1} with the message {2}. "; } }
        internal static string FailedToGeneratePrimaryKeyForTable0OfTheClass1BecauseFailedToGetAnInstanceOf2Generator { get { return "Failed to generate primary key for table {0} of the class {1} because failed to get an instance of {2} generator. "; } }
        internal static string FieldsWhichMayBeTooSmallToHoldData { get { return "Fields which may be too small to hold data. "; } }
        internal static string InternalErrorReaderAssignedToUnregisteredConnection { get { return "Internal error reader assigned to unregistered connection. "; } }
        internal static string NoInstanceConverterProvidedButItIsNeededToSetADelegate { get { return "No instance converter provided but it is needed to set a delegate. "; } }
        internal static string NoInstanceConverterProvidedToConvertType0ToSQLInstance { get { return "No instance converter provided to convert type {0} to SQL instance. "; } }
        internal static string NoValueHaveBeenProvidedForThisColumn { get { return "No value have been provided for this column. "; } }
        internal static string NoValueProcessorSetForMultiFieldMappingOfProperty0 { get { return "No value processor set for multi field mapping of property {0}. "; } }
        internal static string NumberOfProvidedDataBasesAndConnectionStringsIsNotTheSame { get { return "Number of provided data bases and connection strings is not the same. "; } }
        internal static string OneOfTheReferencesOnColumnValusIsNotSet { get { return "One of the references on column valus is not set. "; } }
        internal static string Operator0IsNotApplicableToCompareWithMoreThanOneValue { get { return "Operator {0} is not applicable to compare with more than one value. "; } }
        internal static string PolymorphicInstanceReaderIsUsedForNonPolymorphicClassMap { get { return "Polymorphic instance reader is used for non polymorphic class map. "; } }
        internal static string Property0DoesnTHaveTheValuesProcessor { get { return "Property {0} doesn't have the values processor. "; } }
        internal static string Property0OfClass1AlreadyHasARegisteredAfterInsertDelegate { get { return "Property {0} of class {1} already has a registered after insert delegate. "; } }
        internal static string Property0OfClass1AlreadyHasARegisteredBeforeCommitDelegate { get { return "Property {0} of class {1} already has a registered before commit delegate. "; } }
        internal static string Property0OfClass1DoesnTHaveTheValuesProcessor { get { return "Property {0} of class {1} doesn't have the values processor. "; } }
        internal static string ReferenceToThe1PropertyIsNotFollowedByARelationalOperator { get { return "Reference to the {1} property is not followed by a relational operator. "; } }
        internal static string RelationalOperator0IsNotSupportedForMultiFieldMappingsPropertyName1 { get { return "Relational operator {0} is not supported for multi field mappings property name {1}. "; } }
        internal static string RelationalOperatorAfterReferenceToThe1PropertyIsNotFollowedByAListOfValues { get { return "Relational operator after reference to the {1} property is not followed by a list of values. "; } }
        internal static string RelationshipReaderNeedsAMappingOfOneOfSourceClassDecendants { get { return "Relationship reader needs a mapping of one of source class decendants. "; } }
        internal static string RelationshipReaderNeedsAMappingOfOneOfTargetClassDecendants { get { return "Relationship reader needs a mapping of one of target class decendants. "; } }
        internal static string SQLAdapterHasBeenDisposed { get { return "Sql adapter has been disposed. "; } }
        internal static string SQLInstanceExtendedDataHasBeenCorruptedNotMappedColumnsItemHasIncorrectType0 { get { return "Sql instance extended data has been corrupted not mapped columns item has incorrect type {0}. "; } }
        internal static string SeveralMappingsAreApplicableForRetrievedInstanceItLooksLikeFollowingMappingsArePracticallyIdenticalAndShouldBeCorrected { get { return "Several mappings are applicable for retrieved instance it looks like following mappings are practically identical and should be corrected. "; } }
        internal static string Statement0HasFailed1 { get { return "Statement {0} has failed {1}. "; } }
        internal static string TheMappingOfThe1PropertyIsNotActive { get { return "The mapping of the {1} property is not active. "; } }
        internal static string TheMappingOfThe1PropertyIsNotDefined { get { return "The mapping of the {1} property is not defined. "; } }
        internal static string ThereIsAnotherWayToResolveThisConflictInTheUpperLayerPluginSetSqlPersistenceProviderMappingConflictResolutionDelegateDelegate { get { return "There is another way to resolve this conflict in the upper layer plugin set SQL persistence provider mapping conflict resolution delegate delegate. "; } }
        internal static string UnableToGetTheValueForAParameterNamed0 { get { return "Unable to get the value for a parameter named {0}. "; } }
        internal static string ValueProcessor0IsNotFound { get { return "Value processor {0} is not found. "; } }
        internal static string ValueProcessor0SplittedValueIntoWrongNumberOfParts1While2Needed { get { return "Value processor {0} splitted value into wrong number of parts {1} while {2} needed. "; } }
    }
}
