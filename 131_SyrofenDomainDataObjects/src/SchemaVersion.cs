#region Namespaces

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text;

using Syrofen.Support.Library;
using Syrofen.Support.Support;


#endregion

namespace Syrofen.Domain.DataObjects
{
  public class SchemaVersion : IComparable, ICloneable
  {
    #region Public Functions

    /// <summary>
    /// Compares this schema to another, determining order.
    /// </summary>
    /// <param name="o">The SchemaVersion object to compare to this one.</param>
    /// <returns>An integer indicating the order between this schema and the schema passed in.
    /// A value less than zero means that this schema comes logically before the passed in; greater than zero means that this schema comes logically after passed in; zero means that they are identical.</returns>
    /// <see cref="System.IComparable.CompareTo"/>
    public int CompareTo(object o)
    {
      // Following IComparable, any instance sorts after null.
      if (o == null)
        return 1;

      // Only SchemaVersion, including subclasses, can be compared. Any other type throws
      // ArgumentException.
      if (o as SchemaVersion == null)
        throw new ArgumentException();

      SchemaVersion sv = (SchemaVersion)o;

      if (Major != sv.Major)
      {
        if (Major > sv.Major)
          return 1;
        else
          return -1;
      }
      else if (Minor != sv.Minor)
      {
        if (Minor > sv.Minor)
          return 1;
        else
          return -1;
      }
      else if (Build != sv.Build)
      {
        if (Build > sv.Build)
          return 1;
        else
          return -1;
      }
      else if (Revision != sv.Revision)
      {
        if (Revision > sv.Revision)
          return 1;
        else
          return -1;
      }
      else
        return 0;
    }

    /// <summary>
    /// Returns an identical deep copy of this schema.
    /// </summary>
    /// <returns>A new SchemaVersion.</returns>
    /// <see cref="System.ICloneable.Clone"/>
    public virtual object Clone()
    {
        SchemaVersion sv = new SchemaVersion();
        sv.Major = Major;
        sv.Minor = Minor;
        sv.Build = Build;
        sv.Revision = Revision;
        sv.privMetaDataCache = (MetaDataCache)MetaDataCache.Copy();
        if (extendedProperties != null)
            sv.extendedProperties = (Hashtable)extendedProperties.Clone();
        return sv;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="T:SchemaVersion"/> class.
    /// </summary>
    public SchemaVersion() : this(0,0,0,0)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="T:SchemaVersion"/> class.
    /// </summary>
    /// <param name="version">Version number.</param>
    public SchemaVersion(Version version) : this(version.Major, version.Minor, version.Build, version.Revision)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="T:SchemaVersion"/> class.
    /// </summary>
    /// <param name="major">Major version number.</param>
    /// <param name="minor">Minor version number.</param>
    /// <param name="build">Build number.</param>
    /// <param name="revision">Revision number.</param>
    public SchemaVersion(int major, int minor, int build, int revision)
    {
        this.major = major;
        this.minor = minor;
        this.build = build;
        this.revision = revision;
    }

    /// <summary>
    /// Returns a friendly <see cref="T:System.String"/> for displaying normally. Not parseable.
    /// </summary>
    /// <returns>
    /// An <see cref="T:System.String"/> that represents the current object.
    /// </returns>
    public override string ToString()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder(Major.ToString(CultureInfo.InvariantCulture));
        sb.Append(".");
        sb.Append(Minor.ToString(CultureInfo.InvariantCulture));
        sb.Append(".");
        sb.Append(Build.ToString(CultureInfo.InvariantCulture));
        sb.Append(".");
        sb.Append(Revision.ToString(CultureInfo.InvariantCulture));
        return sb.ToString();
    }

    /// <summary>
    /// Converts this SchemaVersion instance to a Version object.
    /// </summary>
    /// <returns>
    /// Equivalent Version object.
    /// </returns>
    public Version ToVersion()
    {
        // System.Version rejects negative parts with ArgumentOutOfRangeException, so a schema with
        // a negative number cannot be converted.
        return new Version(Major, Minor, Build, Revision);
    }

    /// <summary>
    /// Writes a schema to the <paramref name="bw"/> BinaryWriter.
    /// </summary>
    /// <param name="bw"><see cref="BinaryWriter"/>.</param>
    public void Write(BinaryWriter bw)
    {
      // The stream layout is: four Int32 version parts, the extended properties, then the table
      // section. Read and DeserializeDataSet consume it in exactly this order.
      bw.Write(Major);
      bw.Write(Minor);
      bw.Write(Build);
      bw.Write(Revision);
      WriteExtendedProperties(bw);
      SerializeDataSet(bw);
    }

    /// <summary>
    /// Writes the schema to the writer with a human readable header
    /// to aid in version discovery.
    /// </summary>
    /// <param name="bw">The Binary Writer to write the schema to.</param>
    public void WriteWithHumanReadableHeader(BinaryWriter bw)
    {
      // BinaryWriter writes the string with a length prefix. A reader can show the version text
      // without parsing the rest, and ReadHumanReadableHeader reads it back with ReadString.
      bw.Write(ToString());
      Write(bw);
    }

    /// <summary>
    /// Writes the schema (minus the backend metadata) to the writer with a human
    /// readable header to aid in version discovery and an additional designation
    /// of the version that the UI metadata expires at. 
    /// An expiring version of "3.7" would imply that the user interface
    /// should recognize any schema earlier than version 3.7 is OK to use, and any
    /// schema newer it should show an out of date warning message.
    /// </summary>
    /// <param name="bw">The binary writer to write the schema to.</param>
    /// <param name="uiMetaDataExpiringVersion">The version that the UI
    /// metadata expires at.</param>
    public void WriteUIMetaDataOnly(BinaryWriter bw, Version uiMetaDataExpiringVersion)
    {
      // The expiry property is stored on this instance and stays in ExtendedProperties after the
      // call, so later writes of this schema also carry it.
      ExtendedProperties["HMIUIMetaDataExpiringVersion"] = uiMetaDataExpiringVersion.ToString();
      WriteWithHumanReadableHeader(bw);
    }

    /// <summary>
    /// Reads a schema from the <paramref name="br"/> BinaryReader.
    /// </summary>
    /// <param name="br"><see cref="BinaryReader"/>.</param>
    public void Read(BinaryReader br)
    {
      ReadVersion(br);
      LoadExtendedProperties(br);
      DeserializeDataSet(br);
    }

    /// <summary>
    /// Reads the schema header, assuming the version will be read later using
    /// the ReadVersion method.
    /// </summary>
    /// <param name="br">Binary Schema Writer.</param>
    /// <returns>The human readable text header.</returns>
    public string ReadHumanReadableHeader(BinaryReader br)
    {
      // This only reads past the header text. The numeric version that follows is read by
      // ReadVersion.
      return br.ReadString();
    }

    ///<summary>
    /// Reads the version from the binary reader.
    /// </summary>
    /// <param name="br">Binary Schema Reader.</param>
    public Version ReadVersion(BinaryReader br)
    {
        // Reading the version overwrites this instance's numbers as well as returning them.
        Major = br.ReadInt32();
        Minor = br.ReadInt32();
        Build = br.ReadInt32();
        Revision = br.ReadInt32();
        return new Version(Major, Minor, Build, Revision);
    }

    /// <summary>
    /// Reads the schema from a stream with a human readable version descriptor.
    /// </summary>
    /// <param name="br">Binary Reader that contains the schema and appropriate header.</param>
    public void ReadWithHumanReadableHeader(BinaryReader br)
    {
      ReadHumanReadableHeader(br);
      Read(br);
    }

    /// <summary>
    /// Loads the <paramref name="metaDataCache"/> into the SchemaVersion.
    /// </summary>
    /// <param name="metaDataCache">Meta Data Cache.</param>
    public void LoadMetaDataCache(MetaDataCache metaDataCache)
    {
        // The reference itself is stored, so later changes through either reference affect the
        // same cache.
        privMetaDataCache = metaDataCache;
    }

    /// <summary>
    /// Loads the SchemaVersion with only the UI level information contain in
    /// the uiSchemaOnly parameter leaving back end information intact.
    /// </summary>
    /// <param name="uiSchemaOnly">SchemaVersion that was created with the
    /// WriteUIMetaDataOnly method.</param>
    public void LoadUIMetaDataOnly(SchemaVersion uiSchemaOnly)
    {
      // Make sure uiSchemaOnly is an older or equal schema version number
      if (uiSchemaOnly.ToVersion() > ToVersion())
        throw new ArgumentOutOfRangeException();

      // Check to see if the Extended Properties have the required property
      // and that it is greater than the uiSchemaOnly's version.
      Version expireVersion = new Version((string)uiSchemaOnly.ExtendedProperties["HMIUIMetaDataExpiringVersion"]);
      if (expireVersion < ToVersion())
        throw new ArgumentOutOfRangeException();

      // These are the only tables we need to worry about syncing this way for now
      LoadUIMetaDataOnlyBasic(uiSchemaOnly.MetaDataCache.FieldType,
        this.MetaDataCache.FieldType, new string[] {
          "ProductFiltering",
          "BlankIfReadOnly",
          "RefreshDependentsOnChange",
          "ActionFactoryClassMethod",
          "AssociatedElementTypes",
          "NumericalEngineTypeFiltering",
          "HideInPrototypes",
          "OrderIndex"
        }, new string[] { "Label", "Uuid" });
      LoadUIMetaDataOnlyBasic(uiSchemaOnly.MetaDataCache.ModelingElementFieldType,
        this.MetaDataCache.ModelingElementFieldType, new string[] {
          "ShowInComputeCenter" }, null);
      LoadUIMetaDataOnlyBasic(uiSchemaOnly.MetaDataCache.EnumeratedTypeMember,
        this.MetaDataCache.EnumeratedTypeMember, new string[] {
          "ProductFiltering",
          "NumericalEngineTypeFiltering",
        }, new string[] { "Name", "FieldTypeID" });
      LoadUIMetaDataOnlyBasic(uiSchemaOnly.MetaDataCache.SupportElementType,
        this.MetaDataCache.SupportElementType, new string[] {
          "ProductFiltering",
          "ActionFactoryClassMethod"}, new string[] { "Name" });
      LoadUIMetaDataOnlyBasic(uiSchemaOnly.MetaDataCache.DomainElementType,
        this.MetaDataCache.DomainElementType, new string[] {
          "ProductFiltering", "OrderIndex" }, new string[] { "Name" });
      LoadUIMetaDataOnlyBasic(uiSchemaOnly.MetaDataCache.AlternativeType,
        this.MetaDataCache.AlternativeType, new string[] {
          "ProductFiltering",
          "OrderIndex",
          "HideInUserInterface",
        }, new string[] { "Name" });
      LoadUIMetaDataOnlyBasic(uiSchemaOnly.MetaDataCache.NumericalEngineType,
        this.MetaDataCache.NumericalEngineType, new string[] {
          "ProductFiltering" }, new string[] { "Name" });

      // AcceptChanges runs only after every table was updated without an exception. If a table
      // throws, rows updated in earlier tables stay in the Modified state.
      this.MetaDataCache.AcceptChanges();
    }

