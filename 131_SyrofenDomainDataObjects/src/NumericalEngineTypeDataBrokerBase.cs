using System;
using System.Collections;
using System.Data;
using Syrofen.Domain.DaoInterop;
using Syrofen.Support.Library;
using Syrofen.Support.OOP.Data;
using Syrofen.Support.Support;
namespace Syrofen.Domain.DataObjects
{
    #region Class - NumericalEngineTypeDataBrokerBase
    /// <summary>
    /// Abstract broker over the cached NumericalEngineType table; every accessor looks rows up by
    /// ID, which is the hash of the name given when the row was added or renamed.
    /// </summary>
    public abstract class NumericalEngineTypeDataBrokerBase : ElementTypeDataBrokerBase, INumericalEngineTypeDataBroker
    {
        #region Fields

        #endregion

        #region Functions - Public - Get/Set - Name - Label - Notes
        /// <summary>
        /// Gets the name field of a dataView at the row and column index 
        /// of a NumericalEngineTypeDataBroker.cs type.
        /// </summary>
        public string GetName(int id)
        {
            return NumericalEngineTypeRowFor(id).Name;
        }

        /// <summary>
        /// Throws NotSupportedException unless a derived class overrides it, so SetName fails
        /// before touching the row when that happens.
        /// </summary>
        public virtual void SetID(int oldId, int newId)
        {
            throw (new NotSupportedException());
        }

        /// <summary>
        /// Sets the name field of a dataView at the row and column index 
        /// of a NumericalEngineTypeDataBroker.cs type.
        /// </summary>
        public virtual void SetName(int id, string name)
        {
            MetaDataCache.NumericalEngineTypeRow r = NumericalEngineTypeRowFor(id);

            // The ID is derived from the name, so renaming also changes the key; two names with
            // the same hash would collide on the key column.
            int newId = StringLibrary.GetHashCode(name);

            // Runs before the row changes so a derived class can move references from the old ID
            // to the new one; if it throws, the row keeps its old name and ID.
            SetID(id, newId);

            r.Name = name;
            // Rekeys the row itself; callers holding the old ID will no longer find it after this
            // line.
            r.NumericalEngineTypeID = newId;
        }

        /// <summary>
        /// Gets the label field of a dataView at the row and column index
        /// of a NumericalEngineTypeDataBroker.cs type.
        /// </summary>
        public string GetLabel(int id)
        {
            MetaDataCache.NumericalEngineTypeRow r = NumericalEngineTypeRowFor(id);

            string label = r.Label;

            return label;
        }

        /// <summary>
        /// Sets the label field of a dataView at the row and column index
        /// of a NumericalEngineTypeDataBroker.cs type.
        /// </summary>
        public void SetLabel(int id, string name)
        {
            MetaDataCache.NumericalEngineTypeRow r = NumericalEngineTypeRowFor(id);

            r.Label = name;
        }

        /// <summary>
        /// Gets the notes field of a dataView at the row and column index
        /// of a NumericalEngineTypeDataBroker.cs type.
        /// </summary>
        public string GetNotes(int id)
        {
            MetaDataCache.NumericalEngineTypeRow r = NumericalEngineTypeRowFor(id);

            string notes = r.Notes;

            return notes;
        }

        /// <summary>
        /// Sets the notes field of adataView at the row and column index
        /// of a NumericalEngineTypeDataBroker.cs type.
        /// </summary>
        public void SetNotes(int id, string notes)
        {
            MetaDataCache.NumericalEngineTypeRow r = NumericalEngineTypeRowFor(id);

            r.Notes = notes;
        }

        #endregion

        #region Functions - Public - Common
        /// <summary>
        /// Field types referencing this engine are deleted first, then the engine row, so no field
        /// type is left pointing at a removed ID.
        /// </summary>
        public virtual void Delete(int id)
        {
            //Delete all references
            IModelingElementFieldTypeDataBroker fieldTypeBroker = DataConnection.ModelingElementFieldTypeDataBroker(ModelingElementType.CalculationOptions);
            // The ID list is fetched once before deleting, so removals inside the loop do not
            // change what is iterated.
            HmIDCollection fieldTypeIds = fieldTypeBroker.FieldTypeIDs(ModelingElementType.CalculationOptions, id);
            for (int i = 0; i < fieldTypeIds.Count; i++)
            {
                fieldTypeBroker.Delete(fieldTypeIds[i]);
            }
            //Delete parent type
            NumericalEngineTypeRowFor(id).Delete();
        }

