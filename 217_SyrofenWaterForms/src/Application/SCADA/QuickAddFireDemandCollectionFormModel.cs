/*
 * Extends the generic collection editor model for the quick-add fire demand collection with map
 * interaction. The constructor records, once, whether each of four map highlight layers is enabled
 * for the project. The Refresh methods pass those flags to the SCADA highlighting library, which
 * redraws fire demands, pipe breaks, shutdowns and power outages. DoSinglePick lets the user click
 * a demand node for a new grid row and removes that row when the pick ends without a node.
 * ZoomToSelectedElement centers the map on the current row's node.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Drawing.SCADA;
using Syrofen.Water.Forms.Library.SCADA;

namespace Syrofen.Water.Forms.Application.SCADA
{
  /// <summary>
  /// The <b>QuickAddFireDemandCollectionFormModel</b> class, which is a model for a <b>QuickAddFireDemandCollection</b> form.
  /// </summary>
  public class QuickAddFireDemandCollectionFormModel : Syrofen.Drawing.Control.Application.GenericCollectionEditorFormModel
  {
    #region Private Variables
    /// <summary>
    /// Set when a pick reports an id of 0 or more. A later uncancelled end with id -1 removes the
    /// current row only while this flag is false, and then clears it.
    /// </summary>
    private bool m_boolSelectionEndedHandled = false;
    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new <b>QuickAddFireDemandCollectionFormModel</b> object.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="elementmodel">the element model.</param>
    /// <param name="collectionfielddefinition">The collection field definition.</param>
    /// <param name="helpid">The help identifier.</param>
    /// <param name="elementID">The element identifier.</param>
    /// <param name="elementTypeID">The element type identifier.</param>
    /// <param name="acfdreporting">The acfd reporting.</param>
    /// <param name="featureManager"></param>
    public QuickAddFireDemandCollectionFormModel(string name, IElementEditorModel elementmodel, CollectionDomainFieldDefinition collectionfielddefinition, string helpid, int elementID, int elementTypeID, CollectionDomainFieldDefinition acfdreporting, IFeatureManager featureManager)
      : base(name, elementmodel, collectionfielddefinition, helpid, elementID, elementTypeID, acfdreporting)
    {
      FeatureManager = featureManager;

      // these "checks" could be moved to their own object, but they need some info (elementid, elementtypeid) so we just threw them here.
      IsFireDemandHighlightEnabled = featureManager.IsAfterDrawEnabled(DomainProject, (int)Syrofen.Mapping.AfterDrawIDs.FireDemands);
      IsPipeBreakHighlightEnabled = featureManager.IsAfterDrawEnabled(DomainProject, (int)Syrofen.Mapping.AfterDrawIDs.PipeBreaks);
      IsPipeShutdownHighlightEnabled = featureManager.IsAfterDrawEnabled(DomainProject, (int)Syrofen.Mapping.AfterDrawIDs.Shutdowns);
      IsPowerOutageHighlghtEnabled = featureManager.IsAfterDrawEnabled(DomainProject, (int)Syrofen.Mapping.AfterDrawIDs.PowerOutages);
    }

    #endregion

    #region Dispose
    /// <summary>
    /// Releases all resources used by this object.
    /// </summary>
    public override void Dispose()
    {
      base.Dispose();

    }
    #endregion

    #region Public Methods

    public void DoSinglePick(IDomainElementEditorModel quickAddFireDemandCollectionTableModel, ISelectFromDrawingAssistanceFormHelper selectFromDrawingAssistanceFormHelper)
    {
      // Cleared at the start of each pick so an earlier pick's result cannot block this pick's row
      // removal.
      m_boolSelectionEndedHandled = false;
      QuickAddFireDemandSinglePickHelper quickAddFireDemandSinglePickHelper = new QuickAddFireDemandSinglePickHelper(DomainProject, quickAddFireDemandCollectionTableModel, DomainElementId, true, ApplicationModel.ApplicationEventChannel, ApplicationModel.UserInterface.OwnerWindow);

      // The handler is attached to a helper created for this call only, so each pick has its own
      // subscription.
      quickAddFireDemandSinglePickHelper.SelectionEnded += (sender, e) =>
      {
        // An uncancelled end with id -1 means no element was chosen. The row at the grid's current
        // position is removed unless an earlier event in this pick supplied an id. For example,
        // events 42 then -1 keep the row, while a lone -1 removes it. A cancelled end removes
        // nothing.
        if (!e.Cancelled && e.Id == -1)
        {
          if (!m_boolSelectionEndedHandled)
            quickAddFireDemandCollectionTableModel.RemoveIndices(new int[] { quickAddFireDemandCollectionTableModel.Position });
          m_boolSelectionEndedHandled = false;
          return;
        }
        if (e.Id > -1)
          m_boolSelectionEndedHandled = true;
      };

      // Starts the pick in new-grid-row mode; the handler above does the cleanup when the pick
      // ends.
      quickAddFireDemandSinglePickHelper.DoSinglePick(QuickAddFireDemandSinglePickHelper.FireSelectionType.NewRowInGrid, null, selectFromDrawingAssistanceFormHelper, null);
    }

    public void ZoomToSelectedElement(CollectionElementTableEditorModelBase tableModel)
    {

      var currentRowNodeID = tableModel.FieldDefinitionNamed("QuickAddFireDemandCollection_DemandNode") as IDomainFieldDefinition;
      // Reads the demand node id stored for the current row; the cast throws if that value is not
      // an integer.
      int elementID = (int)currentRowNodeID.GetValue(tableModel.Position);
      // Ids of 0 or less, and ids no longer in the data set, are ignored, so a blank or deleted
      // node leaves the map as it is.
      if (elementID > 0 && DomainDataSet.Exists(elementID))
      {
        // Moves the view to the element by its type and id while keeping the current zoom level.
        FeatureManager.CenterOn((DomainProject), DomainDataSet.DomainElementTypeID(elementID),
              elementID, FeatureManager.GetCurrentZoom());
      }
    }

    public void RefreshFireDemandsHightlight(ICollectionFieldListManager cflmFireDemandCollection)
    {

      // Passes the whole fire demand collection, whereas the other refreshes pass this model's
      // element id.
      SCADAFormsHighlightingLibrary.RefreshFireDemandsHightlight(DomainProject, cflmFireDemandCollection, IsFireDemandHighlightEnabled);
    }

    public void RefreshPipeBreakHighlight()
    {
      SCADAFormsHighlightingLibrary.RefreshPipeBreaksHightlight(DomainProject, DomainElementId, IsPipeBreakHighlightEnabled);

    }

    public void RefreshPipeShutdownHighlight()
    {
      SCADAFormsHighlightingLibrary.RefreshShutdownHightlight(DomainProject, DomainElementId, IsPipeShutdownHighlightEnabled);
    }


    public void RefreshPowerOutageHighlight()
    {
      SCADAFormsHighlightingLibrary.RefreshPowerOutageHighlight(DomainProject, DomainElementId, IsPowerOutageHighlghtEnabled);
    }

    public void RefreshSCADAHighlightOnFormClosing()
    {

      // On closing, highlights stay live if any one of the four layers is enabled; the refresh
      // gets false only when all four are off.
      bool keepAnyHighlightsLive = IsFireDemandHighlightEnabled || IsPipeBreakHighlightEnabled || IsPipeShutdownHighlightEnabled || IsPowerOutageHighlghtEnabled;
      SCADAFormsHighlightingLibrary.RefreshFireDemandsHightlight(DomainProject, DomainElementId, keepAnyHighlightsLive);
    }

    #endregion

    #region Properties

    public override SyrofenFormModel GenericGraphViewerFormModel
    {
      get
      {
        // This editor provides no graph viewer model.
        return null;
      }
    }

    #endregion

    #region IHelpProvider Members

    /// <summary>
    /// Gets the Help id.
    /// </summary>
    /// <value>The help id.</value>
    public override string HelpId
    {
      get { return "80054"; }
    }

    public IFeatureManager FeatureManager { get; private set; }

    private IDomainProject DomainProject
    {
      // Resolved on every access, so it always follows the project that is current at call time.
      get { return (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject); }
    }

    private IDomainDataSet DomainDataSet
    {
      get { return (DomainProject.DomainDataSet); }
    }

    /// <summary>
    /// Set in the constructor; each Refresh method reads its own flag.
    /// </summary>
    private bool IsFireDemandHighlightEnabled { get; set; }
    private bool IsPipeBreakHighlightEnabled { get; set; }
    private bool IsPowerOutageHighlghtEnabled { get; set; }
    private bool IsPipeShutdownHighlightEnabled { get; set; }

    #endregion
  }
}