    /// <summary>
    /// Compares two Schema Versions.
    /// </summary>
    /// <param name="o">The other <see cref="SchemaVersion"/> object.</param>
    /// <returns>
    /// True if the two objects are the same.
    /// </returns>
    public override bool Equals(object o)
    {
        // The types must match exactly, so a subclass instance never equals a base instance with
        // the same numbers. The metadata cache is not compared.
        if (!(o is SchemaVersion) || GetType() != o.GetType())
            return false;

        SchemaVersion sv = (SchemaVersion)o;

        if (Major != sv.Major || Minor != sv.Minor || Build != sv.Build || Revision != sv.Revision)
            return false;

        return true;
    }

    /// <summary>
    /// Returns a hash code for this schema version.
    /// </summary>
    public override int GetHashCode()
    {
      int hashCode = 0;
      hashCode |= Major & unchecked((int)0xF0000000);
      hashCode |= Minor & 0x0FF00000;
      hashCode |= Build & 0x000FF000;
      hashCode |= Revision & 0x00000FFF;
      return hashCode;
    }

    /// <summary>
    /// Merges the schema.
    /// </summary>
    /// <param name="sv">SchemaVersion to merge into this version.</param>
    /// <param name="domainDataSetTypeID">The domain data set type ID.</param>
    public void Merge(SchemaVersion sv, int domainDataSetTypeID)
    {
      // Name->Name merges
      MergeBasic("NumericFormatter", "Name", null, sv.MetaDataCache.NumericFormatter);

      // Name->ID and ID->ID merges
      MergeBasic("SupportElementType", "Name", "SupportElementTypeID", sv.MetaDataCache.SupportElementType,
        true, false, new string[] { "ActionFactoryClassMethod" });
      // The type tables are merged first. The field merges below locate the local AlternativeType,
      // SupportElementType and DomainElementType by Name and take [0], which throws if the type is
      // missing.
      MergeBasic("AlternativeType", "Name", "AlternativeTypeID", sv.MetaDataCache.AlternativeType);
      MergeBasic("DomainElementType", "Name", "DomainElementTypeID", sv.MetaDataCache.DomainElementType);

      // More Complicated merges
      MergeSupportElementFields(sv.MetaDataCache, domainDataSetTypeID);
      MergeDomainElementFields(sv.MetaDataCache, domainDataSetTypeID);
      // This runs with overrideBaseRowIds, so existing local engine types also get their ID from
      // the name. MergeResultFields later looks engine types up by the source
      // NumericalEngineTypeID unchanged.
      MergeBasic("NumericalEngineType", "Name", "NumericalEngineTypeID", sv.MetaDataCache.NumericalEngineType,
        true, true);
      // Only System modeling-element fields are merged. The source cache's fields are read
      // directly, not through the lazy property.
      MergeModelingElementFields(sv.privMetaDataCache.ModelingElementFieldType, ModelingElementType.All, domainDataSetTypeID);
      // Result record types must exist locally before MergeResultFields, because it resolves each
      // record type by Name and takes [0].
      MergeBasic("ResultRecordType", "Name", null, sv.MetaDataCache.ResultRecordType);
      MergeResultFields(sv.MetaDataCache.ResultRecordFieldType, 
        sv.MetaDataCache.SupportedNumericalEngineType,
        sv.MetaDataCache.DomainElementResultFieldType, 
        domainDataSetTypeID);
      MergeBasic("StoredQuery", "Name", null, sv.MetaDataCache.StoredQuery);
    }

    /// <summary>
    /// Verifies the correctness of the schema.
    /// Throws an error if there is something wrong.
    /// </summary>
    public void CheckDataIntegrity()
    {
      // Check relations
      foreach (DataRelation dr in MetaDataCache.Relations)
      {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < dr.ParentColumns.Length; ++i)
        {
          DataColumn dc = dr.ParentColumns[i];
          sb.Append(dc.ColumnName);
          sb.Append("=");
          if (dc.DataType == typeof(string))
          {
            sb.Append("'{");
            sb.Append(i.ToString());
            sb.Append("}' AND ");
          }
          else
          {
            sb.Append("{");
            sb.Append(i.ToString());
            sb.Append("} AND ");
          }
        }
        // This drops the trailing "AND ". For parent columns ID (int) and Name (string), the
        // filter becomes "ID={0} AND Name='{1}' ".
        sb.Remove(sb.Length - 4, 4);
        string filter = sb.ToString();

        object[] args = new object[dr.ChildColumns.Length];

        foreach (DataRow dchild in dr.ChildTable.Rows)
        {
          bool parentIsNull = false;
          for (int i = 0; i < dr.ChildColumns.Length; ++i)
          {
            DataColumn dc = dr.ChildColumns[i];
            object o = dchild[dc];
            if (o == DBNull.Value)
              parentIsNull = true;
            else
              args[i] = o;
          }

          // A child row with any null foreign-key column is not checked. Values in args from an
          // earlier row can remain, but they are never used for such a row.
          if((!parentIsNull) && dr.ParentTable.Select(String.Format(filter, args)).Length == 0)
            throw new ApplicationException(TextManager.Current
              ["domainCheckIntegrityBrokenRelationship", new string[]{dr.ParentTable.TableName, filter}]);
        }
      }

      // Check columns
      foreach (DataTable dt in MetaDataCache.Tables)
      {
        foreach (DataColumn dc in dt.Columns)
        {
          if (dc.Unique)
          {
            Hashtable uniqueTable = new Hashtable(dt.Rows.Count);
            foreach (DataRow dr in dt.Rows)
            {
              object o = dr[dc];
              // The value itself is the key, so two DBNull values in a unique column are reported
              // as a duplicate.
              if (uniqueTable.ContainsKey(o))
                throw new ApplicationException(TextManager.Current
                  ["domainCheckIntegrityDuplicateKeyValue", new string[]{dt.TableName, dc.ColumnName, o.ToString()}]);
              else
                uniqueTable.Add(o, this);
            }
          }

          if (!dc.AllowDBNull)
          {
            foreach (DataRow dr in dt.Rows)
            {
              object o = dr[dc];
              if (o == DBNull.Value)
                throw new ApplicationException(TextManager.Current
                  ["domainCheckIntegrityInvalidNull", new string[]{dt.TableName, dc.ColumnName}]);
            }
          }

          if (dt.PrimaryKey != null && dt.PrimaryKey.Length > 0)
          {
            Hashtable uniqueTable = new Hashtable(dt.Rows.Count);
            foreach (DataRow dr in dt.Rows)
            {
              // The primary key is checked with nested hashtables, one level per key column. For
              // key (A,B), rows (1,"x"), (1,"y"), (1,"x") build 1→{"x","y"}, and the third row is
              // caught at the last level. The error shows "A,B" and "1,x".
              IDictionary table = uniqueTable;
              for (int i = 0; i < dt.PrimaryKey.Length; ++i)
              {
                DataColumn pkDC = dt.PrimaryKey[i];
                object o = dr[pkDC];
                object existingMatch = table[o];
                if (existingMatch == null)
                {
                  // Previous usages didnt hit this piece of data
                  Hashtable newTable = new Hashtable();
                  table.Add(o, newTable);
                  table = newTable;
                }
                else
                {
                  // A match before the last key column only means the rows share a key prefix.
                  // Only a match at the final level is a duplicate.
                  if (i + 1 == dt.PrimaryKey.Length)
                  {
                    // This was the last one of the primary key, so this is a duplicate
                    StringBuilder sbPKNames = new StringBuilder();
                    StringBuilder sbPKValues = new StringBuilder();
                    foreach (DataColumn debugDC in dt.PrimaryKey)
                    {
                      sbPKNames.Append(debugDC.ColumnName);
                      sbPKNames.Append(",");
                      sbPKValues.Append((dr[debugDC]).ToString());
                      sbPKValues.Append(",");
                    }
                    sbPKNames.Remove(sbPKNames.Length - 1, 1);
                    sbPKValues.Remove(sbPKValues.Length - 1, 1);

                    throw new ApplicationException(TextManager.Current
                      ["domainCheckIntegrityDuplicatePrimaryKey", new string[] {dt.TableName, sbPKNames.ToString(), sbPKValues.ToString()}]);
                  }
                  else
                  {
                    // Check the next primary key level
                    table = (IDictionary)existingMatch;
                  }
                }
              }
            }
          }
        }
      }
    }
    #endregion

    #region Object Properties

    #region Version Numbers

    /// <summary>
    /// Gets or sets the major version number.
    /// </summary>
    /// <value>The major version number.</value>
    public int Major
    {
      get { return major; }
      set { major = value; }
    }

    /// <summary>
    /// Gets or sets the minor version number.
    /// </summary>
    /// <value>The minor version number.</value>
    public int Minor
    {
      get { return minor; }
      set { minor = value; }
    }

    /// <summary>
    /// Gets or sets the build number.
    /// </summary>
    /// <value>The build number.</value>
    public int Build
    {
      get { return build; }
      set { build = value; }
    }

    /// <summary>
    /// Gets or sets the revision number.
    /// </summary>
    /// <value>The revision number.</value>
    public int Revision
    {
      get { return revision; }
      set { revision = value; }
    }
    #endregion

    /// <summary>
    /// Gets the metadata cache.
    /// </summary>
    /// <value>The metadata cache.</value>
    public MetaDataCache MetaDataCache
    {
      get
      {
        if (privMetaDataCache == null)
        {
            privMetaDataCache = new MetaDataCache();
            // The invariant locale is used so that the filters built with invariant formatting are
            // parsed and compared the same way on every machine.
            privMetaDataCache.Locale = System.Globalization.CultureInfo.InvariantCulture;
        }
        return privMetaDataCache;
      }
    }

    /// <summary>
    /// Extended properties of the schema.
    /// </summary>
    /// <remarks>Fields can be added to this dictionary for additional information.</remarks>
    /// <value>The extended properties.</value>
    public IDictionary ExtendedProperties
    {
      get
      {
        if (extendedProperties == null)
          extendedProperties = new Hashtable();
        return extendedProperties;
      }
    }
    #endregion

    #region Operators

    /// <summary>
    /// Compares two schema versions for equality.
    /// </summary>
    /// <param name="v1">The first SchemaVersion object.</param>
    /// <param name="v2">The second SchemaVersion object.</param>
    /// <returns>True if the two objects are equal.</returns>
    public static bool operator == (SchemaVersion v1, SchemaVersion v2)
    {
        // object.Equals is used instead of == so that this operator does not call itself.
        if (object.Equals(v1, null))
        {
            if (object.Equals(v2, null))
                return true;
            return false;
        }

        if (object.Equals(v2, null))
            return false;

        return v1.Equals(v2);
    }

    /// <summary>
    /// Compares if one schema version is greater than another.
    /// </summary>
    /// <param name="v1">The first SchemaVersion object.</param>
    /// <param name="v2">The second SchemaVersion object.</param>
    /// <returns>True if the first parameter is greater than the second.</returns>
    public static bool operator > (SchemaVersion v1, SchemaVersion v2)
    {
      // This swaps the operands into <, which throws ArgumentNullException when the right operand
      // here is null. A null left operand gives false.
      return v2 < v1;
    }

