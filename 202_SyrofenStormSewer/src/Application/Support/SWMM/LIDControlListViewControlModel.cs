/*
 * Presents the LID control support elements of a storm sewer project as a list and connects them
 * to the engineering library. The constructor stores an element id, and GetListViewEditorModel
 * passes that id to the storm sewer editor model factory to build the LID editor model that the
 * typed property exposes. Batch import shows a progress form, walks the checked library items and
 * hands each checked module to the single-reference ImportFromLibrary overload. Synchronizing from
 * the library marks the current project dirty, and detailed reports are built for one list
 * position at a time.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using System.Globalization;

using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Drawing.Control.Application;
using Syrofen.StormSewer.EditorModel.Support.SWMM;

namespace Syrofen.StormSewer.Application.Support.SWMM
{

  public class LIDControlListViewControlModel : StormSewerComponentElementListViewControlModelBase, ISynchronizableListViewUserControlModelEx
  {
    #region Constructors (1) 

    public LIDControlListViewControlModel(IApplicationModel aapplicationmodel, int elementID)
      : base("LIDControlListViewControlModel", aapplicationmodel)
    {
      // SelectedElementId is kept because GetListViewEditorModel hands it to the factory when it
      // builds the editor model.
      this.SupportsBatchLibraryImport = true;
      this.SelectedElementId = elementID;
    }

    #endregion Constructors 


    public override IEngineeringReference SelectEngineeringReference()
    {
      // The selection is limited to the library types listed in StandardEngineeringLibraryTypes,
      // which here is only "LIDControlsLibrary".
      return SelectEngineeringReference(StandardEngineeringLibraryTypes);
    }

    public override void Dispose()
    {

      base.Dispose();
    } // Dispose()

    public override ImageList GetSynchronizationImageList(IContainer components)
    {
      // With no container supplied, a local one is created so the ImageList still has an owner,
      // but that container is not handed back to the caller.
      if (components == null)
      {
        components = new System.ComponentModel.Container();
      }
      System.Windows.Forms.ImageList syncImgList = new System.Windows.Forms.ImageList(components);
      System.Drawing.Icon imgList = null;

      // Image order sets the indices: 0 is "lid", 1 is "LIDSynced", 2 is "lid" again and 3 is
      // "engineeringreferencex", so reordering these calls changes which icon each index shows.
      imgList = (Icon)(GraphicResourceManager.Current["lid"]);
      syncImgList.Images.Add(imgList);

      imgList = (Icon)(GraphicResourceManager.Current["LIDSynced"]);
      syncImgList.Images.Add(imgList);

      imgList = (Icon)(GraphicResourceManager.Current["lid"]);
      syncImgList.Images.Add(imgList);

      imgList = (Icon)(GraphicResourceManager.Current["engineeringreferencex"]);
      syncImgList.Images.Add(imgList);
      return syncImgList;
    } // GetSynchronizationImageList()


    public override void SynchronizeFromLibrary()
    {
      base.SynchronizeFromLibrary();
      ((ProjectBase)DomainApplicationModel.ProjectManager.CurrentProject).MakeDirty();
    }

    public override void ShowDetailedReport(int aintPosition)
    {
      XtraGenericReportModel reportmodel = null;
      ReportGeneratorCollection reportgenerators = new ReportGeneratorCollection();

      // The list position is turned into an element id through ElementIdAt, so the report covers
      // only that one element.
      reportgenerators.Add(LIDControlElementListViewEditorModel.NewReportGenerator(LIDControlElementListViewEditorModel.ElementIdAt(aintPosition)));
      reportmodel = new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, reportgenerators);
      reportmodel.MeasureStringDelegate = MeasureStringDelegate;
      // The report is opened only when RunReport returns true, and the finally block disposes the
      // model whether it ran, declined or threw.
      try
      {
        if (reportmodel.RunReport())
        {
          reportmodel.OpenReport();
        }
      }
      finally
      {
        reportmodel.Dispose();
      }
    }


    public override void ImportFromLibrary(IDictionary<object, ICheckedEngineeringLibraryItem> checkedEngineeringReferenceItems)
    {
      #region Sanity Checks

      // A null dictionary returns before any progress form is shown.
      if (checkedEngineeringReferenceItems == null)
      {
        return;
      }

      #endregion
      GenericProcessInProgress progress = new GenericProcessInProgress("BatchImport", "Importing...", false);
      EyeCandyProgressForm statusForm = new EyeCandyProgressForm(progress, this.ApplicationModel.UserInterface.OwnerWindow);
      FormLibrary.Show(statusForm, this.ApplicationModel.UserInterface.OwnerWindow);

      try
      {
        int i = 0;
        foreach (KeyValuePair<object, ICheckedEngineeringLibraryItem> item in checkedEngineeringReferenceItems)
        {
          ++i;
          // Every entry advances the counter, including skipped ones; for the third of four
          // entries the description reads "3 of 4".
          progress.ProgressValue = MathLibrary.ComputePercentage(i, checkedEngineeringReferenceItems.Count);
          progress.ProgressDescription = i.ToString(CultureInfo.InvariantCulture) + " of " + checkedEngineeringReferenceItems.Count.ToString(CultureInfo.InvariantCulture);
          ICheckedEngineeringLibraryItem libraryItem = item.Value;
          // Only checked items whose node type is a library module are imported; unchecked items
          // and other node types are counted but not imported.
          if (libraryItem.Checked && libraryItem.NodeType == EngineeringLibraryExplorerTreeNodeType.EngineeringLibraryModule)
          {
            // The library is found by its guid and the application's product, the object by its
            // reference guid, and that object goes to the single-reference import overload.
            IEngineeringLibrary libraryObject1 = EngineeringLibraryService.EngineeringLibrary(libraryItem.LibraryGuid, (HmiProductBeta)this.ApplicationModel.Description.HmiProduct);
            IEngineeringReference libraryObject2 = libraryObject1.GetEngineeringObject(libraryItem.ReferenceGuid);
            ImportFromLibrary(libraryObject2);
          }
        }
      }
      finally
      {
        // Runs even if an import throws, and closes every form FormManager tracks, not only the
        // progress form.
        FormManager.Current.CloseAll();
      }
    } // ImportFromLibrary()

    #region Properties (4) 

    public override string[] StandardEngineeringLibraryTypes
    {
      // A new array is returned on each call.
      get { return new string[] { "LIDControlsLibrary" }; }
    }

    /// <summary>
    /// The lid control element list view editor model.
    /// </summary>
    public LIDControlElementListViewEditorModel LIDControlElementListViewEditorModel
    {
      // Casts the base editor model, so it throws if GetListViewEditorModel returned some other
      // type.
      get { return (LIDControlElementListViewEditorModel)ListViewEditorModel; }  
    }

    /// <summary>
    /// The selected element id.
    /// </summary>
    public int SelectedElementId { get; private set; }

    #endregion Properties 

    #region Protected Methods (1) 

    protected override IListViewEditorModel GetListViewEditorModel()
    {
      LIDControlElementListViewEditorModel listViewEditorModel = ((StormSewerEditorModelFactory)((GraphicalApplicationModel)base.DomainApplicationModel).EditorModelFactory).NewLIDControlElementListViewEditorModel(SelectedElementId);
      return listViewEditorModel;
    } // GetListViewEditorModel()

    #endregion Protected Methods 
  }

}
