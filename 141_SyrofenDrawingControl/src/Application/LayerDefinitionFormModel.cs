/*
 * Lazily builds a layer definition model manager and an editor model that wraps it together with
 * the domain project manager, and disposes the editor model along with the form.
 */
using Syrofen.Drawing.Control.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.Application
{
  public class LayerDefinitionFormModel : SyrofenFormModel
  {
    private LayerDefinitionModelManager m_modelManager = null;
    private LayerDefinitionEditorModel m_editorModel = null;

    public LayerDefinitionFormModel(IApplicationModel applicationModel)
      : base("layerDefinitionFormModel", applicationModel)
		{

		}

    public LayerDefinitionModelManager LayerDefinitionModelManager
    {
      get
      {
        if (m_modelManager == null)
          m_modelManager = NewLayerDefinitionModelManager();

        return m_modelManager;
      }
    }

    public LayerDefinitionEditorModel LayerDefinitionEditorModel
    {
      get
      {

        // Reading the editor model creates the manager too if needed, so both always share one
        // manager instance.
        if (m_editorModel == null)
          m_editorModel =  NewLayerDefinitionEditorModel(LayerDefinitionModelManager);

        return m_editorModel;
      }
    }

    /// <summary>
    /// Dispose goes through the lazy property, so an editor model that was never requested is
    /// created here just before it is disposed.
    /// </summary>
    public override void Dispose()
		{
			LayerDefinitionEditorModel.Dispose();
			base.Dispose();
		}

    private LayerDefinitionModelManager NewLayerDefinitionModelManager()
    {
      LayerDefinitionModelManager ret = new LayerDefinitionModelManager();
      return ret;

    }

    private LayerDefinitionEditorModel NewLayerDefinitionEditorModel(LayerDefinitionModelManager manager)
    {

      // DomainApplicationModel must be a ProjectApplicationModelBase, or the cast throws.
      LayerDefinitionEditorModel model = new LayerDefinitionEditorModel("LayerDefinition", manager, ((ProjectApplicationModelBase)DomainApplicationModel).ProjectManager);
      return model;
    }
  }
}
