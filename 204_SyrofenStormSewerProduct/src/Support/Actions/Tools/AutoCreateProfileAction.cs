/*
 * Lets the user pick a network element and a direction, then creates one profile for every branch
 * and loop connected to that element's branch. ExecuteImpl only shows the selection form; the work
 * happens in FormClosed after the user confirms. FormClosed calls CreateProfiles, which builds a
 * network parser for the active scenario and walks it. The walk finds the start branch, grows the
 * connected branch set and builds an ordered element ID list per branch, adding pond inlets and
 * outlets around pond nodes. Registered listeners are told before, during and after creation.
 * While profiles are built, static flags on StormSewerProductEditorFormModelFactory are set.
 */
using System;
using System.Collections.Generic;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Mapping.Support;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;
using Syrofen.StormSewerProduct.EditorModel.Domain;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.Forms.Components;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Drawing.Domain;
using Syrofen.StormSewerProduct.Application.Components;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.SewerGEMS.Calculations.Dynamic.InputCreator;
using Syrofen.Calculations.Dynamic;
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.DWNetworkParserBuilder;
using Syrofen.Support.User;
using Syrofen.StormSewerProduct.Support.Application;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.StormSewerProduct.Support.Actions.Tools
{
	public class AutoCreateProfileAction : FeatureTrackingActionBase<bool, IQueryGraphicalApplicationState>
	{
		/// <summary>
		/// Listeners are called in the order they were added. Add does not check for duplicates, so
		/// a listener added twice is called twice. Remove takes out only one entry.
		/// </summary>
		List<IAutoCreateProfileListener> m_listeners;
		private readonly IQueryGraphicalApplicationState m_queryGraphicalApplicationState;

		/// <summary>
		/// The stored state is what CreateProfiles and CallOnCreate query. ExecuteImpl uses the
		/// state passed to it instead.
		/// </summary>
		public AutoCreateProfileAction(IQueryGraphicalApplicationState queryGraphicalApplicationState) : base("AutoCreateProfileAction", queryGraphicalApplicationState)
		{
			m_queryGraphicalApplicationState = queryGraphicalApplicationState;
			m_listeners = new List<IAutoCreateProfileListener>();
		}

		public void AddListener(IAutoCreateProfileListener listener)
		{
			// A null listener is ignored rather than stored, so the notification loops never meet
			// a null entry.
			if (listener == null)
			{
				return;
			}

			m_listeners.Add(listener);
		}

		public void RemoveListener(IAutoCreateProfileListener listener)
		{
			if (listener == null)
			{
				return;
			}

			m_listeners.Remove(listener);
		}

		/// <summary>
		/// Returns true as soon as the form is shown, whatever the user later chooses. The form's
		/// Tag carries the application state so FormClosed can reach the application model for its
		/// message box.
		/// </summary>
		protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryGraphicalApplicationState)
		{
			IDomainApplicationModel domainApplicationModel = queryGraphicalApplicationState.QueryApplicationModel<IDomainApplicationModel>();
			domainApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);

			AutoCreateProfileSelectFormModel formModel = new AutoCreateProfileSelectFormModel(domainApplicationModel, domainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager);
			AutoCreateProfileSelectForm form = new AutoCreateProfileSelectForm(formModel);
			form.Tag = queryGraphicalApplicationState;
			form.FormClosed += new FormClosedEventHandler(FormClosed);
			FormLibrary.Show(form, domainApplicationModel.UserInterface.OwnerWindow);

			return true;
		}

		/// <summary>
		/// Builds SWG input data and a network builder for the active scenario with
		/// IsRunningCalculation false and IsForAutoCreateProfile set. It then hands the resulting
		/// parser on. If the parser comes back null, the result is an empty collection.
		/// </summary>
		public HmIDCollection CreateProfiles(int elementId, ProfileDirection direction)
		{
			IDomainApplicationModel domainApplicationModel = m_queryGraphicalApplicationState.QueryApplicationModel<IDomainApplicationModel>();
			IDomainProject domainProject = m_queryGraphicalApplicationState.QueryCurrentProject<IDomainProject>();
			LayoutControllerBase layoutControllerBase = m_queryGraphicalApplicationState.QueryLayoutController<LayoutControllerBase>();
			IProfileDomainManager profileDomainManager = layoutControllerBase.DomainManager as IProfileDomainManager;

			IDomainDataSet dataSet = domainProject.DomainDataSet;
			DomainNetworkElementInput networkInput = new IxsalioDomainNetworkElementInput(dataSet);
			SupportElementElementInput elementInput = new SupportElementElementInput(dataSet);
			System.Collections.IList notUsed = new System.Collections.ArrayList();
			SWGInputData inputData = new Syrofen.SewerGEMS.Calculations.Dynamic.InputCreator.SWGInputData(dataSet.ScenarioManager.ActiveScenarioID, networkInput, elementInput, notUsed, domainApplicationModel.NumericFormatterMap, false);
			inputData.IsRunningCalculation = false;
			SWGNetworkBuilder networkBuilder = new SWGNetworkBuilder(networkInput, inputData, null, domainApplicationModel.NumericFormatterMap, null, false, true);
			networkBuilder.IsForAutoCreateProfile = true;

			IHFLDNetworkParser networkParser;
			ParsingResultTypeEnum networkBuilderResult;
			// A NullProgressIndicator is passed, so no progress is shown while the parser is
			// built.
			networkBuilderResult = networkBuilder.CreateNetworkParser(new NullProgressIndicator(), out networkParser);

			return CreateProfileUsingNetworkParser(domainProject, dataSet, profileDomainManager, networkParser, elementId, direction);
		}

		/// <summary>
		/// Result order is the branches in parser index order, then the loops in loop index order.
		/// Only IDs greater than zero returned by profile creation are kept.
		/// </summary>
		private HmIDCollection CreateProfileUsingNetworkParser(IDomainProject project, IDomainDataSet dataSet, IProfileDomainManager profileDomainManager, IHFLDNetworkParser parser, int startElementId, ProfileDirection direction)
		{
			HmIDCollection profileIDs = new HmIDCollection();

			if (parser == null)
			{
				return profileIDs;
			}

			int branchNumberContainsElement = GetBranchNumberContainsElement(parser, startElementId);
			Hashset branchNumbers = GetBranchNumberMapConnectedToBranch(dataSet, parser, branchNumberContainsElement);

			try
			{
				// IsRunningAutoCreateProfile is cleared in the finally block even if profile
				// creation throws. NeedToGenerateNewShortestPathHelper is set here but not cleared
				// by this method.
				Syrofen.StormSewerProduct.Support.Application.StormSewerProductEditorFormModelFactory.IsRunningAutoCreateProfile = true;
				StormSewerProductEditorFormModelFactory.NeedToGenerateNewShortestPathHelper = true;

				int numberOfBranches = parser.NumberOfBranches;
				for (int i = 0; i < numberOfBranches; i++)
				{
					IHBranch br = parser.GetBranch(i);
					// Branches outside the connected set found from the start element are skipped.
					if (!branchNumbers.Contains(br.BranchNumber))
					{
						continue;
					}
					int profileHMID = CreateProfileDefinitionForOneBranch(project, dataSet, br, direction, profileDomainManager);
					if (profileHMID > 0)
					{
						profileIDs.Add(profileHMID);
					}
				}

				int numberOfLoops = parser.NumberOfLoops;
				for (int i = 0; i < numberOfLoops; i++)
				{
					IHBranch br = parser.GetLoop(i);
					int upBranchNumber = br.UpStreamBranchNumber;
					int downBranchNumber = br.DownStreamBranchNumber;

					// A loop is used only when its upstream branch is in the connected set.
					if (!branchNumbers.Contains(upBranchNumber))
					{
						continue;
					}

					int profileHMID = CreateProfileDefinitionForOneBranch(project, dataSet, br, direction, profileDomainManager);
					if (profileHMID > 0)
					{
						profileIDs.Add(profileHMID);
					}
				}
			}
			finally
			{
				StormSewerProductEditorFormModelFactory.IsRunningAutoCreateProfile = false;
			}
			return profileIDs;
		}

		private int CreateProfileDefinitionForOneBranch(IDomainProject project, IDomainDataSet dataSet, IHBranch br, ProfileDirection direction, IProfileDomainManager profileDomainManager)
		{
			if (br.NumberOfNodes < 2)
			{
				return -1;
			}
			int numEdges = br.NumberOfEdges;
			HmIDCollection ids = new HmIDCollection(numEdges * 2 + 1);
			for (int i = 0; i < numEdges; i++)
			{
				int nodeHMID = br.GetNodeID(i);
				// The parser can report negative IDs, so the sign is dropped to get the element
				// ID.
				if (nodeHMID < 0)
				{
					nodeHMID = -nodeHMID;
				}
				int edgeHMID = br.GetEdgeID(i);
				if (edgeHMID < 0)
				{
					edgeHMID = -edgeHMID;
				}
				// Because of i > 0, the start node never gets an inlet put before it. Its outlet,
				// however, is still added after it below.
				if (i > 0 && dataSet.DomainElementTypeID(nodeHMID) == (int)DomainElementType.PondElementManager)
				{
					int pondInletHMID = GetInletIDForPond(nodeHMID, dataSet);
					if (pondInletHMID > 0)
					{
						ids.Add(pondInletHMID);
					}
				}

				ids.Add(nodeHMID);

				if (dataSet.DomainElementTypeID(nodeHMID) == (int)DomainElementType.PondElementManager)
				{
					int pondOutletHMID = GetOutletIDForPond(nodeHMID, dataSet);
					if (pondOutletHMID > 0)
					{
						ids.Add(pondOutletHMID);
					}
				}

				ids.Add(edgeHMID);
			}

			// A branch with k edges has k + 1 nodes, so index numEdges is the downstream end node.
			// That node gets no pond inlet or outlet added.
			int downstreamElementID = br.GetNodeID(numEdges);
			if (downstreamElementID < 0)
			{
				downstreamElementID = -downstreamElementID;
			}
			ids.Add(downstreamElementID);

			string label=string.Empty;
			int startNodeHMID = br.GetNodeID(0);
			if (startNodeHMID < 0)
			{
				startNodeHMID = -startNodeHMID;
			}

			// The ID list is built from the start node towards node numEdges. For any direction
			// other than UpToDown (from the upstream end), the list and the label are reversed together.
			if (direction == ProfileDirection.UpToDown)
			{
				label = GetProfileLabel(dataSet, startNodeHMID, downstreamElementID);
			}
			else
			{
				// The reversal is done in place, so a pond's outlet ends up before the pond and
				// its inlet after it.
				ids = ReverseHmIDCollection(ids);
				label = GetProfileLabel(dataSet, downstreamElementID, startNodeHMID);
			}
			return ((DomainManagerBase)profileDomainManager).CreateDomainProfileUsingLabel(ids, label, project);
		}

		/// <summary>
		/// Finds pond outlet structures and catchments whose Physical_UpstreamPondID equals the
		/// pond and takes the first ID of each query. A catchment match overrides a structure
		/// match, and 0 means none was found.
		/// </summary>
		private int GetOutletIDForPond(int pondElementID, IDomainDataSet domainDataSet)
		{
			int outletID = 0;
			IDomainElementManager domainElementManagerStructure = domainDataSet.DomainElementManager((int)DomainElementType.PondOutletStructureElementManager);
			IDomainElementManager domainElementManagerCatchment = domainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
			IField fieldStructure = domainElementManagerStructure.DomainElementField("Physical_UpstreamPondID", "Physical");
			IField fieldCatchment = domainElementManagerCatchment.DomainElementField("Physical_UpstreamPondID", "Physical");
			FilterContextCollection filterStructure = new FilterContextCollection();
			FilterContextCollection filterCatchment = new FilterContextCollection();
			// The filter text is built from an int, so only digits and an optional minus sign
			// enter it.
			filterStructure.AdditionalFilterSQL = fieldStructure.Name + " = " + pondElementID.ToString();
			filterCatchment.AdditionalFilterSQL = fieldCatchment.Name + " = " + pondElementID.ToString();
			filterStructure.AdditionalFilterStringToFieldsMap[fieldStructure.Name] = fieldStructure;
			filterCatchment.AdditionalFilterStringToFieldsMap[fieldCatchment.Name] = fieldCatchment;

			HmIDCollection idsStructure = (HmIDCollection)domainElementManagerStructure.SelectElementIDs(new SortContextCollection(), filterStructure);
			HmIDCollection idsCatchment = (HmIDCollection)domainElementManagerCatchment.SelectElementIDs(new SortContextCollection(), filterCatchment);
			if (idsStructure.Count > 0)
			{
				outletID = idsStructure[0];
			}
			if (idsCatchment.Count > 0)
			{
				outletID = idsCatchment[0];
			}

			idsStructure.Dispose();
			idsCatchment.Dispose();

			return outletID;
		}

		/// <summary>
		/// Works like GetOutletIDForPond, but matches Inlet and catchment elements on
		/// BoundaryElementType_ElementID. Again a catchment match wins, and 0 means none was found.
		/// </summary>
		private int GetInletIDForPond(int pondElementID, IDomainDataSet domainDataSet)
		{
			int inletID = 0;
			IDomainElementManager domainElementManagerInlet = domainDataSet.DomainElementManager((int)DomainElementType.Inlet);
			IDomainElementManager domainElementManagerCatchment = domainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
			IField fieldInlet = domainElementManagerInlet.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition");
			IField fieldCatchment = domainElementManagerCatchment.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition");
			FilterContextCollection filterInlet = new FilterContextCollection();
			FilterContextCollection filterCatchment = new FilterContextCollection();
			filterInlet.AdditionalFilterSQL = fieldInlet.Name + " = " + pondElementID.ToString();
			filterCatchment.AdditionalFilterSQL = fieldCatchment.Name + " = " + pondElementID.ToString();
			filterInlet.AdditionalFilterStringToFieldsMap[fieldInlet.Name] = fieldInlet;
			filterCatchment.AdditionalFilterStringToFieldsMap[fieldCatchment.Name] = fieldCatchment;

			HmIDCollection idsInlet = (HmIDCollection)domainElementManagerInlet.SelectElementIDs(new SortContextCollection(), filterInlet);
			HmIDCollection idsCatchment = (HmIDCollection)domainElementManagerCatchment.SelectElementIDs(new SortContextCollection(), filterCatchment);
			if (idsInlet.Count > 0)
			{
				inletID = idsInlet[0];
			}
			if (idsCatchment.Count > 0)
			{
				inletID = idsCatchment[0];
			}

			idsInlet.Dispose();
			idsCatchment.Dispose();

			return inletID;
		}

		/// <summary>
		/// Swaps position i with position Count - 1 - i and returns the same instance. With five
		/// IDs, n is 2, so (0,4) and (1,3) are swapped and the middle one stays in place.
		/// </summary>
		private HmIDCollection ReverseHmIDCollection(HmIDCollection ids)
		{
			int numOfIds = ids.Count;
			int n = ids.Count / 2;
			for (int i = 0; i < n; i++)
			{
				int element = ids[i];
				ids[i] = ids[numOfIds - 1 - i];
				ids[numOfIds - 1 - i] = element;
			}
			return ids;
		}

		/// <summary>
		/// Compares the absolute values of the IDs from the parser, so a negated ID still matches a
		/// positive elementId. If the element lies only on a loop, the search repeats from the loop's start
		/// node.
		/// </summary>
		private int GetBranchNumberContainsElement(IHFLDNetworkParser parser, int elementId)
		{
			// The first branch that matches, in index order, wins. Branches with fewer than two
			// nodes are never searched.
			int numberOfBranches = parser.NumberOfBranches;
			for (int i = 0; i < numberOfBranches; ++i)
			{
				IHBranch br = parser.GetBranch(i);

				if (br.NumberOfNodes >= 2)
				{
					int numEdges = br.NumberOfEdges;
					HmIDCollection ids = new HmIDCollection(numEdges * 2 + 1);

					for (int j = 0; j < numEdges; j++)
					{
						int nodeElementId = Math.Abs(br.GetNodeID(j));
						int linkElementId = Math.Abs(br.GetEdgeID(j));

						if (nodeElementId == elementId || linkElementId == elementId)
						{
							return br.BranchNumber;
						}
					}
					// The edge loop stops at index numEdges - 1, so the downstream end node is
					// checked separately.
					int eid = Math.Abs(br.GetNodeID(numEdges));
					if (eid == elementId)
					{
						return br.BranchNumber;
					}
				}
			}

			int numberOfLoops = parser.NumberOfLoops;
			for (int i = 0; i < numberOfLoops; ++i)
			{
				IHBranch br = parser.GetLoop(i);

				int nedges = br.NumberOfEdges;
				int startnodeElementId = Math.Abs(br.GetNodeID(0));
				for (int j = 0; j < nedges; j++)
				{
					int nodeElementId = Math.Abs(br.GetNodeID(j));
					int linkElementId = Math.Abs(br.GetEdgeID(j));

					if (nodeElementId == elementId || linkElementId == elementId)
					{
						return GetBranchNumberContainsElement(parser, startnodeElementId);
					}
				}
				int eid = Math.Abs(br.GetNodeID(nedges));
				if (eid == elementId)
				{
					return GetBranchNumberContainsElement(parser, startnodeElementId);
				}
			}

			// Returned when the element lies on no branch or loop.
			return -1;
		}

		/// <summary>
		/// Grows the set to a fixed point: each pass adds branches linked to members, and passes
		/// repeat until one adds nothing. The set only grows and the branch numbers are finite, so
		/// the loop ends. For example, starting from {3}: branch 3 drains into 5, adding 5; branch
		/// 4 drains into 5 with DownStreamUpSectionNumber &gt; 0, adding 4; the next pass adds
		/// nothing, so the loop stops.
		/// </summary>
		private Hashset GetBranchNumberMapConnectedToBranch(IDomainDataSet dataSet, IHFLDNetworkParser parser, int branchNumber)
		{
			Hashset branchNumberSet = new Hashset();
			branchNumberSet.Add(branchNumber);

			int numBranches = parser.NumberOfBranches;
			int numLoops = parser.NumberOfLoops;

			bool continueIterate = true;
			while (continueIterate)
			{
				int numBefore = branchNumberSet.Count;
				for (int i = 0; i < numBranches; i++)
				{
					IHBranch br = parser.GetBranch(i);
					int upBranchNumber = br.BranchNumber;
					int downBranchNumber = br.DownStreamBranchNumber;

					if (branchNumberSet.Contains(upBranchNumber) && (downBranchNumber > 0) && (!branchNumberSet.Contains(downBranchNumber)) && br.DownStreamUpSectionNumber>=0)
					{
						branchNumberSet.Add(downBranchNumber);
					}

					// Pulling in an upstream branch needs DownStreamUpSectionNumber strictly above
					// 0, while the downstream step above accepts 0.
					if (branchNumberSet.Contains(downBranchNumber) && (br.DownStreamUpSectionNumber > 0) && (!branchNumberSet.Contains(upBranchNumber)))
					{
						branchNumberSet.Add(br.BranchNumber);
					}
				}
				for (int i = 0; i < numLoops; i++)
				{
					IHBranch br = parser.GetLoop(i);
					int upBranchNumber = br.UpStreamBranchNumber;
					int downBranchNumber = br.DownStreamBranchNumber;

					// Loops link their upstream and downstream branch numbers in both directions.
					if (branchNumberSet.Contains(upBranchNumber) && (downBranchNumber > 0) && (!branchNumberSet.Contains(downBranchNumber)))
					{
						branchNumberSet.Add(downBranchNumber);
					}

					if (branchNumberSet.Contains(downBranchNumber) && (!branchNumberSet.Contains(upBranchNumber)))
					{
						branchNumberSet.Add(upBranchNumber);
					}
				}

				int numAfter = branchNumberSet.Count;
				if (numBefore == numAfter)
				{
					continueIterate = false;
				}
			}

			return branchNumberSet;
		}

		/// <summary>
		/// Reads the Label field matching each node's element type and joins the two labels, giving
		/// for example "MH-1 to O-1".
		/// </summary>
		private string GetProfileLabel(IDomainDataSet dataSet, int startNodeId, int stopNodeId)
		{
			IField field = dataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Junction, dataSet.DomainElementTypeID(startNodeId));
			string name = (string)field.GetValue(startNodeId);

			field = dataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Junction, dataSet.DomainElementTypeID(stopNodeId));
			string name2 = (string)field.GetValue(stopNodeId);

			return name + " to " + name2;
		}

		/// <summary>
		/// Profiles are created only when the form closes with OK, and the listeners are then
		/// called in the order pre-create, create, post-create. An info message follows when no
		/// profile was made. The handler is unsubscribed on every close.
		/// </summary>
		private void FormClosed(object sender, FormClosedEventArgs e)
		{
			AutoCreateProfileSelectForm form = (AutoCreateProfileSelectForm)sender;

			if (form.DialogResult == DialogResult.OK)
			{
				CallBeforeCreate();
				int elementID = form.NetworkElementID;
				// The form's direction value is cast straight to ProfileDirection.
				ProfileDirection profileDirection = (ProfileDirection)form.ProfileDirection;
				HmIDCollection profileIDs = CreateProfiles(elementID, profileDirection);
				CallOnCreate(profileIDs);
				CallAfterCreate();
				if (profileIDs.Count==0)
				{
					IQueryGraphicalApplicationState queryGraphicalApplicationState = (IQueryGraphicalApplicationState)form.Tag;
					IApplicationModel domainApplicationModel = queryGraphicalApplicationState.QueryApplicationModel<IApplicationModel>();

					MessageBoxLibrary.ShowInfo(sender as IWin32Window,
						TextManager.Current["AutoCreateProfile_NoProfiles"],
						domainApplicationModel.Description.Label);
				}
			}

			form.FormClosed -= new FormClosedEventHandler(FormClosed);
		}

		private void CallBeforeCreate()
		{
			foreach (IAutoCreateProfileListener listener in m_listeners)
			{
				listener.OnPreCreate();
			}
		}

		private void CallOnCreate(HmIDCollection profileIDs)
		{
			// The project is queried once, and every listener gets the same project and ID
			// collection.
			IDomainProject project = m_queryGraphicalApplicationState.QueryCurrentProject<IDomainProject>();
			foreach (IAutoCreateProfileListener listener in m_listeners)
			{
				listener.OnCreate(project, profileIDs);
			}
		}

		private void CallAfterCreate()
		{
			foreach (IAutoCreateProfileListener listener in m_listeners)
			{
				listener.OnPostCreate();
			}
		}

		/// <summary>
		/// The mark ExecuteImpl records on the licensed feature set each time the action runs.
		/// </summary>
		protected override Guid FeatureTrackingMark
		{
			get { return FeatureTrackingGUIDs.ViewProfiles; }
		}
	}
}