    /// <summary>
    /// Compares if one schema version is greater than or equal to another.
    /// </summary>
    /// <param name="v1">The first SchemaVersion object.</param>
    /// <param name="v2">The second SchemaVersion object.</param>
    /// <returns>True if the first parameter is greater than or equal to the second.</returns>
    public static bool operator >= (SchemaVersion v1, SchemaVersion v2)
    {
      // Same swap as >: a null right operand throws and a null left operand gives false.
      return v2 <= v1;
    }

      /// <summary>
      /// Compares two schema versions for inequality.
      /// </summary>
      /// <param name="v1">The first SchemaVersion object.</param>
      /// <param name="v2">The second SchemaVersion object.</param>
      /// <returns>True if the two objects are not equal.</returns>
      public static bool operator != (SchemaVersion v1, SchemaVersion v2)
      {
          return !(v1 == v2);
      }

      /// <summary>
      /// Compares if one schema version is less than the current version.
      /// </summary>
      /// <param name="v1">The first SchemaVersion object.</param>
      /// <param name="v2">The second SchemaVersion object.</param>
      /// <returns>True if the first parameter is less than the second.</returns>
      public static bool operator < (SchemaVersion v1, SchemaVersion v2)
      {
          // The cast makes this call the overloaded == (a reference check on null) rather than
          // recurse into <.
          if (v1 == null)
              throw new ArgumentNullException();

          return v1.CompareTo(v2) < 0;
      }

      /// <summary>
      /// Compares if one schema version is less than the first, or equal to it.
      /// </summary>
      /// <param name="v1">The first SchemaVersion object.</param>
      /// <param name="v2">The second SchemaVersion object.</param>
      /// <returns>True if the first parameter is less than or equal to the second.</returns>
      public static bool operator <= (SchemaVersion v1, SchemaVersion v2)
      {
          // The cast selects the overloaded == for the null check. A null v2 still works, because
          // CompareTo treats it as smaller.
          if (v1 == null)
              throw new ArgumentNullException();

          return v1.CompareTo(v2) <= 0;
      }

    #endregion

    #region Private Functions

    /// <summary>
    /// Reads all the extended properties from the binary file.
    /// </summary>
    /// <param name="br">BinaryReader that is reading the properties.</param>
    private void LoadExtendedProperties(BinaryReader br)
    {
      // Existing properties are cleared first. A duplicate key in the stream makes Hashtable.Add
      // throw.
      ExtendedProperties.Clear();
      int count = br.ReadInt32();
      for (int i = 0; i < count; ++i)
      {
        string s1 = br.ReadString();
        string s2 = br.ReadString();

        ExtendedProperties.Add(s1, s2);
      }
    }

    /// <summary>
    /// Writes the extended properties to the binary writer.
    /// </summary>
    /// <param name="bw">Binary Writer to write to.</param>
    private void WriteExtendedProperties(BinaryWriter bw)
    {
      // Write out the number of extended properties we have
      bw.Write(ExtendedProperties.Count);

      // Write out the name=value of all the extended properties
      foreach (DictionaryEntry de in ExtendedProperties)
      {
        // Keys and values are written with ToString, and LoadExtendedProperties reads them back as
        // strings. Non-string values come back as strings.
        bw.Write(de.Key.ToString());
        bw.Write(de.Value.ToString());
      }
    }

    /// <summary>
    /// Serializes the meta dataset.
    /// </summary>
    /// <param name="bw">The binary writer to write to.</param>
    private void SerializeDataSet(BinaryWriter bw)
    {
      // Serialize out the column names
      bw.Write(MetaDataCache.Tables.Count);
      // The table names and column names of every table are written before any row data. The
      // reader needs the whole layout before it reads rows.
      for (int i = 0; i < MetaDataCache.Tables.Count; ++i)
      {
        DataTable dt = MetaDataCache.Tables[i];

        // Write out the table name
        bw.Write(dt.TableName);

        // Write out the column names
        bw.Write(dt.Columns.Count);
        for (int j = 0; j < dt.Columns.Count; ++j)
          bw.Write(dt.Columns[j].ColumnName);
      }

      // Serialize out each row
      for (int i = 0; i < MetaDataCache.Tables.Count; ++i)
      {
        DataTable dt = MetaDataCache.Tables[i];
        DataRowCollection drc = dt.Rows;

        // Write out the row count
        bw.Write(drc.Count);

        DataColumnCollection dc = dt.Columns;
        // Values are written row by row in the column order written above. The reader depends on
        // that order matching the column names.
        for (int j = 0; j < drc.Count; ++j)
          for (int k = 0; k < dc.Count; ++k)
            SerializeData(dc[k].DataType, drc[j][k], bw);
      }
    }

    /// <summary>
    /// Serializes a particular value.
    /// </summary>
    /// <param name="type">The .NET data type of the <paramref name="data"/> value.</param>
    /// <param name="data">The value to be serialized.</param>
    /// <param name="bw">The binary writer to write to.</param>
    private void SerializeData(Type type, object data, BinaryWriter bw)
    {
      if (type == typeof(int))
      {
        // DBNull is written as int.MinValue. DeserializeData turns that value back into DBNull, so
        // int.MinValue cannot be stored as a real value.
        if (data == DBNull.Value)
          bw.Write(int.MinValue);
        else
          bw.Write((int)data);
      }
      else if (type == typeof(string))
      {
        // DBNull is written as an empty string. It is read back as "", not DBNull, so null and
        // empty strings are the same after a round trip.
        if (data == DBNull.Value)
          bw.Write(String.Empty);
        else
          bw.Write((string)data);
      }
      else if (type == typeof(bool))
      {
        // A bool column is cast directly, so a DBNull in it throws InvalidCastException here.
        bw.Write((bool)data);
      }
      else if (type == typeof(double))
      {
        // DBNull is written as NaN and read back as NaN, not as DBNull.
        if (data == DBNull.Value)
          bw.Write(double.NaN);
        else
          bw.Write((double)data);
      }
      else if (type == typeof(Guid))
      {
          // DBNull is written as the 16 bytes of Guid.Empty and read back as Guid.Empty. The
          // reader always takes exactly 16 bytes for a Guid.
          if (data == DBNull.Value)
              bw.Write(Guid.Empty.ToByteArray());
          else
              bw.Write(((Guid)data).ToByteArray());
      }
      else
        throw new ApplicationException(TextManager.Current["domainUnsupportedDataSetTypeSchema"]);
    }

    /// <summary>
    /// Deserializes the MetaDataCache.
    /// </summary>
    /// <param name="br">Reader to write from.</param>
    private void DeserializeDataSet(BinaryReader br)
    {
      // We are overwriting the data with a new one, so clear the old one first
      MetaDataCache.Clear();
      // Constraint checks are turned off so that tables can be filled in stream order, whatever
      // their parent/child relations, and rows need not satisfy keys while loading.
      MetaDataCache.EnforceConstraints = false;

      // Deserialize column names
      int tableCount = br.ReadInt32();

      string[] tableNames = new string[tableCount];
      string[][] columnNames = new string[tableCount][];
      for (int i = 0; i < tableNames.Length; ++i)
      {
        tableNames[i] = br.ReadString();

        int columnCount = br.ReadInt32();

        string[] columns = new string[columnCount];
        columnNames[i] = columns;
        for (int j = 0; j < columns.Length; ++j)
          columns[j] = br.ReadString();
      }

      // Deserialize out each row
      for (int i = 0; i < tableNames.Length; ++i)
      {
        // Read the row count
        int rowCount = br.ReadInt32();

        // A table with no rows is never looked up by name. A table named in the stream but absent
        // locally is therefore only a problem when it carries rows.
        if (rowCount == 0)
          continue;

        DataTable dt = MetaDataCache.Tables[tableNames[i]];

        dt.BeginLoadData();

        string[] colNames = columnNames[i];
        DataColumn[] dcs = new DataColumn[colNames.Length];
        for (int k = 0; k < dcs.Length; ++k)
        {
          // Columns are matched by name, not position, so the local table may order its columns
          // differently from the stream. Values are still read in the stream's column order.
          dcs[k] = dt.Columns[colNames[k]];
          if (dcs[k] == null)
          {
              // When the local table has no column with one of these two names, the value is
              // loaded into ActionFactoryClassMethod. If both names are present, the one later in
              // the stream overwrites the earlier one in the same row.
              if (colNames[k] == "ActionFactoryClassName" || colNames[k] == "ActionMethodName")
                  dcs[k] = dt.Columns["ActionFactoryClassMethod"];
          }
            
        }

        for (int j = 0; j < rowCount; ++j)
        {
          DataRow dr = dt.NewRow();
          for (int k = 0; k < dcs.Length; ++k)
            dr[dcs[k]] = DeserializeData(dcs[k].DataType, br);
          dt.Rows.Add(dr);
        }
        // AcceptChanges marks the loaded rows Unchanged, so a freshly read schema has no pending
        // changes.
        dt.AcceptChanges();
        dt.EndLoadData();
      }
    }

    /// <summary>
    /// Deserializes a particular value from the binary reader.
    /// </summary>
    /// <param name="type">The .NET type to deserialize.</param>
    /// <param name="br">The binary reader to read from.</param>
    /// <returns>The deserialized value.</returns>
    private object DeserializeData(Type type, BinaryReader br)
    {
      if (type == typeof(int))
      {
        int returnInt = br.ReadInt32();
        // int.MinValue is the null marker written by SerializeData, so a stored int.MinValue comes
        // back as DBNull.
        if (returnInt == int.MinValue)
          return DBNull.Value;
        else
          return returnInt;
      }
      else if (type == typeof(string))
      {
        return br.ReadString();
      }
      else if (type == typeof(bool))
      {
        return br.ReadBoolean();
      }
      else if (type == typeof(double))
      {
        return br.ReadDouble();
      }
      else if (type == typeof(Guid))
      {
          return new Guid(br.ReadBytes(16));
      }
      else
        throw new ApplicationException(TextManager.Current["domainUnsupportedDataSetTypeSchema"]);
    }

    /// <summary>
    /// Merges all values found in the <paramref name="externalTable"/> by matching 
    /// names with the <paramref name="keyColumnName"/> column against 
    /// the <paramref name="tableName"/> table.
    /// </summary>
    /// <param name="tableName">Table to be modified.</param>
    /// <param name="keyColumnName">Column of the table <paramref name="tableName"/> that the <paramref name="externalTable"/> should match against.</param>
    /// <param name="keyColumnID">ID Column of the table <paramref name="tableName"/> that will be generated by the hash of the unique <paramref name="keyColumnName"/>.  Currently, this function will only attempt to update the <paramref name="keyColumnID"/> on new entries to the <paramref name="tableName"/> table.  It will not update pre-existing entries in the <paramref name="tableName"/> table.</param>
    /// <param name="externalTable">The external table to searh for values from.</param>
    private void MergeBasic(string tableName, string keyColumnName, string keyColumnID, DataTable externalTable)
    {
      MergeBasic(tableName, keyColumnName, keyColumnID, externalTable, false, false);
    }

