using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Adapting;
using Syrofen.Drawing.Control.Application;
using Syrofen.StormSewer.EditorModel.Support.SWMM;
using Syrofen.Framework.Windows.Forms.Adapting;

namespace Syrofen.StormSewer.Application.Support.SWMM
{
  /// <summary>
  /// The pollutant manager list view control model.
  /// </summary>
  public class PollutantManagerListViewControlModel : StormSewerComponentElementListViewControlModelBase
  {

    private PollutantElementListViewEditorModel m_editormodelPollutantListView;

    #region Constructors (1) 

    public PollutantManagerListViewControlModel(IApplicationModel aapplicationmodel, int elementID)
      : base("PollutantManagerListViewControlModel", aapplicationmodel)
    {
      this.SelectedElementId = elementID;
    }

    #endregion Constructors 

    #region Dispose Methods (1) 

    public override void Dispose()
    {
      // Checks the field because going through the property would create an editor model only to
      // dispose it.
      if (m_editormodelPollutantListView != null)
      {
        this.PollutantListViewEditorModel.Dispose();
      }

      base.Dispose();
    }

    #endregion Dispose Methods 

    /// <summary>
    /// Shows the graph.
    /// </summary>
    /// <param name="aintPosition">Position index of the target element
    /// within the list view control.</param>
    /// <param name="aobjectData">An array of objects needed to
    /// present a specific type of graph for the element.</param>
    public override void ShowGraph(int aintPosition, object[] aobjectData)
    {
    }

    public override bool IsSupportElementConnected
    {
      // Always false for pollutants.
      get { return false; }
    }

    #region Methods (7) 

    // Public Methods (7) 

    /// <summary>
    /// Synchronizes from library.
    /// </summary>
    public override void SynchronizeFromLibrary()
    {
      // Method intentionally left empty.
    } // SynchronizeFromLibrary()

    /// <summary>
    /// Synchronizes to library.
    /// </summary>
    public override void SynchronizeToLibrary()
    {
      // Method intentionally left empty.
    } // SynchronizeToLibrary()

    /// <summary>
    /// Imports from library.
    /// </summary>
    /// <param name="alibraryreference">The library reference.</param>
    public override void ImportFromLibrary(IEngineeringReference alibraryreference)
    {
      // Method intentionally left empty.
    } // ImportFromLibrary()

    /// <summary>
    /// Imports from library.
    /// </summary>
    /// <param name="checkedEngineeringReferenceItems">The checked engineering reference items.</param>
    public override void ImportFromLibrary(IDictionary<object, ICheckedEngineeringLibraryItem> checkedEngineeringReferenceItems)
    {
      // Method intentionally left empty.
    } // ImportFromLibrary()

    /// <summary>
    /// Exports to library.
    /// </summary>
    /// <param name="aengineeringlibrary">The aengineeringlibrary.</param>
    /// <param name="folder">The folder.</param>
    /// <param name="astringEngineeringReferenceName">Name of the astring engineering reference.</param>
    public override void ExportToLibrary(IEngineeringLibrary aengineeringlibrary, ITreeElement folder, string astringEngineeringReferenceName)
    {
      // Method intentionally left empty.
    } // ExportToLibrary()

    #endregion Methods 

    #region Properties (3) 

    /// <summary>
    /// The pollutant list view editor model.
    /// </summary>
    public PollutantElementListViewEditorModel PollutantListViewEditorModel
    {
      get
      {
        if (m_editormodelPollutantListView == null)
        {
          // Created once for SelectedElementId. The same instance is returned afterwards,
          // including from GetListViewEditorModel.
          m_editormodelPollutantListView = ((StormSewerEditorModelFactory)((GraphicalApplicationModel)base.ApplicationModel).EditorModelFactory).NewPollutantElementListViewEditorModel(this.SelectedElementId);
        }
        return m_editormodelPollutantListView;
      }
    }

    public override string[] StandardEngineeringLibraryTypes
    {
      // Empty array, so there are no library types to pick from.
      get { return new string[0]; }
    }

    /// <summary>
    /// The selected element id.
    /// </summary>
    public int SelectedElementId { get; private set; }

    #endregion Properties 

    #region Protected Methods (2) 

    // Protected Methods (2) 

    /// <summary>
    /// Gets the list view editor model.
    /// </summary>
    /// <returns>The list view editor model.</returns>
    protected override IListViewEditorModel GetListViewEditorModel()
    {
      return PollutantListViewEditorModel;
    } // GetListViewEditorModel()

    /// <summary>
    /// News the generic graph viewer form model.
    /// </summary>
    /// <param name="astringLabel">The astring label.</param>
    /// <param name="aeditormodelDomain">The aeditormodel domain.</param>
    /// <returns>
    /// The syrofen form model.
    /// </returns>
    protected override SyrofenFormModel NewGenericGraphViewerFormModel(string astringLabel, IDomainElementEditorModel aeditormodelDomain)
    {
      return null; ;
    } // NewGenericGraphViewerFormModel()

    #endregion Protected Methods 
    public override ImageList GetSynchronizationImageList(System.ComponentModel.IContainer components)
    {
      // A single pollutant icon at index 0.
      System.Windows.Forms.ImageList syncImgList = new System.Windows.Forms.ImageList();
      System.Drawing.Icon imgList =  (Icon)(GraphicResourceManager.Current["pollutant"]);
      syncImgList.Images.Add(imgList);
      return syncImgList;
    } // GetSynchronizationImageList()


    /// <summary>
    /// Pending list edits are committed first so the report editor model sees them. The element
    /// type id 4 both names the model type and selects the support element manager, so the two uses
    /// must agree.
    /// </summary>
    private IReportEditorModel NewPollutantElementReportEditorModel(int aintId)
    {
      base.ListViewEditorModel.Commit();
      return new PollutantElementReportEditorModel("PollutantElementListViewEditorModel", 4, ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.SupportElementManager((int)SupportElementType.PollutantElementManager), DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, DomainApplicationModel.ProjectManager.CurrentProject.UndoManager, aintId, DomainApplicationModel);
    }

  }

}
