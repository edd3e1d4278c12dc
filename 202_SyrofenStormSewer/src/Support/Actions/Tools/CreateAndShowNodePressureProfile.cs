/*
 * Builds and opens a profile that starts at a node. ExecuteImpl refuses tap nodes and pipe
 * components, runs a downstream trace from the node, and refuses traces that contain a lateral
 * link. Pressure elements and traces that end at outfalls go to ProfileShortestPath. For a single
 * inlet or pipe, ProfileShortestPath builds the profile directly from the link's end nodes. In
 * every other case it hands the work to the storm sewer shortest-path query, which reports back
 * through HandleProfileShortestPathQueryResults and uses this object as its message handler. A
 * trace with no outfall is profiled as it stands, after being rearranged and reversed.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping;
using Syrofen.Mapping.Support;
using Syrofen.StormSewer.Drawing;
using Syrofen.StormSewer.Library;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.StormSewer.Support.Actions.Tools;

public class CreateAndShowNodePressureProfile : FeatureTrackingActionBase<bool, IQueryGraphicalApplicationState>, IMessageHandler
{
   #region Constructors

   public CreateAndShowNodePressureProfile(
      IQueryGraphicalApplicationState queryApplicationState,
      int elementTypeID, 
      int elementID,
      bool isTempProfile)
      : base("CreateAndShowNodeProfile", queryApplicationState)
   {
      // The state is stored because ShowWarning and HandleProfileShortestPathQueryResults are
      // called back without the state parameter that ExecuteImpl receives.
      QueryGraphicalApplicationState = queryApplicationState;
      ElementTypeID = elementTypeID;
      ElementID = elementID;
      IsTempProfile = isTempProfile;
   }

   #endregion

   #region IMessageHandler members

   /// <summary>
   /// This object is passed to FindShortestPathIds as its message handler, which is how warnings
   /// from that query can reach this method.
   /// </summary>
   public void ShowWarning(string astringMessage)
   {
      IApplicationModel application =
         QueryGraphicalApplicationState.QueryApplicationModel<IApplicationModel>();

      if (!TestUnitPermission.IsTestUnitRunning())
      {
         // Don't show a dialog if a Test Unit is running
         MessageBoxLibrary.ShowWarning((IWin32Window)application.UserInterface.OwnerWindow,
            astringMessage,
            application.Description.Label);
      }
   }
 
   #endregion

   #region IAction members

   protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
   {
      // The cast throws if the application model does not also implement IMappingApplicationModel.
      IMappingApplicationModel application =
         (IMappingApplicationModel)queryApplicationState.QueryApplicationModel<IApplicationModel>();

      application.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);
      IGraphicalProject project = queryApplicationState.QueryCurrentProject<IGraphicalProject>();

      if (ElementTypeID == (int)DomainElementType.TapNodeElementManager)
      {
         MessageBoxLibrary.ShowWarning(application.UserInterface.OwnerWindow as IWin32Window,
            TextManager.Current["TapNodeCanNotInProfile"],
            application.Description.Label);
         // The rejected element types return true, while a failed trace further down returns
         // false.
         return true;
      }

      if (ElementTypeID == (int)DomainElementType.Pipecomponent)
      {
         MessageBoxLibrary.ShowWarning(application.UserInterface.OwnerWindow as IWin32Window,
            TextManager.Current["CanNotProfilePC"],
            application.Description.Label);
         return true;
      }

      LayoutControllerBase layout = queryApplicationState.QueryLayoutController<LayoutControllerBase>();
      // The single query parameter carries ElementID as its value.
      QueryParameter parameter = new QueryParameter("", "", typeof(int), null, "", "", ElementID);
      QueryParameter[] queryParameters = new QueryParameter[] { parameter };

      IPredefinedQueries queries = application.FactoryModel.PredefinedQueryWrapper;
      string errorMessage = null;
      // The query can set errorMessage, but that message is only checked after the
      // pressure-element shortcuts below, so those shortcuts go ahead even when the query reported
      // a problem.
      HmIDCollection traceResults = queries.ExecuteQuery(DrawingQueryType.FindTraceDownstream, project, queryParameters, null, null, out errorMessage);

      // Some sanity checking that the trace is the right kind of element and that there is at least a path from the node to an outfall
      if (PathContainsLateral(project.DomainDataSet, traceResults))
      {
         MessageBoxLibrary.ShowWarning(application.UserInterface.OwnerWindow as IWin32Window,
            TextManager.Current["LateralCannotInProfilePath"],
            application.Description.Label);
         // A lateral link anywhere in the trace stops the action, and the action returns false.
         return false;
      }

      // If the trace holds exactly one ID and it is one of the types listed in IsPressureElement,
      // the shortest-path profile is built from that ID alone.
      if (traceResults.Count == 1 && IsPressureElement(project, traceResults[0]))
      {
         ProfileShortestPath(queryApplicationState, traceResults);
         return true;
      }

      // If the trace found nothing but the starting element is itself a pressure element, the
      // profile starts from the starting element.
      if (traceResults.Count == 0 && IsPressureElement(project, ElementID))
      {
         ProfileShortestPath(queryApplicationState, new HmIDCollection(new int[] { ElementID }));
         return true;
      }

      // Fewer than three IDs cannot give a node, link, node path. This message replaces any
      // message the query set.
      if (traceResults.Count < 3)
      {
         errorMessage = TextManager.Current["unableToCreateProfileFromThisNodeToOutfall"];
      }

      if (errorMessage != null)
      {
         MessageBoxLibrary.ShowWarning(application.UserInterface.OwnerWindow as IWin32Window,
            errorMessage,
            application.Description.Label);
         return false;
      }

      // Check for more than one outfall in result
      HmIDCollection outfallsInTrace;
      // outfallsInTrace is filled even when this returns false, and the single-outfall branch
      // below reads it.
      if (HasMultipleTerminatingOutfallsInTraceResults(traceResults, project.DomainDataSet, out outfallsInTrace))
      {
         // Outfall labels for the choice list come from the Label field of the component manager,
         // which covers all components.
         IDomainElementManager component = project.DomainDataSet.DomainElementManager((int)DomainElementType.Component);

         // Get the ids and labels of the outfalls for the 'choice' form
         IHmIDToObjectDictionary labels = (IHmIDToObjectDictionary)component.ModelingElementField("Label").GetValues();
         ArrayList possibleOutfalls = new ArrayList(outfallsInTrace.Count);

         for (int x = 0; x < outfallsInTrace.Count; x++)
         {
            // Each entry pairs an outfall ID (Key) with its label (Value). The form is given
            // "Value" and "Key", and the chosen object is later read back as an int ID.
            possibleOutfalls.Add(new System.Collections.DictionaryEntry(outfallsInTrace[x], labels[outfallsInTrace[x]]));
         }

         SimpleChoiceFormModel formModel = new SimpleChoiceFormModel(TextManager.Current["MultipleOutfallProfileChoiceTitle"], 
            TextManager.Current["MultipleOutfallProfileChoicePrompt"], 
            TextManager.Current["MultipleOutfallProfileChoiceLabel"], 
            possibleOutfalls, "Value", "Key");

         SimpleChoiceForm form = new SimpleChoiceForm(formModel);
         // If the dialog is not confirmed, no profile is made, but the action still returns true.
         if (FormLibrary.ShowDialog(form, application.UserInterface.OwnerWindow, true) == DialogResult.OK)
         {
            int selectedOutfallID = (int)formModel.SelectedObject;
            // The profile runs along the shortest path from the starting node to the chosen
            // outfall.
            ProfileShortestPath(queryApplicationState, new HmIDCollection(new int[] { ElementID, selectedOutfallID }));
         }

         return true;
      }

      // If there is only one outfall then profile from the initial node to
      // the outfall, so the initial node is the first node profiled.

      if (outfallsInTrace.Count > 0)
      {
         // Because the case with more than one outfall has already returned, a positive count here
         // means exactly one outfall.
         ProfileShortestPath(queryApplicationState, new HmIDCollection(new int[] { ElementID, outfallsInTrace[0] }));
         return true;
      }

      // Without any outfall in the trace, the trace itself becomes the profile. It is rearranged
      // for profiling, then reversed in place before the profile is created.
      HmIDCollection rearrangedIDs = StormSewerLibrary.RearrangeNetworkResultsForProfiling(traceResults, project);
      ArrayLibrary.ReverseIDCollectionInPlace(rearrangedIDs);
      IProfileDomainManager profileManager = layout.DomainManager as IProfileDomainManager;
      int profileID = profileManager.CreateDomainProfile(rearrangedIDs, project);

      if (profileID != -1)
      {
         application.ShowFormRequestedEventChannel.NotifyShowFormRequested(Framework.Support.ShowFormRequestType.ShowProfileForm, profileID, IsTempProfile);
      }

      return true;
   }

   /// <summary>
   /// Returns true at the first lateral link it meets. An empty path gives false.
   /// </summary>
   private bool PathContainsLateral(IDomainDataSet dataSet, HmIDCollection pathIds)
   {
      foreach (int pathID in pathIds)
      {
         if (dataSet.DomainElementTypeID(pathID) == (int)DomainElementType.LateralLinkElementManager)
         {
            return true;
         }
      }

      return false;
   }

   #endregion

   #region Overrides

   protected override Guid FeatureTrackingMark
   {
      get { return FeatureTrackingGUIDs.ProfileShortestPath; }
   }

   #endregion

   #region Private members

   #region Methods

   /// <summary>
   /// ids[0] is the start and the optional ids[1] is the end. A missing or non-positive ID stays 0.
   /// </summary>
   private void ProfileShortestPath(IQueryGraphicalApplicationState queryApplicationState, HmIDCollection ids)
   {
      IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
      IFeatureManager featureManager = queryApplicationState.QueryFeatureManager<IFeatureManager>();
      IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
      int idFirstElement = 0, idFirstElementTypeID = 0, idSecondElement = 0;
      if (ids != null && ids.Count > 0)
      {
         idFirstElement = ids[0];
         // The element type is looked up only for a positive ID. Otherwise it stays 0, which keeps
         // the direct inlet/pipe branch from running.
         if (idFirstElement > 0)
         {
            idFirstElementTypeID = project.DomainDataSet.DomainElementTypeID(idFirstElement);
         }
         if (ids.Count > 1)
         {
            idSecondElement = ids[1];
         }
      }
      // When only an inlet or a pipe is given, profile it directly
      // from its start and stop nodes instead of querying a shortest path.
      if (idFirstElement > 0 && idSecondElement <= 0)
      {
         if (idFirstElementTypeID == (int)DomainElementType.Inlet ||
            idFirstElementTypeID == (int)DomainElementType.Pipe)
         {
            // The start and stop nodes are read through the base link manager, not through a
            // manager for the inlet or pipe type itself.
            int elementTypeID = (int)DomainElementType.BaseLinkElementManager;
            int elementID = idFirstElement;

            IDomainElementManager elementManager = project.DomainDataSet.DomainElementManager(elementTypeID);
            IField fieldSourceID = elementManager.DomainElementField("HMITopologyStartNodeID",
                                                                     "HMIDataSetTopology");

            IField fieldDestinationID = elementManager.DomainElementField("HMITopologyStopNodeID",
                                                                          "HMIDataSetTopology");

            int sourceID = (int)fieldSourceID.GetValue(elementID);
            int destinationID = (int)fieldDestinationID.GetValue(elementID);

            // The order here is start node, stop node, element. The handler passes this collection
            // through RearrangeNetworkResultsForProfiling before creating the profile. Three IDs
            // and a null message pass the handler's checks.
            HmIDCollection queryResults = new HmIDCollection(3);
            queryResults.Add(sourceID);
            queryResults.Add(destinationID);
            queryResults.Add(elementID);

            HandleProfileShortestPathQueryResults(queryResults, null);
            return;
         }
      }

      StormSewerPredefinedQueries queries = (StormSewerPredefinedQueries)((IMappingApplicationModel)applicationModel).FactoryModel.PredefinedQueryWrapper;
      // The second-to-last argument is true only when both end IDs are positive. Results arrive in
      // HandleProfileShortestPathQueryResults, and this object is passed as the message handler.
      queries.FindShortestPathIds(DrawingQueryType.FindShortestGraphicalPath, project, featureManager,
         this, idFirstElement, idSecondElement, HandleProfileShortestPathQueryResults, (idFirstElement > 0 && idSecondElement > 0), true);
   }

   /// <summary>
   /// Only the six listed types count, and any other element type returns false.
   /// </summary>
   private bool IsPressureElement(IDomainProject project, int id)
   {
      switch ((DomainElementType)project.DomainDataSet.DomainElementTypeID(id))
      {
         case DomainElementType.PumpElementManager:
         case DomainElementType.Tank:
         case DomainElementType.Well:
         case DomainElementType.InternalOutlet:
         case DomainElementType.GROUPUTILITYPIPE:
         case DomainElementType.STORAGETANK:
            return true;

         default:
            return false;
      }
   }

   /// <summary>
   /// Outfalls are gathered in two passes. The first takes trace IDs that have a
   /// BoundaryConditionType value other than FreeOutfallType. The second takes headwalls whose
   /// derived HeadwallBoundaryType result equals FreeOutfallType. For example, one outfall with a
   /// non-free type plus one headwall with a free type gives 2, so the result is true.
   /// </summary>
   private bool HasMultipleTerminatingOutfallsInTraceResults(HmIDCollection traceResults, IDomainDataSet dataSet, out HmIDCollection outfallsInTrace)
   {
      outfallsInTrace = new HmIDCollection();
      IDomainElementManager boundaryConditionManager = dataSet.DomainElementManager((int)DomainElementType.OutfallElementManager);
      IHmIDToObjectDictionary boundaryTypes = (IHmIDToObjectDictionary)boundaryConditionManager.DomainElementField(
         "BoundaryConditionType", "BoundaryCondition").GetValues();

      for (int x = 0; x < traceResults.Count; x++)
      {
         int id = traceResults[x];
         // Contains is checked before indexing, so IDs that have no boundary type are skipped.
         if (boundaryTypes.Contains(id) && dataSet.Exists(id) &&
            (BoundaryConditionTypeEnum)boundaryTypes[id] != BoundaryConditionTypeEnum.FreeOutfallType)
         {
            outfallsInTrace.Add(id);
         }
      }

      IDomainElementManager headwallManager = dataSet.DomainElementManager((int)DomainElementType.Headwall);
      IField headwallTypeField = headwallManager.ResultField("HeadwallBoundaryType",
            "HeadwallNodeDerivedResults");

      for (int x = 0; x < traceResults.Count; x++)
      {
         int id = traceResults[x];
         // The type check comes before reading the headwall result field, so the field is read
         // only for existing headwalls.
         if (dataSet.Exists(id) && dataSet.DomainElementTypeID(id) == (int)DomainElementType.Headwall
            && (int)headwallTypeField.GetValue(id) == (int)BoundaryConditionTypeEnum.FreeOutfallType)
         {
            outfallsInTrace.Add(id);
         }
      }
      return outfallsInTrace.Count > 1;
   }

   /// <summary>
   /// A null errorMessage means the query succeeded. An empty string stops the profile without
   /// showing a dialog.
   /// </summary>
   private void HandleProfileShortestPathQueryResults(HmIDCollection ids, string errorMessage)
   {
      IApplicationModel application = QueryGraphicalApplicationState.QueryApplicationModel<IApplicationModel>();
      LayoutControllerBase layout = QueryGraphicalApplicationState.QueryLayoutController<LayoutControllerBase>();
      IDomainProject project = QueryGraphicalApplicationState.QueryCurrentProject<IDomainProject>();

      // A null result, or one with fewer than three IDs, gets a generic message unless the query
      // already supplied one.
      if (!IsProfilePathCountValid(ids) && errorMessage == null)
      {
         errorMessage = TextManager.Current["haa.UnableToFindAPathToProfile"];
      }

      if (errorMessage != null)
      {
         if (errorMessage.Length > 0)
         {
            MessageBoxLibrary.ShowWarning(application.UserInterface.OwnerWindow as IWin32Window,
               errorMessage,
               application.Description.Label);
         }
         return;
      }

      // These IDs are rearranged but not reversed, unlike the trace path in ExecuteImpl.
      HmIDCollection rearrangedIDs = StormSewerLibrary.RearrangeNetworkResultsForProfiling(ids, project);
      IProfileDomainManager profileManager = layout.DomainManager as IProfileDomainManager;
      int profileID = profileManager.CreateDomainProfile(rearrangedIDs, project);
      if (profileID != -1)
      {
         application.ShowFormRequestedEventChannel.NotifyShowFormRequested(Framework.Support.ShowFormRequestType.ShowProfileForm, profileID, IsTempProfile);
      }
   }

   /// <summary>
   /// A null collection or one with fewer than three IDs is invalid. For example, 2 IDs give false
   /// and 3 give true.
   /// </summary>
   private bool IsProfilePathCountValid(HmIDCollection ids)
   {
      if (ids == null || ids.Count < 3)
      {
         return false;
      }
      
      return true;
   }

   #endregion

   #region Properties

   private int ElementTypeID { get; set; }
   private int ElementID { get; set; }
   private IQueryGraphicalApplicationState QueryGraphicalApplicationState { get; set; }
   private bool IsTempProfile { get; set; }

   #endregion

   #endregion
}