        /// <summary>
        /// Whether or not the name parameter passed into this 
        /// method is a valid name for a NumericalEngineTypeDataBroker.cs type.
        /// </summary>
        public bool IsValidName(string name)
        {
            return true;
        }

        /// <summary>
        /// Whether or not this NumericalEngineTypeDataBroker.cs type is standard.
        /// Standard being alayable to the base user of the software.
        /// If this value is false then developer specific
        /// NumericalEngineTypeDataBroker.cs types may exist.
        /// </summary>
        public bool IsStandardType(int id)
        {
            return NumericalEngineTypeRowFor(id).IsStandardType;
        }

        /// <summary>
        /// Returns null, never an empty array, when the engine has no product filter, whether the
        /// column is DBNull or an empty string.
        /// </summary>
        public string[] GetFilteringByProduct(int id)
        {
            MetaDataCache.NumericalEngineTypeRow row = NumericalEngineTypeRowFor(id);

            // Reading ProductFiltering on a DBNull column of a typed row throws, so the null check
            // must come first.
            if (row.IsProductFilteringNull())
                return null;

            string filtering = row.ProductFiltering;
            if (string.IsNullOrEmpty(filtering))
                return null;

            return StringLibrary.TokenizeCsv(filtering);
        }

        /// <summary>
        /// Null or empty input clears the filter to DBNull, which callers treat as "no
        /// restriction".
        /// </summary>
        public void SetFilteringByProduct(int id, string[] products)
        {
            MetaDataCache.NumericalEngineTypeRow row = NumericalEngineTypeRowFor(id);

            if (products == null || products.Length == 0)
            {
                row.SetProductFilteringNull();
                return;
            }

            // Every product is checked before anything is written, so a bad name leaves the stored
            // filter unchanged.
            foreach (string product in products)
            {
                if (!DataConnection.DomainDataSetTypeDataBroker.ProductExists(DataConnection.ActiveDataSetTypeID, product))
                    throw new ArgumentException();
            }

            row.ProductFiltering = StringLibrary.ToCsv(products);
        }



        /// <summary>
        /// Add a new NumericalEngineTypeDataBroker.cs type.
        /// This method is overridden by derived classes.
        /// </summary>
        public virtual int Add(string name, int domainDataSetTypeID)
        {
            // The ID is the hash of the name, matching SetName; adding a name already present
            // fails on the key column.
            int resultRecordTypeID = StringLibrary.GetHashCode(name);
            MetaDataCache.NumericalEngineTypeRow r = MetaDataCache.NumericalEngineType.AddNumericalEngineTypeRow(resultRecordTypeID, name, string.Empty, string.Empty,
                                                       DataLibrary.IsStandardElementType(), string.Empty, string.Empty, string.Empty);

            return r.NumericalEngineTypeID;
        }

        public bool Exists(int resultRecordTypeID)
        {
            // Relies on FindByNumericalEngineTypeID returning null for an unknown ID; most other
            // accessors here would fail with a null reference instead.
            MetaDataCache.NumericalEngineTypeRow r = NumericalEngineTypeRowFor(resultRecordTypeID);

            return (r != null);
        }

        public bool Exists(string name)
        {
            DataRow[] foundRows = MetaDataCache.NumericalEngineType.Select(string.Format("Name = '{0}'", EscapeFilterValue(name)));
            // Duplicate names count as not existing, the same rule GetId applies.
            return (foundRows.Length == 1);
        }

        #endregion

        #region Functions - Public - Id
        /// <summary>
        /// Gets all the IDs of NumericalEngineTypeDataBroker.cs types in the provided IDataConnection.
        /// </summary>
        public HmIDCollection NumericalEngineTypeIDs()
        {
            // An empty active filter includes every engine; otherwise each engine's own product
            // list is matched against it.
            string activeFilter = DataConnection.DomainDataSetTypeDataBroker.GetActiveProductFilter(DataConnection.ActiveDataSetTypeID);

            DataRowCollection numericalEngineTypes = MetaDataCache.NumericalEngineType.Rows;
            HmIDCollection ids = new HmIDCollection(numericalEngineTypes.Count);
            for (int i = 0; i < numericalEngineTypes.Count; i++)
            {
                MetaDataCache.NumericalEngineTypeRow type = (MetaDataCache.NumericalEngineTypeRow)numericalEngineTypes[i];

                int NumericalEngineTypeID = type.NumericalEngineTypeID;

                if (string.IsNullOrEmpty(activeFilter) || FieldLibrary.GetIsFieldIncludedByProduct(GetFilteringByProduct(NumericalEngineTypeID), activeFilter))
                    ids.Add(NumericalEngineTypeID);
            }

            return ids;
        }

