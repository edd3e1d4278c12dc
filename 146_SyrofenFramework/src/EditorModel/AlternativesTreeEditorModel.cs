/*
 * Backs a tree view of the alternatives for the current scenario of the open project, with one
 * root node per alternative type not hidden in the UI. Under a type node sit the base elements
 * from that type's alternative manager, and under an alternative sit its children. Add, copy,
 * rename and move run as undoable actions on the project's undo manager, while merge and delete go
 * straight to the manager. Project, scenario and domain element event channels drive swaps of
 * project, scenario and data set and trigger Reset notifications to the view. Most node methods
 * first reassign the shared AlternativeManager to the manager of the node's type, so later helpers
 * act on whichever manager was set last. The DoingAction, Copying and refresh flags change how the
 * handlers react while this model's own actions run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using AlternativesImageIndex = Syrofen.Framework.EditorModel.AlternativeImageIndexType;

namespace Syrofen.Framework.EditorModel
{
	public class AlternativesTreeEditorModel : TreeEditorModelBase
	{
		/// <summary>
		/// True only while Copy runs. AddElementBasic reads it through Copying to build a copy
		/// action and a "CopyOf" label instead of a plain add.
		/// </summary>
		bool m_boolCopying = false;
		/// <summary>
		/// Id of the alternative being copied, set by Copy and read by AddElementBasic for both the
		/// copy action and the source label.
		/// </summary>
		int m_intCopyID;
		#region Variable declarations

		IScenarioEventChannel scenarioeventchannel;
		DomainElementEventChannel domainelementeventchannel;

		TreeExpandedStateManager treeExpandedStateManager;

		IProjectEventChannel projecteventchannel;

		IDomainProject project = null;

		AlternativeTypeCollection alternativetypes = null;

		/// <summary>
		/// Shared manager that most node methods overwrite with the manager for the node's
		/// alternative type. CheckChildrenForRemove, HasActiveAlternativeId, RemoveElementBasic and
		/// OnItemsChanged use whatever value was set last.
		/// </summary>
		IAlternativeManager alternativemanager;
		IScenario scenario = null;
		IDomainDataSet dataset = null;

		/// <summary>
		/// Set for the duration of ScenarioEventChannel_ScenarioChanged and exposed through
		/// ScenarioChanging.
		/// </summary>
		bool m_boolScenarioChanging = false;
		/// <summary>
		/// Gate for RemoveElementBasic. It must be true before a removal, and the removal sets it
		/// back to false. Merge also uses it as a success flag.
		/// </summary>
		bool m_boolAllowDelete = false;
		/// <summary>
		/// True while a drop or label edit runs its undoable action, so the event handlers skip
		/// their own refreshes for changes this model caused.
		/// </summary>
		bool m_boolDoingAction = false;

		/// <summary>
		/// Marks opening, switching or closing so ProjectEventChannel_ProjectChanged can tell a
		/// plain switch from a change raised during open or close. Each handler sets it back to 0.
		/// </summary>
		ProjectStatus status = 0;
		/// <summary>
		/// Cleared only while the AlternativeAdded and AlternativesChanged scenario events are
		/// handled, and exposed through GetNewModel.
		/// </summary>
		bool getnewmodel = true;
		/// <summary>
		/// Last scenario id taken from events or from project open. ScenarioId falls back to it
		/// when Scenario is null, and it is -1 before either has happened.
		/// </summary>
		int scenarioid = -1;
		/// <summary>
		/// Cleared by AddElementBasic around its DoAction call, so the add and change events raised
		/// by that action do not reset the tree midway.
		/// </summary>
		bool m_boolRefreshAlternativeTree = true;

		#endregion Variable declarations

		#region Constructors

		/// <summary>
		/// Only stores the channels and project and subscribes to events. Scenario, alternative
		/// types and data set stay null until a project-opened or project-changed event, so the
		/// tree is empty until then.
		/// </summary>
		public AlternativesTreeEditorModel(IMessageHandler messagehandler, IScenarioEventChannel scenarioeventchannel, IProjectEventChannel projecteventchannel, DomainElementEventChannel domainelementeventchannel, IDomainProject project): base(messagehandler)
		{
			this.scenarioeventchannel = scenarioeventchannel;
			this.projecteventchannel = projecteventchannel;
			this.domainelementeventchannel = domainelementeventchannel;
			this.project = project;

			InitializeEvents();
		}

		#endregion Constructors

		#region IRevisionableEditorModel Events

		/// <summary>
		/// Copy is allowed exactly when label editing is, which means only for alternative nodes.
		/// </summary>
		public bool AllowCopy(ITreeNodeModel anodeModel)
		{
			return this.AllowLabelEdit(anodeModel);
		}

		/// <summary>
		/// Makes the new copy a sibling of the source. It builds a parent node from the source's
		/// ParentID and type id and passes it to AddElement, which ends in AddElementBasic while
		/// Copying is true.
		/// </summary>
		public void Copy(ITreeNodeModel anodeModel)
		{
			try
			{
				Copying = true;
				this.CopyID = (int)anodeModel.Identifier;
				int alternativeid = (int)((AlternativeTreeNodeModel)anodeModel).Identifier;

				AlternativeTreeNodeModel alternativetreenodemodel = new AlternativeTreeNodeModel(GetParentID(AlternativesNodeType.Alternative, alternativeid, ((AlternativeTreeNodeModel)anodeModel).AlternativeTypeId),((AlternativeTreeNodeModel)anodeModel).AlternativeTypeId);

				this.AddElement(alternativetreenodemodel, (int)AlternativesNodeType.Alternative);
			}
			finally
			{
				// Cleared in finally so a failed copy does not leave later adds in copy mode.
				Copying = false;
			}
		}

		/// <summary>
		/// Recursively marks every node under each visible type as expanded in the expanded-state
		/// store. It then raises a single Reset so the view rebuilds from GetInitiallyExpanded.
		/// Nothing happens when there are no root nodes.
		/// </summary>
		public virtual void ExpandAll()
		{
			ITreeNodeModel[] nodemodels = this.GetRootTreeNodeModels();

			if ((nodemodels != null) && (nodemodels.Length > 0))
			{
				for (int i = 0; i < nodemodels.Length; i++)
				{
					this.ExpandAll(nodemodels[i]);
				}

				this.OnTreeNodeChanged(new ITreeNodeModel[]{}, TreeNodeChangedType.Reset);
			}
		}

		/// <summary>
		/// Mirror of ExpandAll. It stores collapsed state for every node, then raises one Reset.
		/// </summary>
		public virtual void CollapseAll()
		{
			ITreeNodeModel[] nodemodels = this.GetRootTreeNodeModels();

			if ((nodemodels != null) && (nodemodels.Length > 0))
			{
				for (int i = 0; i < nodemodels.Length; i++)
				{
					this.CollapseAll(nodemodels[i]);
				}

				this.OnTreeNodeChanged(new ITreeNodeModel[]{}, TreeNodeChangedType.Reset);
			}
		}


		/// <summary>
		/// AllowDelete is set before the merge and cleared in catch, so the AlternativeChanged
		/// notification goes out only when the merge succeeds. A failure is shown as a warning
		/// instead of being thrown. The manager here comes from Project.DomainDataSet, while the
		/// notification needs Scenario to be non-null.
		/// </summary>
		public void Merge(ITreeNodeModel currentNode)
		{
			AllowDelete = true;

			IAlternativeManager manager = this.Project.DomainDataSet.AlternativeManager(((AlternativeTreeNodeModel)currentNode).AlternativeTypeId);
			try
			{
				manager.Merge((int)currentNode.Identifier);

				// On success the context is reset and the project marked dirty before listeners
				// are notified.
				ContextManager.ResetContext();
				((ProjectBase)(Project)).MakeDirty();
			}
			catch (Exception ex)
			{
				AllowDelete = false;
				this.ShowWarning(ex.Message);
			}

			if (AllowDelete)
			{
				try
				{
					((Syrofen.Framework.Support.ScenarioEventChannel)this.ScenarioEventChannel).NotifyAlternativeChanged(this, Scenario.Id, (int)currentNode.Identifier,manager.AlternativeType().Id);
				}
				finally
				{
					// Cleared in finally so a throwing listener cannot leave deletion enabled.
					AllowDelete = false;
				}
			}
		}

		#endregion IRevisionableEditorModel Events

		#region IDisposable Members

		/// <summary>
		/// DisposeEvents runs before the fields are nulled because it reads the channels to
		/// unsubscribe.
		/// </summary>
		public override void Dispose()
		{
			DisposeEvents();

			scenarioeventchannel = null;
			projecteventchannel = null;
			scenario = null;
			alternativemanager = null;
			treeExpandedStateManager = null;

			base.Dispose();
		}


		#endregion IDisposable Members

		#region ITreeEditorModel Members

		/// <summary>
		/// The "child alternative" entry is offered only when the parent is not a type node. The
		/// "base alternative" entry is always offered. Both commands act on SelectedNodeModel at
		/// the time they run, not on the node passed here.
		/// </summary>
		public override ICommandItem CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull)
		{
			ICompositeCommandItem compositecommanditem = new CompositeCommandItem(TextManager.Current["hfe.menu.CompositeCommandItemCommandItemForAddNew"]);

			if (aparentNodeModelOrNull.Type != (int)AlternativesNodeType.AlternativeType)
			{
				compositecommanditem.CommandItems.Add(new CommandItem(TextManager.Current["childalternative"],new SimpleCommand(new CommandDelegate(AddAlternative))));
			}

			compositecommanditem.CommandItems.Add(new CommandItem(TextManager.Current["basealternative"],new SimpleCommand(new CommandDelegate(AddBaseAlternative))));
			return compositecommanditem;
		}

		/// <summary>
		/// Nothing is buffered here, because edits are applied through undoable actions as they
		/// happen.
		/// </summary>
		public override int Commit()
		{
			return 0;
		}

		public override bool GetChecked(ITreeNodeModel anodeModel)
		{
			return false;
		}

		/// <summary>
		/// A type node's Identifier is the type id, so it selects the manager directly. An
		/// alternative node carries its type id separately. Both cases overwrite
		/// AlternativeManager.
		/// </summary>
		public override ITreeNodeModel[] GetChildTreeNodeModels(ITreeNodeModel aparentNodeModel)
		{
			switch((AlternativesNodeType)aparentNodeModel.Type)
			{
				case AlternativesNodeType.AlternativeType:
				{
					this.AlternativeManager = Scenario.Manager.DomainDataSet.AlternativeManager((int)aparentNodeModel.Identifier);
					return this.NewTreeNodeModels(this.AlternativeManager.BaseElements());

				}
				case AlternativesNodeType.Alternative:
				{
					this.AlternativeManager = Scenario.Manager.DomainDataSet.AlternativeManager(((AlternativeTreeNodeModel)aparentNodeModel).AlternativeTypeId);

					return this.NewTreeNodeModels(this.AlternativeManager.ChildrenOfElement((int)aparentNodeModel.Identifier));
				}
				default:
				{
					return new ITreeNodeModel[]{};
				}
			}
		}

		public override bool GetHasChildren(ITreeNodeModel anodeModel)
		{
			// Without a scenario (before a project opens or after it closes) no node has children,
			// and Scenario.Manager is never dereferenced.
			if (this.Scenario == null)
			{
				return false;
			}

			switch ((AlternativesNodeType)anodeModel.Type)
			{
				case AlternativesNodeType.AlternativeType:
				{
					this.AlternativeManager = Scenario.Manager.DomainDataSet.AlternativeManager((int)anodeModel.Identifier);
					return this.AlternativeManager.BaseElements().Count > 0;
				}

				case AlternativesNodeType.Alternative:
				{
					this.AlternativeManager = this.Scenario.Manager.DomainDataSet.AlternativeManager(((AlternativeTreeNodeModel)anodeModel).AlternativeTypeId);
					return (this.AlternativeManager.ChildrenOfElement((int)anodeModel.Identifier).Count > 0);
				}
				default:
				{
					return false;
				}
			}
		}

		public override int GetIndexOfExpandedImage(ITreeNodeModel anodeModel)
		{
			return base.GetIndexOfExpandedImage (anodeModel);
		}

		/// <summary>
		/// A null node gets the type icon. For an alternative, both branches work out to
		/// CurrentAlternative when the node's id equals the scenario's chosen alternative for that
		/// type, and InheritedAlternative otherwise. For example, if the scenario uses alternative
		/// 12 for type 5, node 12 of type 5 shows CurrentAlternative and node 13 shows
		/// InheritedAlternative.
		/// </summary>
		public override int GetIndexOfImage(ITreeNodeModel anodeModel)
		{
			if (anodeModel == null)
			{
				return (int)AlternativesImageIndex.AlternativeType;
			}

			switch ((AlternativesNodeType)anodeModel.Type)
			{
				case AlternativesNodeType.AlternativeType:
				{
					return (int)AlternativesImageIndex.AlternativeType;
				}
				case AlternativesNodeType.Alternative:
				{
					this.AlternativeManager = Scenario.Manager.DomainDataSet.AlternativeManager(((AlternativeTreeNodeModel)anodeModel).AlternativeTypeId);

					if (Scenario.ParentID == 0)
					{
						if (Scenario.AlternativeID(this.AlternativeManager.AlternativeType().Id) != ((int)anodeModel.Identifier))
						{
							return (int)AlternativesImageIndex.InheritedAlternative;
						}
						else if (Scenario.AlternativeID(AlternativeManager.AlternativeType().Id) == ((int)anodeModel.Identifier))
						{
							return (int)AlternativesImageIndex.CurrentAlternative;
						}
						else
						{
							return (int)AlternativesImageIndex.InheritedAlternative;
						}
					}
					else
					{
						if (Scenario.AlternativeID(this.AlternativeManager.AlternativeType().Id) != ((int)anodeModel.Identifier) && Scenario.IsAlternativeLocal(AlternativeManager.AlternativeType().Id))
						{
							return (int)AlternativesImageIndex.InheritedAlternative;
						}
						else if (Scenario.AlternativeID(AlternativeManager.AlternativeType().Id) == ((int)anodeModel.Identifier))
						{
							return (int)AlternativesImageIndex.CurrentAlternative;
						}
						else
						{
							return (int)AlternativesImageIndex.InheritedAlternative;
						}
					}
				}
				default:
				{
					return (int)AlternativesImageIndex.InheritedAlternative;
				}
			}
		}
		/// <summary>
		/// Expanded state is keyed by the node Identifier alone. Nodes start collapsed when no
		/// state store is attached.
		/// </summary>
		public override bool GetInitiallyExpanded(ITreeNodeModel anodeModel)
		{
			return ((this.TreeExpandedStateManager != null) && (this.TreeExpandedStateManager.GetExpanded(anodeModel.Identifier)));
		}

		public override int GetIndexOfSelectedImage(ITreeNodeModel anodeModel)
		{
			return this.GetIndexOfImage(anodeModel);
		}

		/// <summary>
		/// A type's label is looked up by the Index stored in its node, which is its position in
		/// AlternativeTypes, not by its id.
		/// </summary>
		public override string GetLabel(ITreeNodeModel anodeModel)
		{
			switch((AlternativesNodeType)anodeModel.Type)
			{
				case AlternativesNodeType.AlternativeType:
				{
					this.AlternativeManager = Scenario.Manager.DomainDataSet.AlternativeManager((int)anodeModel.Identifier);
					return this.AlternativeTypes[((AlternativeTypeTreeNodeModel)anodeModel).Index].Label;
				}
				case AlternativesNodeType.Alternative:
				{
					this.AlternativeManager = Scenario.Manager.DomainDataSet.AlternativeManager(((AlternativeTreeNodeModel)anodeModel).AlternativeTypeId);
					return AlternativeManager.Element((int)anodeModel.Identifier).Label;
				}
				default:
				{
					return string.Empty;
				}
			}
		}

		/// <summary>
		/// Returns the full path from the type node down to the node. A type node gives a
		/// one-element path.
		/// </summary>
		public override ITreeNodeModel[] GetNodeModelPathBasic(ITreeNodeModel anodeModel)
		{
			switch((AlternativesNodeType)anodeModel.Type)
			{
				case AlternativesNodeType.AlternativeType:
				{
					return this.GetNodeModelPath((int)anodeModel.Identifier, (int)anodeModel.Identifier, (AlternativesNodeType)anodeModel.Type);
				}
				case AlternativesNodeType.Alternative:
				{
					return this.GetNodeModelPath((int)anodeModel.Identifier, ((AlternativeTreeNodeModel)anodeModel).AlternativeTypeId, (AlternativesNodeType)anodeModel.Type);
				}
				default:
				{
					return new ITreeNodeModel[]{};
				}
			}
		}

		/// <summary>
		/// For an alternative this returns the path ending at its parent. A base alternative has
		/// ParentID 0, so the loop in GetNodeModelPath adds nothing and the path is just the type
		/// node. Type nodes return themselves.
		/// </summary>
		protected override ITreeNodeModel[] GetParentNodeModelPath(ITreeNodeModel anodeModel)
		{
			AlternativesNodeType nodetype = (AlternativesNodeType)anodeModel.Type;

			if (nodetype == AlternativesNodeType.Alternative)
			{
				return GetNodeModelPath(GetParentID(AlternativesNodeType.Alternative, (int)anodeModel.Identifier, ((AlternativeTreeNodeModel)anodeModel).AlternativeTypeId),((AlternativeTreeNodeModel)anodeModel).AlternativeTypeId, AlternativesNodeType.Alternative);
			}

			return new ITreeNodeModel[]{anodeModel};
		}

		/// <summary>
		/// Returns an empty array while no project is open, because AlternativeTypes is null then.
		/// </summary>
		public override ITreeNodeModel[] GetRootTreeNodeModels()
		{
			if (this.AlternativeTypes != null)
			{
				System.Collections.ArrayList list = new System.Collections.ArrayList();

				for (int i = 0; i < this.AlternativeTypes.Count; i++)
				{
					IAlternativeTypeUI alternativeTypeUI = this.AlternativeTypes[i] as IAlternativeTypeUI;
					if (!alternativeTypeUI.GetHideInUI())
					{
						// The index i keeps counting hidden types, so GetLabel's positional lookup
						// stays aligned. For types [A, hidden B, C], the nodes carry indexes 0 and
						// 2.
						list.Add(NewTreeNodeModel(this.AlternativeTypes[i], i));
					}
					
				}
				
				return (ITreeNodeModel[])list.ToArray(typeof(ITreeNodeModel));
			}
			return new ITreeNodeModel[]{};
		}

		/// <summary>
		/// Refuses drags of type nodes, drops onto type nodes, drops between alternatives of
		/// different types, and drops onto a node with the same id.
		/// </summary>
		public override bool AllowDrop(ITreeNodeModel asourceNodemodel, ITreeNodeModel atargetNodeModel)
		{
			if (asourceNodemodel.Type == (int)AlternativesNodeType.AlternativeType)
			{
				return false;
			}

			if (asourceNodemodel is AlternativeTypeTreeNodeModel && atargetNodeModel is AlternativeTreeNodeModel)
			{
				return false;
			}

			if (asourceNodemodel is AlternativeTreeNodeModel && atargetNodeModel is AlternativeTreeNodeModel && ((AlternativeTreeNodeModel)asourceNodemodel).AlternativeTypeId != ((AlternativeTreeNodeModel)atargetNodeModel).AlternativeTypeId)
			{
				return false;
			}

			if (asourceNodemodel is AlternativeTreeNodeModel && atargetNodeModel is AlternativeTypeTreeNodeModel)
			{
				return false;
			}

			if ((int)asourceNodemodel.Identifier == (int)atargetNodeModel.Identifier)
			{
				return false;
			}
			return true;
		}

		public override bool AllowEdit(ITreeNodeModel anodeModel)
		{
			return (anodeModel.Type == (int)AlternativesNodeType.Alternative);
		}

		public override bool AllowLabelEdit(ITreeNodeModel anodeModel)
		{
			return (anodeModel.Type == (int)AlternativesNodeType.Alternative);
		}

		/// <summary>
		/// Any non-null parent allows a new node, including a type node.
		/// </summary>
		public override bool AllowNew(ITreeNodeModel aparentNodeModelOrNull)
		{
			if (aparentNodeModelOrNull != null)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Refuses type nodes. It also refuses an alternative when any descendant, or the node
		/// itself, is the scenario's current alternative for the type or is referenced by a
		/// scenario. Otherwise the result of HasActiveAlternativeId decides. AlternativeManager is
		/// set first because the helpers read it, and RemoveElementBasic reuses it.
		/// </summary>
		public override bool AllowRemove(ITreeNodeModel anodeModel)
		{
			if (anodeModel.Type == (int)AlternativesNodeType.AlternativeType)
			{
				return false;
			}

			this.AlternativeManager = Scenario.Manager.DomainDataSet.AlternativeManager(((AlternativeTreeNodeModel)anodeModel).AlternativeTypeId);

			bool cannotDeleteParentAlternative = this.CheckChildrenForRemove(anodeModel);

			if (!cannotDeleteParentAlternative)
			{
				IAlternative alt;


				if (Scenario.AlternativeID(AlternativeManager.AlternativeType().Id) == ((int)anodeModel.Identifier))
				{
					return false;
				}

				alt = (IAlternative)AlternativeManager.Element((int)anodeModel.Identifier);

				if (alt.ReferencedScenarios().Count > 0)
				{
					return false;
				}
			}
			else
			{
				return false;
			}

			return HasActiveAlternativeId((int)anodeModel.Identifier);
		}

		

		public bool GetNewModel
		{
			get
			{
				return getnewmodel;
			}
		}
		public override bool SupportsCheckBoxes
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Always false, because dirtiness is recorded on the project through MakeDirty.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				return false;
			}
		}

		public override string Label
		{
			get
			{
				return null;
			}
		}

		public override bool SupportsDragDrop
		{
			get
			{
				return true;
			}
		}

		public TreeExpandedStateManager TreeExpandedStateManager
		{
			get
			{
				return this.treeExpandedStateManager;
			}
			set
			{
				this.treeExpandedStateManager = value;
			}
		}

		#endregion ITreeEditorModel Members

		#region Public Properties

		public bool ScenarioChanging
		{
			get
			{
				return this.m_boolScenarioChanging;
			}
		}

		public bool AllowDelete
		{
			get
			{
				return m_boolAllowDelete;
			}
			set
			{
				m_boolAllowDelete = value;
			}
		}


		#endregion Public Properties

		#region Protected Methods

		/// <summary>
		/// Returns the alternative's ParentID, and 0 for any other node type. GetNodeModelPath
		/// treats 0 as the top of the chain. This also overwrites AlternativeManager.
		/// </summary>
		protected int GetParentID(AlternativesNodeType type, int achildId, int alternativetypeid)
		{
			if (type == AlternativesNodeType.Alternative)
			{
				AlternativeManager = Scenario.Manager.DomainDataSet.AlternativeManager(alternativetypeid);

				return ((ITreeElement)AlternativeManager.Element(achildId)).ParentID;
			}

			return 0;
		}

		/// <summary>
		/// Moves the source under the target alternative. A type-node target gives new parent id 0,
		/// meaning a base alternative. The old ParentID is passed in so the move can be undone.
		/// </summary>
		protected override void DropElementBasic(ITreeNodeModel asourceNodeModel, ITreeNodeModel atargetNodeModel)
		{
			IAlternativeManager manager = Scenario.Manager.DomainDataSet.AlternativeManager(((AlternativeTreeNodeModel)asourceNodeModel).AlternativeTypeId);
			IAlternative alternative = (IAlternative)manager.Element((int)asourceNodeModel.Identifier);
			IAlternative newalternative = null;
			int newalternativeid = 0;

			if (!(atargetNodeModel is AlternativeTypeTreeNodeModel))
			{
				newalternative = (IAlternative)manager.Element((int)atargetNodeModel.Identifier);
				newalternativeid = newalternative.Id;
			}

			// Suppresses this model's handlers during the move and is cleared in finally even if
			// the action throws.
			this.DoingAction = true;
			try
			{
				UndoableAlternativeElementMoveAction m = 
					new UndoableAlternativeElementMoveAction(
					(int)AlternativesNodeType.Alternative,
					alternative.Id,
					manager,
					DomainElementEventChannel,
					Project,
					(Syrofen.Framework.Support.ScenarioEventChannel)this.ScenarioEventChannel,
					alternative.Label,
					alternative.ParentID, 
					newalternativeid,
					Scenario.Id);

				m.DoAction(this.Project.UndoManager);
			}
			finally
			{
				DoingAction = false;
			}
		}

		/// <summary>
		/// Deletes only when AllowRemove passes and AllowDelete was set beforehand. The delete uses
		/// the AlternativeManager that AllowRemove just set. It is not an undoable action, and the
		/// undo history is reset afterwards.
		/// </summary>
		protected override bool RemoveElementBasic(ITreeNodeModel anodeModel)
		{
			if (this.AllowRemove(anodeModel))
			{
				if (AllowDelete)
				{
					this.AlternativeManager.Delete((int)anodeModel.Identifier);

					((ProjectBase)(Project)).MakeDirty();

					Project.UndoManager.Reset();
					this.SetExpanded(anodeModel, false);

					AllowDelete = false;

					return true;
				}
			}

			return false;

		}

		protected override void SetCheckedBasic(ITreeNodeModel anodeModel, bool aboolchecked)
		{
		}

		/// <summary>
		/// Does nothing without a state store.
		/// </summary>
		public override void SetExpanded(ITreeNodeModel anodeModel, bool aboolexpanded)
		{
			if (this.TreeExpandedStateManager != null)
			{
				this.TreeExpandedStateManager.SetExpanded(anodeModel.Identifier, aboolexpanded);
			}
		}

		/// <summary>
		/// Renames through an undoable action. DoingAction keeps the resulting events from
		/// refreshing the tree. Nodes other than alternatives return false.
		/// </summary>
		protected override bool SetLabelBasic(ITreeNodeModel anodeModel, string alabel)
		{
			if (anodeModel.Type == (int)AlternativesNodeType.Alternative)
			{
				this.AlternativeManager = Scenario.Manager.DomainDataSet.AlternativeManager(((AlternativeTreeNodeModel)anodeModel).AlternativeTypeId);

				DoingAction = true;
				
				UndoableAlternativeModifyLabelAction u = 
					new UndoableAlternativeModifyLabelAction((int)AlternativesNodeType.Alternative,
					AlternativeManager,
					(int)anodeModel.Identifier,
					alabel,
					DomainElementEventChannel,
					Project,
					(Syrofen.Framework.Support.ScenarioEventChannel)ScenarioEventChannel,
					ScenarioId,
					AlternativeManager.AlternativeType().Id);

				u.DoAction(this.Project.UndoManager);

				DoingAction = false;

				return true;
			}

			return false;
		}

		/// <summary>
		/// Under a type node this adds a base alternative (parent 0). Under an alternative it adds
		/// a child, or a copy while Copying is set.
		/// </summary>
		protected override ITreeNodeModel AddElementBasic(ITreeNodeModel aparentNodeModel, int atype)
		{
			UndoableAlternativeElementAddAction u = null;

			string rootname = string.Empty;

			switch((AlternativesNodeType)aparentNodeModel.Type)
			{
				case AlternativesNodeType.AlternativeType:
				{
					this.AlternativeManager = Scenario.Manager.DomainDataSet.AlternativeManager((int)((AlternativeTypeTreeNodeModel)aparentNodeModel).Identifier);

					// The default name prefix is localized text keyed by the type's Name plus
					// "Alternative" in lower case. For example, a type named Demand looks up
					// "demandalternative", and CalcNextUntitledName then appends the first free
					// number.
					rootname = CalcNextUntitledName(AlternativeManager, TextManager.Current["hfe.AlternativeTreeEditorModelAddElementBasicAlternativeCalcNextUntitledNameAlternative", TextManager.Current[(AlternativeManager.AlternativeType().Name + "Alternative").ToLowerInvariant()]]);
					u = new UndoableAlternativeElementAddAction((int)AlternativesNodeType.Alternative, AlternativeManager, DomainElementEventChannel,Project, (Syrofen.Framework.Support.ScenarioEventChannel)this.ScenarioEventChannel, rootname, 0, ScenarioId, AlternativeManager.AlternativeType().Id);

					break;
				}
				case AlternativesNodeType.Alternative:
				{
					this.AlternativeManager = Scenario.Manager.DomainDataSet.AlternativeManager(((AlternativeTreeNodeModel)aparentNodeModel).AlternativeTypeId);
					rootname = CalcNextUntitledName(AlternativeManager, TextManager.Current["hfe.AlternativeTreeEditorModelAddElementBasicAlternativeCalcNextUntitledNameAlternative", TextManager.Current[(AlternativeManager.AlternativeType().Name + "Alternative").ToLowerInvariant()]]);

					if (Copying)
					{
						// In copy mode the name is the localized "CopyOf" text built from the
						// source alternative's Label field.
						rootname = TextManager.Current["CopyOf", (string)AlternativeManager.ModelingElementField("Label").GetValue(this.CopyID)];
					}

					if (aparentNodeModel == null)
					{
						u = new UndoableAlternativeElementAddAction((int)AlternativesNodeType.Alternative, AlternativeManager, DomainElementEventChannel, Project,(Syrofen.Framework.Support.ScenarioEventChannel)this.ScenarioEventChannel,rootname, 0, ScenarioId, AlternativeManager.AlternativeType().Id);
					}
					else
					{
						if (!Copying)
						{
							u = new UndoableAlternativeElementAddAction((int)AlternativesNodeType.Alternative, AlternativeManager, DomainElementEventChannel, Project,(Syrofen.Framework.Support.ScenarioEventChannel)this.ScenarioEventChannel,rootname, (int)aparentNodeModel.Identifier, ScenarioId, AlternativeManager.AlternativeType().Id);
						}
						else
						{
							u = new UndoableAlternativeElementCopyAction((int)AlternativesNodeType.Alternative, this.CopyID, AlternativeManager, DomainElementEventChannel, Project,(Syrofen.Framework.Support.ScenarioEventChannel)this.ScenarioEventChannel,rootname, (int)aparentNodeModel.Identifier, ScenarioId, AlternativeManager.AlternativeType().Id);
						}
					}

					break;
				}
				default:
				{
					return null;
				}
			}

			if (u != null)
			{
				// While the action runs, Reset refreshes from the resulting events are skipped.
				// The new node returned here lets the base class place it.
				this.m_boolRefreshAlternativeTree = false;
				u.DoAction(project.UndoManager);
				this.m_boolRefreshAlternativeTree = true;

				return NewTreeNodeModel(u.NewAlternativeId, u.AlternativeTypeId);
			}
			else
			{
				return null;
			}
		}

		#endregion Protected Methods

		#region Protected Properties

		/// <summary>
		/// Accepts any non-empty label, leaves aerror unchanged and does not check for duplicates.
		/// </summary>
		protected override bool ValidateLabel(ITreeNodeModel anodeModel, string alabel, ref string aerror)
		{
			if (alabel != null && alabel.Length > 0)
			{
				return true;
			}
			return false;
		}

		#endregion Protected Properties

		#region Private Methods

		/// <summary>
		/// Recurses through GetChildTreeNodeModels, which reassigns AlternativeManager at every
		/// level.
		/// </summary>
		private void ExpandAll(ITreeNodeModel node)
		{
			this.SetExpanded(node, true);

			ITreeNodeModel[] nodes = this.GetChildTreeNodeModels(node);
			if ((nodes != null) && (nodes.Length > 0))
			{
				for (int i = 0; i < nodes.Length; i++)
				{
					this.ExpandAll (nodes[i]);
				}
			}
		}

		private void CollapseAll(ITreeNodeModel node)
		{
			this.SetExpanded(node, false);

			ITreeNodeModel[] nodes = this.GetChildTreeNodeModels(node);
			if ((nodes != null) && (nodes.Length > 0))
			{
				for (int i = 0; i < nodes.Length; i++)
				{
					this.CollapseAll(nodes[i]);
				}
			}
		}

		/// <summary>
		/// Depth-first search that returns true as soon as a descendant is the scenario's current
		/// alternative for the type or is referenced by any scenario. For example, removing 3 with
		/// child 4 and grandchild 9, where 9 is current, returns true, so AllowRemove refuses.
		/// </summary>
		private bool CheckChildrenForRemove(ITreeNodeModel node)
		{
			ITreeNodeModel[] nodes = this.GetChildTreeNodeModels(node);
			bool value = false;

			foreach (ITreeNodeModel child in nodes)
			{
				if ((int)child.Identifier == Scenario.AlternativeID(AlternativeManager.AlternativeType().Id))
				{
					value = true;
					break;
				}

				IAlternative alternative = (IAlternative)AlternativeManager.Element((int)child.Identifier);

				if (alternative.ReferencedScenarios().Count > 0)
				{
					value = true;
					break;
				}

				value = this.CheckChildrenForRemove(child);

				if (value)
				{
					break;
				}
			}

			return value;
		}

		/// <summary>
		/// For a type this returns a single node with index 0. For an alternative it walks ParentID
		/// up to 0, inserting each node at the front, then puts the type node first. For example,
		/// alternative 9 under 4 under the base gives [type, 4, 9].
		/// </summary>
		private ITreeNodeModel[] GetNodeModelPath(int aid, int alternativetypeid, AlternativesNodeType type)
		{
			switch (type)
			{
				case AlternativesNodeType.AlternativeType:
				{
					IAlternativeType alternativetype = Scenario.Manager.DomainDataSet.AlternativeManager(aid).AlternativeType();
					
					return new ITreeNodeModel[]{NewTreeNodeModel(alternativetype, 0)};
				}
				case AlternativesNodeType.Alternative:
				{
					AlternativeManager = Scenario.Manager.DomainDataSet.AlternativeManager(alternativetypeid);

					int id = aid;

					ArrayList arraylist = new ArrayList();

					while (id != 0)
					{
						arraylist.Insert(0, NewTreeNodeModel((IAlternative)AlternativeManager.Element(id)));

						id = GetParentID(AlternativesNodeType.Alternative, id, AlternativeManager.AlternativeType().Id);
					}

					arraylist.Insert(0, NewTreeNodeModel(AlternativeManager.AlternativeType(), 0));

					return (ITreeNodeModel[])arraylist.ToArray(typeof(ITreeNodeModel));
				}
				default:
				{
					return new ITreeNodeModel[]{};
				}
			}
		}

		/// <summary>
		/// Called from the constructor, so all three channels must be non-null when the model is
		/// built.
		/// </summary>
		private void InitializeEvents()
		{
			this.ProjectEventChannel.ProjectOpened += new ProjectEventHandler(ProjectEventChannel_ProjectOpened);
			this.ProjectEventChannel.ProjectChanged += new ProjectEventHandler(ProjectEventChannel_ProjectChanged);
			this.ProjectEventChannel.ProjectClosed += new ProjectEventHandler(ProjectEventChannel_ProjectClosed);

			this.ScenarioEventChannel.ScenarioChanged += new ScenarioManagerChangeHandler(ScenarioEventChannel_ScenarioChanged);

			this.DomainElementEventChannel.ElementsChanged += new DomainElementsChangeHandler(this.HandleElementsChanged);
		}

		/// <summary>
		/// Removing handlers with new delegate instances works because C# delegates compare equal
		/// by target and method.
		/// </summary>
		private void DisposeEvents()
		{
			if (this.ProjectEventChannel != null)
			{
				this.ProjectEventChannel.ProjectOpened -= new ProjectEventHandler(ProjectEventChannel_ProjectOpened);
				this.ProjectEventChannel.ProjectChanged -= new ProjectEventHandler(ProjectEventChannel_ProjectChanged);
				this.ProjectEventChannel.ProjectClosed -= new ProjectEventHandler(ProjectEventChannel_ProjectClosed);
			}

			if (this.scenarioeventchannel != null)
			{
				this.ScenarioEventChannel.ScenarioChanged -= new ScenarioManagerChangeHandler(ScenarioEventChannel_ScenarioChanged);
			}

			if (this.DomainElementEventChannel != null)
			{
				this.DomainElementEventChannel.ElementsChanged -= new DomainElementsChangeHandler(this.HandleElementsChanged);
			}
		}



		private ITreeNodeModel NewTreeNodeModel(int alternativeId, int alternativeTypeId)
		{
			return new AlternativeTreeNodeModel(alternativeId, alternativeTypeId);
		}

		private ITreeNodeModel NewTreeNodeModel(IAlternativeType alternativetype, int index)
		{
			return new AlternativeTypeTreeNodeModel(alternativetype.Id, index);
		}

		private ITreeNodeModel NewTreeNodeModel(IAlternative alternative)
		{
			return new AlternativeTreeNodeModel(alternative.Id, alternative.AlternativeTypeID);
		}

		/// <summary>
		/// Each element is cast to IAlternative to read its id and type id.
		/// </summary>
		private ITreeNodeModel[] NewTreeNodeModels(ModelingElementCollection atreeElements)
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();

			for (int i = 0; i < atreeElements.Count; i++)
			{
				list.Add(NewTreeNodeModel((IAlternative)atreeElements[i]));
			}

			return (ITreeNodeModel[])list.ToArray(typeof(ITreeNodeModel));
		}

		/// <summary>
		/// Returns false when the id equals the scenario's current alternative for the type held by
		/// AlternativeManager. AllowRemove treats true as permission to remove.
		/// </summary>
		private bool HasActiveAlternativeId(int id)
		{
			ModelingElementCollection kids = this.AlternativeManager.ChildrenOfElement(id);

			for (int i = 0; i < kids.Count; i++)
			{
				if (kids[i].Id == id)
				{
					return false;
				}

				this.HasActiveAlternativeId(kids[i].Id);
			}

			if (Scenario.AlternativeID(AlternativeManager.AlternativeType().Id) == id)
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// Raises an ElementsModified event for the Label field of the selected node, using
		/// single-entry id collections.
		/// </summary>
		private void OnItemsChanged()
		{
			IField field = this.AlternativeManager.ModelingElementField("Label");
			HmIDCollection ids = new HmIDCollection(1);
			ids.Add(field.Id);

			HmIDCollection selectedIds = new HmIDCollection(1);
			selectedIds.Add((int)this.SelectedNodeModel.Identifier);
			
			this.DomainElementEventChannel.NotifyElementsModified((int)AlternativesNodeType.Alternative, selectedIds, ids,this.Project);
		}

		/// <summary>
		/// Linear scan over every element id with ordinal, case-sensitive label comparison. It
		/// returns true if any label matches.
		/// </summary>
		private bool DoesNameExist(IModelingElementManager aManager, string aName, IList aElementIDs)
		{
			int i = 0, c = aElementIDs.Count;
			bool exists = false;

			while (i < c)
			{
				if (aManager.Element((int)aElementIDs[i++]).Label == aName)
				{
					exists = true;
				}
			}

			return exists;
		}

		/// <summary>
		/// Appends 1, 2, 3 and so on until the name is free, using invariant digits. For example,
		/// start "X" with existing labels "X1" and "X2" gives "X3".
		/// </summary>
		private string CalcNextUntitledName(IModelingElementManager aManager, string aStartName)
		{
			int count = 1;
			string rootName = aStartName + count.ToString(System.Globalization.CultureInfo.InvariantCulture);
			IList elementIDs = aManager.ElementIDs();
			while (DoesNameExist(aManager, rootName, elementIDs))
			{
				rootName = aStartName + (++count).ToString(System.Globalization.CultureInfo.InvariantCulture);
			}

			return rootName;
		}

		#endregion Private Methods

		#region Private Properties

		DomainElementEventChannel DomainElementEventChannel
		{
			get
			{
				return this.domainelementeventchannel;
			}
		}

		Syrofen.Framework.Support.IScenarioEventChannel ScenarioEventChannel
		{
			get
			{
				return this.scenarioeventchannel;
			}
		}

		IProjectEventChannel ProjectEventChannel
		{
			get
			{
				return this.projecteventchannel;
			}
		}

		AlternativeTypeCollection AlternativeTypes
		{
			get
			{
				return this.alternativetypes;
			}
			set
			{
				this.alternativetypes = value;
			}
		}

		public IAlternativeManager AlternativeManager
		{
			get
			{
				return this.alternativemanager;
			}
			set
			{
				this.alternativemanager = value;
			}
		}

		IScenario Scenario
		{
			get
			{
				return this.scenario;
			}
			set
			{
				this.scenario = value;
			}
		}

		IDomainProject Project
		{
			get
			{
				return this.project;
			}
		}

		/// <summary>
		/// Falls back to the last event-supplied id while no scenario object is loaded.
		/// </summary>
		int ScenarioId
		{
			get
			{
				if (Scenario == null)
				{
					return scenarioid;
				}
				else
				{
					return Scenario.Id;
				}
			}
		}

		public IDomainDataSet DataSet
		{
			get
			{
				return this.dataset;
			}
			set
			{
				this.dataset = value;
			}
		}

		#endregion Private Properties

		private bool DoingAction
		{
			get
			{
				return this.m_boolDoingAction;
			}
			set
			{
				this.m_boolDoingAction = value;
			}
		}

		private bool Copying
		{
			get
			{
				return this.m_boolCopying;
			}
			set
			{
				this.m_boolCopying = value;
			}
		}

		private int CopyID
		{
			get
			{
				return this.m_intCopyID;
			}
			set
			{
				this.m_intCopyID = value;
			}
		}

		private void NotifyScenarioChanged(ScenarioChangeType changetype, int scenarioid, int previousScenarioId)
		{
			((Syrofen.Framework.Support.ScenarioEventChannel)this.ScenarioEventChannel).NotifyScenarioChanged(this, changetype, scenarioid, previousScenarioId);
		}

		/// <summary>
		/// AlternativeAdded resets the tree unless an add is in progress. SelectionChanged only
		/// records the scenario. SetCurrent and AlternativeUpdated record the scenario and redraw
		/// when a data set is loaded. HierarchyReset reloads the active scenario and redraws. Other
		/// change types are ignored.
		/// </summary>
		void ScenarioEventChannel_ScenarioChanged(object sender, ScenarioChangedEventArgs e)
		{
			this.m_boolScenarioChanging = true;

			try
			{

				switch (e.ScenarioChangeType)
				{
					case Syrofen.Framework.Support.ScenarioChangeType.AlternativeAdded:
					{
						getnewmodel = false;

						try
						{

							if (this.m_boolRefreshAlternativeTree)
							{
								this.OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);
							}

							return;
						}
						finally
						{
							getnewmodel = true;
						}
					}
					case Syrofen.Framework.Support.ScenarioChangeType.SelectionChanged:
					{
						scenarioid = e.ScenarioId;

						if (this.DataSet != null)
						{
							this.Scenario = (IScenario)this.DataSet.ScenarioManager.Element(scenarioid);
						}

						return;
					}
					case Syrofen.Framework.Support.ScenarioChangeType.SetCurrent:
					{
						scenarioid = e.ScenarioId;

						if (this.DataSet != null)
						{
							this.Scenario = (IScenario)this.DataSet.ScenarioManager.Element(scenarioid);
						}

						if (this.DataSet != null)
						{
							OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);
						}

						return;
					}
					case Syrofen.Framework.Support.ScenarioChangeType.AlternativeUpdated:
					{
						this.scenarioid = e.ScenarioId;

						if (this.DataSet != null)
						{
							this.Scenario = (IScenario)this.DataSet.ScenarioManager.Element(this.scenarioid);
						}
						if (this.DataSet != null)
						{
							this.OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);
						}

						return;
					}
					case Syrofen.Framework.Support.ScenarioChangeType.HierarchyReset:
					{
						if (this.DataSet != null)
						{
							this.Scenario = (IScenario)this.DataSet.ScenarioManager.Element(this.DataSet.ScenarioManager.ActiveScenarioID);
						}

						this.OnTreeNodeChanged(new ITreeNodeModel[0],TreeNodeChangedType.Reset);

						return;

					}
					// Skipped during this model's own actions. Otherwise it is re-raised as
					// AlternativeUpdated for the same scenario, which comes back into this handler
					// and redraws. It stops there because AlternativeUpdated raises nothing.
					case Syrofen.Framework.Support.ScenarioChangeType.AlternativesChanged:
					{
						if (this.DoingAction)
						{
							return;
						}

						getnewmodel = false;

						try
						{
							((Syrofen.Framework.Support.ScenarioEventChannel)this.ScenarioEventChannel).NotifyScenarioChanged(this,Syrofen.Framework.Support.ScenarioChangeType.AlternativeUpdated, e.ScenarioId, e.ScenarioId);
							return;
						}
						finally
						{
							getnewmodel = true;
						}
					}
				}
			}
			finally
			{
				this.m_boolScenarioChanging = false;
			}
		}



		/// <summary>
		/// Resets the path of each changed alternative, built from its id and element type id. It
		/// needs a loaded scenario.
		/// </summary>
		private void AlternativesChanged(object sender, ScenarioChangedEventArgs e)
		{
			if (this.Scenario != null)
			{
				for (int i = 0; i < e.AlternativeIdentiers.Count; i++)
				{
					ElementIdentifier id = (ElementIdentifier)e.AlternativeIdentiers[i];

					ITreeNodeModel[] nodes = GetNodeModelPath(id.ID, id.ElementTypeID, AlternativesNodeType.Alternative);
					this.OnTreeNodeChanged(nodes, TreeNodeChangedType.Reset);
				}
			}
		}

		#region Project Events

		/// <summary>
		/// Ignores projects that are not current. Scenario is loaded first because the alternative
		/// types and data set are read through it. The Opening status keeps a project-changed event
		/// raised meanwhile from being treated as a switch.
		/// </summary>
		private void ProjectEventChannel_ProjectOpened(object sender, ProjectEventArgs e)
		{
			if (e.Project != e.Project.ProjectManager.CurrentProject)
			{
				return;
			}
			status = ProjectStatus.Opening;
			this.Scenario = (IScenario)((IDomainProject)e.Project).ScenarioManager.Element(((IDomainProject)e.Project).ScenarioManager.ActiveScenarioID);
			this.project = e.Project as IDomainProject;
			scenarioid = Scenario.Id;
			this.AlternativeTypes = Scenario.Manager.DomainDataSet.DomainDataSetType().AlternativeTypes();
			this.treeExpandedStateManager = ((DomainProjectBase)e.Project).AlternativeTreeExpandedState;
			this.dataset = Scenario.Manager.DomainDataSet;

			this.OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);

			status = 0;
		}
		/// <summary>
		/// Returns early when there is no old project. Otherwise it is a switch unless an open or
		/// close is in progress. A switch to an open project reloads data set, scenario, expanded
		/// state and types, then redraws.
		/// </summary>
		private void ProjectEventChannel_ProjectChanged(object sender, ProjectEventArgs e)
		{
			if ((e as ChangedProjectEventArgs).OldProject == null)
			{
				return;
			}

			if (status != ProjectStatus.Opening && status != ProjectStatus.Closing)
			{
				status = ProjectStatus.Switching;
			}

			if (status == ProjectStatus.Switching && e.Project != null && e.Project.IsOpen)
			{
				this.dataset = ((IDomainProject)(e.Project)).ScenarioManager.DomainDataSet;
				this.project = e.Project as IDomainProject;
				this.Scenario = (IScenario)this.dataset.ScenarioManager.Element(this.dataset.ScenarioManager.ActiveScenarioID);
				this.treeExpandedStateManager = ((DomainProjectBase)e.Project).AlternativeTreeExpandedState;
				this.AlternativeTypes = this.dataset.DomainDataSetType().AlternativeTypes();
				this.OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);
			}

			status = 0;
		}


		/// <summary>
		/// A null project is treated as closing the current one. After everything is cleared, the
		/// Reset shows an empty tree because GetRootTreeNodeModels returns nothing without types.
		/// </summary>
		private void ProjectEventChannel_ProjectClosed(object sender, ProjectEventArgs e)
		{
			if (e.Project != null)
			{
				if (e.Project != e.Project.ProjectManager.CurrentProject)
				{
					return;
				}
			}
			status = ProjectStatus.Closing;

			this.project = null;
			this.AlternativeTypes = null;
			this.Scenario = null;
			this.treeExpandedStateManager = null;
			this.AlternativeManager = null;
			this.dataset = null;
			status = 0;
			this.OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);
		}
		#endregion Project Events

		/// <summary>
		/// The first entry of the selection's path is always its type node, so the new alternative
		/// goes in at base level whether a type or an alternative is selected.
		/// </summary>
		void AddBaseAlternative()
		{
			ITreeNodeModel[] nodes = this.GetNodeModelPathBasic(this.SelectedNodeModel);
			this.AddElement(nodes[0], (int)AlternativesNodeType.Alternative);
		}

		void AddAlternative()
		{
			AddElement(SelectedNodeModel, (int)AlternativesNodeType.Alternative);
		}

		#region Domain Element Events

		/// <summary>
		/// Ignores events while no project is loaded, events for other projects, element types
		/// other than alternatives, and empty id lists. Only the first id is examined, and it also
		/// gives the type id.
		/// </summary>
		protected virtual void HandleElementsChanged(object sender, DomainElementsChangedEventArgs e)
		{
			if (this.Project == null)
			{
				return;
			}

			if (e.Project != Project)
			{
				return;
			}

			if (e.ElementTypeID != (int)AlternativesNodeType.Alternative)
			{
				return;
			}

			if (e.ElementIds.Count == 0)
			{
				return;
			}

			int id = e.ElementIds[0];
			int altTypeID = Project.DomainDataSet.AlternativeTypeID(id);
			switch (e.ElementChangeType)
			{
				case ElementChangeType.ElementsModified:
				{
					if (!DoingAction)
					{
						// A modified alternative refreshes just its own path with
						// TreeNodeChangedType.All.
						OnTreeNodeChanged(GetNodeModelPath(new AlternativeTreeNodeModel(id, altTypeID)), TreeNodeChangedType.All);
					}
					break;
				}
				case ElementChangeType.ElementsAdded:
				case ElementChangeType.ElementsRestored:
				{
					if (!DoingAction)
					{
						if (this.TreeExpandedStateManager != null)
						{
							// An added or restored alternative is stored as expanded, then the
							// whole tree resets unless an add is in progress.
							this.TreeExpandedStateManager.SetExpanded(id, true);
						}

						if (this.m_boolRefreshAlternativeTree)
						{
							this.OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);
						} 
					}
					break;
				}
				case ElementChangeType.ElementsRemoved:
				{
					if (!DoingAction)
					{
						if (this.TreeExpandedStateManager != null)
						{
							// A removed alternative has its stored state cleared before the reset.
							this.TreeExpandedStateManager.SetExpanded(id, false);
						}

						if (this.m_boolRefreshAlternativeTree)
						{
							this.OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);
						} 
					}
					break;
				}
				case ElementChangeType.ElementsReset:
				{
					if (!DoingAction && this.m_boolRefreshAlternativeTree)
					{
						OnTreeNodeChanged(new ITreeNodeModel[0], TreeNodeChangedType.Reset);
					}

					break;
				}
			}
		}


		#endregion Domain Element Events
	}
}
