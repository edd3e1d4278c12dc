/*
 * Extends the generic alternative-record broker so that setting the HMIGeometry field also stamps
 * the record. OnSetValue updates the HMIGeometryOpenNumberModified column of that alternative and
 * element row with the connection's HMITotalNumberOfOpens extended property. Only geometry field
 * changes are logged. The geometry field type ID is looked up from the alternative type and
 * cached.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Syrofen.Support.Support;
using System.Data.Common;
using Syrofen.Domain.DataObjects.Sqlite.SchemaUpdate;
using Syrofen.SQLite;
using System.Data;
using Syrofen.Support.User;
using System.Globalization;

namespace Syrofen.Domain.DataObjects.Sqlite
{
  public class SqliteGeometryAlternativeRecordDataBroker : SqliteGenericAlternativeRecordDataBroker
  {
    public SqliteGeometryAlternativeRecordDataBroker(ISqliteDataConnection dataConnection, int alternativeTypeID, int domainElementTypeID)
      : base(dataConnection, alternativeTypeID, domainElementTypeID)
    { }

    protected override void OnSetValue(int domainElementID, int alternativeID, int fieldTypeID)
    {
      if (fieldTypeID == this.GeometryFieldTypeID)
      {
        SQLiteCommand cmd;
        // The cache key includes the element type and field type IDs, so each combination builds
        // its command text once, and later calls reuse it with new parameter values.
        this.CachedCommand(
          "SqliteGeometryAlternativeRecordDataBroker.SetValue-" + this.DomainElementTypeID + "-" + fieldTypeID,
          delegate(CommandTextContext context, out DbParameter[] parameters)
          {
            parameters = new DbParameter[] {
              this.NewParameter("@FieldValue", DbType.Int32),
              this.NewParameter("@AlternativeID", DbType.Int32),
              this.NewParameter("@DomainElementID", DbType.Int32)};
            return string.Format(CultureInfo.InvariantCulture,
              "UPDATE `{0}` SET `{1}` = @FieldValue WHERE AlternativeID = @AlternativeID AND DomainElementID = @DomainElementID;",
              this.DataTableNameForFieldTypeID(fieldTypeID),
              "HMIGeometryOpenNumberModified"
              );
          }, null, out cmd);
        cmd.Parameters["@AlternativeID"].Value = alternativeID;
        cmd.Parameters["@DomainElementID"].Value = domainElementID;
        cmd.Parameters["@FieldValue"].Value = this.DataConnection.GetExtendedPropertyValue("HMITotalNumberOfOpens");
        // Exactly one row must be updated. Zero rows, such as when no record exists for this
        // alternative and element, or several rows raise ArgumentException.
        if (1 != cmd.ExecuteNonQuery()) throw new ArgumentException();
      }
    }

    protected override bool ShouldLogSetValue(int fieldTypeID)
    {
      return fieldTypeID == this.GeometryFieldTypeID;
    }

    int m_geometryFieldTypeID;
    int GeometryFieldTypeID
    {
      get
      {
        // Zero marks the ID as not yet resolved, so a lookup that returns 0 is repeated on every
        // read.
        if (this.m_geometryFieldTypeID == 0) this.m_geometryFieldTypeID =
          this.DataConnection.DomainElementFieldTypeDataBroker.GetId(
            "HMIGeometry", this.AlternativeTypeID);
        return this.m_geometryFieldTypeID;
      }
    }
  }
}
