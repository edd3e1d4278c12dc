/*
 * Serves enumerated type member rows held in the MetaDataCache's EnumeratedTypeMember table:
 * labels, notes, deletion, and lookups by ID or by field type and value. Adding members, ID lookup
 * by name and product or numerical-engine filtering are handed to
 * EnumeratedTypeMemberDataBrokerPriv, with either the cache or this broker as context. Two sorted
 * views are kept and are rebuilt whenever the cache's tables are replaced. A static helper creates
 * an empty table keyed on one LONG column.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Syrofen.Support.Support;
using Syrofen.Domain.DaoInterop;
using static Syrofen.Domain.DataObjects.MetaDataCache;

namespace Syrofen.Domain.DataObjects.Dao
{
  public abstract class DaoEnumeratedTypeMemberDataBrokerBase : DaoMetaDataBrokerBase, IEnumeratedTypeMemberDataBroker
  {
    private DataView enumeratedTypeMemberDataView;
    private DataView attributeTypeDataView;

    public virtual string GetLabel(int id)
    {
      return EnumeratedTypeMemberRowFor(id).Label;
    }

    public virtual void SetLabel(int id, string label)
    {
      EnumeratedTypeMemberRowFor(id).Label = label;
    }

    public virtual string GetName(int id)
    {
      return EnumeratedTypeMemberRowFor(id).Name;
    }

    /// <summary>
    /// This base implementation always throws NotSupportedException, so member names cannot be
    /// changed through it.
    /// </summary>
    public virtual void SetName(int id, string name)
    {
      throw new NotSupportedException();
    }

    public virtual string GetNotes(int id)
    {
      return EnumeratedTypeMemberRowFor(id).Notes;
    }

    public virtual void SetNotes(int id, string notes)
    {
      EnumeratedTypeMemberRowFor(id).Notes = notes;
    }

    public virtual int GetId(string name)
    {
      return EnumeratedTypeMemberDataBrokerPriv.GetId(MetaDataCache, name, 0);
    }

    public virtual bool IsValidName(string name)
    {
      return true;
    }

    public virtual void Delete(int id)
    {
      MetaDataCache.EnumeratedTypeMember.RemoveEnumeratedTypeMemberRow(EnumeratedTypeMemberRowFor(id));
    }

    public bool IsStandardType(int id)
    {
      EnumeratedTypeMemberRow row = EnumeratedTypeMemberRowFor(id);
      return row.IsStandardType;
    }

    public HmIDCollection SupportedFieldTypeIDs(int attributeEnumeratedTypeMemberId)
    {
      return EnumeratedTypeMemberDataBrokerPriv.SupportedFieldTypeIDs(FieldTypeDataView, attributeEnumeratedTypeMemberId);
    }

    public int NullEnumeratedTypeMemberID
    {
      get { return 0; }
    }

    public virtual int Add(string name, int memberValue, int attributeTypeId)
    {
      return EnumeratedTypeMemberDataBrokerPriv.Add(MetaDataCache, name, memberValue, attributeTypeId);
    }

    public HmIDCollection AddRange(string[] names, int[] values, int attributeSubTypeId)
    {
      return EnumeratedTypeMemberDataBrokerPriv.AddRange(this, names, values, attributeSubTypeId);
    }

    /// <summary>
    /// The key array must follow the view's sort order, field type ID first and member value
    /// second. For example, field type 12 with value 3 is found only if one row has exactly those
    /// two values.
    /// </summary>
    public bool Exists(int attributeTypeId, int value)
    {
      int index = EnumeratedTypeMemberDataView.Find(new object[] { attributeTypeId, value });
      return (index > -1);
    }

    /// <summary>
    /// Relies on the key lookup returning null for an unknown ID. GetFieldTypeID, GetMemberValue
    /// and the other accessors dereference that result directly and fail instead.
    /// </summary>
    public bool Exists(int enumeratedTypeMemberId)
    {
      return EnumeratedTypeMemberRowFor(enumeratedTypeMemberId) != null;
    }

    public int GetFieldTypeID(int enumeratedTypeMemberId)
    {
      return EnumeratedTypeMemberRowFor(enumeratedTypeMemberId).FieldTypeID;
    }

    public int GetMemberValue(int enumeratedTypeMemberId)
    {
      return EnumeratedTypeMemberRowFor(enumeratedTypeMemberId).MemberValue;
    }

    public string[] GetFilteringByProduct(int id)
    {  
      return EnumeratedTypeMemberDataBrokerPriv.GetFilteringByProduct(MetaDataCache, id);
    }

    public void SetFilteringByProduct(int id, string[] products)
    {
      EnumeratedTypeMemberDataBrokerPriv.SetFilteringByProduct(this, id, products);
    }

    public string[] GetFilteringByNumericalEngineType(int id)
    {
      return EnumeratedTypeMemberDataBrokerPriv.GetFilteringByNumericalEngineType(MetaDataCache, id);
    }

    public void SetFilteringByNumericalEngineType(int id, string[] numericalEngineTypes)
    {
      EnumeratedTypeMemberDataBrokerPriv.SetFilteringByNumericalEngineType(this, id, numericalEngineTypes, DataConnection.NumericalEngineTypeDataBroker);
    }

    public DaoEnumeratedTypeMemberDataBrokerBase(IDaoDataConnection dataConnection)
      : base(dataConnection)
    {
    }

    public DaoEnumeratedTypeMemberDataBrokerBase(MetaDataCache metaDataCache) : base(metaDataCache)
    {
    }

    private EnumeratedTypeMemberRow EnumeratedTypeMemberRowFor(int id)
    {
      return MetaDataCache.EnumeratedTypeMember.FindByEnumeratedTypeMemberID(id);
    }

    /// <summary>
    /// Rebuilt when no view exists yet or when MetaDataCache now holds a different
    /// EnumeratedTypeMember table, so a replaced table is never read through an old view. Sorted by
    /// field type ID and member value, which is the key order Exists(int, int) searches with.
    /// </summary>
    private DataView EnumeratedTypeMemberDataView
    {
      get
      {
        if (enumeratedTypeMemberDataView == null || enumeratedTypeMemberDataView.Table != MetaDataCache.EnumeratedTypeMember)
        {
          enumeratedTypeMemberDataView = new DataView(MetaDataCache.EnumeratedTypeMember);
          enumeratedTypeMemberDataView.Sort = "FieldTypeId, MemberValue";
        }

        return enumeratedTypeMemberDataView;
      }
    }

    /// <summary>
    /// Follows the same rebuild rule for the FieldType table and is sorted by
    /// EnumeratedTypeMemberParentID for SupportedFieldTypeIDs.
    /// </summary>
    private DataView FieldTypeDataView
    {
      get
      {
        if (attributeTypeDataView == null || attributeTypeDataView.Table != MetaDataCache.FieldType)
        {
          attributeTypeDataView = new DataView(MetaDataCache.FieldType);
          attributeTypeDataView.Sort = "EnumeratedTypeMemberParentID";
        }

        return attributeTypeDataView;
      }
    }

    #region SQL query statements

    public static void CreateEmptyEnumeratedTypeTable(DaoDatabase database, string tableName, string pkFieldName)
    {
      database.Execute(CreateTableCommandText(tableName, pkFieldName));
    }

    /// <summary>
    /// For table T and key ID this yields CREATE TABLE `T` (`ID` LONG NOT NULL, constraint `T_PK`
    /// primary key (`ID`) ). Both names are inserted exactly as given.
    /// </summary>
    private static string CreateTableCommandText(string tableName, string pkFieldName)
    {
      return string.Format(System.Globalization.CultureInfo.InvariantCulture, "CREATE TABLE `{0}` (`{1}` LONG NOT NULL, constraint `{0}_PK` primary key (`{1}`) );", tableName, pkFieldName);
    }
    #endregion
  }
}
