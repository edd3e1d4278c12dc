/*
 * Backs the wizard page that sets up a demand projection by population, holding one
 * ProjectionPopulationModel for the page's edits. Validate checks the service area and population
 * proxies, when present, then the population layer, manhole field, service area layer and both
 * population density fields. It returns false at the first failure with the reason in
 * ValidationMessage. Commit writes the per-capita densities, fields, layers and proxies onto the
 * ProjectionByPopulation at the list view editor's current position. Each unit is stored as a
 * UnitConversionManager index. Run is not overridden, so the base run applies whatever the
 * customer type.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Support;
using Syrofen.LoadBuilder.Adapting;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.LoadBuilder.Application
{
  public class ProjectionPopulationWizardPageControlModel:LoadBuilderPageControlModelBase
  {
    private ProjectionPopulationModel m_modelProjectionPopulation;  

    public ProjectionPopulationWizardPageControlModel(IMessageHandler ahandler, 
                                                      IListViewEditorModel alistviewmodel,
                                                      InputDataContext acontext, 
                                                      IDisconnectedElementManager amanager,
                                                      NumericPresentationManager anpm)
                                                      :base(ahandler, alistviewmodel, acontext, amanager, anpm)
    {
      // Built after the base constructor has run, so the LoadBuilderManager,
      // NumericPresentationManager and Context properties it reads are available.
      m_modelProjectionPopulation = new ProjectionPopulationModel(LoadBuilderManager, NumericPresentationManager, Context);
    }

    public ProjectionPopulationWizardPageControlModel(IMessageHandler ahandler, 
                                                      ProjectionByPopulation adata,
                                                      IListViewEditorModel alistviewmodel,
                                                      InputDataContext acontext,
                                                      IDisconnectedElementManager amanager,
                                                      NumericPresentationManager anpm)
      :base(ahandler, alistviewmodel, acontext, amanager, anpm)
    {
      // Seeds the page model from an existing ProjectionByPopulation.
      m_modelProjectionPopulation = new ProjectionPopulationModel(adata, LoadBuilderManager, NumericPresentationManager, Context);
    }

    public override bool Validate()
    {
      // Cleared first, so a proxy that reports its file out of date returns false with no message.
      ValidationMessage = string.Empty;
      if(ProjectionPopulation.ServiceAreaLayerProxy != null)
      {
        if (ProjectionPopulation.ServiceAreaLayerProxy.EnsureFileIsUpToDate()==false)
        {
          return false;
        }
      }
      // The population proxy is checked only after the service area proxy passes.
      if(ProjectionPopulation.PopulationLayerProxy != null)
      {
        if (ProjectionPopulation.PopulationLayerProxy.EnsureFileIsUpToDate()==false)
        {
          return false;
        }
      }
      // The layer fails when its name is empty or LoadBuilderLibrary.LayerExists does not find it;
      // the service area layer below follows the same rule.
      if (ProjectionPopulation.PopulationLayer == string.Empty
          || !LoadBuilderLibrary.LayerExists(ProjectionPopulation.PopulationLayer))
      {
        ValidationMessage = TextManager.Current["PopulationLayer_NotProvided"];
        return false;
      }
      // Each field check from here on rejects null, an empty string, or the localized "None" entry
      // in any letter case; if that entry reads "None", then "NONE" and "none" both fail.
      if (ProjectionPopulation.ManholeField == null || (ProjectionPopulation.ManholeField != null && ProjectionPopulation.ManholeField == string.Empty || ProjectionPopulation.ManholeField.ToLowerInvariant() == TextManager.Current["None"].ToLowerInvariant()))
      {
        ValidationMessage = TextManager.Current["ManholeField_NotProvided", TextManager.Current["ManholeField"]];
        return false;
      }
      if (ProjectionPopulation.ServiceAreaLayer == string.Empty
          || !LoadBuilderLibrary.LayerExists(ProjectionPopulation.ServiceAreaLayer))
      {
        ValidationMessage = TextManager.Current["ServiceAreaLayer_NotProvided"];
        return false;
      }
      // The density field and its type field are both required, and the type field is checked only
      // after the density field passes.
      if (ProjectionPopulation.PopulationDensityField == null || (ProjectionPopulation.PopulationDensityField != null && ProjectionPopulation.PopulationDensityField == string.Empty || ProjectionPopulation.PopulationDensityField.ToLowerInvariant() == TextManager.Current["None"].ToLowerInvariant()))
      {
        ValidationMessage = TextManager.Current["PopulationDensityField_NotProvided"];
        return false;
      }
      if (ProjectionPopulation.PopulationDensityTypeField == null || (ProjectionPopulation.PopulationDensityTypeField != null && ProjectionPopulation.PopulationDensityTypeField == string.Empty || ProjectionPopulation.PopulationDensityTypeField.ToLowerInvariant() == TextManager.Current["None"].ToLowerInvariant()))
      {
        ValidationMessage = TextManager.Current["PopulationDensityTypeField_NotProvided"];
        return false;
      }
      return true;
    }

    public override void Commit()
    {
      // The element at the current list position must be a ProjectionByPopulation, or the cast
      // throws InvalidCastException.
      ProjectionByPopulation pbpElement = (ProjectionByPopulation)LoadBuilderManager.ElementAt(LoadBuilderListViewEditorModel.Position);
      // Densities() supplies the per-capita values; the unit from DensitiesPerCapitaUnit() is
      // stored separately as an index a few lines below.
      pbpElement.DemandDensitiesPerCapita = ProjectionPopulation.Densities();
      pbpElement.ManholeField = ProjectionPopulation.ManholeField;
      pbpElement.PopulationDensityField = ProjectionPopulation.PopulationDensityField;
      pbpElement.PopulationDensityTypeField = ProjectionPopulation.PopulationDensityTypeField;
      // Two units are stored as UnitConversionManager indexes: the population density unit here
      // and the per-capita density unit next.
      pbpElement.PopulationDensityUnit = UnitConversionManager.Current.UnitIndexFor(ProjectionPopulation.PopulationDensityUnit);
      pbpElement.DemandDensitiesPerCapitaUnit = UnitConversionManager.Current.UnitIndexFor(ProjectionPopulation.DensitiesPerCapitaUnit());
      pbpElement.PopulationLayer = ProjectionPopulation.PopulationLayer;
      pbpElement.ServiceAreaLayer = ProjectionPopulation.ServiceAreaLayer;
      // Both proxies are serialized; a null proxy leaves its string null.
      pbpElement.ServiceAreaLayerPWPersistenceString = ProjectionPopulation.ServiceAreaLayerProxy == null ? null : ProjectionPopulation.ServiceAreaLayerProxy.Serialize();
      pbpElement.PopulationLayerPWPersistenceString = ProjectionPopulation.PopulationLayerProxy == null ? null : ProjectionPopulation.PopulationLayerProxy.Serialize();
      // The live proxies are set after their serialized strings have been taken.
      pbpElement.ServiceAreaLayerProxy = ProjectionPopulation.ServiceAreaLayerProxy;
      pbpElement.PopulationLayerProxy = ProjectionPopulation.PopulationLayerProxy;
    }
    
    /// <summary>
    /// Nulling the field after disposing means a repeated Dispose skips the model; base.Dispose
    /// runs last.
    /// </summary>
    public override void Dispose()
    {
      if (m_modelProjectionPopulation != null)
      {
        m_modelProjectionPopulation.Dispose();
      }
      m_modelProjectionPopulation = null;
      base.Dispose();
    }

    #region IWizardPageControlModel Members

    public override string Description
    {
      get
      {
        return TextManager.Current["GenericFormInstructions"];
      }
    }

    public override string Title
    {
      get
      {
        return TextManager.Current[LoadBuilderFieldNames.ProjectionPopulationTitle];
      }
    }

    #endregion

    #region Properties

    public ProjectionPopulationModel ProjectionPopulation
    {
      get
      {
        return m_modelProjectionPopulation;
      }
    }

    /// <summary>
    /// Casts the base list view editor model; the cast throws if it is of another type.
    /// </summary>
    LoadBuilderManagerListViewModel LoadBuilderManagerListViewModel
    {
      get
      {
        return (LoadBuilderManagerListViewModel)LoadBuilderListViewEditorModel;
      }
    }
    #endregion
  }
}
