/*
 * Builds and opens a profile for a single link. It records a feature-tracking mark, then refuses
 * lateral links with a warning. For any other link it reads the link's start and stop node IDs
 * from the topology fields. The layout's profile domain manager then creates a profile over those
 * two nodes and the link, and a show-form request is raised for the new profile.
 */
using System;

using Syrofen.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Support.Actions.Tools;

public class CreateAndShowLinkProfileAction : FeatureTrackingActionBase<bool, IQueryGraphicalApplicationState>
{
   #region Constructors

   public CreateAndShowLinkProfileAction(
      IQueryGraphicalApplicationState queryApplicationState,
      int elementTypeID, int elementID,
      bool isTempProfile)
      : base("CreateAndShowLinkProfile", queryApplicationState)
   {
      ElementTypeID = elementTypeID;
      ElementID = elementID;
      IsTempProfile = isTempProfile;
   }

   #endregion

   #region IAction members

   protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
   {
      IDomainApplicationModel application =
         queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();

      application.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);

      IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();

      // Lateral links only get a warning, and returning true still reports the action as handled.
      if (ElementTypeID == (int)DomainElementType.LateralLinkElementManager)
      {
         MessageBoxLibrary.ShowWarning(application.UserInterface.OwnerWindow as System.Windows.Forms.IWin32Window,
            TextManager.Current["LateralCanNotInProfile"],
            application.Description.Label);
         return true;
      }

      IDomainElementManager elementManager = project.DomainDataSet.DomainElementManager(ElementTypeID);

      IField fieldSourceID = elementManager.DomainElementField("HMITopologyStartNodeID",
                                                               "HMIDataSetTopology");

      IField fieldDestinationID = elementManager.DomainElementField("HMITopologyStopNodeID",
                                                                    "HMIDataSetTopology");

      // The casts expect both topology fields to hold int values for ElementID, and they throw if
      // a field holds something else.
      int sourceID = (int)fieldSourceID.GetValue(ElementID);
      int destinationID = (int)fieldDestinationID.GetValue(ElementID);

      LayoutControllerBase layout = queryApplicationState.QueryLayoutController<LayoutControllerBase>();
      IProfileDomainManager profileManager = layout.DomainManager as IProfileDomainManager;
      // The IDs are ordered start node, link, stop node. For example, link 25 running from node 10
      // to node 11 gives {10, 25, 11}.
      int profileID = profileManager.CreateDomainProfile(new HmIDCollection(new int[] { sourceID, ElementID, destinationID }), project);

      // A result of -1 means no profile was created, so no form is requested and the action still
      // returns true.
      if (profileID != -1)
      {
         application.ShowFormRequestedEventChannel.NotifyShowFormRequested(Framework.Support.ShowFormRequestType.ShowProfileForm, profileID, IsTempProfile);
      }
      return true;
   }

   protected override Guid FeatureTrackingMark
   {
      get { return FeatureTrackingGUIDs.ViewProfiles; }
   }

   #endregion

   #region Properties

   /// <summary>
   /// These are set only by the constructor and read when the action runs.
   /// </summary>
   private int ElementTypeID { get; set; }
   private int ElementID { get; set; }
   private bool IsTempProfile { get; set; }

   #endregion
}