    /// <summary>
    /// Merges all values found in the <paramref name="externalTable"/> by matching 
    /// names with the <paramref name="keyColumnName"/> column against 
    /// the <paramref name="tableName"/> table.
    /// </summary>
    /// <param name="tableName">Table to be modified.</param>
    /// <param name="keyColumnName">Column of the table <paramref name="tableName"/> that the <paramref name="externalTable"/> should match against.</param>
    /// <param name="keyColumnID">ID Column of the table <paramref name="tableName"/> that will be generated by the hash of the unique <paramref name="keyColumnName"/>.  Currently, this function will only attempt to update the <paramref name="keyColumnID"/> on new entries to the <paramref name="tableName"/> table.  It will not update pre-existing entries in the <paramref name="tableName"/> table.</param>
    /// <param name="externalTable">The external table to searh for values from.</param>
    /// <param name="overrideRowValuesIfFound">If true, this function will override values in the local <paramref name="tableName"/> table with values found in the <paramref name="externalTable"/>.</param>
    /// <param name="overrideBaseRowIds">If true, will override keyColumnID value of locally found rows with the hash of the <paramref name="keyColumnName"/> value.</param>
    private void MergeBasic(string tableName, string keyColumnName, string keyColumnID, DataTable externalTable, 
        bool overrideRowValuesIfFound, bool overrideBaseRowIds)
    {
      MergeBasic(tableName, keyColumnName, keyColumnID, externalTable, overrideRowValuesIfFound, overrideBaseRowIds, null);
    }

    private void MergeBasic(string tableName, string keyColumnName, string keyColumnID, DataTable externalTable, 
        bool overrideRowValuesIfFound, bool overrideBaseRowIds, string[] fieldsToOverrideOnlyIfNotBlankInExternalTable)
    {
      DataTable table = MetaDataCache.Tables[tableName];
      table.BeginLoadData();

      foreach (DataRow dr in externalTable.Rows)
      {
        // Rows are matched by key value through a DataTable filter. Under the cache's invariant
        // locale, a key that appears twice locally gives several matches.
        DataRow[] drFind = table.Select(String.Format(CultureInfo.InvariantCulture, "{0} = '{1}'", keyColumnName, dr[keyColumnName]));
        if (drFind.Length == 0)
        {
          DataRow newRow = table.NewRow();
          CopyRowBasic(dr, newRow);

          // A new row gets its ID from StringLibrary.GetHashCode of the name, not from the source
          // row's ID. The key column must hold a string because of the cast.
          if (keyColumnID != null)
            newRow[keyColumnID] = StringLibrary.GetHashCode((string)dr[keyColumnName]);

          table.Rows.Add(newRow);
        }
        else if (overrideRowValuesIfFound)
        {
          // When the name matches more than one local row, nothing is overridden, because no
          // single target can be chosen.
          if (drFind.Length != 1)
            continue;

          DataRow newRow = drFind[0];
          CopyRowBasic(dr, newRow, fieldsToOverrideOnlyIfNotBlankInExternalTable);
          // An existing row's ID is replaced only when both overrideRowValuesIfFound and
          // overrideBaseRowIds are set. Rows matched without override keep all their values.
          if (overrideBaseRowIds)
          {
            if (keyColumnID != null)
            {
              newRow[keyColumnID] = StringLibrary.GetHashCode((string)dr[keyColumnName]);
            }
          }
        }
      }

      table.EndLoadData();
    }

    /// <summary>
    /// Copies all values from the <paramref name="sourceRow"/> into the <paramref name="targetRow"/>.
    /// AutoIncrement columns are not copied to the new row.
    /// </summary>
    /// <param name="sourceRow">The source row.</param>
    /// <param name="targetRow">The target row.</param>
    private void CopyRowBasic(DataRow sourceRow, DataRow targetRow)
    {
      CopyRowBasic(sourceRow, targetRow, null);
    }

    /// <summary>
    /// Copies all values from the <paramref name="sourceRow"/> into the <paramref name="targetRow"/>.
    /// AutoIncrement columns are not copied to the target row.
    /// </summary>
    /// <param name="sourceRow">The source row.</param>
    /// <param name="targetRow">The target row.</param>
    /// <param name="fieldsToOverrideOnlyIfNotBlankInExternalTable">Fields to override only if not blank in the source row.  If this field is null, or blank, this argument has no effect.</param>
    private void CopyRowBasic(DataRow sourceRow, DataRow targetRow, string[] fieldsToOverrideOnlyIfNotBlankInExternalTable)
    {
      // Columns are taken from the source table by name, so every source column must exist in the
      // target table, or the indexer throws.
      foreach (DataColumn dc in sourceRow.Table.Columns)
      {
        // AutoIncrement columns are skipped so that the target table assigns its own IDs. The new
        // ID is what callers read back and record in the maps.
        if (dc.AutoIncrement)
          continue;

        // Columns in this list are copied only when that cannot blank out data. A null target is
        // always overwritten. A non-null target is kept when the source is DBNull. A non-empty
        // target string is kept when the source string is empty. For example, target "X" with
        // source "" keeps "X", and target DBNull with source "" becomes "". Because && binds
        // tighter than ||, the first null test and the string test are separate alternatives.
        if (fieldsToOverrideOnlyIfNotBlankInExternalTable != null && 
            fieldsToOverrideOnlyIfNotBlankInExternalTable.Length > 0 &&
            Array.IndexOf<string>(fieldsToOverrideOnlyIfNotBlankInExternalTable, dc.ColumnName) > -1)
        {
            // Is this value different?
            if (!targetRow.IsNull(dc.ColumnName) && // We always want to overwrite nulls
                sourceRow.IsNull(dc.ColumnName) || // Is one of the field values null?
                // If this is a string value, do not overwrite a non-empty value
                // with an empty string:
                (dc.DataType == typeof(string) && 
                !targetRow.IsNull(dc.ColumnName) && 
                !String.IsNullOrEmpty((string)targetRow[dc.ColumnName]) && 
                !sourceRow.IsNull(dc.ColumnName) && 
                String.IsNullOrEmpty((string)sourceRow[dc.ColumnName])))
            continue;
        }

        targetRow[dc.ColumnName] = sourceRow[dc.ColumnName];
      }
    }

    private void MergeReferencedType(MetaDataCache.FieldTypeRow newFieldTypeRow, MetaDataCache.FieldTypeRow sourceFieldTypeRow, int domainDataSetTypeID)
    {
        // The reference always points at the merge's domain data set type, whatever the source
        // used.
        newFieldTypeRow.ReferencedDataSetTypeId = domainDataSetTypeID;
        newFieldTypeRow.ReferencedElementType = sourceFieldTypeRow.ReferencedElementType;

        // We don't need to find the reference if one doesn't exist.
        if (sourceFieldTypeRow.IsReferencedTypeIdNull())
            return;

        MetaDataCache cache = (MetaDataCache)sourceFieldTypeRow.Table.DataSet;

        // Map the domain id to the local one
        if (sourceFieldTypeRow.ReferencedElementType == ReferencedElementType.DomainElement.ToString())
        {
            MetaDataCache.DomainElementTypeRow domainElementRow = cache.DomainElementType.FindByDomainElementTypeID(sourceFieldTypeRow.ReferencedTypeId);
            DataRow[] searchRows = MetaDataCache.DomainElementType.Select(String.Format(CultureInfo.InvariantCulture, "Name = '{0}'", domainElementRow.Name));
            // If no local type has the referenced name, the source ID is kept unchanged.
            if (searchRows.Length == 0)
                newFieldTypeRow.ReferencedTypeId = sourceFieldTypeRow.ReferencedTypeId;
            else
                newFieldTypeRow.ReferencedTypeId = ((MetaDataCache.DomainElementTypeRow)searchRows[0]).DomainElementTypeID;
        }
        else if (sourceFieldTypeRow.ReferencedElementType == ReferencedElementType.SupportElement.ToString())
        {
            MetaDataCache.SupportElementTypeRow supportElementRow = cache.SupportElementType.FindBySupportElementTypeID(sourceFieldTypeRow.ReferencedTypeId);
            DataRow[] searchRows = MetaDataCache.SupportElementType.Select(String.Format(CultureInfo.InvariantCulture, "Name = '{0}'", supportElementRow.Name));
            if (searchRows.Length == 0)
                newFieldTypeRow.ReferencedTypeId = sourceFieldTypeRow.ReferencedTypeId;
            else
                newFieldTypeRow.ReferencedTypeId = ((MetaDataCache.SupportElementTypeRow)searchRows[0]).SupportElementTypeID;
        }
    }

    private void MergeModelingElementFields(MetaDataCache.ModelingElementFieldTypeDataTable modelingElementFields, ModelingElementType type, 
        int domainDataSetTypeID)
    {
        string mfType = type.ToString();

        IDictionary<int, int> oldFieldTypeIDsToNewIDsMap = new Dictionary<int, int>(modelingElementFields.Count);
        foreach (MetaDataCache.ModelingElementFieldTypeRow sourceMEFRow in modelingElementFields.Rows)
        {
            // Only rows of the requested modeling element type are merged. Rows that already exist
            // under the same type, element ID and name are left untouched.
            if (sourceMEFRow.ModelingElementType != mfType)
                continue;

            MetaDataCache.ModelingElementFieldTypeRow newMefRow = MetaDataCache.ModelingElementFieldType.FindByModelingElementTypeElementTypeIDName(mfType, sourceMEFRow.ElementTypeID, sourceMEFRow.Name);
            if (newMefRow != null)
                continue;

            MetaDataCache.FieldTypeRow newFieldRow = MergeFieldBasic(sourceMEFRow.FieldTypeRow, oldFieldTypeIDsToNewIDsMap);
            MetaDataCache.ModelingElementFieldTypeRow newModelingFieldTypeRow = MetaDataCache.ModelingElementFieldType.AddModelingElementFieldTypeRow(
                newFieldRow, mfType, sourceMEFRow.ElementTypeID, sourceMEFRow.Name,
                (!sourceMEFRow.IsShowInComputeCenterNull() && sourceMEFRow.ShowInComputeCenter));

            switch ((FieldDataType)newFieldRow.FieldDataType)
            {
                case FieldDataType.Collection:
                    MetaDataCache.FieldTypeRow countFieldTypeRow = GetCachedCountFieldType(sourceMEFRow.FieldTypeRow);
                    MetaDataCache.FieldTypeRow newCountFieldTypeRow = MergeFieldBasic(countFieldTypeRow, oldFieldTypeIDsToNewIDsMap);
                    // A collection field gets a companion Int field named Name + "Count",
                    // registered under the same element.
                    MetaDataCache.ModelingElementFieldTypeRow newModelingCountFieldTypeRow = MetaDataCache.ModelingElementFieldType.AddModelingElementFieldTypeRow(
                        newCountFieldTypeRow, mfType, sourceMEFRow.ElementTypeID, sourceMEFRow.Name + "Count",
                        (!sourceMEFRow.IsShowInComputeCenterNull() && sourceMEFRow.ShowInComputeCenter));
                    MergeCollectionFields(newFieldRow, (MetaDataCache.FieldTypeRow[]) sourceMEFRow.FieldTypeRow.Table.Select(String.Format(CultureInfo.InvariantCulture, "CollectionFieldTypeID = {0}", sourceMEFRow.FieldTypeID)),
                        oldFieldTypeIDsToNewIDsMap, domainDataSetTypeID);
                    break;
                case FieldDataType.Integer:
                    // Inside the switch, continue moves on to the next source row. The field row
                    // and modeling row added above are kept without a formatter ID.
                    if (sourceMEFRow.FieldTypeRow.IsNumericFormatterIDNull())
                        continue;
                    // The formatter is found by Name in this cache, which needs NumericFormatter
                    // merged first. If none matches, [0] throws.
                    MetaDataCache.NumericFormatterRow[] newNumericFormatterRow = (MetaDataCache.NumericFormatterRow[])this.MetaDataCache.NumericFormatter.Select(string.Format("Name = '{0}'", sourceMEFRow.FieldTypeRow.NumericFormatterRow.Name));
                    newFieldRow.NumericFormatterID = newNumericFormatterRow[0].NumericFormatterID;
                    break;
                case FieldDataType.Enumerated:
                    MergeEnumeratedTypes(sourceMEFRow.FieldTypeRow.GetEnumeratedTypeMemberRows(), FieldTypeDataBrokerPriv.GetSharedEnumeratedMemberFieldTypeRows((MetaDataCache)sourceMEFRow.Table.DataSet, sourceMEFRow.FieldTypeID), newFieldRow, null, null);
                    break;
                case FieldDataType.Referenced:
                    // Check for DomainElement references at all.
                    MergeReferencedType(newFieldRow, sourceMEFRow.FieldTypeRow, domainDataSetTypeID);
                    break;
            }
        }
    }

