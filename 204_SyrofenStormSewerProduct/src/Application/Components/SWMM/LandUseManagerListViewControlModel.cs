using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.StormSewerProduct.Support;
using Syrofen.StormSewerProduct.Support.Application;
using Syrofen.StormSewerProduct.EditorModel.Components.SWMM;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Windows.Forms.Reporting.Application;
using System.ComponentModel;


namespace Syrofen.StormSewerProduct.Application.Components.SWMM
{
  #region Class LandUseManagerListViewControlModel

  /// <summary>
  ///  Hold the model data for the Land Use listview control.
  /// </summary>
  public class LandUseManagerListViewControlModel : StormSewerProductListViewControlModelBase
  {
    #region Constructors

    /// <summary>
    /// Create new board element list view control model for land use.
    /// </summary>
    /// <param name="elementID"> id of the component that requested this land use dialog/model </param>
    public LandUseManagerListViewControlModel(IApplicationModel aapplicationmodel, int elementID)
      : base("LandUseManagerListViewControlModel", aapplicationmodel)
    {
      SelectedElementId = elementID ;
    }

    #endregion  // Constructors

    #region Methods
      /// <summary>
      /// Empty on purpose: land uses have no graph view.
      /// </summary>
      public override void ShowGraph(int aintPosition, object[] aobjectData)
      {
          // There is no graphing in SWMM
      }

      /// <summary>
      /// Operation is currently not supported in SWMM.
      /// </summary>
      public override bool IsSupportElementConnected
      {
          get
          {
              // Always false, so the library sync and import/export commands below are never
              // reached through normal use.
              return false;
          }
      }

      /// <summary>
      /// Operation is currently not supported in SWMM.
      /// </summary>
      public override void SynchronizeFromLibrary()
      {

      }

      /// <summary>
      /// Operation is currently not supported in SWMM.
      /// </summary>
      public override void SynchronizeToLibrary()
      {

      }

      /// <summary>
      /// Operation is currently not supported in SWMM.
      /// </summary>
      public override void ImportFromLibrary(IEngineeringReference alibraryreference)
      {
          
      }

      /// <summary>
      /// Operation is currently not supported in SWMM.
      /// </summary>
      public override void ExportToLibrary(IEngineeringLibrary aengineeringlibrary, ITreeElement folder, string astringEngineeringReferenceName)
      {

      }

      public override string[] StandardEngineeringLibraryTypes
      {
          get
          {
              // Empty array rather than null, since land uses have no standard library types.
              return new String[] { };
          }
      }


    /// <summary>
    /// Return the EditorModel for the land use listview control.
    /// </summary>
    public LandUseElementListViewEditorModel LandUseElementListViewEditorModel
    {
      get
      {
        // Relies on GetListViewEditorModel returning a LandUseElementListViewEditorModel; any
        // other type makes this cast throw.
        return (LandUseElementListViewEditorModel)ListViewEditorModel;
      }
    }

    #endregion  // Properties

    #region Methods (3)
    // Public Methods (1) 
 
    public override ImageList
        GetSynchronizationImageList(System.ComponentModel.IContainer components)
    {
      // A new list is made on each call and the container is not used; the caller owns and
      // disposes the list.
      ImageList imagelist = new ImageList();

      Icon icon = Syrofen.Support.Support.GraphicResourceManager.Current["landuse"] as Icon;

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
      // The factory receives the id of the element that opened the editor, so the land use list
      // can be tied to that element.
      return ((StormSewerProductEditorModelFactory)((StormSewerProductApplicationModel)DomainApplicationModel).EditorModelFactory).NewLandUseElementListViewEditorModel(SelectedElementId);
    }

    private int SelectedElementId { get; set; }
    #endregion  // Methods (3)

    #region Methods for Report

    private IReportEditorModel NewLandUseElementReportEditorModel(int aintId)
    {
        // Commits pending edits before the report editor model reads the land use data.
        this.ListViewEditorModel.Commit();

        return new LandUseElementReportEditorModel("LandUseElementListViewEditorModel",
                                                    (int)SupportElementType.LandUseElementManager,
                                                    ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.SupportElementManager((int)SupportElementType.LandUseElementManager),
                                                    DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                                                    DomainApplicationModel.SupportElementEventChannel,
                                                    DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
                                                    aintId,
                                                    DomainApplicationModel);           
    }

    #endregion
  }

  #endregion  // Class LandUseManagerListViewControlModel
}
