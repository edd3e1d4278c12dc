/*
 * Holds the settings for one interpolation run between an upstream and a downstream node, and
 * carries that run out inside a single composite undoable action. The constructor builds a
 * directed network from the project's data set through the mapping application's network factory.
 * Path searches and the downstream-pipe filter read that network, and it is rebuilt on demand when
 * it is missing. Validate picks a calculator by LayoutType and collects its error messages.
 * InterpolateExistingPath and InterpolateNewPath call Validate first, then create or reuse a
 * scenario, add a child physical alternative, make that scenario current and hand this object to a
 * calculator.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Mapping.Support;
using Syrofen.Network;
using Syrofen.Network.Algorithm;
using Syrofen.NetworkBuilder;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.StormSewer.Support.Tools
	{
	/// <summary>
	/// Each calculator built here receives this object in its constructor. Subclasses can replace
	/// how calculators are built, which breaklines the mesh calculator gets, and how a diversion is
	/// detected.
	/// </summary>
	public abstract class InterpolationToolElementBase
		{
		/// <summary>
		/// SetupNetwork runs right after m_domainProject is assigned because it needs only that
		/// field. The labels come next: ResetAlternativeLabel reads ScenarioLabel, and
		/// CreateNewScenario defaults to true, so the first alternative label is built from the
		/// freshly proposed scenario label.
		/// </summary>
		public InterpolationToolElementBase(IDomainProject domainProject, IDomainManager domainManager)
			{
			m_domainProject = domainProject;

			SetupNetwork();

			m_domainManager = domainManager;
			// The cast requires the project's application model to be a GraphicalApplicationModel;
			// any other model throws InvalidCastException here.
			m_featureManager = ((Syrofen.Drawing.Control.Application.GraphicalApplicationModel)domainProject.ProjectManager.ApplicationModel).FeatureManager;
			m_intActiveScenarioID = this.DomainProject.ScenarioManager.ActiveScenarioID;
			// The label is a new untitled name checked against the scenario manager, so it is
			// offered as the name of a scenario that CreateScenario may add later.
			m_stringScenarioLabel = UntitledNameLibrary.NewElementLabel(Syrofen.Support.Support.TextManager.Current["InterpolationTool_NextScenarioLabel"], this.DomainProject.ScenarioManager);
			
			ResetAlternativeLabel();

			// A downstream pipe choice has no meaning without a downstream node, so it is reset to
			// 0.
			if (this.DownstreamNodeID == 0)
				{
				this.DownstreamPipeID = 0;
				}
			}

		/// <summary>
		/// Sets DownstreamPipeID to 0 whenever the current choice cannot be kept. That happens when
		/// the shortest path between the two nodes uses more than one link, when the only choice is
		/// id 0, or when the chosen pipe is not among the filtered choices. An empty choice list
		/// leaves the id unchanged.
		/// </summary>
		public void ValidateDownstreamPipe()
			{
			HmIDCollection outgoingPipeIDChoices;
			
			//Check multiple Links.
			if (this.UpstreamNodeID > 0 && this.DownstreamNodeID > 0)
				{
				// GetLinkCount returns 0 when no directed path exists, so unconnected nodes pass
				// this check.
				int numberOfLinkAlreadyConnected = GetLinkCount(this.UpstreamNodeID, this.DownstreamNodeID);
				if (numberOfLinkAlreadyConnected > 1)
					{
					this.DownstreamPipeID = 0;
					return;
					}
				}
			
			//Just updates the outgoing pipe. Don't let the downstreampipeid stay the same if its a diversion.
			outgoingPipeIDChoices = GetDownstreamPipeChoices(this.DownstreamNodeID);
			// A list holding just the id 0 is treated as having no real downstream pipe.
			if (outgoingPipeIDChoices.Count == 1 && outgoingPipeIDChoices[0] == 0)
				{
				this.DownstreamPipeID = 0;
				return;
				}
			
			// For example, with choices {12, 15} and DownstreamPipeID 20, IndexOf returns -1 and
			// the id is cleared. With DownstreamPipeID 15 it is kept.
			if (outgoingPipeIDChoices.Count > 0 && outgoingPipeIDChoices.IndexOf(this.DownstreamPipeID) == -1)
				{
				this.DownstreamPipeID = 0;
				}
			}

		//This function uses the shortest path search to determine how many pipe connects the one upstream node w/ the downstream node.
		//If the returned number is greater than 1, we say that we don't allow the user to modify the downstreampipe target.
		public int GetLinkCount(int upstreamNodeId, int downstreamNodeId)
			{
			//Get total nodes and total pipes
			HmIDCollection nodesInPath = new HmIDCollection();
			HmIDCollection edgesInPath = new HmIDCollection();
			// The out parameters replace the two collections created above. When no path is found
			// they come back empty, so the count is 0.
			GetFindShortestPath(upstreamNodeId, downstreamNodeId, out nodesInPath, out edgesInPath);
			return edgesInPath.Count;
			}

		/// <summary>
		/// Runs a directed shortest-path search over Network from start to stop. Because the search
		/// is directed, swapping the two ids can find no path even when one exists the other way.
		/// On failure it returns false with both collections empty. Otherwise it returns the vertex
		/// ids and edge ids along the path.
		/// </summary>
		public bool GetFindShortestPath(int startElementId, int stopElementId, out HmIDCollection nodesInPath, out HmIDCollection edgesInPath)
			{
			//The shortest path algorithm is implemented in Syrofen.Network.
			nodesInPath = new HmIDCollection();
			edgesInPath = new HmIDCollection();

			HmiZendadexShortestDirectedPathSearch shortestPath = new HmiZendadexShortestDirectedPathSearch(this.Network);
			shortestPath.SourceVertex = startElementId;
			shortestPath.TargetVertex = stopElementId;

			shortestPath.Run();

			if (!shortestPath.PathFound())
				{
				return false;
				}

			nodesInPath = shortestPath.GetVertexesInPath();
			edgesInPath = shortestPath.GetEdgesInPath();

			// Whether the method returns true depends on the vertex list being non-empty.
			if (nodesInPath.Count > 0 && edgesInPath.Count >= 0)
				{
				return true;
				}
			else
				{
				return false;
				}
			}

		/// <summary>
		/// Collects the links leaving the node, or the links entering it when none leave, and then
		/// filters them. From a manhole, only conduits that are not diversions stay. From a catch
		/// basin, only gutter links stay. Every surviving link must also be active in the active
		/// topology, and ids that do not exist are dropped. A node id of 0 or less, or a missing
		/// node, gives an empty collection.
		/// </summary>
		public virtual HmIDCollection GetDownstreamPipeChoices(int nodeId)
			{
			HmIDCollection outgoingPipeIDChoices = new HmIDCollection();
			
			if (nodeId > 0 && this.DomainProject.DomainDataSet.Exists(nodeId))
				{
				outgoingPipeIDChoices.AddRange(this.Network.GetOutEdgesOfVertex(nodeId));
				if (outgoingPipeIDChoices.Count == 0)
					{
					//If no outgoing pipes, we may want to restart here and just use the incoming pipes (since that node
					//is at the end) then the "reverse" bit in the layout will flip it around for us.
					outgoingPipeIDChoices.AddRange(this.Network.GetInEdgesOfVertex(nodeId));
					}

				// The type of the start node decides which filter branch applies to each link
				// below.
				int fromTypeID = this.DomainProject.DomainDataSet.DomainElementTypeID(nodeId);
				IField isActiveTopologyField = this.DomainProject.DomainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, 21);

				// Indexes are added in ascending order because the loop walks i upward, and the
				// reverse removal below relies on that.
				HmIDCollection indexesToRemove = new HmIDCollection(outgoingPipeIDChoices.Count);

				for (int i = 0; i < outgoingPipeIDChoices.Count; i++)
					{
					int pipeID = outgoingPipeIDChoices[i];
					//Valid elements, check for type.
					if (this.DomainProject.DomainDataSet.Exists(pipeID))
						{
						//curb to curb
						if  (fromTypeID == (int)DomainElementType.ManholeElementManager && 
							DomainProject.DomainDataSet.DomainElementTypeID(pipeID) != (int)DomainElementType.ConduitElementManager)
							{
							indexesToRemove.Add(i); //Remove this index b/c it's not allowed
							}
						//inlet to inlet
						else if (fromTypeID == (int)DomainElementType.CatchBasinElementManager && 
							DomainProject.DomainDataSet.DomainElementTypeID(pipeID) != (int)DomainElementType.GutterLinkElementManager)
							{
							indexesToRemove.Add(i); //Also Remove b/c illogical.	
							}
						else if (fromTypeID == (int)DomainElementType.ManholeElementManager && IsDiversion(pipeID)) 
							{
							indexesToRemove.Add(i);	//Cannot be a diversion.
							}
						else if (!(bool) isActiveTopologyField.GetValue(pipeID))
							{
							//Must be active.  This removes the possiblity of inlets, which are NEVER active.
							indexesToRemove.Add(i);
							}
						}
					//invalid elements, or elements that "don't exist."
					else
						{
						indexesToRemove.Add(i);
						}
					}
				//Remove the ones we don't want by superloop.  Find to the unwanted, then go back in reverse order and remove the specific indexes.
				for (int i = indexesToRemove.Count - 1; i > -1; i--)
					{
					outgoingPipeIDChoices.RemoveAt(indexesToRemove[i]);
					}
				}
			return outgoingPipeIDChoices;
			}

		/// <summary>
		/// Returns null when nothing blocks the run. Otherwise it returns a StatusManager holding a
		/// cancellation info message and one error per problem. ValidateDownstreamPipe runs first
		/// so the calculator sees a consistent pipe id. The calculator here is built against the
		/// active scenario's physical alternative, because the new scenario and alternative do not
		/// exist yet.
		/// </summary>
		public IStatusManager Validate(string label, string description, IProgressIndicator progressIndicator)
			{
			ValidateDownstreamPipe();
			int activeScenarioID = this.DomainProject.DomainDataSet.ScenarioManager.ActiveScenarioID;
			IScenario activeScenario = this.DomainProject.DomainDataSet.ScenarioManager.Element(activeScenarioID) as IScenario;
			int physicalAlternativeID = activeScenario.AlternativeID("Physical");

			InterpolationCalculatorBase newInterpolateCalculator = null;

			if (this.LayoutType == (int) LayoutTypeEnum.FollowExistingPath)
				{
				newInterpolateCalculator = NewInterpolateExistingPathCalculator(activeScenarioID, physicalAlternativeID);
				}
			else if(this.LayoutType == (int) LayoutTypeEnum.LayoutNewElements)
				{
				newInterpolateCalculator = NewInterpolateNewElementsCalculator(activeScenarioID, physicalAlternativeID);
				}
			else 
				{
				// Any LayoutType other than FollowExistingPath or LayoutNewElements falls through
				// to the mesh link calculator.
				newInterpolateCalculator = NewMeshLinkInterpolationCalculator(activeScenarioID, physicalAlternativeID);
				}

			StringCollection errorMessages = newInterpolateCalculator.Validate();
			// This check is added on top of the calculator's own messages, so identical end nodes
			// block the run even when the calculator reports nothing.
			if (this.UpstreamNodeID == this.DownstreamNodeID)
				{
				errorMessages.Add(Syrofen.Support.Support.TextManager.Current["UpstreamDownstreamNodesSame"]);
				}

			StatusManager statusManager = new StatusManager(label, description, progressIndicator);
			if (errorMessages.Count > 0)
				{
				// The number passed with the info message, errorMessages.Count + 1, lies past the
				// 0 to Count-1 range used for the errors. With two errors, the numbers are 0, 1
				// and 3.
				statusManager.MessageManager.AddInfoMessage(errorMessages.Count + 1, Syrofen.Support.Support.TextManager.Current["InterpolationToolCancelled"]);
				for (int i = 0; i < errorMessages.Count; i++)
					{
					statusManager.MessageManager.AddErrorMessage(i, errorMessages[i]);
					}
				return statusManager;
				}

			return null;
			}

		/// <summary>
		/// Cancelling is switched off because every edit is recorded into one composite action that
		/// is registered only at the end. The scenario is created before the alternative, which is
		/// added to it. The scenario is made current before the calculator runs.
		/// </summary>
		public IStatusManager InterpolateExistingPath(IProgressIndicator progressIndicator)
			{
			progressIndicator.CanCancel = false;
			IStatusManager statusManager = this.Validate(Syrofen.Support.Support.TextManager.Current["ExistingPathInterpolation"], Syrofen.Support.Support.TextManager.Current["ExistingPathInterpolationDescription"], progressIndicator);
			if (statusManager != null)
				{
				return statusManager;
				}

			// Collects the scenario add, the alternative add, the make-current step and the
			// calculator's edits, so that a single undo reverts the whole run.
			Syrofen.Framework.Support.CompositeUndoableAction compositeUndoAction = DomainProject.UndoManager.NewCompositeUndoableAction(Syrofen.Support.Support.TextManager.Current["InterpolationTool_UndoRedoInterpolateExistingPath"]);
			
			int activeScenarioID = this.CreateScenario(progressIndicator, compositeUndoAction);
			int physicalAlternativeID = this.CreatePhysicalAlternative(activeScenarioID, progressIndicator, compositeUndoAction);

			Syrofen.Framework.EditorModel.UndoableScenarioMakeCurrentAction undoMakeTargetScenario = new Syrofen.Framework.EditorModel.UndoableScenarioMakeCurrentAction(DomainProject, ((Syrofen.Framework.Application.DomainApplicationModel)DomainProject.ProjectManager.ApplicationModel).ScenarioEventChannel, DomainProject.ScenarioManager, activeScenarioID, this.FeatureManager);
			undoMakeTargetScenario.DoAction(compositeUndoAction);

			InterpolateExistingPathCalculator calculator = new InterpolateExistingPathCalculator(DomainProject, activeScenarioID, physicalAlternativeID, this, FeatureManager, DomainManager);
			IStatusManager result = calculator.Interpolate(progressIndicator, compositeUndoAction);
			progressIndicator.Done();

			// The action is registered only after Interpolate returns. If anything above throws,
			// the recorded steps never reach the undo manager.
			DomainProject.UndoManager.AddAction(compositeUndoAction);
			return result;
			}

		/// <summary>
		/// InterpolateNewPath builds its calculator through this hook, while Validate uses
		/// NewInterpolateNewElementsCalculator. A subclass that overrides one of them should keep
		/// the other consistent.
		/// </summary>
		protected virtual InterpolationCalculatorBase InitInterpolateNewPathCalculator(int activeScenarioID, int physicalAlternativeID)
			{
			InterpolateNewElementsCalculator calculator = new InterpolateNewElementsCalculator(DomainProject, activeScenarioID, physicalAlternativeID, this, FeatureManager, DomainManager);
			return calculator;
			}

		/// <summary>
		/// Follows the same sequence as InterpolateExistingPath, with the calculator taken from
		/// InitInterpolateNewPathCalculator.
		/// </summary>
		public IStatusManager InterpolateNewPath(IProgressIndicator progressIndicator)
			{
			progressIndicator.CanCancel = false;
			IStatusManager statusManager = this.Validate(Syrofen.Support.Support.TextManager.Current["NewElementInterpolation"], Syrofen.Support.Support.TextManager.Current["NewElementInterpolationDescription"], progressIndicator);
			if (statusManager != null)
				{
				return statusManager;
				}

			Syrofen.Framework.Support.CompositeUndoableAction compositeUndoAction = DomainProject.UndoManager.NewCompositeUndoableAction(Syrofen.Support.Support.TextManager.Current["InterpolationTool_UndoRedoInterpolateNewPath"]);
			
			int activeScenarioID = this.CreateScenario(progressIndicator, compositeUndoAction);
			int physicalAlternativeID = this.CreatePhysicalAlternative(activeScenarioID, progressIndicator, compositeUndoAction);

			Syrofen.Framework.EditorModel.UndoableScenarioMakeCurrentAction undoMakeTargetScenario = new Syrofen.Framework.EditorModel.UndoableScenarioMakeCurrentAction(DomainProject, ((Syrofen.Framework.Application.DomainApplicationModel)DomainProject.ProjectManager.ApplicationModel).ScenarioEventChannel, DomainProject.ScenarioManager, activeScenarioID, this.FeatureManager);
			undoMakeTargetScenario.DoAction(compositeUndoAction);

			InterpolationCalculatorBase InterpolateNewPathCalculator = this.InitInterpolateNewPathCalculator(activeScenarioID, physicalAlternativeID);

			IStatusManager result = InterpolateNewPathCalculator.Interpolate(progressIndicator, compositeUndoAction);
			progressIndicator.Done();

			DomainProject.UndoManager.AddAction(compositeUndoAction);
			return result;
			}

		/// <summary>
		/// Does nothing when OverrideAlternativeLabel is true. Otherwise it formats the localized
		/// "NewAlternativeLabel" text from a scenario label and a new untitled physical alternative
		/// name. When an existing scenario is reused, the scenario label is the active scenario's
		/// label; when a new one is created, it is ScenarioLabel.
		/// </summary>
		public void ResetAlternativeLabel()
			{
			if (!CreateNewScenario && !OverrideAlternativeLabel) 
				{
				int scenarioID = this.DomainProject.DomainDataSet.ScenarioManager.ActiveScenarioID;
				IField scenarioLabelField = this.DomainProject.DomainDataSet.ScenarioManager.ModelingElementField("Label");
				string scenarioLabel = (string) scenarioLabelField.GetValue(scenarioID);

				// The text key is built as "physicalalternative", and the untitled name is checked
				// against the existing physical alternatives.
				string newAlternativeLabel = UntitledNameLibrary.NewElementLabel(
					Syrofen.Support.Support.TextManager.Current["Physical".ToLowerInvariant() + "alternative"],
					DomainProject.DomainDataSet.AlternativeManager("Physical"));

				AlternativeLabel = Syrofen.Support.Support.TextManager.Current["NewAlternativeLabel", scenarioLabel, newAlternativeLabel];
				}
			else if (CreateNewScenario && !OverrideAlternativeLabel)
				{
				string scenarioLabel = this.ScenarioLabel;

				string newAlternativeLabel = UntitledNameLibrary.NewElementLabel(
					Syrofen.Support.Support.TextManager.Current["Physical".ToLowerInvariant() + "alternative"],
					DomainProject.DomainDataSet.AlternativeManager("Physical"));

				AlternativeLabel = Syrofen.Support.Support.TextManager.Current["NewAlternativeLabel", scenarioLabel, newAlternativeLabel];
				}
			}

		/// <summary>
		/// Only drops the references. The Network getter rebuilds the network on its next access as
		/// long as DomainProject is set.
		/// </summary>
		public void Dispose()
			{ 
			m_network = null;
			m_networkBuilder = null;
			}

		/// <summary>
		/// Unlike GetDownstreamPipeChoices, this returns the raw out-edges with no type, diversion
		/// or activity filter, and an empty collection for an invalid node.
		/// </summary>
		public HmIDCollection GetOutgoingPipeIDs(int nodeId)
			{
			if (nodeId > 0 && this.DomainProject.DomainDataSet.Exists(nodeId))
				{
				return this.Network.GetOutEdgesOfVertex(nodeId);
				}
			return new HmIDCollection();
			}

		public HmIDCollection GetIncomingPipeIDs(int nodeId)
			{
			// Unlike the outgoing version, the node id is passed straight to the network without
			// any existence check.
			return this.Network.GetInEdgesOfVertex(nodeId);
			}

		public int LayoutType
			{
			get { return m_intLayoutType; }
			set { m_intLayoutType = value; }
			}

		public int UpstreamNodeID
			{
			get { return m_intUpstreamNodeID; }
			set { m_intUpstreamNodeID = value; }
			}

		public int DownstreamNodeID
			{
			get { return m_intDownstreamNodeID; }
			set { m_intDownstreamNodeID = value; }
			}

		public bool CreateNewScenario
			{
			get { return m_boolCreateNewScenario; }
			set { m_boolCreateNewScenario = value; }
			}

		public int ParentScenarioID
			{
			get { return m_intParentScenarioID; }
			set { m_intParentScenarioID = value; }
			}

		public string ScenarioLabel
			{
			get { return m_stringScenarioLabel; }
			set { m_stringScenarioLabel = value; }
			}

		public bool OverrideAlternativeLabel
			{
			get { return m_boolOverrideAlternativeLabel; }
			set { m_boolOverrideAlternativeLabel = value; }
			}

		public string AlternativeLabel
			{
			get { return m_stringAlternativeLabel; }
			set { m_stringAlternativeLabel = value; }
			}

		public int NumberOfNodes
			{
			get { return m_intNumberOfNodes; }
			set { m_intNumberOfNodes = value; }
			}

		public double DeltaX
			{
			get { return m_doubleDeltaX; }
			set { m_doubleDeltaX = value; }
			}

		public bool IsUsingDeltaX
			{
			get { return m_boolIsUsingDeltaX; }
			set { m_boolIsUsingDeltaX = value; }
			}

		public bool InterpolateGroundElevation
			{
			get { return m_boolInterpolateGoundElevation; }
			set { m_boolInterpolateGoundElevation = value; }
			}

		public bool InterpolateInvertElevation
			{
			get { return m_boolInterpolateInvertElevation; }
			set { m_boolInterpolateInvertElevation = value; }
			}

		public bool OverwritePipeProperties
			{
			get { return m_boolOverwritePipeProperties; }
			set { m_boolOverwritePipeProperties = value; }
			}

		public bool Summarize
			{
			get { return m_boolSummarize; }
			set { m_boolSummarize = value; }
			}

		public int DownstreamPipeID
			{
			get { return m_intDownstreamPipeID; }
			set { m_intDownstreamPipeID = value; }
			}

		public int DownstreamMostNodeID
			{
			get;
			set;
			}

		protected virtual InterpolationCalculatorBase NewInterpolateNewElementsCalculator(int activeScenarioID, int alternativeID)
			{
			InterpolationCalculatorBase calculator = new InterpolateNewElementsCalculator(DomainProject, activeScenarioID, alternativeID, this, FeatureManager, DomainManager);
			return calculator;
			}

		protected virtual InterpolationCalculatorBase NewInterpolateExistingPathCalculator(int activeScenarioID, int alternativeID)
			{
			InterpolationCalculatorBase calculator = new InterpolateExistingPathCalculator(DomainProject, activeScenarioID, alternativeID, this, FeatureManager, DomainManager);
			return calculator;
			}

		/// <summary>
		/// This method is not virtual, unlike the other two factories. Its breaklines come from
		/// GetBreaklines, which gives null in this class.
		/// </summary>
		protected InterpolationCalculatorBase NewMeshLinkInterpolationCalculator(int activeScenarioID, int alternativeID)
			{
			InterpolationCalculatorBase calculator = new MeshLinkInterpolationCalculator(DomainProject, activeScenarioID, alternativeID, this, FeatureManager, DomainManager, GetBreaklines());
			return calculator;
			}

		/// <summary>
		/// Subclasses override this to give the mesh link calculator its breaklines.
		/// </summary>
		protected virtual IList<GeometryPoint3D[]> GetBreaklines()
			{
			return null;
			}

		/// <summary>
		/// Reads the physical "Physical_IsDivertedLink" field through the conduit manager.
		/// GetDownstreamPipeChoices calls it only after a link from a manhole has passed the
		/// conduit type check.
		/// </summary>
		protected virtual bool IsDiversion(int pipeID)
			{
			IDomainElementManager domainElementManager = this.DomainProject.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
			IField isDivertedField = domainElementManager.DomainElementField("Physical_IsDivertedLink", "Physical");
			return (bool) isDivertedField.GetValue(pipeID);
			}

		protected IDomainProject DomainProject
			{
			get { return m_domainProject; }
			}

		protected IFeatureManager FeatureManager
			{
			get { return m_featureManager; }
			}

		protected IDomainManager DomainManager
			{
			get { return m_domainManager; }
			}

		protected NetworkBuilderBase NetworkBuilder
			{
			get { return m_networkBuilder; }
			}

		/// <summary>
		/// Rebuilds the network when it has been cleared, for example by Dispose. It returns null
		/// when there is no project.
		/// </summary>
		protected HmiNetwork Network
			{
			get
				{
				if (this.m_network == null && this.DomainProject != null)
					{
					//DomainProject was null when we browsed and deserialized.
					//need to re-detect
					SetupNetwork();
					}
				return m_network;
				}
			}

		private int m_intLayoutType;
		private int m_intUpstreamNodeID;
		private int m_intDownstreamNodeID;

		private int m_intParentScenarioID = -1; //The ScenarioID of the target layout scenario in which the interpolation is to take place. If this is not specified or a negative number, then we assume we create our new scenario from the current.
		private string m_stringScenarioLabel;
		private string m_stringAlternativeLabel;

		private bool m_boolIsUsingDeltaX;

		private int m_intNumberOfNodes = 1;
		private double m_doubleDeltaX = 50;


		private bool m_boolSummarize;

		private bool m_boolInterpolateGoundElevation = true;
		private bool m_boolInterpolateInvertElevation = true;

		private bool m_boolOverrideAlternativeLabel;
		private bool m_boolOverwritePipeProperties = true;
		private bool m_boolCreateNewScenario = true;

		private int m_intDownstreamPipeID;
		private IDomainProject m_domainProject;
		private IFeatureManager m_featureManager;
		private IDomainManager m_domainManager;

		private int m_intActiveScenarioID;
		private NetworkBuilderBase m_networkBuilder;
		private HmiNetwork m_network;

		/// <summary>
		/// When CreateNewScenario is false, returns the active scenario id and adds nothing.
		/// Otherwise it adds a scenario labelled ScenarioLabel under the parent through an undoable
		/// action recorded into compositeAction, and returns the new id. The progress task is ended
		/// in the finally block even when an exception is thrown.
		/// </summary>
		private int CreateScenario(IProgressIndicator progressIndicator, Syrofen.Framework.Support.CompositeUndoableAction compositeAction)
			{
			progressIndicator.AddTask(Syrofen.Support.Support.TextManager.Current["InterpolationTool_SetupScenario"]);
			progressIndicator.IncrementTask();
			progressIndicator.BeginTask(1);
			int activeScenarioID = this.DomainProject.ScenarioManager.ActiveScenarioID;
			try
				{
				if (this.CreateNewScenario)
					{
					//If both could not be empty strings or nulls (we set default ones prior to this, or we're about to throw an exception.
					if (this.ScenarioLabel == null)
						{
						// A null label stops the run here, before any scenario has been added.
						throw new NullReferenceException();
						}
	
					int parentScenarioID = this.ParentScenarioID;
					// Only exactly -1 is replaced by the active scenario; any other value is
					// passed through unchanged as the parent.
					if (parentScenarioID == -1)
						{
						parentScenarioID = activeScenarioID;
						}

					Syrofen.Framework.EditorModel.UndoableScenarioElementAddAction undoAddScenario = new Syrofen.Framework.EditorModel.UndoableScenarioElementAddAction(
						2, // the element type ScenarioTreeEditorModel adds scenarios with
						this.DomainProject.ScenarioManager,
						((Syrofen.Framework.Application.DomainApplicationModel)this.DomainProject.ProjectManager.ApplicationModel).ModelingElementEventChannel,
						this.DomainProject,
						((Syrofen.Framework.Application.DomainApplicationModel)this.DomainProject.ProjectManager.ApplicationModel).ScenarioEventChannel,
						this.ScenarioLabel,
						parentScenarioID);
					undoAddScenario.DoAction(compositeAction);
					activeScenarioID = undoAddScenario.ElementId;
					}
				}
			finally
				{
				progressIndicator.IncrementStep();
				progressIndicator.EndTask();
				}

			

			return activeScenarioID;
			}

		/// <summary>
		/// When no new scenario is created, returns the active scenario's existing physical
		/// alternative and adds nothing. That scenario is the one CreateScenario returned in this
		/// case. Otherwise it wires the new scenario's alternatives and calculation options, then
		/// adds a child of its current physical alternative labelled AlternativeLabel.
		/// </summary>
		private int CreatePhysicalAlternative(int scenarioID, IProgressIndicator progressIndicator, Syrofen.Framework.Support.CompositeUndoableAction compositeUndoAction)
			{
			if (!this.CreateNewScenario) 
				{
				IScenario defaultActiveScenario = this.DomainProject.DomainDataSet.ScenarioManager.Element(this.DomainProject.ScenarioManager.ActiveScenarioID) as IScenario;
				return defaultActiveScenario.AlternativeID("Physical");
				}

			IScenario activeScenario = this.DomainProject.ScenarioManager.Element(scenarioID) as IScenario;
			int physicalAlternativeID = activeScenario.AlternativeID("Physical");

			// A ParentID of 0 marks a top-level scenario, which copies from the base scenario
			// instead of inheriting from a parent.
			AssignAlternativesCalcOptionsEngines(activeScenario, activeScenario.ParentID == 0, progressIndicator);

			//If we have an empty AlternativeLabel and we are not overriding the label, it sets up the DEFAULT one for you.
			//Reset to match the scenario it is in, and count the number of alternatives in the set Physical.
			if (!this.OverrideAlternativeLabel && this.AlternativeLabel == null)
				{
				//This default one covers callers that did not first call ResetAlternativeLabel
				ResetAlternativeLabel();
				}

			Syrofen.Framework.EditorModel.UndoableAlternativeElementAddAction undoAddAlternative = new Syrofen.Framework.EditorModel.UndoableAlternativeElementAddAction(
				(int) Syrofen.Framework.EditorModel.AlternativesNodeType.Alternative,
				this.DomainProject.DomainDataSet.AlternativeManager("Physical"),
				((Syrofen.Framework.Application.DomainApplicationModel)this.DomainProject.ProjectManager.ApplicationModel).ModelingElementEventChannel,
				this.DomainProject,
				((Syrofen.Framework.Application.DomainApplicationModel)this.DomainProject.ProjectManager.ApplicationModel).ScenarioEventChannel,
				this.AlternativeLabel,
				physicalAlternativeID,
				scenarioID,
				(int) AlternativeType.PhysicalAlternative);
			undoAddAlternative.DoAction(compositeUndoAction);
			int alternativeID = undoAddAlternative.ElementId;

			// The new child alternative is attached to the scenario outside the undoable action,
			// and so is making the physical alternative local.
			activeScenario.AlternativeID("Physical", alternativeID);
			activeScenario.MakeAlternativeLocal((int) AlternativeType.PhysicalAlternative);
			
			return alternativeID;
			}

		/// <summary>
		/// For a top-level scenario, copies each alternative id and calculation options id from the
		/// first base scenario. For any other scenario, makes each one inherited from its parent.
		/// The progress bar gets one step per alternative type plus one per engine type. The first
		/// engine type then becomes the active engine.
		/// </summary>
		private void AssignAlternativesCalcOptionsEngines(IScenario activeScenario, bool isBaseScenario, IProgressIndicator progressIndicator)
			{
			progressIndicator.AddTask(Syrofen.Support.Support.TextManager.Current["InterpolationTool_ProcessAlternatives"]);
			progressIndicator.IncrementTask();
			AlternativeTypeCollection alternativeTypes = this.DomainProject.DomainDataSet.DomainDataSetType().AlternativeTypes();
			NumericalEngineTypeCollection numericalEngineTypes = this.DomainProject.DomainDataSet.DomainDataSetType().NumericalEngineTypes();
			progressIndicator.BeginTask(alternativeTypes.Count + numericalEngineTypes.Count);
			try
				{
				IScenario baseScenario = this.DomainProject.ScenarioManager.BaseElements()[0] as IScenario;
				IScenario parentScenario = null;
				
				if (!isBaseScenario)
					{
					parentScenario = this.DomainProject.ScenarioManager.Element(activeScenario.ParentID) as IScenario;
					}

				for (int i = 0; i < alternativeTypes.Count; i++)
					{
					IAlternativeType alternativeType = alternativeTypes[i];
					if (isBaseScenario)
						{
						try
							{
							activeScenario.AlternativeID(alternativeType.Id, baseScenario.AlternativeID(alternativeType.Id));
							}
						catch 
							{
							//this is a problem if it is the first scenario 
							//so we work around this by catching the exception
							}
						}
					else
						{
						try
							{
							activeScenario.MakeAlternativeInherited(alternativeType.Id);
							}
						catch
							{
							//MakeAlternativeInherited leaves the data in a non-init state.  
							//In this case we want no issue
							}
						}
					progressIndicator.IncrementStep();
					}

				// This loop has no catch, so a failure here ends the method once the finally block
				// has closed the task.
				for (int i = 0; i < numericalEngineTypes.Count; i++)
					{
					INumericalEngineType numericalEngineType = numericalEngineTypes[i];

					if (isBaseScenario)
						{
						activeScenario.CalculationOptionsID(numericalEngineType.Name, baseScenario.CalculationOptionsID(numericalEngineType.Name));
						}
					else
						{
						activeScenario.MakeCalculationOptionsInherited(numericalEngineType.Name);
						}
					progressIndicator.IncrementStep();
					}

				activeScenario.SetActiveNumericalEngineTypeName(numericalEngineTypes[0].Name);
				}
			finally
				{
				progressIndicator.EndTask();
				}
			}

		/// <summary>
		/// The application model must implement IMappingApplicationModel. The builder is kept in
		/// m_networkBuilder, and the network is only built again when m_network has been set back
		/// to null.
		/// </summary>
		private void SetupNetwork()
			{
			if (m_domainProject == null)
				{
				//This happens in the serialization test.
				return;
				}
			INetworkFactory networkFactory = ((Syrofen.Mapping.Support.IMappingApplicationModel) m_domainProject.ProjectManager.ApplicationModel).FactoryModel.NetworkFactory;
			m_networkBuilder = networkFactory.NewNetworkBuilder(m_domainProject.DomainDataSet);

			m_network = this.NetworkBuilder.CreateNetwork();
			}
		}
	}
