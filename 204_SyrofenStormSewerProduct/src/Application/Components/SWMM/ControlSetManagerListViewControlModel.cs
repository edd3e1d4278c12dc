using System;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Reporting;
using Syrofen.StormSewerProduct.EditorModel.Components.SWMM;
using Syrofen.StormSewerProduct.Support.Application;
using Syrofen.Support.Support;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Support.User;
using Syrofen.Calculations;
using Syrofen.StormSewerProduct.Support;


namespace Syrofen.StormSewerProduct.Application.Components.SWMM
{
  #region Class ControlSetManagerListViewControlModel

  /// <summary>
  ///  Hold the model data for the control set edit form.
  /// </summary>
  public class ControlSetManagerListViewControlModel : StormSewerProductListViewControlModelBase
  {
    #region Constructors

    /// <summary>
    /// Create new board element list view control model for controlset.
    /// </summary>
    public ControlSetManagerListViewControlModel(IApplicationModel aapplicationmodel)
        : base("ControlSetManagerListViewControlModel", aapplicationmodel)
    {}

    #endregion  // Constructors

    #region Methods
      /// <summary>
      /// Empty on purpose: SWMM control sets have no graph view.
      /// </summary>
      public override void ShowGraph(int aintPosition, object[] aobjectData)
      {
          // There is no graphing in SWMM
      }

      /// <summary>
      /// Synchronization is not supported for this property editor.
      /// </summary>
      public override bool IsSupportElementConnected
      {
          get
          {
              // Control sets are never linked to a library entry, so the library sync commands
              // stay disabled.
              return false;
          }
      }

      /// <summary>
      /// Synchronization is not supported for this property editor.
      /// </summary>
      public override void SynchronizeFromLibrary()
      {

      }

      /// <summary>
      /// Synchronization is not supported for this property editor.
      /// </summary>
      public override void SynchronizeToLibrary()
      {

      }

      /// <summary>
      /// Synchronization is not supported for this property editor.
      /// </summary>
      public override void ImportFromLibrary(IEngineeringReference alibraryreference)
      {
          
      }

      /// <summary>
      /// Synchronization is not supported for this property editor.
      /// </summary>
      public override void ExportToLibrary(IEngineeringLibrary aengineeringlibrary, ITreeElement folder, string astringEngineeringReferenceName)
      {

      }
    #endregion  // Methods

    #region Properties

    public override string[] StandardEngineeringLibraryTypes
    {
      get
      {
        // Empty array, not null, because control sets have no standard library types.
        return new String[] {};
      }
    }

    /// <summary>
    /// Return the EditorModel for the controlset listview control.
    /// </summary>
    public ControlSetElementListViewEditorModel ControlSetElementListViewEditorModel
    {
      get
      {
        // Relies on GetListViewEditorModel returning a ControlSetElementListViewEditorModel; any
        // other type makes this cast throw.
        return (ControlSetElementListViewEditorModel)ListViewEditorModel;
      }
    }



    #endregion  // Properties

    #region Methods (3)
    // Public Methods (1) 
 
    public override ImageList GetSynchronizationImageList(System.ComponentModel.IContainer components)
    {
      // A new list is made on each call and the container is ignored, so disposing it is the
      // caller's job.
      ImageList imagelist = new ImageList();

      Icon icon = Syrofen.Support.Support.GraphicResourceManager.Current["controlset"] as Icon;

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
      // Makes a new editor model on every call; any reuse is left to the base class that calls
      // this.
      return ((StormSewerProductEditorModelFactory)((StormSewerProductApplicationModel)DomainApplicationModel).EditorModelFactory).NewControlSetElementListViewEditorModel();
    }

    #endregion  // Methods (3)

    #region Methods for Report

    private IReportEditorModel NewControlSetElementReportEditorModel(int aintId)
    {
        // Commits pending edits so the report reflects the current list.
        this.ListViewEditorModel.Commit();

        return new ControlSetElementReportEditorModel("ControlSetElementListViewEditorModel",
                                                    (int)SupportElementType.ControlSetElementManager,
                                                    ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.SupportElementManager((int)SupportElementType.ControlSetElementManager),
                                                    DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                                                    DomainApplicationModel.SupportElementEventChannel,
                                                    DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
                                                    aintId,
                                                    DomainApplicationModel);           
    }

    #endregion
  }

  #endregion  // Class ControlSetManagerListViewControlModel
}