    internal delegate MetaDataCache.FieldTypeRow MergeFieldTypeRowDelegate(MetaDataCache.FieldTypeRow fieldTypeRow,
      MergeFieldTypeRowState mergeState);

    internal class MergeFieldTypeRowState
    {
      #region Fields (4)

      /// <summary>
      /// This holds what a merge callback needs to add a routed field type. MergeEnumeratedTypes
      /// clears SpecificRow before each call.
      /// </summary>
      public int DomainDataSetTypeID;
      public IDictionary<int, int> OldFieldTypeIDsToNewIDsMap;
      public DataRow SpecificRow;
      public DataRow ExtraContextRow;

      #endregion Fields

      public MergeFieldTypeRowState(DataRow specificRow, DataRow extraContextRow, int domainDataSetTypeID, IDictionary<int, int> oldFieldTypeIDsToNewIDsMap)
      {
        SpecificRow = specificRow;
        ExtraContextRow = extraContextRow;
        DomainDataSetTypeID = domainDataSetTypeID;
        OldFieldTypeIDsToNewIDsMap = oldFieldTypeIDsToNewIDsMap;
      }
    }

    private MetaDataCache.FieldTypeRow MergeSupportElementFieldTypeRow(MetaDataCache.FieldTypeRow fieldTypeRow, 
      MergeFieldTypeRowState state)
    {
      return MergeSupportElementFieldTypeRow(fieldTypeRow, state.SpecificRow, state.ExtraContextRow, state.DomainDataSetTypeID, state.OldFieldTypeIDsToNewIDsMap);
    }

    private MetaDataCache.FieldTypeRow MergeSupportElementFieldTypeRow(MetaDataCache.FieldTypeRow fieldTypeRow, DataRow specificRow, DataRow extraContextRow, 
      int domainDataSetTypeID, IDictionary<int, int> oldFieldTypeIDsToNewIDsMap)
    {
      // With no specific routed row, the first SupportElementFieldType row of the field type is
      // used. This is the case when called back for a shared enumeration member.
      MetaDataCache.SupportElementFieldTypeRow routedFieldType = specificRow != null ? (MetaDataCache.SupportElementFieldTypeRow)specificRow :
        fieldTypeRow.GetSupportElementFieldTypeRows()[0];
      // The context row is the local SupportElementType that the new routed field is attached to.
      MetaDataCache.SupportElementTypeRow supportElementForProduct = (MetaDataCache.SupportElementTypeRow)extraContextRow;

      MetaDataCache.FieldTypeRow newFieldRow = MergeFieldBasic(routedFieldType.FieldTypeRow, oldFieldTypeIDsToNewIDsMap);
      
      MetaDataCache.SupportElementFieldTypeRow newRoutedFieldType = MetaDataCache.SupportElementFieldType.AddSupportElementFieldTypeRow(
        newFieldRow, supportElementForProduct, routedFieldType.Name);

      switch ((FieldDataType)newFieldRow.FieldDataType)
      {
        case FieldDataType.Collection:
          MetaDataCache.FieldTypeRow countFieldTypeRow = GetCachedCountFieldType(fieldTypeRow);
          MetaDataCache.FieldTypeRow newCountFieldTypeRow = MergeFieldBasic(countFieldTypeRow, oldFieldTypeIDsToNewIDsMap);
          MetaDataCache.SupportElementFieldType.AddSupportElementFieldTypeRow(
            newCountFieldTypeRow, supportElementForProduct, routedFieldType.Name + "Count");
          MergeCollectionFields(newFieldRow, (MetaDataCache.FieldTypeRow[]) routedFieldType.FieldTypeRow.Table.Select(String.Format(CultureInfo.InvariantCulture, "CollectionFieldTypeID = {0}", routedFieldType.FieldTypeID)),
            oldFieldTypeIDsToNewIDsMap, domainDataSetTypeID);
          break;
        case FieldDataType.Integer:
          if (!routedFieldType.FieldTypeRow.IsNumericFormatterIDNull())
          {
              MetaDataCache.NumericFormatterRow[] newNumericFormatterRow = (MetaDataCache.NumericFormatterRow[])this.MetaDataCache.NumericFormatter.Select(string.Format("Name = '{0}'", routedFieldType.FieldTypeRow.NumericFormatterRow.Name));
              newFieldRow.NumericFormatterID = newNumericFormatterRow[0].NumericFormatterID;
          }
          break;
        case FieldDataType.Enumerated:
          MergeEnumeratedTypes(routedFieldType.FieldTypeRow.GetEnumeratedTypeMemberRows(), FieldTypeDataBrokerPriv.GetSharedEnumeratedMemberFieldTypeRows((MetaDataCache)routedFieldType.Table.DataSet, routedFieldType.FieldTypeID), newFieldRow,
            MergeSupportElementFieldTypeRow, new MergeFieldTypeRowState(specificRow, extraContextRow, domainDataSetTypeID, oldFieldTypeIDsToNewIDsMap));
          break;
        case FieldDataType.Referenced:
            // Check for DomainElement references at all.
            MergeReferencedType(newFieldRow, routedFieldType.FieldTypeRow, domainDataSetTypeID);
        
          break;
        default:
          break;
      }

      return newFieldRow;
    }

    private void MergeSupportElementFields(MetaDataCache metaDataCache, int domainDataSetTypeID)
    {
        MetaDataCache.SupportElementFieldTypeDataTable otherElementFieldTable = metaDataCache.SupportElementFieldType;
        IDictionary<int, int> oldFieldTypeIDsToNewIDsMap = new Dictionary<int,int>(otherElementFieldTable.Count);
      foreach (MetaDataCache.SupportElementFieldTypeRow oeftr in otherElementFieldTable.Rows)
      {
        // The local support element type is found by the source type's Name. Merge runs the
        // SupportElementType merge earlier so this [0] finds it.
        MetaDataCache.SupportElementTypeRow newSupportElement = (MetaDataCache.SupportElementTypeRow)MetaDataCache.SupportElementType.Select(String.Format(CultureInfo.InvariantCulture, "Name = '{0}'", oeftr.SupportElementTypeRow.Name))[0];

        MetaDataCache.SupportElementFieldTypeRow newRoutedFieldTypeRow = MetaDataCache.SupportElementFieldType.FindBySupportElementTypeIDName(newSupportElement.SupportElementTypeID, oeftr.Name);
        if (newRoutedFieldTypeRow == null)
          MergeSupportElementFieldTypeRow(oeftr.FieldTypeRow, oeftr, newSupportElement, domainDataSetTypeID, oldFieldTypeIDsToNewIDsMap);
        else
        {
          // Override the default value
          newRoutedFieldTypeRow.FieldTypeRow.DefaultValue = oeftr.FieldTypeRow.DefaultValue;
          
          if (newRoutedFieldTypeRow.FieldTypeRow.FieldDataType == (int)FieldDataType.Enumerated) 
          {
            // The indexer is used rather than Add because this field type already exists locally.
            // It maps the source ID onto the existing local row, so later enumeration parent
            // lookups resolve to it.
            oldFieldTypeIDsToNewIDsMap[oeftr.FieldTypeID] = newRoutedFieldTypeRow.FieldTypeID;
            MetaDataCache.EnumeratedTypeMemberRow[] etmr = 
              oeftr.FieldTypeRow.GetEnumeratedTypeMemberRows();
              MergeEnumeratedTypes(etmr, FieldTypeDataBrokerPriv.GetSharedEnumeratedMemberFieldTypeRows(
                           metaDataCache, oeftr.FieldTypeID), 
              newRoutedFieldTypeRow.FieldTypeRow, 
              MergeSupportElementFieldTypeRow,
              new MergeFieldTypeRowState(oeftr, newSupportElement, domainDataSetTypeID, oldFieldTypeIDsToNewIDsMap));
          }

          // Override the action method
          if (!oeftr.FieldTypeRow.IsActionFactoryClassMethodNull()
            && !String.IsNullOrEmpty(oeftr.FieldTypeRow.ActionFactoryClassMethod))
            newRoutedFieldTypeRow.FieldTypeRow.ActionFactoryClassMethod =
              oeftr.FieldTypeRow.ActionFactoryClassMethod;

          // Override the associated element types
          if (!oeftr.FieldTypeRow.IsAssociatedElementTypesNull()
            && !String.IsNullOrEmpty(oeftr.FieldTypeRow.AssociatedElementTypes))
            newRoutedFieldTypeRow.FieldTypeRow.AssociatedElementTypes =
              oeftr.FieldTypeRow.AssociatedElementTypes;

          // Override the product filtering
          if (!oeftr.FieldTypeRow.IsProductFilteringNull()
            && !String.IsNullOrEmpty(oeftr.FieldTypeRow.ProductFiltering))
            newRoutedFieldTypeRow.FieldTypeRow.ProductFiltering =
              oeftr.FieldTypeRow.ProductFiltering;

          // Override the blank if read-only
          newRoutedFieldTypeRow.FieldTypeRow.BlankIfReadOnly =
            oeftr.FieldTypeRow.BlankIfReadOnly;

          // Override the refresh dependents on change
          newRoutedFieldTypeRow.FieldTypeRow.RefreshDependentsOnChange =
            oeftr.FieldTypeRow.RefreshDependentsOnChange;
        }
      }
    }

    private MetaDataCache.FieldTypeRow MergeDomainElementFieldTypeRow(MetaDataCache.FieldTypeRow fieldTypeRow,
      MergeFieldTypeRowState state)
    {
      return MergeDomainElementFieldTypeRow(fieldTypeRow, state.SpecificRow, state.ExtraContextRow, state.DomainDataSetTypeID, state.OldFieldTypeIDsToNewIDsMap);
    }

