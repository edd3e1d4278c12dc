/*
 * List view control model for catalog conduit elements that also implements library
 * synchronization. Its list view editor model comes from the editor model factory for
 * SelectedElementId and is reached as CatalogConduitElementEditorModel. The synchronization,
 * import, export and report members act on that model's current or given row. Library dialogs open
 * over the owner window. The batch import reuses the single-item import, sets IsBatchImport around
 * its loop, and afterwards closes forms and refreshes the list. ShowGraph is empty and the graph
 * form model factory returns null, so graph viewing does nothing here.
 */
namespace Syrofen.StormSewer.Application
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;

  using Syrofen.Domain;
  using Syrofen.Support.Library;
  using Syrofen.Support.Support;
  using Syrofen.Support.User;

  using Syrofen.Framework.Support;
  using Syrofen.Framework.Manager;
  using Syrofen.Framework.Windows.Forms.Application;
  using Syrofen.Framework.Windows.Forms.Adapting;
  using Syrofen.Framework.Application;
  using Syrofen.Framework.Adapting;
  using Syrofen.StormSewer.EditorModel;
  using Syrofen.Framework.Windows.Forms.Support;
  using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
  using Syrofen.StormSewer.Application.Support;
  using Syrofen.Framework.Windows.Forms.Library;
  using Syrofen.StormSewer.Forms.EngineeringLibraries;
  using Syrofen.StormSewer.Application.EngineeringLibrary;
  using Syrofen.Domain.ModelingObjects.Water;
  using Syrofen.Framework.Windows.Forms.Forms;
  using Syrofen.Domain.ModelingObjects;
  using Syrofen.Drawing.Control.Application;

  public class CatalogConduitListViewControlModel : StormSewerComponentElementListViewControlModelBase, ISynchronizableListViewUserControlModelEx
  {
    #region Constructors

    /// <summary>
    /// elementID is kept in SelectedElementId, which GetListViewEditorModel passes to the factory.
    /// The one-argument constructor passes 0.
    /// </summary>
    public CatalogConduitListViewControlModel(IApplicationModel applicationmodel,
                                              int elementID)
      : base("CatalogConduitListViewControlModel", applicationmodel)
    {
      SelectedElementId = elementID;
    }

    public CatalogConduitListViewControlModel(IApplicationModel applicationmodel)
      : this(applicationmodel, 0)
    {
    }
    #endregion

    #region IDisposable Members

    public override void Dispose()
    {
      base.Dispose();
    }

    #endregion IDisposable Members

    #region Methods
    public override void ShowGraph(int aintPosition, object[] aobjectData)
    {
    }

    /// <summary>
    /// Opens the library dialog modally for browsing, with false as the second argument. Only
    /// Library nodes are offered, and the library types come from StandardEngineeringLibraryTypes.
    /// Nothing is read back from the dialog.
    /// </summary>
    public override void BrowseEngineeringLibrary()
    {
      StormSewerEngineeringLibraryEditorFormModel editorFormModel = new StormSewerEngineeringLibraryEditorFormModel(DomainApplicationModel, false, StandardEngineeringLibraryTypes,
                                                        new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.Library }, false);
      StormSewerEngineeringLibrariesForm engineeringLibrariesDialog = new StormSewerEngineeringLibrariesForm(editorFormModel);
      FormLibrary.ShowDialog(engineeringLibrariesDialog,
                                                         DomainApplicationModel.UserInterface.OwnerWindow, true);
    }

    /// <summary>
    /// When no container is given, a new one is created so the image list still has an owner. Four
    /// icons are added in a fixed order at indexes 0 to 3, with the pipecatalog icon at both 0 and
    /// 2. Images are identified here only by index, so reordering the adds changes which icon each
    /// index yields.
    /// </summary>
    public override ImageList GetSynchronizationImageList(IContainer components)
    {
      if (components == null)
      {
        components = new Container();
      }
      ImageList imageList = new ImageList(components);

      Icon ee = null;
      ee = (Icon)GraphicResourceManager.Current["pipecatalog"];
      imageList.Images.Add(ee);

      ee = (Icon)GraphicResourceManager.Current["pipecatalogsynced"];
      imageList.Images.Add(ee);

      ee = (Icon)GraphicResourceManager.Current["pipecatalog"];
      imageList.Images.Add(ee);

      ee = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["engineeringreferencex"];
      imageList.Images.Add(ee);
      return imageList;
    }

    #region ISynchronizableListViewUserControlModel Members

    public override bool IsSupportElementConnected
    {
      get
      {
        // Asks the synchronizable editor model about the element id of the list view editor model.
        // That model must implement IDomainElementEditorModel or the cast throws.
        return SynchronizableElementEditorModel.IsSupportElementConnected(((IDomainElementEditorModel)ListViewEditorModel).ElementId);
      }
    }

    /// <summary>
    /// Unlike BrowseEngineeringLibrary, this passes true as the second argument and allows both
    /// Library and Folder nodes. On OK it returns three items: the selected library, the selected
    /// element only when it is an ITreeElement (otherwise null), and the label of the list's
    /// current row. Any other dialog result returns an empty array. The form model is disposed in
    /// finally on both paths.
    /// </summary>
    public override object[] SelectEngineeringLibrary()
    {
      StormSewerEngineeringLibraryEditorFormModel editorFormModel = 
        new StormSewerEngineeringLibraryEditorFormModel(DomainApplicationModel, true, StandardEngineeringLibraryTypes,
                                                        new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.Library,
                                                        EngineeringLibraryExplorerTreeNodeType.Folder }, false);
      StormSewerEngineeringLibrariesForm engineeringLibrariesDialog = new StormSewerEngineeringLibrariesForm(editorFormModel);
      try
      {
        if (FormLibrary.ShowDialog(engineeringLibrariesDialog,
                                                           ApplicationModel.UserInterface.OwnerWindow, false) == DialogResult.OK)
        {
          return new object[] {engineeringLibrariesDialog.SelectedEngineeringLibrary, 
                               engineeringLibrariesDialog.SelectedEngineeringElement is ITreeElement ? 
                               engineeringLibrariesDialog.SelectedEngineeringElement : null,
                               ListViewEditorModel.GetRowLabelAt(ListViewEditorModel.Position) };
        }
      }
      finally
      {
        editorFormModel.Dispose();
      }
      return new object[0];
    }

    //This overridden handler is to ensure that when we synchronize a "from" we mark the project
    //as dirty.
    public override void SynchronizeFromLibrary()
    {
      // The element is synchronized first and the project is marked dirty afterwards. The current
      // project must be a ProjectBase for that cast.
      SynchronizableElementEditorModel.SynchronizeFromLibrary(((IDomainElementEditorModel)ListViewEditorModel).ElementId);
      ((ProjectBase)DomainApplicationModel.ProjectManager.CurrentProject).MakeDirty();
    }

    public override void SynchronizeToLibrary()
    {
      //We need to commit edits first.
      ListViewEditorModel.Commit();
      SynchronizableElementEditorModel.SynchronizeToLibrary(((IDomainElementEditorModel)ListViewEditorModel).ElementId);
    }

    public override void ImportFromLibrary(IEngineeringReference alibraryreference)
    {
      SynchronizableElementEditorModel.ImportFromLibrary(alibraryreference);
    }

    public override void ExportToLibrary(IEngineeringLibrary aengineeringlibrary, ITreeElement folder, string astringEngineeringReferenceName)
    {
      // Commits pending list edits before exporting, as SynchronizeToLibrary does before
      // synchronizing.
      ListViewEditorModel.Commit();
      SynchronizableElementEditorModel.ExportToLibrary(((IDomainElementEditorModel)ListViewEditorModel).ElementId,
                                                       aengineeringlibrary,
                                                       folder,
                                                       astringEngineeringReferenceName);
    }

    /// <summary>
    /// Builds one report section for the element at aintPosition and opens the report only when
    /// RunReport returns true. The report model is disposed in finally whether or not it was
    /// opened.
    /// </summary>
    public override void ShowDetailedReport(int aintPosition)
    {
      XtraGenericReportModel genericReportModel = null;
      ReportGeneratorCollection sectionCollection = new ReportGeneratorCollection();
      sectionCollection.Add(CatalogConduitElementEditorModel.NewReportGenerator((CatalogConduitElementEditorModel.ElementIdAt(aintPosition))));

      genericReportModel = new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject,
        sectionCollection);
      genericReportModel.MeasureStringDelegate = MeasureStringDelegate;
      try
      {
        if (genericReportModel.RunReport())
          genericReportModel.OpenReport();
      }
      finally
      {
        genericReportModel.Dispose();
      }
    }

    public override void ImportFromLibrary(IDictionary<object, ICheckedEngineeringLibraryItem> checkedEngineeringReferenceItems)
    {
      // A null dictionary is ignored: no progress form is shown and nothing is imported.
      if (checkedEngineeringReferenceItems == null)
        return;

      GenericProcessInProgress process = new GenericProcessInProgress("BatchImport", "Importing...", false);
      EyeCandyProgressForm ecpf = new EyeCandyProgressForm(process, ApplicationModel.UserInterface.OwnerWindow);

      FormLibrary.Show(ecpf, ApplicationModel.UserInterface.OwnerWindow);
      try
      {
        // IsBatchImport stays true for the whole loop and is reset only in finally. FullRefresh
        // then runs once for the whole batch.
        CatalogConduitElementEditorModel.IsBatchImport = true;
        int counter = 0;
        foreach (KeyValuePair<object, ICheckedEngineeringLibraryItem> item in checkedEngineeringReferenceItems)
        {
        // The counter advances for every entry, checked or not, so progress is measured against
        // the dictionary's full Count. For example, with three entries the second gives
        // ComputePercentage(2, 3) and the text "2 of 3", even if that entry is skipped.
        counter++;
        process.ProgressValue = MathLibrary.ComputePercentage(counter, checkedEngineeringReferenceItems.Count);
        process.ProgressDescription = counter.ToString (System.Globalization.CultureInfo.InvariantCulture)+ " of " + checkedEngineeringReferenceItems.Count.ToString(System.Globalization.CultureInfo.InvariantCulture);

          ICheckedEngineeringLibraryItem libraryItem = item.Value;
          // Only checked entries whose node type is ReferenceObject are imported; library and
          // folder entries are skipped. Each is found first by its library GUID for the current
          // product, then by its reference GUID, and is passed to the single-item
          // ImportFromLibrary.
          if (libraryItem.Checked && libraryItem.NodeType == EngineeringLibraryExplorerTreeNodeType.ReferenceObject)
          {
            IEngineeringLibrary engineeringLibrary =
              Syrofen.Domain.LibraryObjects.EngineeringLibraryService.EngineeringLibrary(libraryItem.LibraryGuid, (HmiProductBeta)ApplicationModel.Description.HmiProduct);
            IEngineeringReference engend = engineeringLibrary.GetEngineeringObject(libraryItem.ReferenceGuid);
            ImportFromLibrary(engend);
          }
        }
      }
      finally
      {
        // Runs even when an import throws. It closes the forms held by FormManager.Current, clears
        // the batch flag, then refreshes the list.
        FormManager.Current.CloseAll();
        CatalogConduitElementEditorModel.IsBatchImport = false;
        CatalogConduitElementEditorModel.FullRefresh();
      }
    }

    #endregion

    #endregion

    #region Properties
    public int SelectedElementId { get; private set;}

    public CatalogConduitElementEditorModel CatalogConduitElementEditorModel
    {
      // The cast needs ListViewEditorModel to be a CatalogConduitElementEditorModel; any other
      // type makes this getter throw InvalidCastException.
      get { return (CatalogConduitElementEditorModel)ListViewEditorModel; }
    }

    public override string[] StandardEngineeringLibraryTypes
    {
      // A new one-element array is returned on each read.
      get { return new string[] { "CatalogConduitLibrary" }; }
    }

    protected override SyrofenFormModel NewGenericGraphViewerFormModel(string astringLabel, IDomainElementEditorModel aeditormodelDomain)
    {
      return null;
    }

    protected override SyrofenFormModel NewReportFormModel()
    {
      // Uses the position of the list's current row.
      return NewReportFormModel(CatalogConduitElementEditorModel.Position);
    }

    protected override SyrofenFormModel NewReportFormModel(int position)
    {
      IPositioningFieldDefinition lblFieldDefinition = (IPositioningFieldDefinition)((IDomainElementEditorModel)ListViewEditorModel).FieldDefinitionNamed("Label");
      // The report is built for the catalog conduit support element type and the element id at
      // position, with the list view editor model as its report editor model. The title text is
      // looked up under CatalogConduitReportTitle, with the current element label as its one
      // argument.
      IReportModel reportModel = ((GraphicalApplicationModel)DomainApplicationModel).ReportFormModelFactory.GenericDetailedReportFor((int)Syrofen.Domain.SupportElementType.CatalogConduitElementManager,
        ((IDomainElementEditorModel)ListViewEditorModel).ElementIdAt(position), (IReportEditorModelEx)ListViewEditorModel, true, MeasureStringDelegate, null);
      return ((GraphicalApplicationModel)DomainApplicationModel).ReportFormModelFactory.NewGenericReportFormModel(reportModel, "CatalogConduitReportTitle",
        Syrofen.Support.Support.TextManager.Current["CatalogConduitReportTitle", new string[] {CatalogConduitElementEditorModel.ElementLabel }]);
    }

    protected override IListViewEditorModel GetListViewEditorModel()
    {
      // Passes SelectedElementId, so a model made with the one-argument constructor asks the
      // factory for id 0.
      return ((StormSewerEditorModelFactory)((GraphicalApplicationModel)DomainApplicationModel).EditorModelFactory).NewCatalogConduitElementListViewEditorModel(
        SelectedElementId);
    }
    #endregion
  }
}
