/*
 * Works on the product list, the schema properties and the standard field types of a domain data
 * set type. Changing products requires a connection in schema edit mode, and every product call
 * except Products also requires the given id to equal the connection's active data set type,
 * throwing ArgumentException otherwise. Two schema properties are stored as named rows and are
 * read and written through paired getters and setters. AddGlobalFieldTypes registers the built-in
 * fields for all modeling element types, plus the fields for selection sets and embedded sticky
 * objects.
 */
using System.Collections.Generic;

using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects
{
  public static class DomainDataSetTypeDataBrokerPriv
  {
    /// <summary>
    /// The mode check runs first, then the id check, both before any change. The new row records
    /// whether the StandardElementTypePermission check in DataLibrary passes.
    /// </summary>
    public static void AddProduct(IDomainDataSetTypeDataBroker broker, int domainDataSetTypeID, string name)
    {
      if(broker.Connection.ConnectionMode != ConnectionMode.SchemaEdit)
      {
        throw new System.ApplicationException(TextManager.Current["ex_SchemaEditModeRequired"]);
      }
      if(domainDataSetTypeID != broker.Connection.ActiveDataSetTypeID)
      {
        throw new System.ArgumentException();
      }
      broker.MetaDataCache.Product.AddProductRow(name, DataLibrary.IsStandardElementType());
    }

    public static bool ProductExists(IDomainDataSetTypeDataBroker broker, int domainDataSetTypeID, string productName)
    {
      // Only the id is checked, so this works outside schema edit mode; a name with no row gives
      // false.
      if(domainDataSetTypeID != broker.Connection.ActiveDataSetTypeID)
      {
        throw new System.ArgumentException();
      }
      return broker.MetaDataCache.Product.FindByName(productName) != null;
    }

    public static IList<string> Products(IDomainDataSetTypeDataBroker broker, int domainDataSetTypeID)
    {
      // Reads the Name column of each product row, in row order, with no mode or id check.
      IList<string> names = new List<string>(broker.MetaDataCache.Product.Rows.Count);
      for(int i = 0; i < broker.MetaDataCache.Product.Rows.Count; i++)
      {
        names.Add((string)broker.MetaDataCache.Product.Rows[i]["Name"]);
      }
      return names;
    }

    public static void DeleteProduct(IDomainDataSetTypeDataBroker broker, int domainDataSetTypeID, string productName)
    {
      // After the same checks as AddProduct, the row found by name is marked deleted through
      // DataRow.Delete, which removes it outright if it was added since the last AcceptChanges.
      if(broker.Connection.ConnectionMode != ConnectionMode.SchemaEdit)
      {
        throw new System.ApplicationException(TextManager.Current["ex_SchemaEditModeRequired"]);
      }
      if(domainDataSetTypeID != broker.Connection.ActiveDataSetTypeID)
      {
        throw new System.ArgumentException();
      }
      broker.MetaDataCache.Product.FindByName(productName).Delete();
    }

    public static string GetMainNumericalEngineTypeName(MetaDataCache schema)
    {
      // Returns null both when the property row is absent and when its Value is null, so callers
      // cannot tell the two cases apart.
      MetaDataCache.SchemaPropertiesRow schemaPropRow = schema.SchemaProperties.FindByName("HMIMainNumericalEngineTypeName");
      if(schemaPropRow == null)
      {
        return null;
      }
      if(schemaPropRow.IsValueNull())
      {
        return null;
      }
      return schemaPropRow.Value;
    }

    public static void SetMainNumericalEngineTypeName(MetaDataCache schema, string name)
    {
      // Adds a row only for a non-null name. Clearing an existing property nulls its Value and
      // keeps the row, and clearing a missing one does nothing.
      MetaDataCache.SchemaPropertiesRow schemaPropRow = schema.SchemaProperties.FindByName("HMIMainNumericalEngineTypeName");
      if(schemaPropRow == null)
      {
        if(name != null)
        {
          schema.SchemaProperties.AddSchemaPropertiesRow("HMIMainNumericalEngineTypeName", name);
        }
      }
      else
      {
        if(name == null)
        {
          schemaPropRow.SetValueNull();
        }
        else
        {
          schemaPropRow.Value = name;
        }
      }
    }

    public static string GetMainTextResourceAssemblyName(MetaDataCache schema)
    {
      // Follows the same rules as GetMainNumericalEngineTypeName, for the property that names the
      // main text resource assembly.
      MetaDataCache.SchemaPropertiesRow schemaPropRow = schema.SchemaProperties.FindByName("HMIMainTextResourceAssemblyName");
      if(schemaPropRow == null)
      {
        return null;
      }
      if(schemaPropRow.IsValueNull())
      {
        return null;
      }
      return schemaPropRow.Value;
    }

    public static void SetMainTextResourceAssemblyName(MetaDataCache schema, string assemblyName)
    {
      // Follows the same add, update and clear rules as SetMainNumericalEngineTypeName, applied to
      // the text resource assembly property.
      MetaDataCache.SchemaPropertiesRow schemaPropRow = schema.SchemaProperties.FindByName("HMIMainTextResourceAssemblyName");
      if(schemaPropRow == null)
      {
        if(assemblyName != null)
        {
          schema.SchemaProperties.AddSchemaPropertiesRow("HMIMainTextResourceAssemblyName", assemblyName);
        }
      }
      else
      {
        if(assemblyName == null)
        {
          schemaPropRow.SetValueNull();
        }
        else
        {
          schemaPropRow.Value = assemblyName;
        }
      }
    }
    
    public static void AddGlobalFieldTypes(IModelingElementFieldTypeDataBroker broker)
    {
      // Each field is added and then given label, notes and category text keys, and ElementID and
      // the GIS count are also made read-only. Only the GIS count field is looked up first and
      // reused if it exists; every other field goes straight to Add.
      int taId = broker.Add("ElementID", FieldDataType.Integer, ModelingElementType.All, 0, false);
      broker.SetLabel(taId, "domainIDFieldLabel");
      broker.SetNotes(taId, "domainIDFieldNotes");
      broker.SetCategory(taId, "domainStandardFieldsCategory");
      broker.SetIsReadOnly(taId, true);
      int taLabel = broker.Add("Label", FieldDataType.Text, ModelingElementType.All, 0, false);
      broker.SetLabel(taLabel, "domainLabelFieldLabel");
      broker.SetNotes(taLabel, "domainLabelFieldNotes");
      broker.SetCategory(taLabel, "domainStandardFieldsCategory");
      int taNotes = broker.Add("Notes", FieldDataType.LongText, ModelingElementType.All, 0, false);
      broker.SetLabel(taNotes, "domainNotesFieldLabel");
      broker.SetNotes(taNotes, "domainNotesFieldNotes");
      broker.SetCategory(taNotes, "domainStandardFieldsCategory");

      // GIS stuff
      int fieldTypeGisIds = broker.Add("HMIModelingElementGISIDs", FieldDataType.Collection, ModelingElementType.All, 0, false);
      // GIS ids are stored as a collection field whose single member is the text field GISID, tied
      // to the collection by the id passed to AddFieldTypeForCollection.
      broker.SetLabel(fieldTypeGisIds, "domainGISIDsFieldLabel");
      broker.SetNotes(fieldTypeGisIds, "domainGISIDsFieldNotes");
      broker.SetCategory(fieldTypeGisIds, "domainStandardFieldsCategory");
      int fieldTypeGisId = broker.AddFieldTypeForCollection("GISID", ModelingElementType.All, 0, FieldDataType.Text, fieldTypeGisIds);
      broker.SetLabel(fieldTypeGisId, "domainGISIDFieldLabel");
      broker.SetNotes(fieldTypeGisId, "domainGISIDFieldNotes");
      broker.SetCategory(fieldTypeGisId, "domainStandardFieldsCategory");

      // allow this to be re-run so that the GIS elements do not need
      // to be redone when tacking on the new fields being created
      int taNumGis;
      if (broker.Exists("HMIModelingElementGISIDsCount", ModelingElementType.All, 0))
      {
        taNumGis = broker.GetId("HMIModelingElementGISIDsCount", 0, ModelingElementType.All);
      }
      else
      {
        taNumGis = broker.Add("HMIModelingElementGISIDsCount", FieldDataType.Integer, ModelingElementType.All, 0, false);
      }
      // The default of 0 is set whether the field was found or just added.
      broker.SetLabel(taNumGis, "domainGISIDsFieldLabel");
      broker.SetNotes(taNumGis, "domainGISIDsCountFieldNotes");
      broker.SetCategory(taNumGis, "domainStandardFieldsCategory");
      broker.SetIsReadOnly(taNumGis, true);
      broker.SetDefaultValue(taNumGis, 0);

      int taGisIdsDelimited = broker.Add("GISIDs", FieldDataType.Text, ModelingElementType.All, 0, false);
      broker.SetLabel(taGisIdsDelimited, "domainGISIDsDelimitedFieldLabel");
      broker.SetNotes(taGisIdsDelimited, "domainGISIDsDelimietedFieldNotes");
      broker.SetCategory(taGisIdsDelimited, "domainStandardFieldsCategory");
      broker.SetDefaultValue(taGisIdsDelimited, "");

      // Only selection sets get this binary field, and no category is set for it.
      int taSelSetIds = broker.Add("SelectionSetElementIDs", FieldDataType.LongBinary, ModelingElementType.SelectionSet, 0, false);
      broker.SetLabel(taSelSetIds, "domainSelectionSetElementIDsFieldLabel");
      broker.SetNotes(taSelSetIds, "domainSelectionSetElementIDsFieldNotes");

      // sticky object
      int taStickyDeId = broker.Add("HMIEmbeddedStickyDomainElementID", FieldDataType.Referenced, ModelingElementType.EmbeddedStickyObject, 0, false);
      // The sticky object fields apply only to EmbeddedStickyObject elements. The element id is a
      // Referenced field, and the file's size, time and contents use the Integer, DateTime and
      // LongBinary types.
      broker.SetLabel(taStickyDeId, "domainStickyObjectDomainElementIDLabel");
      broker.SetNotes(taStickyDeId, "domainStickyObjectNotes");
      int taStickyFileName = broker.Add("HMIEmbeddedStickyObjectFileName", FieldDataType.Text, ModelingElementType.EmbeddedStickyObject, 0, false);
      broker.SetLabel(taStickyFileName, "domainStickyObjectFileNameLabel");
      broker.SetNotes(taStickyFileName, "domainStickyObjectNotes");
      int taStickyFullPath = broker.Add("HMIEmbeddedStickyObjectFullPath", FieldDataType.Text, ModelingElementType.EmbeddedStickyObject, 0, false);
      broker.SetLabel(taStickyFullPath, "domainStickyObjectFullPathLabel");
      broker.SetNotes(taStickyFullPath, "domainStickyObjectNotes");
      int taStickyRelativePath = broker.Add("HMIEmbeddedStickyObjectRelativePath", FieldDataType.Text, ModelingElementType.EmbeddedStickyObject, 0, false);
      broker.SetLabel(taStickyRelativePath, "domainStickyObjectRelativePathLabel");
      broker.SetNotes(taStickyRelativePath, "domainStickyObjectNotes");
      int taStickyConnectionString = broker.Add("HMIEmbeddedStickyObjectConnectionString", FieldDataType.Text, ModelingElementType.EmbeddedStickyObject, 0, false);
      broker.SetLabel(taStickyConnectionString, "domainStickyObjectConnectionStringLabel");
      broker.SetNotes(taStickyConnectionString, "domainStickyObjectConnectionStringNotes");
      int taStickyFileSize = broker.Add("HMIEmbeddedStickyObjectFileSize", FieldDataType.Integer, ModelingElementType.EmbeddedStickyObject, 0, false);
      broker.SetLabel(taStickyFileSize, "domainStickyObjectFileSizeLabel");
      broker.SetNotes(taStickyFileSize, "domainStickyObjectNotes");
      int taStickyFileDate = broker.Add("HMIEmbeddedStickyObjectFileDateTime", FieldDataType.DateTime, ModelingElementType.EmbeddedStickyObject, 0, false);
      broker.SetLabel(taStickyFileDate, "domainStickyObjectDateTimeLabel");
      broker.SetNotes(taStickyFileDate, "domainStickyObjectNotes");
      int taStickyFileData = broker.Add("HMIEmbeddedStickyObjectFileData", FieldDataType.LongBinary, ModelingElementType.EmbeddedStickyObject, 0, false);
      broker.SetLabel(taStickyFileData, "domainStickyObjectFileDataLabel");
      broker.SetNotes(taStickyFileData, "domainStickyObjectNotes");
    }
  }
}