    private MetaDataCache.FieldTypeRow MergeDomainElementFieldTypeRow(MetaDataCache.FieldTypeRow fieldTypeRow, DataRow specificRow, DataRow extraContextRow,
      int domainDataSetTypeID, IDictionary<int, int> oldFieldTypeIDsToNewIDsMap)
    {
      MetaDataCache.DomainElementFieldTypeRow routedFieldType = specificRow != null ? (MetaDataCache.DomainElementFieldTypeRow)specificRow :
        fieldTypeRow.GetDomainElementFieldTypeRows()[0];
      MetaDataCache.AlternativeTypeRow supportedAlternativeType = (MetaDataCache.AlternativeTypeRow)extraContextRow;

      MetaDataCache.FieldTypeRow newFieldRow = MergeFieldBasic(fieldTypeRow, oldFieldTypeIDsToNewIDsMap);
      MetaDataCache.DomainElementFieldTypeRow newRoutedFieldTypeRow = 
          MetaDataCache.DomainElementFieldType.AddDomainElementFieldTypeRow(
          newFieldRow, supportedAlternativeType, routedFieldType.Name);

      // Each pair links a source routed row to its new local copy. For a collection, the Count
      // companion is added too, so the SupportedDomainElementType links below are copied for both.
      List<GenericPair<MetaDataCache.DomainElementFieldTypeRow, MetaDataCache.DomainElementFieldTypeRow>> additionalRoutedFields =
          new List<GenericPair<MetaDataCache.DomainElementFieldTypeRow, MetaDataCache.DomainElementFieldTypeRow>>(1);
      additionalRoutedFields.Add(new GenericPair<MetaDataCache.DomainElementFieldTypeRow,MetaDataCache.DomainElementFieldTypeRow>(routedFieldType, newRoutedFieldTypeRow));

      switch ((FieldDataType)newFieldRow.FieldDataType)
      {
        case FieldDataType.Collection:
          MetaDataCache.FieldTypeRow countFieldTypeRow = GetCachedCountFieldType(fieldTypeRow);
          MetaDataCache.FieldTypeRow newCountFieldTypeRow = MergeFieldBasic(countFieldTypeRow, oldFieldTypeIDsToNewIDsMap);
          additionalRoutedFields.Add(new GenericPair<MetaDataCache.DomainElementFieldTypeRow, MetaDataCache.DomainElementFieldTypeRow>(
              countFieldTypeRow.GetDomainElementFieldTypeRows()[0],
              MetaDataCache.DomainElementFieldType.AddDomainElementFieldTypeRow(newCountFieldTypeRow, supportedAlternativeType, routedFieldType.Name + "Count")));
          MergeCollectionFields(newFieldRow, (MetaDataCache.FieldTypeRow[]) fieldTypeRow.Table.Select(String.Format(CultureInfo.InvariantCulture, "CollectionFieldTypeID = {0}", fieldTypeRow.FieldTypeID)),
            oldFieldTypeIDsToNewIDsMap, domainDataSetTypeID);
          break;
        case FieldDataType.Integer:
          if (!fieldTypeRow.IsNumericFormatterIDNull())
          {
              MetaDataCache.NumericFormatterRow[] newNumericFormatterRow = (MetaDataCache.NumericFormatterRow[])this.MetaDataCache.NumericFormatter.Select(string.Format("Name = '{0}'", routedFieldType.FieldTypeRow.NumericFormatterRow.Name));
              newFieldRow.NumericFormatterID = newNumericFormatterRow[0].NumericFormatterID;
          }
          break;
        case FieldDataType.Enumerated:
          MergeEnumeratedTypes(fieldTypeRow.GetEnumeratedTypeMemberRows(), 
              FieldTypeDataBrokerPriv.GetSharedEnumeratedMemberFieldTypeRows((MetaDataCache)routedFieldType.Table.DataSet, 
                                                                          routedFieldType.FieldTypeID), 
              newFieldRow,
            MergeDomainElementFieldTypeRow, new MergeFieldTypeRowState(specificRow, extraContextRow, domainDataSetTypeID, oldFieldTypeIDsToNewIDsMap));
          break;
            case FieldDataType.Referenced:
            // Check for DomainElement references at all.
            MergeReferencedType(newFieldRow, fieldTypeRow, domainDataSetTypeID);

          break;
        default:
          break;
      }

      // Manage the relationship entries...
      foreach (GenericPair<MetaDataCache.DomainElementFieldTypeRow, MetaDataCache.DomainElementFieldTypeRow> newRoutedFieldType in additionalRoutedFields)
      {
          MetaDataCache.DomainElementFieldTypeRow routedFieldRow = newRoutedFieldType.First;
          MetaDataCache.SupportedDomainElementTypeRow[] supportedDomainElementRows = 
              routedFieldRow.GetSupportedDomainElementTypeRows();
          foreach (MetaDataCache.SupportedDomainElementTypeRow sdetr in supportedDomainElementRows)
          {
              MetaDataCache.DomainElementTypeRow domainElementProduct =
                  (MetaDataCache.DomainElementTypeRow)MetaDataCache.DomainElementType.Select(String.Format(CultureInfo.InvariantCulture, "Name = '{0}'", sdetr.DomainElementTypeRow.Name))[0];

              // Domain element types are matched by Name. The new link joins the local domain
              // element type to the new routed row, not to the source row.
              MetaDataCache.SupportedDomainElementType.AddSupportedDomainElementTypeRow(domainElementProduct, newRoutedFieldType.Second);
          }
      }

      return newFieldRow;
    }

    private void MergeDomainElementFields(MetaDataCache metaDataCache, int domainDataSetTypeID)
    {
        IDictionary<int, int> oldFieldTypeIDsToNewIDsMap = new Dictionary<int, int>(metaDataCache.DomainElementFieldType.Count);
      foreach (MetaDataCache.DomainElementFieldTypeRow oeftr in metaDataCache.DomainElementFieldType.Rows)
      {
        // The local alternative type is found by Name, which Merge prepares by merging
        // AlternativeType first.
        MetaDataCache.AlternativeTypeRow newAlternativeType = (MetaDataCache.AlternativeTypeRow)MetaDataCache.AlternativeType.Select(String.Format(CultureInfo.InvariantCulture, "Name = '{0}'", oeftr.AlternativeTypeRow.Name))[0];

        MetaDataCache.DomainElementFieldTypeRow newRoutedFieldTypeRow = MetaDataCache.DomainElementFieldType.FindByAlternativeTypeIDName(newAlternativeType.AlternativeTypeID, oeftr.Name);
        if (newRoutedFieldTypeRow == null)
          MergeDomainElementFieldTypeRow(oeftr.FieldTypeRow, oeftr, newAlternativeType, domainDataSetTypeID, oldFieldTypeIDsToNewIDsMap);
        else
        {
          // Override the default value
          newRoutedFieldTypeRow.FieldTypeRow.DefaultValue = oeftr.FieldTypeRow.DefaultValue;

          if (newRoutedFieldTypeRow.FieldTypeRow.FieldDataType == (int)FieldDataType.Enumerated)
          {
            // The indexer is used rather than Add because the local row already exists. The map
            // then sends the source ID to that row for later parent-member lookups.
            oldFieldTypeIDsToNewIDsMap[oeftr.FieldTypeID] = newRoutedFieldTypeRow.FieldTypeID;
            MergeEnumeratedTypes(oeftr.FieldTypeRow.GetEnumeratedTypeMemberRows(), 
                FieldTypeDataBrokerPriv.GetSharedEnumeratedMemberFieldTypeRows(metaDataCache, oeftr.FieldTypeID), 
              newRoutedFieldTypeRow.FieldTypeRow,
              MergeDomainElementFieldTypeRow,
              new MergeFieldTypeRowState(oeftr, newAlternativeType, domainDataSetTypeID, oldFieldTypeIDsToNewIDsMap));
          }

          // Override the action method
          if (!oeftr.FieldTypeRow.IsActionFactoryClassMethodNull()
            && !String.IsNullOrEmpty(oeftr.FieldTypeRow.ActionFactoryClassMethod))
            newRoutedFieldTypeRow.FieldTypeRow.ActionFactoryClassMethod =
              oeftr.FieldTypeRow.ActionFactoryClassMethod;

          // Override the associated element types
          if (!oeftr.FieldTypeRow.IsAssociatedElementTypesNull()
            && !String.IsNullOrEmpty(oeftr.FieldTypeRow.AssociatedElementTypes))
            newRoutedFieldTypeRow.FieldTypeRow.AssociatedElementTypes =
              oeftr.FieldTypeRow.AssociatedElementTypes;

          // Override the product filtering
          if (!oeftr.FieldTypeRow.IsProductFilteringNull()
            && !String.IsNullOrEmpty(oeftr.FieldTypeRow.ProductFiltering))
            newRoutedFieldTypeRow.FieldTypeRow.ProductFiltering =
              oeftr.FieldTypeRow.ProductFiltering;

          // Override the blank if read-only
          newRoutedFieldTypeRow.FieldTypeRow.BlankIfReadOnly =
            oeftr.FieldTypeRow.BlankIfReadOnly;

          // Override the refresh dependents on change
          newRoutedFieldTypeRow.FieldTypeRow.RefreshDependentsOnChange =
            oeftr.FieldTypeRow.RefreshDependentsOnChange;
        }
      }
    }

