/*
 * Abstract base for brokers that read and write engineering library elements, leaving storage and
 * element handling to derived classes through abstract members. It keeps the source, schema
 * version and library type name given at construction, reads field metadata from the schema
 * version's cache, and creates the field type broker lazily. The default collection reader builds
 * a table from cached field metadata, naming its parts through the three handler methods further
 * down. The base value setters only stamp the library's modified date, and the base disposal
 * closes the broker with prompts allowed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Domain.LibraryObjects
{
    public abstract class EngineeringLibraryDataBrokerBase : IEngineeringLibraryDataBroker
    {
        #region Fields 

        /// <summary>
        /// Supplies the metadata cache returned by the MetaDataCache property; set once by the
        /// constructor.
        /// </summary>
        SchemaVersion schemaVersion;
        string source;
        /// <summary>
        /// Filled on first read of FieldTypeDataBroker and reused afterwards.
        /// </summary>
        IFieldTypeDataBroker fieldTypeDataBroker;        
        string engineeringLibraryTypeName;
        IMessageQuestionHandler messageQuestionHandler;

        #endregion

        #region Public Methods

        //Abstract Methods

        public abstract IField Field(string name);
        public abstract FieldCollection SupportedFields();
        public abstract DateTime GetLibraryDateModified();
        public abstract DateTime GetDateModified(int id);
        public abstract void SetDateModified(int id, DateTime dateTime);
        public abstract int GetCount();
        public abstract HmIDCollection GetElementIDs();
        public abstract HmIDCollection GetBaseElementIDs();
        public abstract HmIDCollection GetChildrenOfElement(int id);
        public abstract LibraryElementType GetLibraryElementType(int id);
        public abstract int GetID(Guid guid);
        public abstract int AddEngineeringReference();
        public abstract int AddFolder();
        public abstract Guid GetGuid(int id);
        public abstract int Copy(int id);
        public abstract bool Exists(int id);
        public abstract bool Exists(Guid guid);
        public abstract void Delete(int id);
        public abstract void Restore(int id);
        public abstract void Commit();
        public abstract bool IsEditable { get; }
        public abstract bool IsSourceAvailable();
        public abstract bool IsEnumerable { get; }
        public abstract int GetParentID(int id);
        public abstract void SetParentID(int id, int parentId);
        public abstract object GetValue(int id, string fieldName);
        public abstract IDictionary GetValues(string fieldName);
        public abstract void Open();
        public abstract void Close(bool allowPrompts);
        public abstract bool IsOpen();
        public abstract bool ForceCheckIfAvailable();
        public abstract void SetCollectionValue(int id, string fieldName, DataTable value);
        public abstract Guid LoadEngineeringLibraryGuid();

        /// <summary>
        /// Called by the FieldTypeDataBroker getter whenever the cached broker is still null.
        /// </summary>
        protected abstract IFieldTypeDataBroker NewFieldTypeDataBroker();
        /// <summary>
        /// Called by the base SetValue and SetValues with the current local time.
        /// </summary>
        protected abstract void SetEngineeringLibraryModifiedDate(DateTime dateTime);

        //Virtual methods

        public void Close()
        {
            // Convenience overload that closes with prompts allowed; the base Dispose(bool) also
            // goes through it.
            this.Close(true);
        }
        public virtual DataTable GetCollectionValue(int id, string fieldName)
        {
            // Looks the field up by name under the first support element type in the cache, so
            // fieldName is expected to name a field of that type; id is not used by the base
            // implementation.
            MetaDataCache.FieldTypeRow fieldTypeRow = MetaDataCache.SupportElementFieldType.FindBySupportElementTypeIDName(MetaDataCache.SupportElementType[0].SupportElementTypeID, fieldName).FieldTypeRow;
            // Builds the table from the field's metadata, with the handlers below naming the
            // fields, the collection tables and the enumerated member tables.
            DataTable dataTable = DataLibrary.NewCollectionFieldDataTable(
               fieldTypeRow, 
               0,
               "ParentRowID",
               new FieldTypeNameHandler(this.FieldNameProvider),
               new FieldTypeDataTableNameHandler(this.CollectionDataTableNameProvider), 
               new EnumeratedMemberDataTableNameHandler(this.EnumeratedDataTableNameProvider)
            );

            // A table that is not yet in a DataSet is put in a new one with invariant culture, so
            // the caller always gets a table that has a DataSet.
            if (dataTable.DataSet == null)
            {
                DataSet dataSet = new DataSet();
                dataSet.Locale = CultureInfo.InvariantCulture;
                dataSet.Tables.Add(dataTable);
            }
            return dataTable;
        }

        public virtual void SetValue(int id, string fieldName, object value)
        {            
            // The base implementation stores nothing; it only stamps the library's modified date
            // with local time.
            SetEngineeringLibraryModifiedDate(DateTime.Now);
        }

        public virtual void SetValues(string fieldName, SetValuesOperation operation, object value)
        {
            // As with SetValue, nothing is written here beyond the modified date.
            SetEngineeringLibraryModifiedDate(DateTime.Now);
        }

        public virtual Guid CreateEngineeringLibrary()
        {
            // Returns a new random identifier; the base creates nothing else.
            return Guid.NewGuid();
        }
        #endregion

        #region Public Properties
         
        public string EngineeringLibraryTypeName
        {
            get { return engineeringLibraryTypeName; }
        }

        public IFieldTypeDataBroker FieldTypeDataBroker 
        { 
            get
            {
                // Creating the broker here rather than in the constructor means the abstract
                // factory runs only after the derived object is fully built.
                if (fieldTypeDataBroker == null)
                {
                    fieldTypeDataBroker = NewFieldTypeDataBroker();
                }
                return fieldTypeDataBroker;
            }
        }



        #endregion

        #region IDisposable Pattern

        public void Dispose()
        {
            this.Dispose(true);
            // Keeps the finalizer from running Dispose(false) again after an explicit dispose.
            GC.SuppressFinalize(this); 
        }

        public Syrofen.Support.User.IMessageQuestionHandler MessageQuestionHandler
        {
            get
            {
                return messageQuestionHandler;
            }
            set
            {
                messageQuestionHandler = value;
            }
        }


        #endregion

        #region Construcotrs

        /// <summary>
        /// Stores the arguments as given; none is checked, and nothing is opened.
        /// </summary>
        public EngineeringLibraryDataBrokerBase(string source, SchemaVersion schemaVersion, string engineeringLibraryTypeName )
        {
            this.source = source;
            this.schemaVersion = schemaVersion;
            this.engineeringLibraryTypeName = engineeringLibraryTypeName;
        }


        ~EngineeringLibraryDataBrokerBase()
        {
            // The finalizer path still reaches Close, just as explicit disposal does.
            this.Dispose(false);
        }

        #endregion

        #region Handlers

        protected string CollectionDataTableNameProvider(MetaDataCache.FieldTypeRow fieldType, int elementTypeId)
        {
            // The name of the first support element field type row is preferred; elementTypeId is
            // not used.
            MetaDataCache.SupportElementFieldTypeRow[] supportElementFieldTypeRows = fieldType.GetSupportElementFieldTypeRows();

            if (supportElementFieldTypeRows.Length != 0)
            {
                return supportElementFieldTypeRows[0].Name;
            }

            // Falls back to the first collection field type row, which has to exist or the index
            // throws.
            return fieldType.GetCollectionFieldTypeRows()[0].Name;
        }

        protected string FieldNameProvider(int fieldTypeId)
        {

            // Same preference as CollectionDataTableNameProvider, but it starts from a field type
            // id looked up in the cache.
            MetaDataCache.FieldTypeRow fieldTypeRow = MetaDataCache.FieldType.FindByFieldTypeID(fieldTypeId);
            MetaDataCache.SupportElementFieldTypeRow[] supportElementFieldTypeRows = fieldTypeRow.GetSupportElementFieldTypeRows();
            if (supportElementFieldTypeRows.Length == 0)
            {
                return fieldTypeRow.GetCollectionFieldTypeRows()[0].Name;
            }

            return supportElementFieldTypeRows[0].Name; 
        }

        protected string EnumeratedDataTableNameProvider(MetaDataCache.EnumeratedTypeMemberRow enumeratedMember, int elementTypeId)
        {
            // Tables for enumerated members take the member's own name; elementTypeId is not used.
            return enumeratedMember.Name;
        }
        #endregion

        #region Protected properties
        protected virtual void Dispose(bool disposing)
        {
            // Both the disposing and the finalizing paths close the broker here.
            this.Close();
        }

        protected MetaDataCache MetaDataCache
        {
            // Read through on every access, so it reflects whatever cache the schema version holds
            // at that moment.
            get { return schemaVersion.MetaDataCache; }
        }

        protected SchemaVersion SchemaVersion
        {
            get { return schemaVersion; }
        }

        protected string Source
        {
            get { return source; }
            // Settable so that derived brokers can point at a different source after construction.
            set { source = value; }
        }

        #endregion
    }
}
