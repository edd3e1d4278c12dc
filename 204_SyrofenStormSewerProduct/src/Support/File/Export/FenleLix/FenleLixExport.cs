/*
 * Lets the user pick an active outfall or outlet headwall, traces the network upstream of it and
 * writes that network to an MDX or SWS file through a save dialog. Export shows the outfall
 * selection form. The rest of the work starts in that form's FormClosed handler, which traces the
 * network, validates it, adds catchments and opens the save prompt. The prompt calls back into
 * ExportFenleLix, which chooses one of three export paths from the auto-numbering choice and the
 * file extension, gathers validation notifications and finally calls the optional callback. Fields
 * set by the form (numbering flag, extension) and by the prompt (file name) are read by the later
 * steps, so the calls must run in that order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.FenleLix.Domain.Bentley2;
using Syrofen.FenleLix.Maps.Bentley2ToMDX;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.StormSewerProduct.Support.File.FenleLix.Data;
using Syrofen.StormSewerProduct.Support.File.FenleLix.Export;
using Syrofen.StormSewerProduct.Support.File.FenleLix.Export.MDX;
using Syrofen.StormSewerProduct.Support.File.FenleLix.Export.SWS;
using Syrofen.Support.Units;
using Syrofen.Mapping;
using Syrofen.Mapping.Support;
using System.Linq;
using Syrofen.FenleLix.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;


namespace Syrofen.StormSewerProduct.Support.File.Export.FenleLix
{
  public class FenleLixExport
  {
    private MicroDraiangeExportOutfallSelectionFormModel m_outfallSelectionControlModel;
    /// <summary>
    /// Set from the selection form when it closes with OK. When true, pipe labels are generated by
    /// a network parser instead of read from the existing labels.
    /// </summary>
    private bool m_AutoGeneratePipeNumbers;
    /// <summary>
    /// Also set from the form; it drives IsMDX, the save dialog's filter and default extension, and
    /// the element types that are accepted.
    /// </summary>
    private string m_OutputFileExtension;
    /// <summary>
    /// Built once by ActiveOutfall and then cached for the life of this instance; the selection
    /// form model is given this same collection.
    /// </summary>
    private HmIDCollection m_collActiveOutfall;
    /// <summary>
    /// Set by ExportFenleLix from the file name the save prompt passes back, and read by every
    /// export path.
    /// </summary>
    private string m_strFileName;

    /// <summary>
    /// Matches a decimal number inside a label, such as "1.23" in "P1.23". A plain "12" has no dot
    /// and does not match.
    /// </summary>
    private readonly Regex _NumberMatcher = new Regex("\\d+[.]\\d+");
    /// <summary>
    /// Optional; called with (this, true) only when ExportFenleLix finishes without an exception.
    /// </summary>
    private readonly Action<FenleLixExport, bool> _ExportCallBack;
    /// <summary>
    /// Collects warnings across the export: missing pipe numbers, plus the factory's validation
    /// notifications after a run succeeds. NotificationsGenerated exposes this same list.
    /// </summary>
    private readonly List<IUserNotification> _NotificationsGenerated = new List<IUserNotification>();

    public FenleLixExport(SyrofenParentFormModel asyrofenParentFormModel, IApplicationModel aapplicationModel, IFeatureManager afeatureManager, Action<FenleLixExport, bool> callBack = null)
    {
      ParentFormModel = asyrofenParentFormModel;
      ApplicationModel = aapplicationModel;
      FeatureManager = afeatureManager;
      _ExportCallBack = callBack;
    }

    #region Public Functions
    /// <summary>
    /// Set export parameters.
    /// </summary>
    public bool Export()
    {
      // Returns true as soon as the selection form has been shown; the export itself continues
      // later from the form's FormClosed handler.
      return SetExportOptions();
    }
    #endregion

    #region Data Model Functions

    /// <summary>
    /// Gets the HMID of the outfall node to restrict pipe export
    /// by.
    /// </summary>
    protected virtual void OutfallSelectionForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
    {
      // Each selection form is hooked to this handler once by ApplyExportOptionsFromForm, so the
      // sender is that form.
      MicroDraiangeExportOutfallSelectionForm exportFenleLixOutfallSelectionForm = sender as MicroDraiangeExportOutfallSelectionForm;

      try
      {
        if (exportFenleLixOutfallSelectionForm.DialogResult == System.Windows.Forms.DialogResult.OK)
        {
          int iSelectOutHmiID = exportFenleLixOutfallSelectionForm.GetSelectedOutfallID();
          // -1 or an ID no longer in the data set ends the flow quietly, with no export and no
          // message.
          if (iSelectOutHmiID != -1 && DomainDataSet.Exists(iSelectOutHmiID))
          {
            // Both options must be stored before the trace, because the trace path goes on to
            // validation and the export, which read them.
            m_AutoGeneratePipeNumbers = exportFenleLixOutfallSelectionForm.ShouldGenerateLabels();
            m_OutputFileExtension = exportFenleLixOutfallSelectionForm.GetFenlelixFileType();
            GetSelectedNetworkHmiID(iSelectOutHmiID);
          }
        }
      }
      catch (Exception ex)
      {
        TraceLibrary.WriteLine(HmTraceLevel.Always, this, "OutfallSelectionForm_FormClosed", ex);
        // Traces the failure and rethrows it, so errors from the trace, validation or export reach
        // the caller of the close event.
        throw ex;
      }
      finally
      {
        // Unhooks and disposes the form whatever the outcome, so each form instance drives at most
        // one export.
        exportFenleLixOutfallSelectionForm.FormClosed -= OutfallSelectionForm_FormClosed;
        exportFenleLixOutfallSelectionForm.Dispose();
      }
    }

    /// <summary>
    /// Shows the outfall selection form if there is at least one active outfall,
    /// otherwise informs the user that no network can be exported.
    /// </summary>
    /// <returns>False if there is no active outfall or an error occurred, else true</returns>
    private bool SetExportOptions()
    {
      try
      {
        // Reading ActiveOutfall builds and caches the outfall list on first use. Any exception
        // here or while showing the form makes this method return false without a message.
        if (ActiveOutfall.Count > 0)
        {
          ApplyExportOptionsFromForm();
          return true;
        }

        ShowMessage("FenleLixExport.Info.NoNetoworkSelected.Text", "FenleLixExport.Info.NoNetoworkSelected.Caption");
      }
      catch
      {
        return false;
      }

      return false;
    }

    private void ApplyExportOptionsFromForm()
    {
      MicroDraiangeExportOutfallSelectionForm outfallSelectionForm = new MicroDraiangeExportOutfallSelectionForm(OutfallSelectionControlModel);
      outfallSelectionForm.FormClosed += OutfallSelectionForm_FormClosed;

      // Only opens the form; the OK or cancel decision is handled in
      // OutfallSelectionForm_FormClosed.
      FormLibrary.Show(outfallSelectionForm, ApplicationModel.UserInterface.OwnerWindow);
    }

    /// <summary>
    /// Opens a file save prompt and subsequently exports selected set of elements to Fenlelix.
    /// </summary>
    /// <param name="ahmIDCollection">Elements to be exported.</param>
    private void ShowExportDialog(HmIDCollection ahmIDCollection, int outfallID)
    {
      // ShowPrompt runs ExportFenleLix while the dialog wrapper is still alive, before it is
      // disposed.
      using (SaveFileWrapper fileExportDialog = new SaveFileWrapper())
      {
        fileExportDialog.CheckFileExists = false;
        fileExportDialog.CheckPathExists = true;
        fileExportDialog.OverwritePrompt = true;
        fileExportDialog.DefaultExt = m_OutputFileExtension;
        // With extension "MDX" the filter reads "<localized text> (*.MDX)|*.MDX".
        fileExportDialog.Filter = String.Format(
          "{0} (*.{1})|*.{1}",
            TextManager.Current["FenleLix.Export.DialogFileFilter"],
            m_OutputFileExtension);
        fileExportDialog.Title = TextManager.Current["FenleLix.Export.DialogTitle"];

        // Packs the network IDs and the outfall into the single state object that ShowPrompt hands
        // back to ExportFenleLix.
        GenericPair<HmIDCollection, int> ids = new GenericPair<HmIDCollection, int>(ahmIDCollection, outfallID);

        fileExportDialog.ShowPrompt((System.Windows.Forms.IWin32Window)ParentFormModel.OwnerWindow, this.ExportFenleLix, ids);
      }
    }

    /// <summary>
    /// Exports selected set of elements to Fenlelix.
    /// </summary>
    /// <param name="ahmIDCollection">Elements to be exported.</param>
    private void ExportToFile(HmIDCollection ahmIDCollection, int outfallID)
    {
      ShowExportDialog(ahmIDCollection, outfallID);
    }

    
    /// <summary>
    /// Flow method that triggers exporting Fenlelix text file.
    /// </summary>
    /// <param name="astrFileName">File Name</param>
    /// <param name="param">HMID collection of element ID's for network to be exported.</param>
    /// <param name="options">Save options.</param>
    /// <returns>Returns success status of export.</returns>
    private bool ExportFenleLix(ref string astrFileName, object param, SaveOptions options)
    {
      // SaveFileWrapper stores the name of the file selected by the user.
      m_strFileName = astrFileName;

      // param is the pair built in ShowExportDialog: First holds the traced network plus
      // catchments, Second holds the selected outfall.
      GenericPair<HmIDCollection, int> ids = param as GenericPair<HmIDCollection, int>;
      HmIDCollection collNetworkHmiIDs = ids.First;
      int iSelectOutHmiID = ids.Second;

      IDomainProject currentProject = (IDomainProject)ParentFormModel.CurrentProject;

      IDomainDataSet sourceDataSet = currentProject.DomainDataSet;

      ProgressIndicatorForm progressIndicatorForm = new ProgressIndicatorForm(true, ApplicationModel.UserInterface.OwnerWindow);

      // Both loader options are on for SWS and off for MDX.
      bool convertBentleyBackToConduit = !IsMDX;
      bool siteSpecificFixupRequired = !IsMDX;
      // The factory reads from the active scenario, and its ValidationManager collects the
      // notifications that are gathered after a run succeeds.
      MDDataLoaderFactory factory = new MDDataLoaderFactory(sourceDataSet, sourceDataSet.ScenarioManager.ActiveScenarioID, convertBentleyBackToConduit, siteSpecificFixupRequired);
      try
      {
        System.Windows.Forms.Application.DoEvents();
        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

        progressIndicatorForm.CanCancel = true;


        // Three paths: generated labels to MDX, generated labels to SWS, or existing labels parsed
        // by GetPipeNumberForPreNumberedElement for either format.
        if (m_AutoGeneratePipeNumbers)
        {
          if (IsMDX)
          {
            ExportAutoGeneratedMdx(progressIndicatorForm, collNetworkHmiIDs, iSelectOutHmiID, factory);
          }
          else
          {
            ExportAutoGeneratedToSws(progressIndicatorForm, collNetworkHmiIDs, iSelectOutHmiID, factory);
          }
        }
        else
        {
          // In the pre-numbered path each conduit's number must come from its label; a label with
          // no decimal number records a warning and raises an exception.
          var fileExporter = GetFileExporter(progressIndicatorForm, factory);

          fileExporter.Export(m_strFileName, GetPipeIDs(factory, collNetworkHmiIDs), iSelectOutHmiID,
                              new FenleLixBranchManagerWithPipeSort(), GetPipeNumberForPreNumberedElement);
        }

        // Runs only if the chosen path did not throw, so a failed run adds none of the factory's
        // notifications.
        _NotificationsGenerated.AddRange(factory.ValidationManager.Notifications);

      }
      catch (Exception ex)
      {
        TraceLibrary.WriteLine(HmTraceLevel.Always, this, "ExportFenleLix", ex);
        ShowMessage("FenleLix.Export.Failed.Text", "FenleLix.Export.Failed.Title", ex);
        // On failure the user sees the localized error with the exception message, and the
        // callback is not called.
        return false;
      }
      finally
      {
        if (progressIndicatorForm != null)
        {
          progressIndicatorForm.Done();
          progressIndicatorForm.Close();
          progressIndicatorForm.Dispose();
        }

        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
      }

      // Reached after any path that did not throw, including the auto-labeling paths that returned
      // false after a parse error.
      if (_ExportCallBack != null)
      {
        _ExportCallBack(this, true);
      }

      return true;
    }

    private bool ExportAutoGeneratedToSws(ProgressIndicatorForm progressIndicatorForm, HmIDCollection networkElementIDs, int outfallID, MDDataLoaderFactory factory)
    {
      var networkParser = new BranchLabelingNetworkParser(factory, progressIndicatorForm);
      // The parser works from the selected outfall and the traced network IDs; its labels and pipe
      // order are used only if parsing succeeds.
      var success = networkParser.RunParseSequence(networkElementIDs, outfallID);
      if (success)
      {
        var exporter = new FenleLixSWSFileExporter(progressIndicatorForm, factory);

        // Passes the parser's pipe order and a FenleLixBranchManagerLeavePipeOrder. Each conduit's
        // label is looked up by ID in the parser's map, so the exported conduits must be ones the
        // parser labeled.
        exporter.Export(m_strFileName, networkParser.GetPipeIDsInOrderOfWriting(), outfallID, 
                        new FenleLixBranchManagerLeavePipeOrder(),
                        (conduit) => networkParser.HmIDtoConduitLabels[conduit.ID].ToString());
      }
      else
      {
        ShowMessage("FenleLixExport.ExportToFile.ParseError", "FenleLix.Export.Failed.Title");
        return false;
      }
      return true;
    }

    private bool ExportAutoGeneratedMdx(ProgressIndicatorForm progressIndicatorForm, HmIDCollection networkElementIDs, int outfallID, MDDataLoaderFactory factory)
    {
      var networkParser = new BranchLabelingNetworkParser2();
      // Unlike the SWS path, this parser is given the whole domain data set and application model
      // rather than the traced IDs.
      var success = networkParser.RunParser(DomainDataSet, (IDomainApplicationModel)ApplicationModel);
      if (success)
      {
        var exporter = new FenleLixMDXFileExporter(progressIndicatorForm, factory);

        // Pipes come from the traced network filtered by GetPipeIDs; labels come from the parser
        // by conduit ID.
        exporter.Export(m_strFileName, GetPipeIDs(factory, networkElementIDs), outfallID, 
                        new FenleLixBranchManagerWithPipeSort(),
                        (conduit) => networkParser.GetLabelForID(conduit.ID));
      }
      else
      {
        ShowMessage("FenleLixExport.ExportToFile.ParseError", "FenleLix.Export.Failed.Title");
        return false;
      }
      return true;
    }

    private FenleLixFileExporter GetFileExporter(ProgressIndicatorForm progressIndicatorForm, MDDataLoaderFactory factory)
    {
      if (IsMDX)
      {
        return new FenleLixMDXFileExporter(progressIndicatorForm, factory);
      }
      
      return new FenleLixSWSFileExporter(progressIndicatorForm, factory);
    }

    private bool IsMDX
    {
      // Exact, case-sensitive match: "MDX" selects MDX, while "mdx", any other value, or null
      // before the form has set it, all select SWS.
      get { return m_OutputFileExtension == "MDX"; }
    }

    public IList<IUserNotification> NotificationsGenerated
    {
      get { return _NotificationsGenerated; }
    }

    /// <summary>
    /// Gets the label from die selected element and returns the pipe number pre
    /// if it exists.  If no pipe number pre existes, it generates it notificaitons
    /// and throws an exception.
    /// </summary>
    private string GetPipeNumberForPreNumberedElement(FenleLixConduit conduit)
    {
      // Takes the first match only. For example, "A1.5-2.0" gives "1.5".
      var match = _NumberMatcher.Match(conduit.Label);
      if (match.Success)
      {
        return match.Value;
      }

      // Records a warning before throwing, so the missing number is reported even though the throw
      // interrupts the export.
      AddNotification(MessageKeys.Elements_NotIncluded_No_Pipe_Number);
      throw new ArgumentException();
  }

    private void GetSelectedNetworkHmiID(int aiSelectOutHmiID)
    {
      string strMessage = string.Empty;
      PredefinedQueries pdqQueryService = new PredefinedQueries();
      QueryParameter param = new QueryParameter("", "", typeof(int), Unit.None, "", "", -1);
      // The query's single parameter carries the outfall ID from which the upstream trace starts.
      param.Value = aiSelectOutHmiID;
      // The upstream trace is expected to include the outfall itself, so an empty or null result
      // is treated as an error and raised as a localized exception.
      HmIDCollection collResultSet = pdqQueryService.ExecuteQuery(DrawingQueryType.TraceUpstream, CurrentProject, new QueryParameter[] { param }, null, null, out strMessage);
      if (collResultSet == null || collResultSet.Count <= 0)
      {
        throw new Exception(TextManager.Current["FenleLixExport.GetSelectedNetworkHmiID.QueryResultError"]);
      }
      // The allowed set depends on the format: MDX also accepts weirs and pond outlet structures.
      if(ValidateElementIDs(collResultSet, IsMDX ? MdxSupportedTypes : SwsSupportedTypes))
      {
        // Catchments are added after validation and only to the traced set, which is then passed
        // on to the save dialog.
        AddCatchmentElements(ref collResultSet);
        ExportToFile(collResultSet, aiSelectOutHmiID);
      }
    }

    private bool ValidateElementIDs(HmIDCollection ids, DomainElementType[] supportedDomainElementTypes)
    {
      foreach (int id in ids)
      {
        // Stops at the first unsupported element, names its type in an info message and returns
        // false, so the caller exports nothing.
        var domElementType = (DomainElementType)DomainDataSet.DomainElementTypeID(id);
        if (!supportedDomainElementTypes.Contains(domElementType))
        {
          MessageBoxLibrary.ShowInfo(
            ApplicationModel.UserInterface.OwnerWindow as System.Windows.Forms.IWin32Window,
            TextManager.Current["FenleLixExport.Info.NetworkValidationFailed.Text", TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)domElementType)]],
            TextManager.Current["FenleLixExport.Info.NetworkValidationFailed.Caption"]);

            return false;
        }
      }

      return true;
    }

    private void ShowMessage(string messageKey, string titleKey, Exception ex)
    {
      // The message text is formatted with the exception's message as its argument.
      System.Windows.Forms.MessageBox.Show(TextManager.Current[messageKey, ex.Message],
                                           TextManager.Current[titleKey],
                                           System.Windows.Forms.MessageBoxButtons.OK,
                                           System.Windows.Forms.MessageBoxIcon.Warning);
    }

    private void ShowMessage(string messageKey, string titleKey)
    {
      System.Windows.Forms.MessageBox.Show(TextManager.Current[messageKey],
                                           TextManager.Current[titleKey],
                                           System.Windows.Forms.MessageBoxButtons.OK,
                                           System.Windows.Forms.MessageBoxIcon.Warning);
    }

    protected IEnumerable<int> GetPipeIDs(MDDataLoaderFactory factory, HmIDCollection elementIDs)
    {
      // Keeps only channels, gutters, culverts and conduits as pipes, judged by the factory's type for each
      // ID; nodes and catchments are left out.
      return elementIDs.ToArray().Where(id => IsABranchLink(id, factory));
    }

    private bool IsABranchLink(int elementID, MDDataLoaderFactory factory)
    {
      // Reads the type from the factory's data manager rather than from DomainDataSet.
      DomainElementType domainElementType = factory.DataManager.GetDomainElementTypeForID(elementID);

      switch (domainElementType)
      {
        case DomainElementType.ChannelElementManager:
        case DomainElementType.GutterLinkElementManager:
        case DomainElementType.Culvert:
        case DomainElementType.ConduitElementManager:
          return true;
      }

      return false;
    }

    private void AddCatchmentElements(ref HmIDCollection ahmIDCollection)
    {
      // Reads each catchment's hydrologic outflow node as a dictionary of catchment ID to node ID.
      IDomainElementManager domCatchmentElementManager = DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
      IField outflowNodeField = domCatchmentElementManager.DomainElementField("Hydrologic_OutflowNode", "Hydrologic");
      IDictionaryEnumerator hydrologicOutflowEnumerator = outflowNodeField.GetValues().GetEnumerator();
      while (hydrologicOutflowEnumerator.MoveNext())
      {
        // A catchment joins the set when it drains to a node already in it. For example, catchment
        // 40 draining to traced node 12 is added as 40.
        if (ahmIDCollection.Contains(System.Convert.ToInt32(hydrologicOutflowEnumerator.Value)))
        {
          ahmIDCollection.Add(Convert.ToInt32(hydrologicOutflowEnumerator.Key));
        }
      }
    }

    #endregion

    #region Properties

    /// <summary>
    /// The Application hosting this control
    /// </summary>
    private IApplicationModel ApplicationModel { get; set; }

    /// <summary>
    /// ParentFormModel hosting this control
    /// </summary>
    private SyrofenParentFormModel ParentFormModel { get; set; }

    /// <summary>
    /// FeatureManager object   
    /// </summary>
    private IFeatureManager FeatureManager { get; set; }

    /// <summary>
    /// Gets the current project
    /// </summary>
    private IGraphicalProject CurrentProject
    {
      get { return ((IGraphicalProject)ParentFormModel.CurrentProject); }
    }

    /// <summary>
    /// Gets the DomainDataSet for the current project.
    /// </summary>
    private IDomainDataSet DomainDataSet
    {
      get { return CurrentProject.DomainDataSet; }
    }

    private DomainElementType[] SwsSupportedTypes
    {
      get
      {
        return new DomainElementType[] {
          DomainElementType.ChannelElementManager,
          DomainElementType.ConduitElementManager,
          DomainElementType.CatchBasinElementManager,
          DomainElementType.CatchmentElementManager,
          DomainElementType.Headwall,
          DomainElementType.ManholeElementManager,
          DomainElementType.PondElementManager,
          DomainElementType.OutfallElementManager
        };
      }
    }

    private DomainElementType[] MdxSupportedTypes
    {
      get
      {
        return new DomainElementType[] {
          DomainElementType.ChannelElementManager,
          DomainElementType.ConduitElementManager,
          DomainElementType.CatchBasinElementManager,
          DomainElementType.CatchmentElementManager,
          DomainElementType.Headwall,
          DomainElementType.ManholeElementManager,
          DomainElementType.PondElementManager,
          DomainElementType.OutfallElementManager,
          DomainElementType.Weir,
          DomainElementType.PondOutletStructureElementManager
        };
      }
    }

    private MicroDraiangeExportOutfallSelectionFormModel OutfallSelectionControlModel
    {
      get
      {
        // Created once from the active outfall list and reused by later calls to Export on this
        // instance.
        if (m_outfallSelectionControlModel == null)
        {
          m_outfallSelectionControlModel = new MicroDraiangeExportOutfallSelectionFormModel(ApplicationModel, DomainDataSet, FeatureManager, ActiveOutfall);
        }
        return m_outfallSelectionControlModel;
      }
    }

    /// <summary>
    /// A collection of active outfalls and headwalls.
    /// </summary>
    private HmIDCollection ActiveOutfall
    {
      get
      {
        if (m_collActiveOutfall == null)
        {
          m_collActiveOutfall = new HmIDCollection(); // list of valid outfall(s) to be set in the data model
          HmIDCollection collAllOutfallElem = DomainDataSet.DomainElementManager((int)DomainElementType.OutfallElementManager).ElementIDs();
          // The numbers passed to these lookups are used as given.
          var activeField = DomainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", 3, 20);
          var boundaryConditionTypeField = DomainDataSet.FieldManager.DomainElementField("BoundaryConditionType", 5, 5);

          // Outfalls go in first, then headwalls, all into one list.
          AddOutfalls(m_collActiveOutfall, activeField, boundaryConditionTypeField);
          AddHeadwalls(m_collActiveOutfall, activeField);
        }

        return m_collActiveOutfall;
      }
    }

    private void AddOutfalls(HmIDCollection activeOutfalls, IField isActiveField, IField boundaryConditionTypeField)
    {
      // Outfalls must be active and must not have the free outfall boundary condition.
      FilterContextCollection outfallFilters = new FilterContextCollection(2);

      // Is Boundary (active)
      outfallFilters.Add(isActiveField, ComparisonOperator.EqualTo, true);

      // Type is not Free (open)
      outfallFilters.Add(boundaryConditionTypeField, ComparisonOperator.NotEqualTo, (int)BoundaryConditionTypeEnum.FreeOutfallType);

      using (IHmIDDelayedCollection outfallCollection = GetFilteredIds(DomainElementType.OutfallElementManager, outfallFilters))
      {
        // The delayed result is read into the list before the using block disposes it.
        activeOutfalls.AddRange((HmIDCollection)outfallCollection);
      }
    }

    private void AddHeadwalls(HmIDCollection activeOutfallIds, IField isActiveField)
    {
      // For headwalls, a computed result field from the gravity engine is checked, not an input
      // field.
      IField headwallBoundaryTypeField = DomainDataSet.FieldManager.ResultField("HeadwallBoundaryType", "GravityDerivedEngine", "HeadwallNodeDerivedResults");

      FilterContextCollection headwallFilters = new FilterContextCollection(1);

      // Is Boundary (active)
      headwallFilters.Add(isActiveField, ComparisonOperator.EqualTo, true);

      // Type is Free (open)
      headwallFilters.Add(headwallBoundaryTypeField, ComparisonOperator.EqualTo, (int)Syrofen.NetworkBuilder.HeadwallNetworkConnectionType.Outlet);

      using (IHmIDDelayedCollection headwallCollection = GetFilteredIds(DomainElementType.Headwall, headwallFilters))
      {
        activeOutfallIds.AddRange((HmIDCollection)headwallCollection);
      }
    }

    #endregion

    private void AddNotification(MessageKeys key)
    {
      // A warning whose text is the key's name; the -1 arguments are passed as they stand.
      StandardUserNotification notification = new StandardUserNotification(-1, NotificationLevel.Warning, key.ToString(), "WinDesSourceKey", -1);
      NotificationsGenerated.Add(notification);
    }

    private IHmIDDelayedCollection GetFilteredIds(DomainElementType domType, FilterContextCollection filters)
    {
      // Uses an empty sort context and the given filters on the element manager for that type.
      return DomainDataSet.DomainElementManager((int)domType).SelectElementIDs(new SortContextCollection(), filters);
    }
  }
}
