/*
 * Declares the connection through which all metadata and data brokers are obtained, plus side
 * contracts for messaging, keyword info, events and enumerable readers. The main interface groups
 * lifecycle and schema operations, extended properties, schema version tracking, the active data
 * set type, and factory members for brokers. Metadata brokers are plain properties, while data
 * brokers are mostly methods keyed by an alternative type, element type or selection set type. The
 * system record field type broker uses ActiveDataSetTypeID, AlternativeManagerDataBroker and
 * SystemAlternativeRecordDataBroker to backfill rows when it creates new system tables.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Domain.DataObjects
{
    public interface IDataConnection
    {
        // Connctivity methods

        void Open();
        void Close();
        bool IsOpen();
        bool IsDataSource();
        bool IsPreviousSchemaVersion();
        void UpdateSchema();
        void LoadSchema();
        /// <summary>
        /// The mode reported by ConnectionMode is either Default or SchemaEdit.
        /// </summary>
        void BeginSchemaEdit();
        void EndSchemaEdit();
        void Compact( CompactOperationContext context );
        void UpdateCaches( CompactOperationContext context );
        void Deactivate();

        // Extended property methods

        void CreateExtendedProperty( string name, FieldDataType type, object defaultValue );
        object GetExtendedPropertyValue( string name );
        void SetExtendedPropertyValue( string name, object value );

        // Connection properties

        ConnectionMode ConnectionMode { get; }
        /// <summary>
        /// CoreSchemaVersion and CurrentSchemaVersion are separate values, each with its own
        /// refresh method below it.
        /// </summary>
        SchemaVersion CoreSchemaVersion { get; }
        void UpdateCoreSchemaVersion();
        SchemaVersion CurrentSchemaVersion { get; }
        void ReloadCurrentSchemaVersion();

        string[] GetCurrentlyHiddenDomainDataSetTypeNames();

        #region Active Alternatvie Methods
        /// <summary>
        /// The system record field type broker reads this to choose which domain data sets to
        /// backfill.
        /// </summary>
        int ActiveDataSetTypeID { get; set; }
        #endregion

        // Meta-data broker methods
        IDomainDataSetTypeDataBroker DomainDataSetTypeDataBroker { get; }
        IAlternativeTypeDataBroker AlternativeTypeDataBroker { get; }
		IDomainElementTypeDataBroker DomainElementTypeDataBroker { get; }
        ISupportElementTypeDataBroker SupportElementTypeDataBroker { get; }
        ISystemRecordFieldTypeDataBroker SystemRecordFieldTypeDataBroker { get; }
        IDomainElementFieldTypeDataBroker DomainElementFieldTypeDataBroker { get; }
        ISupportElementFieldTypeDataBroker SupportElementFieldTypeDataBroker { get; }
        /// <summary>
        /// Modeling element brokers are chosen by ModelingElementType, while domain, support and
        /// system record ones have dedicated properties.
        /// </summary>
        IModelingElementFieldTypeDataBroker ModelingElementFieldTypeDataBroker( ModelingElementType type );
        IEnumeratedTypeMemberDataBroker ModelingElementEnumeratedTypeMemberDataBroker( ModelingElementType type );
        IEnumeratedTypeMemberDataBroker SupportElementEnumeratedTypeMemberDataBroker { get; }
        IEnumeratedTypeMemberDataBroker DomainElementEnumeratedTypeMemberDataBroker { get; }
        IEnumeratedTypeMemberDataBroker SystemRecordEnumeratedTypeMemberDataBroker { get; }
        IDomainDataSetFieldTypeDataBroker DomainDataSetFieldTypeDataBroker { get; }
        IStoredQueryDataBroker StoredQueryDataBroker { get; }
        INumericalEngineTypeDataBroker NumericalEngineTypeDataBroker { get; }
        IResultRecordTypeDataBroker ResultRecordTypeDataBroker { get; }
        INumericalEngineFieldTypeDataBroker NumericalEngineFieldTypeDataBroker { get; }
        INumericFormatterDataBroker NumericFormatterDataBroker { get; }

        // Data broker methods

        IDomainDataSetDataBroker DomainDataSetDataBroker { get; }
        IScenarioManagerDataBroker ScenarioManagerDataBroker { get; }
        ISelectionSetManagerDataBroker SelectionSetManagerDataBroker( SelectionSetType selectionSetType );
        IModelingElementDataBroker ModelingElementDataBroker { get; }
        /// <summary>
        /// Data broker factories take the IDs of the type they serve; AlternativeRecordDataBroker
        /// needs both the alternative type and the domain element type.
        /// </summary>
        IAlternativeManagerDataBroker AlternativeManagerDataBroker( int alternativeTypeID );
        IDomainElementManagerDataBroker DomainElementManagerDataBroker( int domainElementTypeID );
        ISupportElementManagerDataBroker SupportElementManagerDataBroker( int supportElementTypeID );
        IModelingElementManagerDataBroker ModelingElementManagerDataBroker( ModelingElementType type, int elementTypeID );
        IPrototypeManagerDataBroker PrototypeDomainElementManagerDataBroker( int domainElementTypeID );
        IPrototypeManagerDataBroker PrototypeSupportElementManagerDataBroker( int supportElementTypeID );
        IAlternativeRecordDataBroker AlternativeRecordDataBroker( int alternativeTypeID, int domainElementTypeID );
        ISystemAlternativeRecordDataBroker SystemAlternativeRecordDataBroker( int alternativeTypeID );
        /// <summary>
        /// Cross-element lists for domain elements are bound to an alternative ID; support element
        /// lists take none.
        /// </summary>
        ICrossElementFieldListManagerDataBroker AlternativeCrossElementFieldListManagerDataBroker( int domainElementTypeID, IDomainElementFieldType fieldType, int alternativeID );
        ICrossElementFieldListManagerDataBroker SupportCrossElementFieldListManagerDataBroker( int supportElementTypeID, ISupportElementFieldType fieldType );
        IFieldCollectionDataReaderBroker DomainElementFieldCollectionDataReaderBroker( string queryName, int domainElementTypeID, int domainDataSetID, FieldTypeCollection expectedFieldTypes, System.Collections.IDictionary parametersMap );
    }

    #region IDataConnectionMessaging
    /// <summary>
    /// Supplies the question handler and progress indicator given to Initialize.
    /// </summary>
    public interface IDataConnectionMessaging
    {
        void Initialize( IMessageQuestionHandler questionHandler, IProgressIndicator progressIndicator );

        IMessageQuestionHandler MessageQuestionHandler
        {
            get;
        }

        IProgressIndicator ProgressIndicator
        {
            get;
        }
    }
    #endregion

    #region IDataConnectionInfo
    /// <summary>
    /// Keywords the connection exposes for true and false values.
    /// </summary>
    public interface IDataConnectionInfo
    {
        string TrueKeyword { get; }
        string FalseKeyword { get; }
    }
    #endregion

    #region IDataConnectionEvents
    /// <summary>
    /// Notifications for active data set type changes, sub-data-set-type merges, schema reloads and
    /// sub-schema merges.
    /// </summary>
    public interface IDataConnectionEvents
    {
        event EventHandler ActiveDataSetTypeIDChanged;
        event SubDomainDataSetTypeMergeEventHandler BeforeSubDomainDataSetTypeMerge;
        event EventHandler ReloadingCurrentSchemaVersion;
        event SchemaVersionEventHandler BeforeSubSchemaMerge;
    }
    #endregion

    #region IDataConnectionEx
    /// <summary>
    /// Enumerable counterpart of DomainElementFieldCollectionDataReaderBroker, without the element
    /// type and data set ID arguments.
    /// </summary>
    public interface IDataConnectionEx
    {
        IDisposableEnumerable<IEnumeratorDataAccessor> DomainElementFieldCollectionDataReaderEnumerable( string queryName, FieldTypeCollection expectedFieldTypes, System.Collections.IDictionary parametersMap );
    }
    #endregion
}
