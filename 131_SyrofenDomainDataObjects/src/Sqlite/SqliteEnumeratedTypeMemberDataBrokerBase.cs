namespace Syrofen.Domain.DataObjects.Sqlite
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using Syrofen.Domain;
    using Syrofen.Support.Support;
    using Syrofen.Support.User;
    using Syrofen.Support.Library;

    #region Member documentation

    /// <summary>
    /// Used to manage EnumeratedTypeMembers stored in SqliteDataConnections
    /// </summary>

    #endregion

    public abstract class SqliteEnumeratedTypeMemberDataBrokerBase : SqliteMetaDataBrokerBase, IEnumeratedTypeMemberDataBroker
    {
        #region Constructors

        /// <summary>
        /// Used to manage EnumeratedTypeMembers stored in SqliteDataConnections
        /// </summary>
        /// <param name="dataConnection"></param>
        public SqliteEnumeratedTypeMemberDataBrokerBase(ISqliteDataConnection dataConnection)
            : base(dataConnection)
        {
        }

        #endregion  

        #region Implementation of ITypeDataBroker

        /// <summary>
        /// See <see cref="ITypeDataBroker.GetLabel"/>
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public virtual string GetLabel(int id)
        {
            // The row is read without a null check, while Exists(int) treats a null row as a
            // missing member, so callers should check Exists before reading an unknown id.
            return EnumeratedTypeMemberRowFor(id).Label;
        }        

        /// <summary>
        /// See <see cref="ITypeDataBroker.SetLabel"/>
        /// </summary>
        /// <param name="id"></param>
        /// <param name="label"></param>
        public virtual void SetLabel(int id, string label)
        {
            // The new label goes into the cached row only; nothing is written to the database
            // here.
            EnumeratedTypeMemberRowFor(id).Label = label;
        }

        /// <summary>
        /// See <see cref="ITypeDataBroker.GetName"/>
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public virtual string GetName(int id)
        {
            return EnumeratedTypeMemberRowFor(id).Name;
        }

        /// <summary>
        /// See <see cref="ITypeDataBroker.SetName"/>
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <exception cref="NotSupportedException">Names for Enumerated Types are entirely synthetic and cannot be set by the user</exception>
        public virtual void SetName(int id, string name)
        {
            //---------------------
            //  Names for Enumerated Types are entirely synthetic and cannot be set by the user
            throw new NotSupportedException();
        }

        /// <summary>
        /// See <see cref="ITypeDataBroker.GetNotes"/>
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public virtual string GetNotes(int id)
        {
            return EnumeratedTypeMemberRowFor(id).Notes;
        }

        /// <summary>
        /// See <see cref="ITypeDataBroker.SetNotes"/>
        /// </summary>
        /// <param name="id"></param>
        /// <param name="notes"></param>
        public virtual void SetNotes(int id, string notes)
        {
            EnumeratedTypeMemberRowFor(id).Notes = notes;
        }

        /// <summary>
        /// See <see cref="ITypeDataBroker.GetId"/>
        /// </summary>
        /// <param name="name">Name of built-in or custom type</param>
        /// <returns>Id of built-in or custom type</returns>
        public virtual int GetId(string name)
        {
            // The name is looked up in the cached metadata tables, not in the database.
            return EnumeratedTypeMemberDataBrokerPriv.GetId(MetaDataCache, name, 0);
        }

        /// <summary>
        /// See <see cref="ITypeDataBroker.IsValidName"/>
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public virtual bool IsValidName(string name)
        {
            // Every name is accepted because member names are never user-set; SetName always
            // throws.
            return true;
        }

        /// <summary>
        /// See <see cref="ITypeDataBroker.Delete"/>
        /// </summary>
        /// <param name="id"></param>
        public virtual void Delete(int id)
        {
            MetaDataCache.EnumeratedTypeMemberRow enumeratedTypeMemberRow
                = EnumeratedTypeMemberRowFor(id);
            // Rows.Remove takes the row out of the table instead of marking it deleted, so a later
            // DataAdapter update has no deleted row to act on.
            MetaDataCache.EnumeratedTypeMember.RemoveEnumeratedTypeMemberRow(enumeratedTypeMemberRow);
        }

        /// <summary>
        /// See <see cref="ITypeDataBroker.IsStandardType"/>
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool IsStandardType(int id)
        {
            // Like the other getters, this dereferences the row without checking it for null.
            return EnumeratedTypeMemberRowFor(id).IsStandardType;
        }

        /// <summary>
        /// See <see cref="ITypeDataBroker.SupportedFieldTypeIDs"/>
        /// </summary>
        /// <param name="attributeEnumeratedTypeMemberId"></param>
        /// <returns></returns>
        public HmIDCollection SupportedFieldTypeIDs(int attributeEnumeratedTypeMemberId)
        {
            // The sorted FieldTypeDataView lets the lookup search by EnumeratedTypeMemberParentID
            // instead of scanning the whole table.
            return EnumeratedTypeMemberDataBrokerPriv.SupportedFieldTypeIDs(FieldTypeDataView, attributeEnumeratedTypeMemberId);
        }

        /// <summary>
        /// See <see cref="ITypeDataBroker.NullTypeID"/>
        /// </summary>
        /// <value></value>
        public int NullEnumeratedTypeMemberID
        {
            // Zero is the id that stands for "no member"; real member ids are expected to be
            // non-zero.
            get { return 0; }
        }

        #endregion

        #region Private Members
        /// <summary>
        /// Built lazily by EnumeratedTypeMemberDataView and rebuilt whenever the cached table
        /// instance changes.
        /// </summary>
        DataView enumeratedTypeMemberDataView = null;

        /// <summary>
        /// Returns the cached Attribute Type (MetaData) table data 
        /// </summary>
        private DataView FieldTypeDataView
        {
            get
            {
                // The view is rebuilt when MetaDataCache hands back a different FieldType table,
                // for example after a reload; a kept view would still point at the old table.
                if (attributeTypeDataView == null || attributeTypeDataView.Table != MetaDataCache.FieldType)
                {
                    attributeTypeDataView = new DataView(MetaDataCache.FieldType);
                    // The sort key must be the column that SupportedFieldTypeIDs searches on,
                    // because DataView.Find and FindRows only search the sort columns.
                    attributeTypeDataView.Sort = "EnumeratedTypeMemberParentID";
                }

                return attributeTypeDataView;
            }
        }

        DataView attributeTypeDataView = null;

        /// <summary>
        /// Returns the cached Enumerated Type Member (MetaData) table data 
        /// </summary>
        private DataView EnumeratedTypeMemberDataView
        {
            get
            {
                // The same rebuild rule applies: compare by reference against the current table
                // and rebuild on mismatch.
                if (enumeratedTypeMemberDataView == null || enumeratedTypeMemberDataView.Table != MetaDataCache.EnumeratedTypeMember)
                {
                    enumeratedTypeMemberDataView = new DataView(MetaDataCache.EnumeratedTypeMember);
                    // Exists(int,int) passes its key as {field type id, member value}, so the sort
                    // columns must stay in exactly this order.
                    enumeratedTypeMemberDataView.Sort = "FieldTypeId, MemberValue";
                }

                return enumeratedTypeMemberDataView;
            }
        }

        #endregion
        
        #region Implementation of IEnumeratedTypeMemberDataBroker

        /// <summary>
        /// See <see cref="IEnumeratedTypeMemberDataBroker.Add"/>
        /// </summary>
        /// <param name="name"></param>
        /// <param name="memberValue"></param>
        /// <param name="attributeTypeId"></param>
        /// <returns></returns>
        public virtual int Add(string name, int memberValue, int attributeTypeId)
        {
            return EnumeratedTypeMemberDataBrokerPriv.Add(MetaDataCache, name, memberValue, attributeTypeId);
        }

        /// <summary>
        /// See <see cref="IEnumeratedTypeMemberDataBroker.AddRange"/>
        /// </summary>
        /// <param name="names"></param>
        /// <param name="values"></param>
        /// <param name="attributeSubTypeId"></param>
        /// <returns></returns>
        public HmIDCollection AddRange(string[] names, int[] values, int attributeSubTypeId)
        {
            return EnumeratedTypeMemberDataBrokerPriv.AddRange(this, names, values, attributeSubTypeId);
        }

        /// <summary>
        /// See <see cref="IEnumeratedTypeMemberDataBroker.Exists(int,int)"/>
        /// </summary>
        /// <param name="attributeTypeId"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool Exists(int attributeTypeId, int value)
        {
            // DataView.Find returns -1 when no row matches and the index of one match otherwise;
            // duplicate pairs still count as found.
            int r = EnumeratedTypeMemberDataView.Find(new object[] { attributeTypeId, value });
            return r > -1;
        }

        /// <summary>
        /// See <see cref="IEnumeratedTypeMemberDataBroker.Exists(int)"/>
        /// </summary>
        /// <param name="enumeratedTypeMemberId"></param>
        /// <returns></returns>
        public bool Exists(int enumeratedTypeMemberId)
        {   
            // A null row means the id is unknown, which is the only place in this class where the
            // lookup result is tested.
            return EnumeratedTypeMemberRowFor(enumeratedTypeMemberId) != null;
        }

        /// <summary>
        /// See <see cref="IEnumeratedTypeMemberDataBroker.GetFieldTypeID"/>
        /// </summary>
        /// <param name="enumeratedTypeMemberId"></param>
        /// <returns></returns>
        public int GetFieldTypeID(int enumeratedTypeMemberId)
        {
            return EnumeratedTypeMemberRowFor(enumeratedTypeMemberId).FieldTypeID;
        }

        /// <summary>
        /// See <see cref="IEnumeratedTypeMemberDataBroker.GetMemberValue"/>
        /// </summary>
        /// <param name="enumeratedTypeMemberId"></param>
        /// <returns></returns>
        public int GetMemberValue(int enumeratedTypeMemberId)
        {
            return EnumeratedTypeMemberRowFor(enumeratedTypeMemberId).MemberValue;
        }

        /// <summary>
        /// See <see cref="IEnumeratedTypeMemberDataBroker.GetFilteringByProduct"/>
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string[] GetFilteringByProduct(int id)
        {
            return EnumeratedTypeMemberDataBrokerPriv.GetFilteringByProduct(MetaDataCache, id);
        }

        /// <summary>
        /// See <see cref="IEnumeratedTypeMemberDataBroker.SetFilteringByProduct"/>
        /// </summary>
        /// <param name="id"></param>
        /// <param name="products"></param>
        public void SetFilteringByProduct(int id, string[] products)
        {
            EnumeratedTypeMemberDataBrokerPriv.SetFilteringByProduct(this, id, products);
        }

        /// <summary>
        /// See <see cref="IEnumeratedTypeMemberDataBroker.GetFilteringByNumericalEngineType"/>
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string[] GetFilteringByNumericalEngineType(int id)
        {
            return EnumeratedTypeMemberDataBrokerPriv.GetFilteringByNumericalEngineType(MetaDataCache, id);
        }

        /// <summary>
        /// See <see cref="IEnumeratedTypeMemberDataBroker.SetFilteringByNumericalEngineType"/>
        /// </summary>
        /// <param name="id"></param>
        /// <param name="numericalEngineTypes"></param>
        public void SetFilteringByNumericalEngineType(int id, string[] numericalEngineTypes)
        {
            // Numerical engine filtering also needs the engine type broker, which is why the
            // connection's broker is passed along.
            EnumeratedTypeMemberDataBrokerPriv.SetFilteringByNumericalEngineType(this, id, numericalEngineTypes, DataConnection.NumericalEngineTypeDataBroker);
        }

        #endregion
        #region Private Helpers

        /// <summary>
        /// Returns the EnumeratedTypeMemberRow for the given id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private MetaDataCache.EnumeratedTypeMemberRow EnumeratedTypeMemberRowFor(int id)
        {
            return MetaDataCacheLibrary.EnumeratedTypeMemberRowFor(MetaDataCache, id);
        }        
        #endregion
    }
}
