/*
 * Builds and opens a profile from a node downstream. The action records a feature-tracking mark
 * and refuses tap nodes. It then runs a downstream trace and refuses the trace if it contains a
 * lateral link or has fewer than three IDs. A trace that passes is rearranged for profiling and
 * reversed in place, then turned into a profile through the layout's profile domain manager, and a
 * show-form request is raised.
 */
using System;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping;
using Syrofen.Mapping.Support;
using Syrofen.StormSewer.Library;
using Syrofen.StormSewer.Drawing;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Support.Actions.Tools;

public class CreateAndshowNodeProfileAction : FeatureTrackingActionBase<bool, IQueryGraphicalApplicationState>
{
   #region Constructors

   public CreateAndshowNodeProfileAction(
      IQueryGraphicalApplicationState queryApplicationState,
      int elementTypeID, 
      int elementID,
      bool isTempProfile)
      : base("CreateAndShowNodeProfile", queryApplicationState)
   {
      ElementTypeID = elementTypeID;
      ElementID = elementID;
      IsTempProfile = isTempProfile;
   }

   #endregion

   #region IAction members

   protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
   {
      IMappingApplicationModel application =
         (IMappingApplicationModel)queryApplicationState.QueryApplicationModel<IApplicationModel>();

      application.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);
      IGraphicalProject project = queryApplicationState.QueryCurrentProject<IGraphicalProject>();

      if (ElementTypeID == (int)DomainElementType.TapNodeElementManager)
      {
         MessageBoxLibrary.ShowWarning(application.UserInterface.OwnerWindow as IWin32Window,
            TextManager.Current["TapNodeCanNotInProfile"],
            application.Description.Label);
         // A tap node only gets a warning, and the action still returns true.
         return true;
      }

      DrawingQueryType queryType = DrawingQueryType.TraceDownstream;
      // The cast throws if the query wrapper is not a PredefinedQueries.
      PredefinedQueries queries = (PredefinedQueries)application.FactoryModel.PredefinedQueryWrapper;
      QueryParameter parameter = new QueryParameter("", "", typeof(int), null, "", "", ElementID);
      QueryParameter[] queryParameters = new QueryParameter[] { parameter };

      string errorMessage = null;
      // errorMessage may be set by the trace query, and it is reported below together with the
      // count check.
      HmIDCollection traceResults = queries.FindTraceDownstreamIds(queryType, project, queryParameters, out errorMessage);

      // Some sanity checking that the trace is the right kind of element and that there is at least a path from the node to an outfall
      if (PathContainsLateral(project.DomainDataSet, traceResults))
      {
         MessageBoxLibrary.ShowWarning(application.UserInterface.OwnerWindow as IWin32Window,
            TextManager.Current["LateralCannotInProfilePath"],
            application.Description.Label);
         // A lateral link anywhere on the path stops the action, and the action returns false.
         return false;
      }

      // At least three IDs are needed for a node, link, node path. For example, a trace of {node}
      // alone is rejected. This message replaces any message the query set.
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

      HmIDCollection rearrangedIDs = StormSewerLibrary.RearrangeNetworkResultsForProfiling(traceResults, project);
      // The IDs are reversed only after RearrangeNetworkResultsForProfiling, so the reversal
      // applies to the rearranged order.
      ArrayLibrary.ReverseIDCollectionInPlace(rearrangedIDs);

      LayoutControllerBase layout = queryApplicationState.QueryLayoutController<LayoutControllerBase>();
      IProfileDomainManager profileManager = layout.DomainManager as IProfileDomainManager;
      int profileID = profileManager.CreateDomainProfile(rearrangedIDs, project);

      // A result of -1 means no profile was created, so no form is requested.
      if (profileID != -1)
      {
         application.ShowFormRequestedEventChannel.NotifyShowFormRequested(Framework.Support.ShowFormRequestType.ShowProfileForm, profileID, IsTempProfile);
      }

      return true;
   }

   /// <summary>
   /// Scans the IDs in order and returns true at the first lateral link. An empty path gives false.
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

   #region Properties

   private int ElementTypeID { get; set; }
   private int ElementID { get; set; }
   private bool IsTempProfile { get; set; }

   #endregion
}
