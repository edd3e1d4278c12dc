/*
 * Attribute models that read and write one named field across a set of rows or objects, by index
 * from 0 to Count-1. The data-backed family maps an index to a DataRow, taken from a table
 * manager's DataTable or from a DataView. It converts values through TypeLibrary using the
 * column's data type. The object-backed family maps an index to an object, taken from a single
 * object or from an object-list manager. It reads and writes a property of that name by
 * reflection. Both families apply SetValues by finding an operator method on the value type and
 * running it on each row or object, or by assigning directly for Set. Unitized variants add
 * working and storage unit indexes and return values as double.
 */
using System;
using System.Data;
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Manager
{
  #region IAttributeModel

  public abstract class DataAttributeModelBase : AttributeModelBase
  {
    #region Private variables

    /// <summary>
    /// The column's data type, used to convert values going into rows and to look up operator
    /// methods in SetValues.
    /// </summary>
    private readonly Type                 m_typeDatabase;

    #endregion

    public DataAttributeModelBase(IAttributeDefinition aiad,string astringField,Type atypeDatabase) : 
      base(aiad,astringField)
    {
      m_typeDatabase=atypeDatabase;
    }

    /// <summary>
    /// Converts toward the column type, while ObjectFromDatabase converts toward the model's own
    /// Type.
    /// </summary>
    private object DatabaseFromObject(object aobject)
    {
      return TypeLibrary.DatabaseFromObject(DatabaseType,aobject);
    }

    private Type DatabaseType
    {
      get {return m_typeDatabase;}
    }

    protected abstract DataRow    DataRowAt(int aiIndex);

    public string FieldName
    {
      get {return Field;}
    }

    private object ObjectFromDatabase(object aobject)
    {
      return TypeLibrary.ObjectFromDatabase(Type,aobject);
    }
    #region IAttributeModel Members

    public override object GetValue(int aiIndex)
    {
      return ObjectFromDatabase(DataRowAt(aiIndex)[Field]);
    }

    public override void SetValue(int aiIndex,object aoValue)
    {
      // The value is converted to the column type first, unlike SetValues, which assigns the raw
      // value.
      DataRowAt(aiIndex)[Field]=DatabaseFromObject(aoValue);
    }

    public override void SetValues(SetValuesOperation operation,object value)
    {
      Type type=DatabaseType;
      System.Reflection.MethodInfo methodinfoBinary;
      switch(operation)
      {
        case SetValuesOperation.Add:
          // Looks up a public method named "+" taking two values of the column type; if the type
          // has none, GetMethod returns null and the loop below assigns the value as for Set.
          methodinfoBinary=type.GetMethod("+",new Type[] {type,type});
          break;
        case SetValuesOperation.Divide:
          methodinfoBinary=type.GetMethod("/",new Type[] {type,type});
          break;
        case SetValuesOperation.Multiply:
          methodinfoBinary=type.GetMethod("*",new Type[] {type,type});
          break;
        case SetValuesOperation.Set:
          methodinfoBinary=null;
          break;
        case SetValuesOperation.Subtract:
          methodinfoBinary=type.GetMethod("-",new Type[] {type,type});
          break;
        default:
          // An unknown operation throws before any row is touched.
          throw new IndexOutOfRangeException();
      }
      for(int i=0;i<Count;i++)
      {
        if(methodinfoBinary==null)
        {
          DataRowAt(i)[Field]=value;
        }
        else
        {
          // The method is invoked as static with the current cell as the left operand; if the type
          // provides it, Multiply by 2 turns cells holding 3 and 5 into 6 and 10.
          DataRowAt(i)[Field]=methodinfoBinary.Invoke(null,new object[] {DataRowAt(i)[Field],value});
        }
      }
    }
    #endregion
  }
  #endregion
  #region DataTableAttributeModel

  public class DataTableAttributeModel : DataAttributeModelBase
  {
    private IDataTableManager m_idatatablemanager;

    public DataTableAttributeModel(IAttributeDefinition aiad,IDataTableManager amanager,string astringField) : 
      base(aiad,astringField,amanager.DataTable.Columns[astringField].DataType)
    {
      m_idatatablemanager=amanager;
    }

    protected override int Count
    {
      // The row count comes from the manager, while rows are fetched from its DataTable.Rows.
      get {return m_idatatablemanager.Count;}
    }

    protected override DataRow DataRowAt(int aiIndex)
    {
      return m_idatatablemanager.DataTable.Rows[aiIndex];
    }
  }
  #endregion
  #region DataTableUnitizedAttributeModel

  public class DataTableUnitizedAttributeModel : DataTableAttributeModel,IUnitizedField
  {
    public DataTableUnitizedAttributeModel(IAttributeDefinition aiad,IDataTableManager amanager,
      string astringField) : 
      base(aiad,amanager,astringField)
    {
      // Reading StorageUnitIndex here also fills its cache, so the working unit starts equal to
      // the storage unit.
      workingUnit=StorageUnitIndex;
    }

    private UnitConversionManager.UnitIndex                workingUnit;
    private UnitConversionManager.UnitIndex                storageUnit;
    private bool                                           storageUnitInitialized;

    #region IUnitized Members

    public UnitConversionManager.UnitIndex WorkingUnitIndex
    {
      get {return workingUnit;}
      set {workingUnit=value;}
    }


    public UnitConversionManager.UnitIndex StorageUnitIndex
    {
      get
      {
        // The storage unit is resolved once, on first access, and cached in the two fields below.
        if(storageUnitInitialized==false)
        {
          storageUnit=UnitConversionManager.Current.UnitIndexFor(StorageUnit);
          storageUnitInitialized=true;
        }

        return storageUnit;
      }
    }
    #endregion

    #region IField Members

    public double GetDoubleValue(int id)
    {
      // The boxed value is unboxed as double, so a field holding any other type throws
      // InvalidCastException.
      return (double)GetValue(id);
    }
    #endregion
  }
  #endregion
  #region DataViewAttributeModel

  public class DataViewAttributeModel : DataAttributeModelBase
  {
    private readonly DataView       m_dataview;

    /// <summary>
    /// Reuses the table model's attribute definition and field name over the view's rows.
    /// </summary>
    public DataViewAttributeModel(DataTableAttributeModel amodel,DataView adataview) : 
      this(amodel.InnerAttributeDefinition,adataview,amodel.FieldName)
    {
    }

    public DataViewAttributeModel(IAttributeDefinition aiad,DataView adataview,
      string astringField) : 
      base(aiad,astringField,adataview.Table.Columns[astringField].DataType)
    {
      m_dataview=adataview;
    }

    protected override int Count
    {
      // Counts the view's rows, so indexes follow the view's filter and sort rather than table
      // order.
      get {return m_dataview.Count;}
    }

    protected override DataRow DataRowAt(int aiIndex)
    {
      // Maps a view position to its underlying row, so writes land in the shared table.
      return m_dataview[aiIndex].Row;
    }
  }
  #endregion
  #region ObjectAttributeModel

  public abstract class ObjectAttributeModelBase : AttributeModelBase
  {
    private readonly System.Reflection.PropertyInfo  m_propertyinfo;

    public ObjectAttributeModelBase(IAttributeDefinition aiad,Type atypeElement,string astringField) : 
      base(aiad,astringField)
    {
      // The property is looked up on the element type first.
      m_propertyinfo=atypeElement.GetProperty(Field);

      if(m_propertyinfo==null)
      {
        // If the element type does not expose the property, the interfaces are searched in
        // GetInterfaces order and the first one declaring it is used; if none does, the property
        // info stays null.
        Type[] interfaces=atypeElement.GetInterfaces();
        for(int i=0;i<interfaces.Length;i++)
        {
          m_propertyinfo=interfaces[i].GetProperty(Field);
          if(m_propertyinfo!=null)
          {
            break;
          }
        }
      }
    }

    protected abstract object     ObjectAt(int aiIndex);

    #region IAttributeModel Members

    public override object GetValue(int aiIndex)
    {
      return m_propertyinfo.GetValue(ObjectAt(aiIndex),null);
    }
    public override void SetValue(int aiIndex,object aoValue)
    {
      m_propertyinfo.SetValue(ObjectAt(aiIndex),aoValue,null);
    }

    public override void SetValues(SetValuesOperation operation,object value)
    {
      // Operators are looked up on the property's declared type.
      Type type=m_propertyinfo.PropertyType;
      System.Reflection.MethodInfo methodinfoBinary;
      switch(operation)
      {
        case SetValuesOperation.Add:
          methodinfoBinary=type.GetMethod("+",new Type[] {type,type});
          break;
        case SetValuesOperation.Divide:
          methodinfoBinary=type.GetMethod("/",new Type[] {type,type});
          break;
        case SetValuesOperation.Multiply:
          methodinfoBinary=type.GetMethod("*",new Type[] {type,type});
          break;
        case SetValuesOperation.Set:
          methodinfoBinary=null;
          break;
        case SetValuesOperation.Subtract:
          methodinfoBinary=type.GetMethod("-",new Type[] {type,type});
          break;
        default:
          throw new IndexOutOfRangeException();
      }
      for(int i=0;i<Count;i++)
      {
        if(methodinfoBinary==null)
        {
          m_propertyinfo.SetValue(ObjectAt(i),value,null);
        }
        else
        {
          // The current value is read back through GetValue before the operator is applied with
          // the given value.
          m_propertyinfo.SetValue(ObjectAt(i),
            methodinfoBinary.Invoke(null,new object[] {GetValue(i),value}),null);
        }
      }
    }

    #endregion
  }
  #endregion
  #region ObjectAttributeModel

  public class ObjectAttributeModel : ObjectAttributeModelBase
  {
    private readonly object   m_object;

    public ObjectAttributeModel(IAttributeDefinition aiad,object aobject,string astringField) : 
      base(aiad,aobject.GetType(),astringField)
    {
      m_object=aobject;
    }

    protected override int Count
    {
      // Always one element, and ObjectAt ignores the index, so every index refers to the single
      // wrapped object.
      get {return 1;}
    }

    protected override object ObjectAt(int aiIndex)
    {
      return m_object;
    }
  }
  #endregion
  #region UnitizedObjectAttributeModel

  public class UnitizedObjectAttributeModel : ObjectAttributeModel,IUnitizedField
  {
    #region IUnitized Members

    public double GetDoubleValue(int id)
    {
      return (double)GetValue(id);
    }
    #endregion

    public UnitizedObjectAttributeModel(IAttributeDefinition ad,object aobject,string fieldName) : 
      base(ad,aobject,fieldName)
    {
      // The working unit starts equal to the storage unit.
      WorkingUnitIndex=UnitConversionManager.Current.UnitIndexFor(StorageUnit);
    }

    public UnitConversionManager.UnitIndex StorageUnitIndex
    {
      // Looked up on each access, unlike the cached value in the table-backed variant.
      get {return UnitConversionManager.Current.UnitIndexFor(StorageUnit);}
    }

    private UnitConversionManager.UnitIndex m_workingUnitIndex;

    public UnitConversionManager.UnitIndex WorkingUnitIndex
    {
      get {return m_workingUnitIndex;}
      set {m_workingUnitIndex=value;}
    }
  }
  #endregion
  #region ObjectListAttributeModel

  public class ObjectListAttributeModel : ObjectAttributeModelBase
  {
    private readonly IObjectListManager  m_iobjectlistmanager;

    public ObjectListAttributeModel(IAttributeDefinition aiad,IObjectListManager amanager,string astringField) : 
      base(aiad,amanager.ElementType,astringField)
    {
      m_iobjectlistmanager=amanager;

    }

    protected override int Count
    {
      get {return m_iobjectlistmanager.Count;}
    }

    protected override object ObjectAt(int aiIndex)
    {
      // The index maps straight into the manager's element list.
      return m_iobjectlistmanager.Elements()[aiIndex];
    }
  }
  #endregion
  #region UnitizedObjectListAttributeModel

  public class UnitizedObjectListAttributeModel : ObjectListAttributeModel,IUnitizedField
  {
    #region IUnitized Members

    public double GetDoubleValue(int id)
    {
      return (double)GetValue(id);
    }
    #endregion

    public UnitizedObjectListAttributeModel(IAttributeDefinition ad,
      IObjectListManager manager,string fieldName) : 
      base(ad,manager,fieldName)
    {
      // The working unit starts equal to the storage unit, which is looked up again on each
      // StorageUnitIndex read.
      WorkingUnitIndex=UnitConversionManager.Current.UnitIndexFor(StorageUnit);
    }

    public UnitConversionManager.UnitIndex StorageUnitIndex
    {
      get {return UnitConversionManager.Current.UnitIndexFor(StorageUnit);}
    }

    private UnitConversionManager.UnitIndex m_workingUnitIndex;

    public UnitConversionManager.UnitIndex WorkingUnitIndex
    {
      get {return m_workingUnitIndex;}
      set {m_workingUnitIndex=value;}
    }
  }
  #endregion
}
