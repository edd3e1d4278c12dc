/*
 * Form model for the outfall selection dialog. It keeps the data set, feature manager and active
 * outfall list passed in by the export, and hands them to an editor model that is created on first
 * access.
 */
using Syrofen.Framework.Application;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.StormSewerProduct.Support.File.Export.FenleLix
{
public class MicroDraiangeExportOutfallSelectionFormModel : SyrofenFormModel
{
  private MicroDraiangeExportOutfallSelectionEditorModel m_outfallSelectionEditorModel;
  private IDomainDataSet m_domainDataSet;
  private IFeatureManager m_featureManager;
  private HmIDCollection m_collActiveOutfall;
  public MicroDraiangeExportOutfallSelectionFormModel(IApplicationModel aaplicationModel, IDomainDataSet adomainDataSet, IFeatureManager afeatureManager, HmIDCollection acollActiveOutfall)
    : base("MicroDraiangeExportOutfallSelectionControlModel", aaplicationModel)
  {
    m_domainDataSet = adomainDataSet;
    m_featureManager = afeatureManager;
    m_collActiveOutfall = acollActiveOutfall;
  }

  public MicroDraiangeExportOutfallSelectionEditorModel OutfallSelectionEditorModel
  {
    get
    {
      // Created once. It starts with a new selection element whose outfall is -1 and the shared
      // list of active outfalls, and the same instance is returned from then on.
      if (m_outfallSelectionEditorModel == null)
      {
        m_outfallSelectionEditorModel = new MicroDraiangeExportOutfallSelectionEditorModel(ApplicationModel, DomainDataSet, FeatureManager, new MicroDraiangeExportOutfallSelectionElement(), m_collActiveOutfall);
      }

      return m_outfallSelectionEditorModel;
    }
  }

  private IDomainDataSet DomainDataSet
  {
    get { return m_domainDataSet; }
  }

  private IFeatureManager FeatureManager
  {
    get { return m_featureManager; }
  }
}
}
