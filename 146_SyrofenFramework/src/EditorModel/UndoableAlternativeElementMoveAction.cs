/*
 * Undoable action that moves an alternative under a different parent by rewriting its ParentID. Do
 * and redo set the new parent id, and undo restores the parent id given at construction. Each step
 * looks up the alternative afresh by id through the project's alternative manager for the stored
 * type. After any of these steps succeeds, scenario listeners are told the alternative changed and
 * the project is marked dirty.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;

namespace Syrofen.Framework.EditorModel
{
    public class UndoableAlternativeElementMoveAction : UndoableTreeElementAddAction
    {
        #region Construction

        /// <summary>
        /// The parentid argument serves both as the base class's parent and as the parent restored
        /// on undo. The alternative type id is captured now from the given manager, while later
        /// steps fetch a manager from the project by that id.
        /// </summary>
        public UndoableAlternativeElementMoveAction(int elementTypeID, int elementId, IAlternativeManager alternativeManager, DomainElementEventChannel domainEventChannel,
                                                        IDomainProject project, ScenarioEventChannel scenarioEventChannel, string elementLabel, int parentid,
                                                            int newParentId, int scenarioId) :
                                                                base(elementTypeID, alternativeManager, domainEventChannel, project, elementLabel, parentid)
        {
            this.m_originalElementId = elementId;
            this.m_scenarioEventChannel = scenarioEventChannel;
            this.m_originalParentId = parentid;
            this.m_newParentId = newParentId;
            this.m_alternativeTypeId = alternativeManager.AlternativeType().Id;
            this.m_scenarioId = scenarioId;
            this.m_elementLabel = elementLabel;
        }

        #endregion

        #region Overrides

        public override string Label
        {
            get
            {
                // Localized "MoveAlternative" text, formatted with the label captured at
                // construction.
                return Syrofen.Support.Support.TextManager.Current["MoveAlternative", ElementLabel];
            }
        }

        protected override void DoActionBasic()
        {
            // The manager is fetched by type id on every call rather than kept, so each step works
            // against the project's current data set. The cast requires the element to be an
            // IAlternative.
            IAlternativeManager amanager = Project.DomainDataSet.AlternativeManager(this.AlternativeTypeId);

            IAlternative alternative = (IAlternative)amanager.Element(this.OriginalElementId);
            alternative.ParentID = this.NewParentId;
        }

        protected override void UndoActionBasic()
        {
            IAlternativeManager amanager = Project.DomainDataSet.AlternativeManager(this.AlternativeTypeId);

            IAlternative alternative = (IAlternative)amanager.Element(this.OriginalElementId);
            // Restores the parent recorded at construction, not a value read from the alternative
            // before the move.
            alternative.ParentID = this.OriginalParentId;
        }

        protected override void RedoActionBasic()
        {
            IAlternativeManager amanager = Project.DomainDataSet.AlternativeManager(this.AlternativeTypeId);

            IAlternative alternative = (IAlternative)amanager.Element(this.OriginalElementId);
            alternative.ParentID = this.NewParentId;
        }

        /// <summary>
        /// The notification carries the scenario id, the element id and the alternative type id,
        /// and is sent only in the doing, redoing and undoing states. The project is marked dirty
        /// in every state, and that cast requires the project to derive from ProjectBase.
        /// </summary>
        protected override void DoSucceeded()
        {
            // Do, undo and redo send the scenario notification here.
            switch (m_undoActionState)
            {
                case UndoableActionBase.UndoableActionState.DoingAction:
                case UndoableActionBase.UndoableActionState.RedoingAction:
                case UndoableActionBase.UndoableActionState.UndoingAction:
                    this.ScenarioEventChannel.NotifyAlternativeChanged(this, this.ScenarioId, this.OriginalElementId, this.AlternativeTypeId);
                    break;
                default:
                    break;
            }
            ((ProjectBase)Project).MakeDirty();
        }

        #endregion

        #region Properties

        private const int BaseParentID = 0;

        private ScenarioEventChannel ScenarioEventChannel
        {
            get { return this.m_scenarioEventChannel; }
        }

        private int NewParentId
        {
            get { return this.m_newParentId; }
        }

        private int AlternativeTypeId
        {
            get { return this.m_alternativeTypeId; }
        }

        private int OriginalParentId
        {
            get { return this.m_originalParentId; }
        }

        private int ScenarioId
        {
            get { return this.m_scenarioId; }
        }

        private int OriginalElementId
        {
            get { return this.m_originalElementId; }
        }

        private string ElementLabel
        {
            get { return this.m_elementLabel; }
        }

        #endregion

        #region Variables

        private ScenarioEventChannel m_scenarioEventChannel;

        private int m_alternativeTypeId;

        private int m_newParentId;

        // Parent element ID before the move.
        private int m_originalParentId;

        private int m_scenarioId;

        private int m_originalElementId;

        private string m_elementLabel;

        #endregion
    }
}
