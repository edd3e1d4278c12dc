using System;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

internal class CUDXExtenderPriv
{
  public static IDataSource CurrentDataSource = null;
  public static IDomainDataSetType CurrentDataSetType = null;
  public static Exception LastException = null;
}

internal static class CUDXExtenderApi
{
  internal static unsafe int CUDXExtender_Connect(CUDXExtender* t, sbyte* path)
  {
    try
    {
      CUDXExtenderPriv.CurrentDataSource = new GenericDataSource();
      IDataSourceConnection currentConnection = (IDataSourceConnection)CUDXExtenderPriv.CurrentDataSource;
      currentConnection.SetConnectionProperty( ConnectionProperty.AccessType, ConnectionType.Schema);
      currentConnection.SetConnectionProperty( ConnectionProperty.FileName, new string( path));
      currentConnection.Open();
      currentConnection.BeginSchemaEdit();
      return 0;
    } catch( Exception lastException) {
      CUDXExtenderPriv.CurrentDataSource = null;
      CUDXExtenderPriv.LastException = lastException;
      return 1;
    }  
  }

  internal static unsafe int CUDXExtender_SetDomainDataSetType(CUDXExtender* t, sbyte* domainDataSetTypeName)
  {
    try
    {
      int domainDataSetTypeId = CUDXExtenderPriv.CurrentDataSource.GetDomainDataSetTypeID( new string( domainDataSetTypeName));
      CUDXExtenderPriv.CurrentDataSource.ActiveDataSetTypeID = domainDataSetTypeId;
      CUDXExtenderPriv.CurrentDataSetType = CUDXExtenderPriv.CurrentDataSource.DomainDataSetType( domainDataSetTypeId);
      return 0;
    } 
    catch( Exception lastException) 
    {
      CUDXExtenderPriv.CurrentDataSetType = null;
      CUDXExtenderPriv.LastException = lastException;
      return 1;
    }
  }

  internal static unsafe int CUDXExtender_AddField(CUDXExtender* t, sbyte* fieldName, uint fieldDataType, int* fieldTypeId)
  {
    try
    {
      IAlternativeType userDefinedExtensionsTable = CUDXExtenderPriv.CurrentDataSetType.AlternativeType( "HMIUserDefinedExtensions");
      IFieldType userDefinedField = userDefinedExtensionsTable.AddFieldType( new string( fieldName), ((FieldDataType)(int)fieldDataType));
      *fieldTypeId = userDefinedField.Id;
      return 0;
    } 
    catch( Exception lastException) 
    {
      *fieldTypeId = 0;
      CUDXExtenderPriv.LastException = lastException;
      return 1;
    }
  }

  internal static unsafe int CUDXExtender_SetFieldLabel(CUDXExtender* t, int fieldTypeId, sbyte* fieldLabel, int orderIndex)
  {
    IFieldType userDefinedField = null;

    try
    {
      IAlternativeType userDefinedExtensionsTable = CUDXExtenderPriv.CurrentDataSetType.AlternativeType("HMIUserDefinedExtensions");
      userDefinedField = userDefinedExtensionsTable.FieldType(fieldTypeId);
      userDefinedField.Label = new string(fieldLabel);
      userDefinedField.OrderIndex = orderIndex;
      userDefinedField.Category = TextManager.Current[ "hu.info.userDefinedCategory", new string[0]];
      return 0;
    }
    catch( Exception lastException)
    {
      CUDXExtenderPriv.LastException = lastException;
      return 1;
    }
  }

  internal static unsafe int CUDXExtender_SetFieldUnit(CUDXExtender* t, int fieldTypeId, int dimensionIndex, int unitIndex, sbyte* numericFormatterName)
  {
    try
    {
      IAlternativeType userDefinedExtensionsTable = CUDXExtenderPriv.CurrentDataSetType.AlternativeType("HMIUserDefinedExtensions");
      IFieldType userDefinedField = userDefinedExtensionsTable.FieldType(fieldTypeId);
      Unit fieldUnit = Unit.FromDimensionEnum( Dimension.FromEnum( ((DimensionType)dimensionIndex)), unitIndex);
      userDefinedField.StorageUnit( UnitConversionManager.Current.UnitIndexFor(fieldUnit));
      userDefinedField.NumericFormatterName = new string( numericFormatterName);
      return 0;
    }
    catch( Exception lastException)
    {
      CUDXExtenderPriv.LastException = lastException;
      return 1;
    }
  }

