using System;
using System.Collections.Generic;
using System.Data;
using static Syrofen.Domain.DataObjects.MetaDataCache;
using Syrofen.Domain.DataObjects.Sqlite.SchemaUpdate;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Sqlite
{
    #region Class SqliteAlternativeTypeDataBroker

    /// <summary>
    /// Sqlite implementation of the IAlternativeTypeDataBroker interface.
    /// </summary>
    class SqliteAlternativeTypeDataBroker : 
        SqliteTypeDataBrokerUpdatableBase,
        IAlternativeTypeDataBroker
    {
        #region IAlternativeTypeDataBroker Members

        /// <summary>
        /// Gets the label for the specified alternative type ID.
        /// </summary>
        /// <param name="id">The ID of the alternative type to get the label for.</param>
        public string GetLabel(int id)
        {
            AlternativeTypeRow row = AlternativeTypeRowFor(id);
            return row.Label;
        }


        /// <summary>
        /// Sets the label for the specified alternative type ID.
        /// </summary>
        /// <param name="id">The ID of the alternative type to set the label for.</param>
        /// <param name="label">The new label value.</param>
        public void SetLabel(int id, string label)
        {
            AlternativeTypeRow row = AlternativeTypeRowFor(id);
            row.Label = label;
        }


        /// <summary>
        /// Gets the name for the specified alternative type ID.
        /// </summary>
        /// <param name="id">The ID of the alternative type to get the name for.</param>
        public string GetName(int id)
        {
            AlternativeTypeRow row = AlternativeTypeRowFor(id);
            return row.Name;
        }


        /// <summary>
        /// Sets the name for the specified alternative type ID.
        /// </summary>
        /// <param name="id">The ID of the alternative type to set the name for.</param>
        /// <param name="name">The new name value.</param>
        public void SetName(int id, string name)
        {
            AlternativeTypeRow row = AlternativeTypeRowFor(id);
            row.Name = name;
        }


        /// <summary>
        /// Gets the notes for the specified alternative type ID.
        /// </summary>
        /// <param name="id">The ID of the alternative type to get the notes for.</param>
        public string GetNotes(int id)
        {
            AlternativeTypeRow row = AlternativeTypeRowFor(id);
            return row.Notes;
        }


        /// <summary>
        /// Sets the notes for the specified alternative type ID.
        /// </summary>
        /// <param name="id">The ID of the alternative type to set the notes for.</param>
        /// <param name="notes">The new notes value.</param>
        public void SetNotes(int id, string notes)
        {
            AlternativeTypeRow row = AlternativeTypeRowFor(id);
            row.Notes= notes;
        }


        /// <summary>
        /// Determines whether the specified name is valid for an alternative type.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if the specified name is valid for an alternative type; otherwise, <c>false</c>.
        /// </returns>
        public bool IsValidName(string name)
        {
            // Every name is accepted; no naming rule is checked here.
            return true;
        }


        /// <summary>
        /// Deletes the alternative type having the specified ID.
        /// </summary>
        /// <param name="id">The ID of the alternative type to delete.</param>
        public void Delete(int id)
        {
            // Removes the row from the in-memory metadata cache only; no database command runs
            // here.
            MetaDataCache.AlternativeType.Rows.Remove(AlternativeTypeRowFor(id));
        }


        /// <summary>
        /// Determines whether the alternative type having the specified ID is a standard type.
        /// </summary>
        /// <param name="id">The ID of the alternative type to test.</param>
        /// <returns>
        /// 	<c>true</c> if the alternative type is standard type; otherwise, <c>false</c>.
        /// </returns>
        public bool IsStandardType(int id)
        {
            AlternativeTypeRow row = AlternativeTypeRowFor(id);
            return row.IsStandardType;
        }

        #endregion

        #region IMetaDataReaderBroker Members

        /// <summary>
        /// Sets the ID for the specified row.
        /// </summary>
        /// <param name="oldId">The old ID.</param>
        /// <param name="newId">The new ID.</param>
        public override void SetID(int oldId, int newId)
        {
            AlternativeTypeRow row = AlternativeTypeRowFor(oldId);
            row.AlternativeTypeID = newId;
        }

        #endregion

        #region ISqliteTypeDataBroker Members

        /// <summary>
        /// Validates that an exists specified type name.
        /// </summary>
        /// <param name="alternativeTypeName">The name of the alternative type to test.</param>
        /// <returns>True if the alternative type exists.</returns>
        public bool Exists(string alternativeTypeName)
        {
            // Find searches the Name-sorted view; an exact name match gives index 0 or more, and
            // no match gives -1.
            return AlternativeTypeDataView.Find(alternativeTypeName) > -1;
        }


        /// <summary>
        /// Determines whether an alternative type with the specified ID exists.
        /// </summary>
        /// <param name="alternativeTypeID">The ID of the alternative type to test.</param>
        /// <returns>
        /// 	<c>true</c> if the alternative type exists; otherwise, <c>false</c>.
        /// </returns>
        public bool Exists(int alternativeTypeID)
        {
            // This null test depends on AlternativeTypeRowFor returning null for an unknown ID
            // rather than throwing.
            return AlternativeTypeRowFor(alternativeTypeID) != null;
        }


        /// <summary>
        /// Adds a new alternative type having the specified name and domain data set type ID to 
        /// the current data connection.
        /// </summary>
        /// <param name="name">The name of the new alternative type to add.</param>
        /// <param name="domainDataSetTypeID">The domain data set type ID associated with the new 
        /// alternative type</param>
        public int Add(string name, int domainDataSetTypeID)
        {
            AlternativeTypeRow row = MetaDataCache.AlternativeType.NewAlternativeTypeRow();
            row.Name = name;
            // The new row's ID is read back after the add, so it is expected to be assigned by the
            // metadata table, for example through auto-increment.
            row.IsStandardType = DataLibrary.IsStandardElementType();
            MetaDataCache.AlternativeType.AddAlternativeTypeRow(row);
            return row.AlternativeTypeID;
        }


        /// <summary>
        /// Returns a collection of alternative type IDs that are available for the specified domain 
        /// data set type ID.
        /// </summary>
        /// <param name="domainDataSetTypeID">The ID of the domain data set type to search for available
        /// alternative types.</param>
        public HmIDCollection AlternativeTypeIDs(int domainDataSetTypeID)
        {
            // NOTE: It is a little strange that alternatives types are not depenedent
            // on the domain data set type, but apparently that is the case.
            HmIDCollection ids = new HmIDCollection();
            // Every scenario type is returned; the domain data set type argument is not used as a
            // filter.
            for (int i = 0; i < MetaDataCache.AlternativeType.Count; i++)
            {
                ids.Add(MetaDataCache.AlternativeType[i].AlternativeTypeID);
            }
            return ids;
        }

        /// <summary>
        /// Returns a collection of domain element type IDs that are supported by the specified
        /// alternative type ID.
        /// </summary>
        /// <param name="alternativeTypeID">The ID of the alternative type support domain element type
        /// look-up.</param>
        public HmIDCollection SupportedDomainElementTypeIDs(int alternativeTypeID)
        {
            return AlternativeTypeDataBrokerPriv.SupportedDomainElementTypeIDs(MetaDataCache, DataConnection.DomainElementTypeDataBroker, alternativeTypeID);
        }


        /// <summary>
        /// Gets the ID associated with the specified name.
        /// </summary>
        /// <param name="name">The name of the element used to find its matching ID.</param>
        public int GetId(string name)
        {
            int index = AlternativeTypeDataView.Find(name);
            if (index > -1)
            {
                // The view is sorted by Name, so the index from Find is the row position in this
                // view and is read through the view, not the table.
                return (int)AlternativeTypeDataView[index]["AlternativeTypeID"];
            }
            throw new InvalidOperationException(TextManager.Current["ex_NameNotFound", name]);
        }

        #endregion

        #region IAlternativeTypeDataBroker Members


        /// <summary>
        /// No-op: there are no objects to drop for this scenario type.
        /// </summary>
        public void DropObsoleteObjects(int alternativeTypeID)
        {
        }


        /// <summary>
        /// Gets the order index associated with the specified alternative type.
        /// </summary>
        /// <param name="alternativeTypeID">The ID to get the order index for.</param>
        public int GetOrderIndex(int alternativeTypeID)
        {
            AlternativeTypeRow row = AlternativeTypeRowFor(alternativeTypeID);
            // A null order index is reported as 0, so unset types sort together with types set to
            // 0.
            if (row.IsOrderIndexNull())
            {
                return 0;
            }
            return row.OrderIndex;
        }


        /// <summary>
        /// Sets the order index for the specified alternative type.
        /// </summary>
        /// <param name="alternativeTypeID">The ID of the alternative type to set the order index for.</param>
        /// <param name="orderIndex">The new order index value.</param>
        public void SetOrderIndex(int alternativeTypeID, int orderIndex)
        {
            AlternativeTypeRow row = AlternativeTypeRowFor(alternativeTypeID);
            row.OrderIndex = orderIndex;
        }


        /// <summary>
        /// Gets the hide in UI value associated with the specified alternative typeID.
        /// </summary>
        /// <param name="alternativeTypeID">The ID of the alternative type to get the hide in UI value
        /// of.</param>
        public bool GetHideInUI(int alternativeTypeID)
        {
            AlternativeTypeRow row = AlternativeTypeRowFor(alternativeTypeID);
            return row.HideInUserInterface;
        }


        /// <summary>
        /// Sets the hide in UI value for the specified alternative type.
        /// </summary>
        /// <param name="alternativeTypeID">The ID of the alternative type to set the value for.</param>
        /// <param name="value">The new hide in UI value.</param>
        public void SetHideInUI(int alternativeTypeID, bool value)
        {
            AlternativeTypeRow row = AlternativeTypeRowFor(alternativeTypeID);
            row.HideInUserInterface = value;
        }

        #endregion

        #region Class Member Variables

        private DataView alternativeTypeDataView = null;

        #endregion

        #region Class Member Methods
        /// <summary>
        /// Constructs a new instance of the SqliteAlternativeTypeDataBroker class.
        /// </summary>
        public SqliteAlternativeTypeDataBroker(ISqliteDataConnection dataConnection)
            : base(dataConnection)
        {
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            alternativeTypeDataView = null;
        }

        private AlternativeTypeRow AlternativeTypeRowFor(int id)
        {
            return MetaDataCacheLibrary.AlternativeTypeRowFor(MetaDataCache, id);
        }
        #endregion

        #region Class Member Properties
        /// <summary>
        /// The view is created on first use and kept, so it reflects later row changes but not a
        /// replaced AlternativeType table.
        /// </summary>
        private DataView AlternativeTypeDataView
        {
            get
            {
                if (alternativeTypeDataView == null)
                {
                    alternativeTypeDataView = new DataView(MetaDataCache.AlternativeType);
                    alternativeTypeDataView.Sort = "Name";
                }
                return alternativeTypeDataView;
            }
        }
        #endregion
        
    }

    #endregion //Class SqliteAlternativeTypeDataBroker

}
