/*
 * Defines the enumerations and the status-tracking interface shared by model builder sync code.
 * They cover sync direction, lookup kind, abort choice, target scenario, manager kind, per-element
 * operation, pipe topology status and table data kind. They also include the long list of sync
 * outcome codes that a tracker records per element. All enums use implicit numbering, so each
 * member's value is its position from zero. Reordering or inserting members changes those values
 * wherever they are cast to or from integers.
 */
namespace Syrofen.ModelBuilder
{
  using System;
  using Syrofen.Support.Support;
  using Syrofen.Shapefile;
  using Syrofen.Domain;

  public enum SyncDirection
  {
    /// <summary>
    /// SyncIn is 0, so a default-initialised SyncDirection reads as SyncIn.
    /// </summary>
    SyncIn, 
    SyncOut
  }

  public enum IndirectLookupType { LookupIDForLabel, LookupLabelForID }

  public enum ModelBuilderSyncAction
  {
    /// <summary>
    /// Continue is 0, so an unset ModelBuilderSyncAction means Continue, not Abort.
    /// </summary>
    Continue,
    Abort,
  }

  // Sync In Constant
  public enum TargetScenarioOnSyncIn { CurrentScenario, NewChildScenario }

  // Manager Type Constants
  public enum ManagerType
  {
    /// <summary>
    /// DomainManager is 0 and SupportManager is 1.
    /// </summary>
    DomainManager, 
    SupportManager
  }

  // Sync Element Operation Constants
  public enum SyncElementOperation
  {
    /// <summary>
    /// Values follow declaration order, so SyncOperationCreated is 0 and SyncOperationNone is 2. A
    /// default-initialised value therefore reads as Created, not None.
    /// </summary>
    SyncOperationCreated,
    SyncOperationUpdated,
    SyncOperationNone,
    /// <summary>
    /// Deleted is 3 and Restored is 4, placed after None rather than grouped with Created and
    /// Updated.
    /// </summary>
    SyncOperationDeleted,
    SyncOperationRestored
  }

  // Sync Result Types
  public enum SyncResult { SyncOK, SyncMissingKey, SyncCreateFail, SyncMissingGeometry, SyncMissingTopologyCreate, SyncMissingTopologyUpdate, SyncCreateFailSameEndPoints, SyncUpdateFailSameEndPoints, SyncPipeCreateFail, SyncPipeUpdateFail, SyncDeleteFail, SyncMissingKeyWarning, SyncTableNotWritable, SyncOpenTableFail, SyncFieldWriteError, SyncUnableToUpdateDownstreamLinkGeometry, SyncUnableToUpdateUpstreamLinkGeometry, SyncIgnoringReadOnlyAttributes, SyncAmbiguousDirectedNode, SyncUnableToSetDownstreamLinkForDirectedNode, SyncUnableToSetSuctionElementForDirectedNode, SyncUnableToFindSuctionElement, SyncUnableToCreateDownstreamLinkConnectionDueToWrongDirectedNode, SyncLinkNotConnectedToDirectedNode, SyncUnableToUpdateDownstreamLinkForDirectedNode, SyncUnableToFindDownstreamEdge, SyncUnableToLocateGeometry, SyncNoStartNodeWithinTolerance, SyncCreateDefaultStartNode, SyncUnableToCreateDefaultStartNode, SyncNoStopNodeWithinTolerance, SyncCreateDefaultStopNode, SyncUnableToCreateDefaultStopNode, SyncOutNotSupportedByTable, SyncReferencedElementNotFound, SyncReferenceFieldValueNotFound, SyncEnumerationFieldValueNotFound, SyncUnableToUpdateReferenceForReferenceNode, SyncUnableToFindReferencedElement, SyncCreateFailStatisticsOnly, SyncReferencedElementCreated, SyncFailedDuplicateKeyFound, RecordDeletionNotSupported, SyncOutNotSupportedWithAutoLabelField, SyncOutGeometryNotSupportedForDiscontinuousOneToManyMapping, SyncOutRequiresOracleSequenceGenerator, SyncOutRecordWriteError, SyncOutRecordCreateError, SyncUnableToUpdateGeometryDueToOneToManyMapping, SyncUnableToUpdateGeometryDueToManyToManyMapping, SyncSkippedCascadeOneToManyMappingsDisabled, SyncUnableToUpdateTopologyDueToManyToManyMapping, SyncCreateSkippedDueToDeletedGISID, SyncUnableToUpdateTopologyDueToOneToManyMapping, SyncUnableToCreateReferencedElementMultipleTypesValid, SyncMultiPartPipeVerticesDisconnected, SyncUnableToCreateDueToMissingGISID, SyncOutOracleZeroPointLineGeometry, SyncDuplicateKeyFound, SyncOutManyToOneLastOneWinsWarning, SyncOutUnableToUpdateGeometryForGeometricNetwork, SyncOutUnableToCreateElementDueToReadOnlyKeyField, SyncLinkTopologyStartNodeWriteError, SyncLinkTopologyStopNodeWriteError, SyncOutGeodatabaseZeroPointLineGeometry, SyncOutStringValueTrimmedForExceedingMaxLength, SyncSkippedDueToSelectionSet, SyncSkippedDueToMissingGeoInformationForPipes, SyncCreatedSuccessfully, SyncDeleteSkippedByArrangement };

  // Pipe Topology Constants
  public enum PipeTopologyStatusType
  {
    /// <summary>
    /// False is 0 and True is 1, so a default value reads as False. Created, CouldntCreate and
    /// SameEndpoints extend the status beyond a plain yes or no.
    /// </summary>
    False,
    True,
    Created,
    CouldntCreate,
    SameEndpoints,
  }
  
  /// <summary>
  /// Records a sync outcome per element. The overloads differ in how much context they take: table
  /// link, operation, label and optional extra text.
  /// </summary>
  public interface IStatusResultTracker
  {
    void AddStatusResult(SyncResult result, IExternalTableLink tableLink, int elementID, SyncElementOperation operation, string label);
    /// <summary>
    /// With no extra strings, a call also matches the overload above. C# overload resolution then
    /// picks the non-params form.
    /// </summary>
    void AddStatusResult(SyncResult result, IExternalTableLink tableLink, int elementID, SyncElementOperation operation, string label, params string[] additionalText);
    /// <summary>
    /// Takes neither a table link nor an operation, only the result, element ID, label and extra
    /// text.
    /// </summary>
    void AddSimpleStatusResult(SyncResult result, int elementID, string label, params string[] additionalText);
    /// <summary>
    /// Takes a table link but no operation or label.
    /// </summary>
    void AddSimpleStatusResultForElement(SyncResult result, IExternalTableLink tableLink, int elementID, params string[] additionalText);
  }

  // Table Data Constants
  public enum TableDataType
  {
    /// <summary>
    /// DomainElement is 0, so it is the default TableDataType.
    /// </summary>
    DomainElement,
    CollectionField,
    SupportElement
  }
}