    private void MergeResultFields(MetaDataCache.ResultRecordFieldTypeDataTable resultRecordFields, 
      MetaDataCache.SupportedNumericalEngineTypeDataTable supportedNumericalEngineTypes,
      MetaDataCache.DomainElementResultFieldTypeDataTable supportedDomainElementTypes,
      int domainDataSetTypeID)
    {
      IDictionary<int, int> oldFieldTypeIDsToNewIDsMap = new Dictionary<int,int>(resultRecordFields.Rows.Count);
      foreach (MetaDataCache.ResultRecordFieldTypeRow rrftr in resultRecordFields.Rows)
      {
        // The local result record type is found by Name. Merge adds missing record types just
        // before this runs.
        MetaDataCache.ResultRecordTypeRow newResultRecordType = (MetaDataCache.ResultRecordTypeRow)MetaDataCache.ResultRecordType.Select(String.Format(CultureInfo.InvariantCulture, "Name = '{0}'", rrftr.ResultRecordTypeRow.Name))[0];

        MetaDataCache.ResultRecordFieldTypeRow newRoutedFieldTypeRow = MetaDataCache.ResultRecordFieldType.FindByResultRecordTypeIDName(newResultRecordType.ResultRecordTypeID, rrftr.Name);
        if (newRoutedFieldTypeRow == null)
        {
          MetaDataCache.FieldTypeRow newFieldRow = MergeFieldBasic(rrftr.FieldTypeRow, oldFieldTypeIDsToNewIDsMap);
          MetaDataCache.ResultRecordFieldType.AddResultRecordFieldTypeRow(newFieldRow, newResultRecordType, 
            rrftr.Name, 
            rrftr.IsTimeVariant, 
            rrftr.IsExpressionNull() ? String.Empty : rrftr.Expression, 
            rrftr.IsExpressionTypeNull() ? 0 : rrftr.ExpressionType);

          switch ((FieldDataType)newFieldRow.FieldDataType)
          {
            case FieldDataType.Collection:
              MergeCollectionFields(newFieldRow, (MetaDataCache.FieldTypeRow[]) rrftr.FieldTypeRow.Table.Select(String.Format(CultureInfo.InvariantCulture, "CollectionFieldTypeID = {0}", rrftr.ResultFieldTypeID)),
                        oldFieldTypeIDsToNewIDsMap, domainDataSetTypeID);
              break;
            case FieldDataType.Integer:
                // continue skips the rest of this source row. The field rows added above stay
                // without a formatter ID.
                if (rrftr.FieldTypeRow.IsNumericFormatterIDNull())
                    continue;
                MetaDataCache.NumericFormatterRow[] newNumericFormatterRow = (MetaDataCache.NumericFormatterRow[])this.MetaDataCache.NumericFormatter.Select(string.Format("Name = '{0}'", rrftr.FieldTypeRow.NumericFormatterRow.Name));
                newFieldRow.NumericFormatterID = newNumericFormatterRow[0].NumericFormatterID;
              break;
            case FieldDataType.Enumerated:
              MergeEnumeratedTypes(rrftr.FieldTypeRow.GetEnumeratedTypeMemberRows(), 
                  FieldTypeDataBrokerPriv.GetSharedEnumeratedMemberFieldTypeRows((MetaDataCache)rrftr.Table.DataSet,rrftr.ResultFieldTypeID), 
                  newFieldRow, null, null);
              break;
            default:
              break;
          }
        }
      }

      // Now go through and fix up supporting records for NumericalEngineField References
      foreach (MetaDataCache.SupportedNumericalEngineTypeRow snetr in supportedNumericalEngineTypes.Rows)
      {
        int localNumericalEngineFieldTypeID;

        // A field merged in this call is found in the map. A field that already existed locally is
        // found by its record type name and field name instead.
        if (!oldFieldTypeIDsToNewIDsMap.TryGetValue(snetr.NumericalEngineFieldTypeID, out localNumericalEngineFieldTypeID))
        {
            MetaDataCache.ResultRecordTypeRow resultRecordType = (MetaDataCache.ResultRecordTypeRow)MetaDataCache.ResultRecordType.Select(String.Format(CultureInfo.InvariantCulture, "Name = '{0}'", snetr.ResultRecordFieldTypeRow.ResultRecordTypeRow.Name))[0];
            localNumericalEngineFieldTypeID = MetaDataCache.ResultRecordFieldType.FindByResultRecordTypeIDName(resultRecordType.ResultRecordTypeID, snetr.ResultRecordFieldTypeRow.Name).ResultFieldTypeID;
        }

        // A link is added only when the local pair is missing. The engine type ID is taken from
        // the source unchanged.
        if (MetaDataCache.SupportedNumericalEngineType.FindByNumericalEngineTypeIDNumericalEngineFieldTypeID(snetr.NumericalEngineTypeID, localNumericalEngineFieldTypeID) == null)
        {
          MetaDataCache.NumericalEngineTypeRow newNumericalEngineType = MetaDataCache.NumericalEngineType.FindByNumericalEngineTypeID(snetr.NumericalEngineTypeID);
          if(newNumericalEngineType != null)
          {
              MetaDataCache.SupportedNumericalEngineType.AddSupportedNumericalEngineTypeRow(newNumericalEngineType,
                MetaDataCache.FieldType.FindByFieldTypeID(localNumericalEngineFieldTypeID).GetResultRecordFieldTypeRows()[0]);
            
          }
          else
          {
              // A missing engine type does not stop the merge: the link is skipped and a warning
              // is traced.
              TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "MergeResultFields", "NumericalEngineTypeID mismatch during Schema merging");
          }
        }
      }

