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
	/// EditorModel that manages interaction between a demand type to single load density per pop. 
  /// table and the user interface.
	/// </summary>
  public class LoadDensitiesPerCapitaTableModel : LoadDensitiesTableModelBase
	{
    #region Constructors

    public LoadDensitiesPerCapitaTableModel(IObjectListManager amanager, NumericPresentationManager anpm) 
      : base("LoadDensitiesPerCapitaTableModel", amanager, anpm)
    {
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// This overload clears the table first, so any existing rows are replaced. Each row takes
    /// the density at the same index, or 0 when there is none.
    /// </summary>
    public override void RefreshTable(Array demandTypes, double[] adoubleLoadDensities)
    {
      Clear();

      //Add a LoadDensityPerCapita manager element for each demand type, with the corresponding load density or 0
      for(int i = 0; i < demandTypes.Length; i++)
      {
        if(i < adoubleLoadDensities.Length)
          ElementManager.Add(new object[]{demandTypes.GetValue(i),adoubleLoadDensities[i]});
        else
          ElementManager.Add(new object[]{demandTypes.GetValue(i),0d});
      }

      OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset,new ArrayList()));
    }

    /// <summary>
    /// Resizes the table to match demandTypes. When it grows, existing densities are kept by
    /// position and new rows start at 0. When it shrinks, the table is cleared and rebuilt, so
    /// every density resets to 0.
    /// </summary>
    public override void RefreshTable(Array demandTypes)
    {
      //Add elements if required
      if(Count < demandTypes.Length)
      {
        // Densities are copied out before Clear, because Clear discards the elements they are read
        // from.
        double[] adoubleLoadDensities = new double[Count];

        for(int i = 0; i < Count; i++)
        {
          LoadDensityPerCapita densityPerCapita = ElementAt(i) as LoadDensityPerCapita;
          adoubleLoadDensities.SetValue(densityPerCapita.Density,i);
        }

        Clear();
        int index = 0;

        foreach(string strType in demandTypes)
        {
          // Rows past the old count get density 0. Example: 1 old row and 3 types give the old
          // density, then 0 and 0.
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
        //Assign the demand types to the Total LoadDensityPerCapita manager.
        IEditField fieldName        = (IEditField) LoadDensitiesPerCapitaManager.Field(LoadBuilderFieldNames.LoadDensityPerCapita_LoadType);
        IEditField fieldLoadDensity = (IEditField) LoadDensitiesPerCapitaManager.Field(LoadBuilderFieldNames.LoadDensityPerCapita_Density);

        for(int i = 0; i < demandTypes.Length; i++)
        {
          fieldName.SetValue(i,demandTypes.GetValue(i));
          //Reset load densities
          fieldLoadDensity.SetValue(i,fieldLoadDensity.GetValue(i));
        }
      }
      else if(Count > demandTypes.Length)
      {
        // After Clear, Count is 0, so the recursive call takes the growing branch and every
        // density becomes 0.
        Clear();
        RefreshTable(demandTypes);
      }
    }
    #endregion

    #region Public Properties

    public Unit DensitiesPerCapitaUnit()
    {
      return ((ObjectListAttributeModel)LoadDensitiesPerCapitaManager.Field(LoadBuilderFieldNames.LoadDensityPerCapita_Density)).StorageUnit;
    }

    public double[] Densities()
    {
      double[] pd = new double[LoadDensitiesPerCapitaManager.Count];
      int i = 0;
      foreach(LoadDensityPerCapita density in LoadDensitiesPerCapitaManager.Elements())
      {
        pd[i] = density.Density;
        i++;
      }
      return pd;
    }
    #endregion

    #region Protected Methods

    /// <summary>
    /// The load type column is read-only; only the density can be edited.
    /// </summary>
    protected override void InitializeFieldDefinitions()
    {
      IField field = LoadDensitiesPerCapitaManager.Field(LoadBuilderFieldNames.LoadDensityPerCapita_LoadType);
      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field));
      ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

      field = LoadDensitiesPerCapitaManager.Field(LoadBuilderFieldNames.LoadDensityPerCapita_Density);
      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field));
    }

    protected override void InitializeColumnDefinitions()
    {
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(LoadBuilderFieldNames.LoadDensityPerCapita_LoadType),30));
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(LoadBuilderFieldNames.LoadDensityPerCapita_Density),15));
    }

    protected override void Clear()
    {
      LoadDensitiesPerCapitaManager.Clear();
    }

    #endregion

    #region Private Properties

    private LoadDensitiesPerCapitaManager LoadDensitiesPerCapitaManager
    {
      get 
      {
        return (LoadDensitiesPerCapitaManager) ElementManager;
      }
    }

    #endregion
	}
}
