/*
 * Backs the wizard page that sets up a demand projection by land use, holding one
 * ProjectionLandUseModel for the page's edits. Validate first asks the service area and land use
 * proxies, when present, to confirm their files are up to date. It then checks the land use layer,
 * land type field, service area layer and manhole field, stopping at the first failure with its
 * reason in ValidationMessage. Commit writes the layers, fields, densities per area with their
 * unit index, and both proxies onto the ProjectionByLandUse at the list view editor's current
 * position. Run is not overridden, so the base run applies whatever the customer type.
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
  public class ProjectionLandUseWizardPageControlModel:LoadBuilderPageControlModelBase
  {
    private ProjectionLandUseModel m_modelProjectionLandUse;  

    public ProjectionLandUseWizardPageControlModel(IMessageHandler ahandler, 
                                                   IListViewEditorModel alistviewmodel,
                                                   InputDataContext acontext,
                                                   IDisconnectedElementManager amanager,
                                                   NumericPresentationManager anpm)
                                                   :base(ahandler, alistviewmodel, acontext, amanager, anpm)
    {
      // Built after the base constructor has run, using its LoadBuilderManager,
      // NumericPresentationManager and Context.
      m_modelProjectionLandUse = new ProjectionLandUseModel(LoadBuilderManager, NumericPresentationManager, Context);
    }

    public ProjectionLandUseWizardPageControlModel(IMessageHandler ahandler, 
                                                   ProjectionByLandUse adata,
                                                   IListViewEditorModel alistviewmodel,
                                                   InputDataContext acontext,
                                                   IDisconnectedElementManager amanager,
                                                   NumericPresentationManager anpm)
      :base(ahandler, alistviewmodel, acontext, amanager, anpm)
    {
      // Seeds the page model from an existing ProjectionByLandUse.
      m_modelProjectionLandUse = new ProjectionLandUseModel(adata, LoadBuilderManager, NumericPresentationManager, Context);
    }

    public override bool Validate()
    {
      // Cleared first, so a proxy that reports its file out of date makes Validate return false
      // with an empty message.
      ValidationMessage = string.Empty;
      if(ProjectionLandUse.ServiceAreaLayerProxy != null)
      {
        if (ProjectionLandUse.ServiceAreaLayerProxy.EnsureFileIsUpToDate()==false)
        {
          return false;
        }
      }
      // Both proxies are checked before any layer or field, service area first; the first one that
      // fails ends validation.
      if(ProjectionLandUse.LandUseLayerProxy != null)
      {
        if (ProjectionLandUse.LandUseLayerProxy.EnsureFileIsUpToDate()==false)
        {
          return false;
        }
      }
      // The layer fails when its name is empty or LoadBuilderLibrary.LayerExists does not find it;
      // the service area layer below is checked the same way.
      if (ProjectionLandUse.LandUseLayer == string.Empty
          || !LoadBuilderLibrary.LayerExists(ProjectionLandUse.LandUseLayer))
      {
        ValidationMessage = TextManager.Current["LandUseLayer_NotProvided"];
        return false;
      }
      // Rejected when null, empty, or equal to the localized "None" entry in any letter case; the
      // manhole field below uses the same test.
      if (ProjectionLandUse.LandTypeField == null || (ProjectionLandUse.LandTypeField != null && ProjectionLandUse.LandTypeField == string.Empty || ProjectionLandUse.LandTypeField.ToLowerInvariant() == TextManager.Current["None"].ToLowerInvariant()))
      {
        ValidationMessage = TextManager.Current["LandTypeField_NotProvided"];
        return false;
      }
      if (ProjectionLandUse.ServiceAreaLayer == string.Empty
        || !LoadBuilderLibrary.LayerExists(ProjectionLandUse.ServiceAreaLayer))
      {
        ValidationMessage = TextManager.Current["ServiceAreaLayer_NotProvided"];
        return false;
      }
      if (ProjectionLandUse.ManholeField == null || (ProjectionLandUse.ManholeField != null && ProjectionLandUse.ManholeField == string.Empty || ProjectionLandUse.ManholeField.ToLowerInvariant() == TextManager.Current["None"].ToLowerInvariant()))
      {
        ValidationMessage = TextManager.Current["ManholeField_NotProvided", TextManager.Current["ManholeField"]];
        return false;
      }
      return true;
    }

    public override void Commit()
    {
      // The element at the current list position must be a ProjectionByLandUse, or the cast throws
      // InvalidCastException.
      ProjectionByLandUse pbluElement = (ProjectionByLandUse)LoadBuilderManager.ElementAt(LoadBuilderListViewEditorModel.Position);
      pbluElement.LandTypeField = ProjectionLandUse.LandTypeField;
      pbluElement.LandUseLayer = ProjectionLandUse.LandUseLayer;
      pbluElement.ManholeField = ProjectionLandUse.ManholeField;
      pbluElement.ServiceAreaLayer = ProjectionLandUse.ServiceAreaLayer;
      // The densities come from the model's Densities() call, and their unit is stored as the
      // index UnitConversionManager gives for DensitiesPerAreaUnit().
      pbluElement.DemandDensitiesPerArea = ProjectionLandUse.Densities();
      pbluElement.DemandDensitiesPerAreaUnit
        = UnitConversionManager.Current.UnitIndexFor(ProjectionLandUse.DensitiesPerAreaUnit());
      // Both proxies are serialized; a null proxy leaves its string null.
      pbluElement.LandUseLayerPWPersistenceString = ProjectionLandUse.LandUseLayerProxy == null ? null : ProjectionLandUse.LandUseLayerProxy.Serialize();
      pbluElement.ServiceAreaLayerPWPersistenceString = ProjectionLandUse.ServiceAreaLayerProxy == null ? null : ProjectionLandUse.ServiceAreaLayerProxy.Serialize();
      // The live proxies are set after their serialized strings have been taken.
      pbluElement.ServiceAreaLayerProxy = ProjectionLandUse.ServiceAreaLayerProxy;
      pbluElement.LandUseLayerProxy = ProjectionLandUse.LandUseLayerProxy;
    }

    /// <summary>
    /// Nulling the field after disposing means a repeated call skips the model; base.Dispose runs
    /// last.
    /// </summary>
    public override void Dispose()
    {
      if (m_modelProjectionLandUse != null)
      {
        m_modelProjectionLandUse.Dispose();
      }
      m_modelProjectionLandUse = null;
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
        return TextManager.Current[LoadBuilderFieldNames.ProjectionLandUseTitle];
      }
    }

    #endregion

    #region Properties

    public ProjectionLandUseModel ProjectionLandUse
    {
      get
      {
        return m_modelProjectionLandUse;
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