      // And supporting records for DomainElementResult Relationships
      foreach (MetaDataCache.DomainElementResultFieldTypeRow deftr in supportedDomainElementTypes)
      {
        int localFieldTypeID;
        if (!oldFieldTypeIDsToNewIDsMap.TryGetValue(deftr.ResultFieldTypeID, out localFieldTypeID))
        {
          MetaDataCache.ResultRecordTypeRow resultRecordType = (MetaDataCache.ResultRecordTypeRow)MetaDataCache.ResultRecordType.Select(String.Format(CultureInfo.InvariantCulture, "Name = '{0}'", deftr.ResultRecordFieldTypeRow.ResultRecordTypeRow.Name))[0];
          localFieldTypeID = MetaDataCache.ResultRecordFieldType.FindByResultRecordTypeIDName(resultRecordType.ResultRecordTypeID, deftr.ResultRecordFieldTypeRow.Name).ResultFieldTypeID;
        }

        MetaDataCache.DomainElementTypeRow newDomainElementType = (MetaDataCache.DomainElementTypeRow)MetaDataCache.DomainElementType.Select(String.Format(CultureInfo.InvariantCulture, "Name = '{0}'", deftr.DomainElementTypeRow.Name))[0];

        // We don't want to accidently fix a Data Corruption problem.
        //   If a value already exists, and we don't want to create a new one.
        if (MetaDataCache.DomainElementResultFieldType.FindByDomainElementTypeIDResultFieldTypeID(
            newDomainElementType.DomainElementTypeID, localFieldTypeID) == null)
        {
          // The record type is looked up by Name again, and the local result field is found by
          // record type ID and field name. That local row is what the new link points to.
          MetaDataCache.ResultRecordTypeRow newResultRecordType = (MetaDataCache.ResultRecordTypeRow)MetaDataCache.ResultRecordType.Select(String.Format(CultureInfo.InvariantCulture, "Name = '{0}'", deftr.ResultRecordFieldTypeRow.ResultRecordTypeRow.Name))[0];
			    
          MetaDataCache.DomainElementResultFieldType.AddDomainElementResultFieldTypeRow(
            newDomainElementType,
            MetaDataCache.ResultRecordFieldType.FindByResultRecordTypeIDName(
              newResultRecordType.ResultRecordTypeID, deftr.ResultRecordFieldTypeRow.Name));
        }
      }
    }
  
    /// <summary>
    /// Gets the cached count field type.
    /// </summary>
    /// <remarks>
    /// Assumes the count field type is immediately proceeding the collection type.
    /// </remarks>
    private MetaDataCache.FieldTypeRow GetCachedCountFieldType(MetaDataCache.FieldTypeRow collectionFieldType)
    {
        // The count field is found by position, not by name: it must have the ID right after its
        // collection field and hold an Int. For example, collection field type 120 must be
        // followed by Int field type 121. Any other data type throws ArgumentException.
        int fieldTypeID = collectionFieldType.FieldTypeID + 1;

        MetaDataCache.FieldTypeRow countFieldType = ((MetaDataCache.FieldTypeDataTable)collectionFieldType.Table).FindByFieldTypeID(
          fieldTypeID);
        if(countFieldType.FieldDataType != (int)FieldDataType.Integer)
            throw new ArgumentException();

        return countFieldType;
    }

    /// <summary>
    /// Merges the field into the field type table, and copies the enumerated types if it is of type enumerated field type.
    /// </summary>
    /// <param name="fieldRow">The field row.</param>
    /// <param name="oldFieldTypeIDsToNewIDsMap">A map of the externally acquired field type ids to our local values.  
    /// Sometimes, we need the new value after a move, but don't have it.</param>
    private MetaDataCache.FieldTypeRow MergeFieldBasic(MetaDataCache.FieldTypeRow fieldRow, IDictionary<int, int> oldFieldTypeIDsToNewIDsMap)
    {
      MetaDataCache.FieldTypeRow newFieldRow = MetaDataCache.FieldType.NewFieldTypeRow();
      CopyRowBasic(fieldRow, newFieldRow);

      // Set up the Enumerated Type Member Relationship (if any)
      if (fieldRow.EnumeratedTypeMemberParentID != 0)
      {
        // The parent enumeration member is found again by name and by the new ID of its field
        // type. That field type's source ID must already be in the map, or the indexer throws
        // KeyNotFoundException. If no local member matches, [0] throws.
        MetaDataCache.EnumeratedTypeMemberRow oldEnumeratedTypeMemberRow = ((MetaDataCache.EnumeratedTypeMemberDataTable)fieldRow.Table.DataSet.Tables["EnumeratedTypeMember"]).FindByEnumeratedTypeMemberID(fieldRow.EnumeratedTypeMemberParentID);
        MetaDataCache.EnumeratedTypeMemberRow newEnumeratedTypeMemberRow = (MetaDataCache.EnumeratedTypeMemberRow)
          MetaDataCache.EnumeratedTypeMember.Select(String.Format(CultureInfo.InvariantCulture, "Name = '{0}' AND FieldTypeID = {1}", oldEnumeratedTypeMemberRow.Name, oldFieldTypeIDsToNewIDsMap[oldEnumeratedTypeMemberRow.FieldTypeID]))[0];
        newFieldRow.EnumeratedTypeMemberParentID = newEnumeratedTypeMemberRow.EnumeratedTypeMemberID;
      }

      MetaDataCache.FieldType.AddFieldTypeRow(newFieldRow);
      // Dictionary.Add throws if this source field type was already merged into the same map. Each
      // source row can therefore be merged through MergeFieldBasic only once per map.
      oldFieldTypeIDsToNewIDsMap.Add(fieldRow.FieldTypeID, newFieldRow.FieldTypeID);
      return newFieldRow;
    }

    /// <summary>
    /// Merges the enumerated types.
    /// </summary>
    /// <param name="enumTypeRows">The enum type rows.</param>
    /// <param name="sharedEnumTypeRows">Enumerated members of this field type.</param>
    /// <param name="newFieldTypeRow">The new field type row.</param>
    /// <param name="mergeFieldTypeRowCallback">The callback to call if a MergeFieldTypeRow is requested.</param>
    /// <param name="mergeState">State to pass to the mergeFieldTypeRowCallback method.</param>
    private void MergeEnumeratedTypes(MetaDataCache.EnumeratedTypeMemberRow[] enumTypeRows, IList<MetaDataCache.SharedEnumeratedMemberFieldTypeRow> sharedEnumTypeRows, MetaDataCache.FieldTypeRow newFieldTypeRow, 
      MergeFieldTypeRowDelegate mergeFieldTypeRowCallback, MergeFieldTypeRowState mergeState)
    {
      // Local members are indexed by Name. Source members with the same name update the existing
      // member in place instead of adding a second one.
      MetaDataCache.EnumeratedTypeMemberRow[] localEnumTypeRows = newFieldTypeRow.GetEnumeratedTypeMemberRows();
      // Hash all the values of the target set staring from zero
      IDictionary localEnumTypeValues = new Hashtable(localEnumTypeRows.Length);
      foreach (MetaDataCache.EnumeratedTypeMemberRow etmr in localEnumTypeRows)
        localEnumTypeValues[etmr.Name] = etmr;

      // Insert or update each local type with its source
      IDictionary enumeratedTypeIDMap = new Hashtable(enumTypeRows.Length);
      for (int i = 0; i < enumTypeRows.Length; ++i)
      {
        MetaDataCache.EnumeratedTypeMemberRow localRow = (MetaDataCache.EnumeratedTypeMemberRow)localEnumTypeValues[enumTypeRows[i].Name];

        if (localRow == null)
        {
          localRow = MetaDataCache.EnumeratedTypeMember.NewEnumeratedTypeMemberRow();
          CopyRowBasic(enumTypeRows[i], localRow);
          // The copy brought the source FieldTypeID along, so the new member is reattached to the
          // local field type before it is added.
          localRow.FieldTypeID = newFieldTypeRow.FieldTypeID;
          MetaDataCache.EnumeratedTypeMember.AddEnumeratedTypeMemberRow(localRow);
        }
        else
        {
          CopyRowBasic(enumTypeRows[i], localRow);
          // CopyRowBasic has just copied the source FieldTypeID, so it is set back to the local
          // field type here. Without this the member would point at a field type ID from the other
          // schema.
          localRow.FieldTypeID = newFieldTypeRow.FieldTypeID;
        }
        // This records source member ID → local member ID. The shared-member links further down
        // are rebuilt through this map, so it must hold an entry for every source member they
        // reference.
        enumeratedTypeIDMap[enumTypeRows[i].EnumeratedTypeMemberID] = localRow.EnumeratedTypeMemberID;
      }

      // With no shared members nothing more is needed, and the callback and state are never used.
      // This is why some callers pass null for both.
      if (sharedEnumTypeRows.Count == 0)
          return;

      Dictionary<int, MetaDataCache.FieldTypeRow> sharedTypeCache = new Dictionary<int,MetaDataCache.FieldTypeRow>(sharedEnumTypeRows.Count);
      for (int i = 0; i < sharedEnumTypeRows.Count; ++i)
      {
        MetaDataCache.FieldTypeRow newFieldRow = null;
        // Each distinct shared field type is merged only once. Further members that share it reuse
        // the same new row, so no duplicate field types are created.
        if (!sharedTypeCache.TryGetValue(sharedEnumTypeRows[i].FieldTypeID, out newFieldRow))
        {
          // SpecificRow is cleared before each callback, so the merge callback takes the first
          // routed row of the shared field type instead of the routed row the caller started from.
          mergeState.SpecificRow = null;
            newFieldRow = mergeFieldTypeRowCallback(
            sharedEnumTypeRows[i].FieldTypeRow,
            mergeState);

          sharedTypeCache.Add(sharedEnumTypeRows[i].FieldTypeID, newFieldRow);
        }


        MetaDataCache.SharedEnumeratedMemberFieldTypeRow senmftr = MetaDataCache.SharedEnumeratedMemberFieldType.NewSharedEnumeratedMemberFieldTypeRow();
        senmftr.FieldTypeRow = newFieldRow;
        // The link is rebuilt from local rows: the merged shared field type and the local member
        // found through the ID map.
        senmftr.EnumeratedTypeMemberID = (int)enumeratedTypeIDMap[sharedEnumTypeRows[i].EnumeratedTypeMemberID];

        MetaDataCache.SharedEnumeratedMemberFieldType.AddSharedEnumeratedMemberFieldTypeRow(
          senmftr);

      }
    }

    /// <summary>
    /// Merges the collection fields.
    /// </summary>
    /// <param name="parentCollectionRow">The parent collection row.</param>
    /// <param name="collectionRows">The collection rows.</param>
    /// <param name="oldFieldTypeIDsToNewIDsMap">The old field type ids to new ids map.</param>
    /// <param name="domainDataSetTypeID">The domain data set type ID.</param>
    private void MergeCollectionFields(MetaDataCache.FieldTypeRow parentCollectionRow, MetaDataCache.FieldTypeRow[] collectionRows, 
      IDictionary<int, int> oldFieldTypeIDsToNewIDsMap, int domainDataSetTypeID)
    {
      foreach (MetaDataCache.FieldTypeRow cfr in collectionRows)
      {
        MetaDataCache.FieldTypeRow newFieldRow = MergeFieldBasic(cfr, oldFieldTypeIDsToNewIDsMap);
        // Child fields are reattached to the new parent collection, replacing the source parent ID
        // copied above.
        newFieldRow.CollectionFieldTypeID = parentCollectionRow.FieldTypeID;

        // The child's collection name comes from its first CollectionFieldType row in the source.
        // The source must have at least one, or [0] throws.
        MetaDataCache.CollectionFieldType.AddCollectionFieldTypeRow(newFieldRow, cfr.GetCollectionFieldTypeRows()[0].Name);

        switch ((FieldDataType)newFieldRow.FieldDataType)
        {
          case FieldDataType.Referenced:
              // Check for DomainElement references at all.
              MergeReferencedType(newFieldRow, cfr, domainDataSetTypeID);

            break;
          case FieldDataType.Enumerated:
            MergeEnumeratedTypes(cfr.GetEnumeratedTypeMemberRows(), 
                FieldTypeDataBrokerPriv.GetSharedEnumeratedMemberFieldTypeRows((MetaDataCache)cfr.Table.DataSet, cfr.FieldTypeID), 
                newFieldRow,
              delegate(MetaDataCache.FieldTypeRow fieldTypeRow, MergeFieldTypeRowState state)
              {
                // Shared field types under a collection are copied plain, without any routed row.
                // They are still recorded in the map so later parent lookups resolve.
                MetaDataCache.FieldTypeRow tempNewFieldRow = MetaDataCache.FieldType.NewFieldTypeRow();
                CopyRowBasic(fieldTypeRow, tempNewFieldRow);

                MetaDataCache.FieldType.AddFieldTypeRow(tempNewFieldRow);
                state.OldFieldTypeIDsToNewIDsMap.Add(fieldTypeRow.FieldTypeID, tempNewFieldRow.FieldTypeID);
                return tempNewFieldRow;
              },
              new MergeFieldTypeRowState(null, null, domainDataSetTypeID, oldFieldTypeIDsToNewIDsMap));
            break;
          default:
            break;
        }
      }
    }

    /// <summary>
    /// Loads the UI only metadata.
    /// </summary>
    /// <param name="fromTable">From table.</param>
    /// <param name="toTable">To table.</param>
    /// <param name="uiOnlyColumnNames">Columns to copy from <paramref name="fromTable"/>.</param>
    /// <param name="extraColumnsToCompare">Columns that must be equal in both tables, or null.</param>
    private void LoadUIMetaDataOnlyBasic(DataTable fromTable, DataTable toTable, string[] uiOnlyColumnNames, string[] extraColumnsToCompare)
    {
      // Both tables must have the same name and share the primary key columns, the UI columns and
      // the check columns. Any mismatch throws ArgumentException before a row is touched.
      if (fromTable.TableName != toTable.TableName)
        throw new ArgumentException();

      // Get the primary key values
      DataColumn[] primaryKeys = toTable.PrimaryKey;
      DataColumn[] primaryKeysFromTable = new DataColumn[primaryKeys.Length];
      for (int i = 0; i < primaryKeys.Length; ++i)
      {
        primaryKeysFromTable[i] = fromTable.Columns[primaryKeys[i].ColumnName];

        // Make sure the primary key is on both tables
        if (primaryKeysFromTable[i] == null)
          throw new ArgumentException();
      }

      // Get the columns we care about loading
      DataColumn[] toTableUIOnlyColumn = new DataColumn[uiOnlyColumnNames.Length];
      DataColumn[] fromTableUIOnlyColumn = new DataColumn[uiOnlyColumnNames.Length];
      for (int i = 0; i < uiOnlyColumnNames.Length; ++i)
      {
        toTableUIOnlyColumn[i] = toTable.Columns[uiOnlyColumnNames[i]];
        fromTableUIOnlyColumn[i] = fromTable.Columns[uiOnlyColumnNames[i]];

        // Make sure this column is on both tables
        if (toTableUIOnlyColumn[i] == null)
          throw new ArgumentException();
        if (fromTableUIOnlyColumn[i] == null)
          throw new ArgumentException();
      }

      // Get the columns we assume are equal
      DataColumn[] toTableEqualCheckColumn = null;
      DataColumn[] fromTableEqualCheckColumn = null;
      if (extraColumnsToCompare != null)
      {
        toTableEqualCheckColumn = new DataColumn[extraColumnsToCompare.Length];
        fromTableEqualCheckColumn = new DataColumn[toTableEqualCheckColumn.Length];
        for (int i = 0; i < extraColumnsToCompare.Length; ++i)
        {
          toTableEqualCheckColumn[i] = toTable.Columns[extraColumnsToCompare[i]];
          fromTableEqualCheckColumn[i] = fromTable.Columns[extraColumnsToCompare[i]];
          if (toTableEqualCheckColumn[i] == null)
            throw new ArgumentException();
          if (fromTableEqualCheckColumn[i] == null)
            throw new ArgumentException();
        }
      }

      // Loop through every row of the "UI" data set and see if
      // we need to update any data for it.
      object[] searchParams = new object[primaryKeys.Length];
      toTable.BeginLoadData();
      foreach (DataRow fromRow in fromTable.Rows)
      {
        // Get the primary keys for the row
        for (int i = 0; i < primaryKeys.Length; ++i)
          searchParams[i] = fromRow[primaryKeysFromTable[i]];

        // Look for a matching row
        DataRow toRow = toTable.Rows.Find(searchParams);
        // Every row of the UI copy must already exist locally by primary key. UI-only loading
        // never adds rows.
        if (toRow == null)
          throw new ArgumentException();

        // If there are extra check columns, make sure they are also equal
        if (toTableEqualCheckColumn != null)
        {
          for (int i = 0; i < toTableEqualCheckColumn.Length; ++i)
          {
            object fromValue = fromRow[fromTableEqualCheckColumn[i]];
            object toValue = toRow[toTableEqualCheckColumn[i]];
            // If the name or ID columns differ for the same key, an ArgumentException is thrown
            // instead of copying UI values onto the wrong row.
            if (!(fromValue.Equals(toValue) || ((fromValue is string) && (((string)fromValue) == ((string)toValue)))))
                throw new ArgumentException();
          }
        }
        
        // Overwrite all the columns we care about
        toRow.BeginEdit();
        bool dirtyRow = false;
        for (int i = 0; i < uiOnlyColumnNames.Length; ++i)
        {
          object fromValue = fromRow.IsNull(fromTableUIOnlyColumn[i]) ? DBNull.Value : fromRow[fromTableUIOnlyColumn[i]];
          object toValue = toRow.IsNull(toTableUIOnlyColumn[i]) ? DBNull.Value : toRow[toTableUIOnlyColumn[i]];
          // Nulls are normalised to DBNull, and only values that differ are written.
          if (!fromValue.Equals(toValue))
          {
            toRow[toTableUIOnlyColumn[i]] = fromValue;
            // A row is committed only when something changed. CancelEdit leaves unchanged rows in
            // their current state, so they do not show as modified.
            dirtyRow = true;
          }
        }

        // Commit or abort the updating of the row
        if (dirtyRow)
          toRow.EndEdit();
        else
          toRow.CancelEdit();
      }
      toTable.EndLoadData();
    }
    #endregion

    #region Private Fields

    private Hashtable extendedProperties;
    private int major, minor, build, revision;
    MetaDataCache privMetaDataCache = null;

    #endregion
  }
}