        public HmIDCollection SupportedResultRecordTypeIDs(int numericalEngineTypeID)
        {
            // Sorting the shared DefaultView lets FindRows search by engine ID, but it also
            // changes the sort order seen by other users of that view.
            DataView dataView = MetaDataCache.SupportedNumericalEngineType.DefaultView;
            dataView.Sort = "NumericalEngineTypeID";
            DataRowView[] dataRowView = dataView.FindRows(numericalEngineTypeID);
            Hashtable uniqueIDs = new Hashtable();
            for (int i = 0; i < dataRowView.Length; i++)
            {
                // Rows whose relation parent is missing or of another type are skipped.
                object parent = dataRowView[i].Row.GetParentRow("ResultRecordFieldTypeSupportedNumericalEngineType");
                if (parent is MetaDataCache.ResultRecordFieldTypeRow)
                {
                    MetaDataCache.ResultRecordFieldTypeRow fieldRow = (MetaDataCache.ResultRecordFieldTypeRow)parent;
                    // The Hashtable de-duplicates result record types reached through several
                    // field types; output order follows the hash table, not the data.
                    uniqueIDs[fieldRow.ResultRecordTypeID] = true;
                }
            }
            IDictionaryEnumerator idEnum = uniqueIDs.GetEnumerator();
            int uniqueIDCount = uniqueIDs.Count;
            HmIDCollection ids = new HmIDCollection(uniqueIDCount);
            while (idEnum.MoveNext())
            {
                ids.Add((int)idEnum.Key);
            }
            return ids;
        }



        /// <summary>
        /// Gets the calculation class.
        /// </summary>
        public string GetCalculationClassName(int numericalEngineTypeID)
        {
            return NumericalEngineTypeRowFor(numericalEngineTypeID).CalculationClassName;
        }

        /// <summary>
        /// Sets the calculation class.
        /// </summary>
        public void SetCalculationClassName(int numericalEngineTypeID, string calculationClassName)
        {
            NumericalEngineTypeRowFor(numericalEngineTypeID).CalculationClassName = calculationClassName;
        }

        /// <summary>
        /// Gets the calculation assembly.
        /// </summary>
        public string GetCalculationAssemblyName(int numericalEngineTypeID)
        {
            return NumericalEngineTypeRowFor(numericalEngineTypeID).CalculationAssemblyName;
        }

        /// <summary>
        /// Sets the calculation assembly.
        /// </summary>
        public void SetCalculationAssemblyName(int numericalEngineTypeID, string calculationAssemblyName)
        {
            NumericalEngineTypeRowFor(numericalEngineTypeID).CalculationAssemblyName = calculationAssemblyName;
        }

        /// <summary>
        /// Returns the NumericalEngineTypeDataBroker.cs type id of the proided name parameter.
        /// </summary>
        public int GetId(string name)
        {
            // Quotes in the name are doubled so the Select filter expression stays well formed.
            DataRow[] foundRows = MetaDataCache.NumericalEngineType.Select(string.Format("Name = '{0}'", EscapeFilterValue(name)));
            if (foundRows.Length == 1)
                return ((MetaDataCache.NumericalEngineTypeRow)foundRows[0]).NumericalEngineTypeID;
            // Thrown both when no row matches and when several rows share the name.
            throw (new InvalidOperationException(Syrofen.Support.Support.TextManager.Current["ex_NameNotFound", new string[] { name }]));
        }

        #endregion

        #region Construction - Object - Copy - Clear

        public NumericalEngineTypeDataBrokerBase(IDataConnection dataConnection) : base(dataConnection) { }

        #endregion

        #region Functions - Protected

        protected MetaDataCache.NumericalEngineTypeRow NumericalEngineTypeRowFor(int id)
        {
            return MetaDataCache.NumericalEngineType.FindByNumericalEngineTypeID(id);
        }


        #endregion

        #region Functions - Private

        /// <summary>
        /// Doubles single quotes for a DataTable filter literal, so "O'Neil" becomes "O''Neil";
        /// null passes through.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #endregion
    }
    #endregion
}
