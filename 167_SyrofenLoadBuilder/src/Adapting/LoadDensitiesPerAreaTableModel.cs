/*
 * Table editor model that pairs each demand type with one load density per area. The rows live in
 * a LoadDensitiesPerAreaManager, reached by casting the inherited element manager. One
 * RefreshTable overload rebuilds every row from types and densities. The other keeps existing
 * densities by row index while growing, relabelling or shrinking the table. Densities and
 * DensitiesPerAreaUnit read the stored values and their storage unit back out.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;

using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;

using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Support;
using Syrofen.LoadBuilder.Calculations;

namespace Syrofen.LoadBuilder.Adapting
{
	/// <summary>
	/// EditorModel that manages interaction between a demand type to single load density per area table
	/// and the user interface.
	/// </summary>
  public class LoadDensitiesPerAreaTableModel : LoadDensitiesTableModelBase
	{
    #region Constructors

    public LoadDensitiesPerAreaTableModel(IObjectListManager amanager, NumericPresentationManager anpm) 
      : base("LoadDensitiesPerAreaTableModel", amanager, anpm)
    {
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// The rows follow demandTypes: missing densities become 0 and extra densities are ignored. For
    /// types A, B, C and densities {5, 7}, the rows are A=5, B=7, C=0.
    /// </summary>
    public override void RefreshTable(Array demandTypes, double[] adoubleLoadDensities)
    {
      Clear();

      //Add a LoadDensityPerArea manager element for each demand type, with the corresponding load density or 0
      for(int i = 0; i < demandTypes.Length; i++)
      {
        if(i < adoubleLoadDensities.Length)
          ElementManager.Add(new object[]{demandTypes.GetValue(i),adoubleLoadDensities[i]});
        else
          ElementManager.Add(new object[]{demandTypes.GetValue(i),0d});
      }

      // A reset notification with an empty list tells listeners to reload every row.
      OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset,new ArrayList()));
    }

    public override void RefreshTable(Array demandTypes)
    {
      //Add elements if required
      if(Count < demandTypes.Length)
      {
        // Growing: the densities of the existing rows are saved by index, then the table is
        // rebuilt. With rows {5, 7} and three types, the new rows get 5, 7 and 0.
        double[] adoubleLoadDensities = new double[Count];

        for(int i = 0; i < Count; i++)
        {
          // Each element is expected to be a LoadDensityPerArea, since Density is read straight
          // from the cast result.
          LoadDensityPerArea densityPerArea = ElementAt(i) as LoadDensityPerArea;
          adoubleLoadDensities.SetValue(densityPerArea.Density,i);
        }

        Clear();
        int index = 0;

        // The foreach casts every item to string, so demandTypes must hold strings on this path.
        foreach(string strType in demandTypes)
        {
          double dLoadDensity = ((index < adoubleLoadDensities.Length) ? (double) adoubleLoadDensities.GetValue(index) : 0);
          ElementManager.Add(new object[]{strType,dLoadDensity});
          index++;
        }

        OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset,new ArrayList()));
        return;
      }

      //We want to update the fields every time, otherwise they can become out of sync when the demand source changes.
      if(Count == demandTypes.Length)
      {
        //Assign the demand types to the Total LoadDensityPerArea manager.
        IEditField fieldName        = (IEditField) LoadDensitiesPerAreaManager.Field(LoadBuilderFieldNames.LoadDensityPerArea_LoadType);
        // Same count: the types are written in place by row index. Each density is written back
        // with its own value, so the numbers stay the same.
        IEditField fieldLoadDensity = (IEditField) LoadDensitiesPerAreaManager.Field(LoadBuilderFieldNames.LoadDensityPerArea_Density);
        
        for(int i = 0; i < demandTypes.Length; i++)
        {
          fieldName.SetValue(i,demandTypes.GetValue(i));
          //Reset load densities
          fieldLoadDensity.SetValue(i,fieldLoadDensity.GetValue(i));
        }
      }
      else if(Count > demandTypes.Length )
      {
        // Shrinking: after Clear, Count is 0, so the recursive call takes the growing branch with
        // nothing saved and every row gets density 0.
        Clear();
        RefreshTable(demandTypes);
      }
    }
    #endregion

    #region Public Properties

    public Unit DensitiesPerAreaUnit()
    {
      // The density field must be an ObjectListAttributeModel; its StorageUnit is the unit the
      // stored densities are in.
      return ((ObjectListAttributeModel)LoadDensitiesPerAreaManager.Field(LoadBuilderFieldNames.LoadDensityPerArea_Density)).StorageUnit;
    }

    public double[] Densities()
    {
      // Densities are returned in element order, in an array sized to the manager's count.
      double[] pd = new double[LoadDensitiesPerAreaManager.Count];
      int i = 0;
      foreach(LoadDensityPerArea density in LoadDensitiesPerAreaManager.Elements())
      {
        pd[i] = density.Density;
        i++;
      }
      return pd;
    }

    #endregion

    #region Protected Methods

    protected override void InitializeFieldDefinitions()
    {
      IField field = LoadDensitiesPerAreaManager.Field(LoadBuilderFieldNames.LoadDensityPerArea_LoadType);
      // ReadOnly is set on the definition just added, the last one in the list, so the load type
      // column cannot be edited.
      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field));
      ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

      field = LoadDensitiesPerAreaManager.Field(LoadBuilderFieldNames.LoadDensityPerArea_Density);
      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field));
    }

    protected override void InitializeColumnDefinitions()
    {
      // FieldDefinitionNamed looks up definitions by name, so the field definitions must exist
      // before the columns are built; the widths are 30 and 15.
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(LoadBuilderFieldNames.LoadDensityPerArea_LoadType),30));
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(LoadBuilderFieldNames.LoadDensityPerArea_Density),15));
    }

    protected override void Clear()
    {
      LoadDensitiesPerAreaManager.Clear();
    }

    #endregion

    #region Private Properties

    private LoadDensitiesPerAreaManager LoadDensitiesPerAreaManager
    {
      get 
      {
        // The manager passed to the constructor must be a LoadDensitiesPerAreaManager, or every
        // use of this property throws.
        return (LoadDensitiesPerAreaManager) ElementManager;
      }
    }

    #endregion
  }
}
