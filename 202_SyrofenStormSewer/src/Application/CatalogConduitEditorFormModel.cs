/*
 * Form model for editing catalog conduits. It stores an element id and a factory, and from them
 * builds one list view control model on first access, which later members reuse. The irregular
 * channel editor model is built from that control model's element editor model and the current
 * project's data set. The default cross-section type and the numeric presentation manager are read
 * from the current project. Dispose releases the control model before the base form model.
 */
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Library;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;

using Syrofen.Drawing.Domain;

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;


using Syrofen.StormSewer.EditorModel;
using Syrofen.StormSewer.Application.Support;
using Syrofen.StormSewer.Application.Editors.IrregularChannelEditorUserControlModel;


namespace Syrofen.StormSewer.Application
{
  using Syrofen.Framework.Adapting;
	using Syrofen.Support.Support;
	using Syrofen.Framework.Windows.Forms.Adapting;
	using Syrofen.Framework.Windows.Forms.Forms;
	using Syrofen.Framework.Windows.Forms.Library;
	using Syrofen.StormSewer.Forms.EngineeringLibraries;
	using Syrofen.StormSewer.Application.EngineeringLibrary;
	using Syrofen.Drawing.Control.Application;

  public class CatalogConduitEditorFormModel : SyrofenFormModel
  {
    #region CatalogConduitEditorFormModel

    /// <summary>
    /// elementID only seeds the control model. Changing SelectedElementId after the first read of
    /// CatalogConduitControlModel does not rebuild that model.
    /// </summary>
    public CatalogConduitEditorFormModel(IApplicationModel applicationmodel,
                                          StormSewerEditorFormModelFactory formModelFactory,
                                          int elementID)
      : base("CatalogConduitEditorFormModel", applicationmodel)
    {
      m_FormModelFactory = formModelFactory;
      SelectedElementId = elementID;
    }

    #endregion

    #region Methods
    public override void Dispose()
    {
      if (CatalogConduitControlModel != null)
        CatalogConduitControlModel.Dispose();
      base.Dispose();
    }

    /// <summary>
    /// Returns true only when the application's product, cast to HmiProductBeta, is one of the four
    /// cases listed. Every other value falls through to false.
    /// </summary>
    public bool IsSupported()
    {
      switch ((HmiProductBeta)ApplicationModel.Description.HmiProduct)
      {
        case HmiProductBeta.StormSewer:
        case HmiProductBeta.SewerCad:
        case HmiProductBeta.HammerAndHadden:
        case HmiProductBeta.HammerSewer:
          return true;
      }

      return false;
    }
    #endregion

    #region Properties

    public int SelectedElementId { get; set; }

    #region CatalogConduitControlModel
    /// <summary>
    /// Built once through the factory with the SelectedElementId current at the first read. The
    /// same instance is returned on every later read.
    /// </summary>
    public CatalogConduitListViewControlModel CatalogConduitControlModel
    {
      get
      {
        if (CatalogConduitcontrolmodel == null)
        {
          CatalogConduitcontrolmodel = m_FormModelFactory.NewCatalogConduitManagerListViewControlModel(SelectedElementId);
        }
        return CatalogConduitcontrolmodel;
      }
    }
    #endregion

    #region DefaultCrossSectionType
    public CrossSectionTypeEnum DefaultCrossSectionType
    {
      get
      {
        // Reads the default value of the CrossSectionType field of the catalog conduit support
        // element manager in the current project's data set. The current project must be an
        // IDomainProject, and the cast to CrossSectionTypeEnum needs that default to hold a value
        // of the enum.
        IEditField crossSectionField = (IEditField)((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager).SupportElementField("CrossSectionType");
        return (CrossSectionTypeEnum)crossSectionField.DefaultValue;
      }
    }
    #endregion

    public Syrofen.Framework.Manager.NumericPresentationManager DefaultNumericPresentationManager
    {
      get { return AssociatedProject.NumericPresentationManager; }
    }

    public ConduitCatalogIrregularChannelEditorUserControlModel ConduitCatalogIrregularChannelEditorUserControlModel
    {
      get
      {
        // A new editor model is built on every read, so two reads return two distinct instances.
        // Each shares the element editor model of the cached control model. Both name arguments
        // are the same literal.
        ConduitCatalogIrregularChannelEditorUserControlModel agcm = new ConduitCatalogIrregularChannelEditorUserControlModel(CatalogConduitControlModel.CatalogConduitElementEditorModel,
          ApplicationModel,
          ((IDomainProject)((IProjectApplicationModel)ApplicationModel).ProjectManager.CurrentProject).DomainDataSet,
          "ConduitCatalogIrregularChannelEditorUserControlModel",
          "ConduitCatalogIrregularChannelEditorUserControlModel");
        return agcm;
      }
    }

    #endregion

    #region Class_Data

    private CatalogConduitListViewControlModel CatalogConduitcontrolmodel;
    private StormSewerEditorFormModelFactory m_FormModelFactory;
    #endregion

  }
}
