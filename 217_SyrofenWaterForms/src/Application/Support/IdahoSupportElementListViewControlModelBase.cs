using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Library;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Water.Forms.Application
  {
  /// <summary>
  /// Base for support element list editors that link elements to engineering library references.
  /// Every per-element operation acts on the element of the current list row
  /// (((IDomainElementEditorModel)ListViewEditorModel).ElementId).
  /// </summary>
  [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", Justification = "This is a base class for editors.")]
  [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
  public abstract class IdahoSupportElementListViewControlModelBase : SupportElementListViewControlModelBase, ISynchronizableListViewUserControlModelEx
    {
    #region Fields (2) 

    private IDictionary<object, ICheckedEngineeringLibraryItem> m_checkedEngineeringLibraryItems;
    private bool m_boolSupportsBatchLibraryImport;

    #endregion Fields 

    #region Constructors (1) 

    /// <summary>
    /// Construct
    /// </summary>
    /// <param name="astringName">String.</param>
    /// <param name="aapplicationmodel">IApplicationModel</param>
    public IdahoSupportElementListViewControlModelBase(string astringName, IApplicationModel aapplicationmodel)
      : base(astringName, aapplicationmodel)
      {
      }
    #endregion Constructors 

    #region Methods (12) 

    /// <summary>
    /// Browse the engineering library.
    /// </summary>
    public override void BrowseEngineeringLibrary()
      {
      // Browsing only: no OK or Cancel buttons, and only standard libraries are listed.
      var aengineeringlibraryeditormodel = new EngineeringLibraryEditorFormModel(
        DomainApplicationModel,
        false,
        StandardEngineeringLibraryTypes, new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.StandardLibraries });

      var aengineeringlibrariesform = new EngineeringLibrariesForm(aengineeringlibraryeditormodel);
      FormLibrary.ShowDialog(aengineeringlibrariesform, DomainApplicationModel.UserInterface.OwnerWindow, true);
      }

    /// <summary>
    /// Gets a synchronization ImageList.
    /// </summary>
    /// <param name="components">Container</param>
    /// <returns>ImageList</returns>
    public override ImageList GetSynchronizationImageList(IContainer components)
      {
      return null;
      }

    /// <summary>
    /// Gets a value indicating whether the current support element is connected to an engineering library.
    /// </summary>
    public override bool IsSupportElementConnected
      {
      get { return SynchronizableElementEditorModel.IsSupportElementConnected(((IDomainElementEditorModel)ListViewEditorModel).ElementId); }
      }

    /// <summary>
    /// Shows the library picker with OK and Cancel. On OK it returns three items: the chosen
    /// library, the chosen element (or null when it is not an ITreeElement), and the label of the
    /// current list row. Auxiliary libraries can be picked here as well as standard ones.
    /// </summary>
    public override object[] SelectEngineeringLibrary()
      {
      // It is important to dispose the selection model when we are done.
      var aengineeringlibraryeditorformmodel = new EngineeringLibraryEditorFormModel(
        DomainApplicationModel,
        true,                           // Show OK Cancel buttons.
        StandardEngineeringLibraryTypes, new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.StandardLibraries, EngineeringLibraryExplorerTreeNodeType.AuxilliaryLibraries });
      var aengineeringlibrariesform = new EngineeringLibrariesForm(aengineeringlibraryeditorformmodel);

      try
        {
        if (FormLibrary.ShowDialog(aengineeringlibrariesform, ApplicationModel.UserInterface.OwnerWindow) == DialogResult.OK)
          return new object[] { aengineeringlibrariesform.SelectedEngineeringLibrary, aengineeringlibrariesform.SelectedEngineeringElement is ITreeElement ? aengineeringlibrariesform.SelectedEngineeringElement as ITreeElement : null, ListViewEditorModel.GetRowLabelAt(ListViewEditorModel.Position) };
        }
      finally
        {
        aengineeringlibraryeditorformmodel.Dispose();
        }

      // On cancel the array is empty rather than null, so callers must check its length before
      // indexing.
      return new object[0];
      }

    /// <summary>
    /// Select an EngineeringReference from the EngineeringLibrary.
    /// </summary>
    public override IEngineeringReference SelectEngineeringReference()
      {
      // Restricts the choice to the standard engineering library types.
      return SelectEngineeringReference(StandardEngineeringLibraryTypes);
      }

    /// <summary>
    /// Select an EngineeringReference from the EngineeringLibrary using the engineering library reference types specified.
    /// </summary>
    public override IEngineeringReference SelectEngineeringReference(string[] astringEngineeringLibraryTypes)
      {
      // It is important to dispose the selection model when we are done.
      EngineeringLibrariesForm aengineeringlibrariesform = new EngineeringLibrariesForm(
        DomainApplicationModel,
        true,                           // Show OK Cancel buttons.
        astringEngineeringLibraryTypes, new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.StdLibEngineeringReference }, true);

      aengineeringlibrariesform.StartPosition = FormStartPosition.CenterParent;

      aengineeringlibrariesform.Disposed += new EventHandler(libraryForm_Disposed);

      if (FormLibrary.ShowDialog(aengineeringlibrariesform, ApplicationModel.UserInterface.OwnerWindow) == DialogResult.OK)
        {
        IEngineeringReference aengineeringreference = null;

        if (aengineeringlibrariesform.DialogResult == DialogResult.OK)
          {
          if (aengineeringlibrariesform.SelectedEngineeringElement is IEngineeringReference)
            {
            aengineeringreference = aengineeringlibrariesform.SelectedEngineeringElement as IEngineeringReference;
            }

          // This is the only place the checked items are stored. CheckedEngineeringReferenceItems
          // stays null until a selection is confirmed with OK, and a cancelled dialog keeps the
          // previous set.
          m_checkedEngineeringLibraryItems = aengineeringlibrariesform.CheckedEngineeringLibraryItems;
          }

        // Make sure this form gets disposed.
        aengineeringlibrariesform.Dispose();

        return aengineeringreference;
        }
      else
        return null;
      }

    /// <summary>
    /// Select an EngineeringReference from the EngineeringLibrary using the connected library reference as the template if possible.
    /// </summary>
    public override IEngineeringReference SelectEngineeringReferenceFromCurrentAsTemplate()
      {
      // This requires ListViewEditorModel to be a DomainElementEditorModelBase with a "Label"
      // binding field. A label that is not a string is passed to the form as a null template name.
      IBindingFieldDefinition abindingfielddefinition = (ListViewEditorModel as DomainElementEditorModelBase).BindingFieldDefinitionNamed("Label");
      string astringCurrentEngineeringReferenceName = abindingfielddefinition.Value as string;

      // It is important to dispose the selection model when we are done.
      EngineeringLibrariesForm aengineeringlibrariesform = new EngineeringLibrariesForm(
        DomainApplicationModel,
        true,                           // Show OK Cancel buttons.
        StandardEngineeringLibraryTypes, new EngineeringLibraryExplorerTreeNodeType[] { EngineeringLibraryExplorerTreeNodeType.StdLibEngineeringReference },
        astringCurrentEngineeringReferenceName);

      aengineeringlibrariesform.StartPosition = FormStartPosition.CenterParent;
      FormLibrary.ShowDialog(aengineeringlibrariesform, ApplicationModel.UserInterface.OwnerWindow);

      // Return the selected EngineeringReference from the model

      IEngineeringReference aengineeringreference = null;

      // The result of ShowDialog is ignored. The outcome is read from the form itself, so the form
      // must not be disposed before this check.
      if (aengineeringlibrariesform.DialogResult == DialogResult.OK && aengineeringlibrariesform.SelectedEngineeringElement is IEngineeringReference)
        aengineeringreference = aengineeringlibrariesform.SelectedEngineeringElement as IEngineeringReference;

      aengineeringlibrariesform.Dispose();

      return aengineeringreference;
      }

    /// <summary>
    /// Connect the currently selected support element to an EngineeringLibrary EngineeringReference.
    /// </summary>
    /// <param name="alibraryreference"></param>
    public override void ConnectToLibrary(IEngineeringReference alibraryreference)
      {
      SynchronizableElementEditorModel.ConnectToLibrary(((IDomainElementEditorModel)ListViewEditorModel).ElementId, alibraryreference);
      }

    /// <summary>
    /// Synchronize values from the library reference for the currently selected support element.
    /// </summary>
    public override void SynchronizeFromLibrary()
      {
      // Values pulled from the library change the project, so it is marked dirty. This requires
      // the current project to be a ProjectBase reached through an IProjectApplicationModel;
      // otherwise the cast throws.
      SynchronizableElementEditorModel.SynchronizeFromLibrary(((IDomainElementEditorModel)ListViewEditorModel).ElementId);
      ((ProjectBase)DomainApplicationModel.ProjectManager.CurrentProject).MakeDirty();
      }

    /// <summary>
    /// Synchronize values to the library reference for the currently selected support element.
    /// </summary>
    public override void SynchronizeToLibrary()
      {
      // Commit pending list edits first so the library receives the values currently shown, not
      // stale ones.
      ListViewEditorModel.Commit();
      SynchronizableElementEditorModel.SynchronizeToLibrary(((IDomainElementEditorModel)ListViewEditorModel).ElementId);
      }

    /// <summary>
    /// Import an engineering library object to the current support element model.
    /// </summary>
    /// <param name="alibraryreference"></param>
    public override void ImportFromLibrary(IEngineeringReference alibraryreference)
      {
      SynchronizableElementEditorModel.ImportFromLibrary(alibraryreference);
      }

    /// <summary>
    /// Export the current support element to the specified engineering library.
    /// </summary>
    /// <param name="aengineeringlibrary"></param>
    /// <param name="folder"></param>
    /// <param name="astringEngineeringReferenceName"></param>
    public override void ExportToLibrary(IEngineeringLibrary aengineeringlibrary, ITreeElement folder, string astringEngineeringReferenceName)
      {
      // Commit first so the exported element includes edits still pending in the list view.
      ListViewEditorModel.Commit();
      SynchronizableElementEditorModel.ExportToLibrary(((IDomainElementEditorModel)ListViewEditorModel).ElementId, aengineeringlibrary, folder, astringEngineeringReferenceName);
      }

    /// <summary>
    /// Import each checked engineering reference from its engineering library, showing progress.
    /// </summary>
    /// <param name="checkedEngineeringReferenceItems">The checked engineering library items to import.</param>
    public void ImportFromLibrary(IDictionary<object, ICheckedEngineeringLibraryItem> checkedEngineeringReferenceItems)
      {
      // A null dictionary does nothing. An empty one still opens and closes the progress window.
      if (checkedEngineeringReferenceItems == null)
        return;

      GenericProcessInProgress apip = new GenericProcessInProgress("BatchImport", "Importing...", false);
      EyeCandyProgressForm aeyecandyform = new EyeCandyProgressForm(apip, ApplicationModel.UserInterface.OwnerWindow);

      // The window is shown modelessly so this loop can keep running while it displays progress.
      FormLibrary.Show(aeyecandyform, ApplicationModel.UserInterface.OwnerWindow);

      try
        {
        int intIndex = 0;

        foreach (KeyValuePair<object, ICheckedEngineeringLibraryItem> acheckedengineeringlibraryitem in checkedEngineeringReferenceItems)
          {
          // Increment before reporting so the count runs from 1 to Count. With 3 items the text
          // reads "1 of 3", "2 of 3", "3 of 3".
          intIndex++;
          apip.ProgressValue = MathLibrary.ComputePercentage(intIndex, checkedEngineeringReferenceItems.Count);
          apip.ProgressDescription = intIndex.ToString(System.Globalization.CultureInfo.InvariantCulture) + " of " + checkedEngineeringReferenceItems.Count.ToString(System.Globalization.CultureInfo.InvariantCulture);

          // Every value must be a CheckedEngineeringLibraryItem. Any other type becomes null and
          // the next line dereferences it.
          CheckedEngineeringLibraryItem acheckedengineeringreferenceitem = acheckedengineeringlibraryitem.Value as CheckedEngineeringLibraryItem;

          // Only reference nodes are imported. Other checked nodes are skipped but still advance
          // the progress count.
          if (acheckedengineeringreferenceitem.NodeType == EngineeringLibraryExplorerTreeNodeType.StdLibEngineeringReference)
            {
            // The library is resolved from the item's library GUID for the current product, and
            // the reference from its GUID within that library.
            IEngineeringLibrary aengineeringlibrary = Syrofen.Domain.LibraryObjects.EngineeringLibraryService.EngineeringLibrary(acheckedengineeringreferenceitem.LibraryGuid, (HmiProductBeta)ApplicationModel.Description.HmiProduct);
            IEngineeringReference aengineeringreference = aengineeringlibrary.GetEngineeringObject(acheckedengineeringreferenceitem.ReferenceGuid);

            // Each reference goes through the single-item import overload.
            ImportFromLibrary(aengineeringreference);
            }
          }
        }
      finally
        {
        // This runs even if an import throws, so the progress window is closed either way.
        FormManager.Current.CloseAll();
        }
      }
    #endregion Methods 

    #region Properties (2) 

    public IDictionary<object, ICheckedEngineeringLibraryItem> CheckedEngineeringReferenceItems
      {
      get { return m_checkedEngineeringLibraryItems; }
      }

    /// <summary>
    /// This flag is only stored here. This class never reads it.
    /// </summary>
    public bool SupportsBatchLibraryImport
      {
      get { return m_boolSupportsBatchLibraryImport; }
      set { m_boolSupportsBatchLibraryImport = value; }
      }
    #endregion Properties 

    #region Event Handlers (2) 

    private void libraryForm_Disposed(object sender, EventArgs e)
      {

      }

    private void aformLibrary_Disposed(object sender, EventArgs e)
      {

      }
    #endregion Event Handlers 
    }
  }
