using System;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.StormSewerProduct.EditorModel.Components.SWMM;
using Syrofen.StormSewerProduct.Support.Application;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Application.Components.SWMM
{
  #region Class SnowPackManagerListViewControlModel

  /// <summary>
  ///  Hold the model data for the snow pack edit form.
  /// </summary>
  public class SnowPackManagerListViewControlModel : StormSewerProductListViewControlModelBase
  {
    #region Constructors

    /// <summary>
    /// Create new board element list view control model for snow pack.
    /// </summary>
    /// <param name="aapplicationmodel"> application data (filename, calc options, etc)</param>
    /// <param name="elementID"> id of the component that requested this snow pack dialog/model </param>
    public SnowPackManagerListViewControlModel(IApplicationModel aapplicationmodel, int elementID)
      : base("SnowPackManagerListViewControlModel", aapplicationmodel)
    {
        SelectedElementId = elementID;
    }

    #endregion  // Constructors

    #region Methods

    public override void Dispose()
    {
        if (m_editormodelSnowPackListView != null)
        {
            // Tests the field so that disposing never makes the factory build an editor model.
            SnowPackListViewEditorModel.Dispose();
        }

        base.Dispose();
    }


    /// <summary>
    /// Empty on purpose: snow packs have no graph view.
    /// </summary>
    public override void ShowGraph(Int32 aintPosition, object[] aobjectData)
    {
      // There is no graphing in SWMM
    }
    #endregion  // Methods
    #region Properties
    public SnowPackElementListViewEditorModel SnowPackListViewEditorModel
    {
      get
      {
        if (m_editormodelSnowPackListView == null)
        {
          // Built once and cached; the casts require the storm sewer product application model and
          // factory types.
          m_editormodelSnowPackListView = ((StormSewerProductEditorModelFactory)((StormSewerProductApplicationModel)DomainApplicationModel).EditorModelFactory).NewSnowPackElementListViewEditorModel(SelectedElementId);
        }

        return m_editormodelSnowPackListView;
      }
    }
    public override string[] StandardEngineeringLibraryTypes
    {
      get
      {
        // Empty array rather than null, since snow packs have no standard library types.
        return new String[] {};
      }
    }

    #endregion  // Properties

    #region Methods (3)
    // Public Methods (1) 
 
    public override ImageList GetSynchronizationImageList(System.ComponentModel.IContainer components)
    {
      // A new list is made on each call and the container is not used, so the caller disposes it.
      ImageList imagelist = new ImageList();

      System.Drawing.Icon icon = Syrofen.Support.Support.GraphicResourceManager.Current["snow"] as System.Drawing.Icon;

      imagelist.Images.Add(icon);

      return imagelist;
    }
 
    // Protected Methods (2) 
 
    protected override SyrofenFormModel
        NewGenericGraphViewerFormModel(string astringLabel,
                                       IDomainElementEditorModel aeditormodelDomain)
    {
        // Graphing not supported in SWMM
        return null;
    }

    protected override IListViewEditorModel GetListViewEditorModel()
    {
      // Returns the cached instance so the base class and SnowPackListViewEditorModel share one
      // editor model.
      return this.SnowPackListViewEditorModel;
    }

    #endregion  // Methods (3)
    #region Fields
    private SnowPackElementListViewEditorModel m_editormodelSnowPackListView;

    /// <summary>
    /// stores current component id associated with this dialog.
    /// </summary>
    private int SelectedElementId
    {
        get;
        set;
    }

    #endregion  // Fields
  }

  #endregion  // Class SnowPackManagerListViewControlModel
}