  internal static unsafe int CUDXExtender_SetFieldDefaultBool(CUDXExtender* t, int fieldTypeId, uint defaultValue)
  {
    IFieldType userDefinedField = null;
    try
    {
      IAlternativeType userDefinedExtensionsTable = CUDXExtenderPriv.CurrentDataSetType.AlternativeType("HMIUserDefinedExtensions");
      userDefinedField = userDefinedExtensionsTable.FieldType(fieldTypeId);
      userDefinedField.DefaultValue(defaultValue == 1 ? true : false);
      return 0;
    }
    catch( Exception lastException)
    {
      CUDXExtenderPriv.LastException = lastException;
      return 1;
    }
  }

  internal static unsafe int CUDXExtender_SetFieldDefaultDouble(CUDXExtender* t, int fieldTypeId, double defaultValue)
  {
    IFieldType userDefinedField = null;
    try
    {
      IAlternativeType userDefinedExtensionsTable = CUDXExtenderPriv.CurrentDataSetType.AlternativeType("HMIUserDefinedExtensions");
      userDefinedField = userDefinedExtensionsTable.FieldType(fieldTypeId);
      userDefinedField.DefaultValue(defaultValue);
      return 0;
    }
    catch( Exception lastException)
    {
      CUDXExtenderPriv.LastException = lastException;
      return 1;
    }
  }

  internal static unsafe int CUDXExtender_SetFieldDefaultInt(CUDXExtender* t, int fieldTypeId, int defaultValue)
  {
    IFieldType userDefinedField = null;
    try
    {
      IAlternativeType userDefinedExtensionsTable = CUDXExtenderPriv.CurrentDataSetType.AlternativeType("HMIUserDefinedExtensions");
      userDefinedField = userDefinedExtensionsTable.FieldType(fieldTypeId);
      userDefinedField.DefaultValue(defaultValue);
      return 0;
    }
    catch( Exception lastException)
    {
      CUDXExtenderPriv.LastException = lastException;
      return 1;
    }
  }

  internal static unsafe int CUDXExtender_SetFieldDefaultString(CUDXExtender* t, int fieldTypeId, sbyte* defaultValue)
  {
    IFieldType userDefinedField = null;
    try
    {
      IAlternativeType userDefinedExtensionsTable = CUDXExtenderPriv.CurrentDataSetType.AlternativeType("HMIUserDefinedExtensions");
      userDefinedField = userDefinedExtensionsTable.FieldType(fieldTypeId);
      userDefinedField.DefaultValue(new string( defaultValue));
      return 0;
    }
    catch( Exception lastException)
    {
      CUDXExtenderPriv.LastException = lastException;
      return 1;
    }
  }

  internal static unsafe int CUDXExtender_AssignFieldToType(CUDXExtender* t, int fieldTypeId, int domainElementTypeId)
  {
    try
    {
      CUDXExtenderPriv.CurrentDataSetType.DomainElementType( domainElementTypeId).AddFieldType( fieldTypeId);
      return 0;
    } 
    catch( Exception lastException) 
    {
      CUDXExtenderPriv.LastException = lastException;
      return 1;
    }
  }

  internal static unsafe int CUDXExtender_Disconnect(CUDXExtender* t)
  {
    try
    {
      IDataSourceConnection currentConnection = (IDataSourceConnection)CUDXExtenderPriv.CurrentDataSource;
      currentConnection.EndSchemaEdit();
      currentConnection.Close();
      CUDXExtenderPriv.CurrentDataSource = null;
      CUDXExtenderPriv.CurrentDataSetType = null;
      CUDXExtenderPriv.LastException = null;
      return 0;
    } 
    catch( Exception lastException) 
    {
      CUDXExtenderPriv.LastException = lastException;
      return 1;
    }
  }
}
