/*
 * Drives a batch morph tool that turns node elements into one chosen target element type. The
 * editor model getter builds the list of offered target types. It also creates the shared settings
 * object whose TargetElementType and IncludeInactiveElements the other methods read, so that
 * getter must run before GetScopeIds or PerformBatchMorphing. GetScopeIds gathers candidate ids
 * from the whole model, the drawing selection or a selection set, then filters them to existing,
 * active point elements. PerformBatchMorphing morphs each candidate not already of the target type
 * inside one composite undo action, switching to batch mode after an undo-history prompt for large
 * runs.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Drawing.Control.Application.Support;
using Syrofen.Drawing.Control.Application.Support.Tools;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Water.Forms.EditorModel.Tools;
using Syrofen.Drawing.Domain;
// The selection state the feature manager reports, and the domain type library
// that orders element type ids (136 has another of that name).
using SelectedShapeType = Syrofen.Mapping.Support.SelectionState;
using DomainElementTypeLibrary = Syrofen.Domain.DomainElementTypeLibrary;

namespace Syrofen.Water.Forms.Application.Tools
{
    public class BatchMorphToolFormModel : SyrofenFormModel
    {
        private BatchMorphToolEditorModel m_batchMorphToolEditorModel;
        private IDomainManager m_domainManager;
        private IFeatureManager m_featureManager;
        private IDomainProject m_project;
        /// <summary>
        /// Shared settings object, created by the BatchMorphToolSingleElement property. It holds
        /// the target type and the inactive-elements option.
        /// </summary>
        private BatchMorphToolSingleElement m_element;

        public BatchMorphToolFormModel(IApplicationModel applicationModel,
            IFeatureManager featureManager,
            IDomainManager domainManager,
            IDomainProject project)
            : base("BatchMorphToolFormModel", applicationModel)
        {
            m_featureManager = featureManager;
            m_domainManager = domainManager;
            m_project = project;
        }

        #region "Properties"

        public BatchMorphToolEditorModel BatchMorphToolEditorModel
        {
            get
            {
                if (m_batchMorphToolEditorModel == null)
                {
                    // Starts from the node element types the feature manager reports and removes
                    // isolation valves and both air valve kinds before the target list is built.
                    HmIDCollection elementTypes = ((FeatureManagerBase)m_featureManager).GetNodeElementTypeIDs(m_project);
                    if (elementTypes.Contains((int)DomainElementType.PressureIsolationValveElementManager))
                    {
                        elementTypes.Remove((int)DomainElementType.PressureIsolationValveElementManager);
                    }
                    if (elementTypes.Contains((int)DomainElementType.AirValveStructured))
                    {
                        elementTypes.Remove((int)DomainElementType.AirValveStructured);
                    }
                    if (elementTypes.Contains((int)DomainElementType.AirValveElementManager))
                    {
                        elementTypes.Remove((int)DomainElementType.AirValveElementManager);
                    }
                    // The remaining ids are reordered by the domain type library for this data set
                    // type. That order becomes the order of the (type id, label) entries handed to
                    // the editor model.
                    elementTypes = DomainElementTypeLibrary.GetOrderedDomainElementTypeIDs(m_project.DomainDataSet.DomainDataSetType(), elementTypes);

                    IList values = new ArrayList(elementTypes.Count);
                    foreach (int elementType in elementTypes)
                    {
                        string elementTypeText = this.DomainDataSet.DomainElementManager(elementType).DomainElementType().Label;
                        values.Add(new System.Collections.DictionaryEntry(elementType, elementTypeText));
                    }

                    m_batchMorphToolEditorModel = new BatchMorphToolEditorModel(BatchMorphToolSingleElement, values);

                    // Default target is the junction type when it is among the offered types,
                    // otherwise the pipe type id. It is set on the same settings object the editor
                    // model was given.
                    if (elementTypes.Contains((int)DomainElementType.IdahoJunctionElementManager))
                    {
                        m_element.TargetElementType = (int)DomainElementType.IdahoJunctionElementManager;
                    }
                    else
                    {
                        m_element.TargetElementType = (int)DomainElementType.IdahoPipeElementManager;
                    }

                }

                return m_batchMorphToolEditorModel;
            }
        }

        public bool DrawingSelectionExists
        {
            // True for any selection state other than None.
            get { return m_featureManager.GetSelectionState(m_project) != SelectedShapeType.None; }
        }

        #endregion

        #region Action Methods

        /// <summary>
        /// Pairs each selection set id with its Label value and sorts the pairs with
        /// StringValueDictionaryEntryComparer.
        /// </summary>
        public IList GetSelectionSetsList()
        {
            ISelectionSetManager selectionSetManager = this.DomainDataSet.SelectionSetManager;

            IField labelField = selectionSetManager.ModelingElementField("Label");

            HmIDCollection ids = selectionSetManager.ElementIDs();
            IList list = new ArrayList(ids.Count);

            foreach (int id in ids)
            {
                Object label = labelField.GetValue(id);
                list.Add(new System.Collections.DictionaryEntry(id, label));
            }
            ((ArrayList)list).Sort(new StringValueDictionaryEntryComparer());
            return list;
        }

        public void PerformBatchMorphing(HmIDCollection nodeIds, IProgressIndicator progressIndicator)
        {
            // The first pass counts only nodes whose type differs from the target, because nodes
            // already of that type are skipped later. For example, with a junction target, 150 ids
            // of which 30 are already junctions gives 120 to morph.
            int numberOfNodesToMorph = 0;

            foreach (int id in nodeIds)
            {
                int elementType = DomainDataSet.DomainElementTypeID(id);
                if (elementType != m_element.TargetElementType)
                {
                    numberOfNodesToMorph++;
                }
            }

            // More than 100 morphs asks the user to accept an undo-history reset; exactly 100 does
            // not prompt. A No answer returns before any progress task, batch or undo action is
            // started.
            bool isHittingUndoLimit = numberOfNodesToMorph > 100;
            if (isHittingUndoLimit && !ConfirmResetUndoHistory())
            {
                return;
            }

            progressIndicator.AddTask(TextManager.Current["morphingnodes"]);
            progressIndicator.IncrementTask();
            progressIndicator.BeginTask(numberOfNodesToMorph);

            // Batch mode is entered only past the limit and only if the domain manager implements
            // IBatchDomainManager. The finally block ends it under the same condition, so Begin
            // and End stay paired.
            if (isHittingUndoLimit && (m_domainManager is IBatchDomainManager))
            {
                IBatchDomainManager batchDomainManager = ((IBatchDomainManager)m_domainManager);
                batchDomainManager.BeginBatch();
            }

            // All morphs of the run go into this one composite action. It is registered only if it
            // ends up non-empty.
            CompositeUndoableAction action = m_project.UndoManager.NewCompositeUndoableAction(TextManager.Current["undoActionBatchMorph"]);

            // Feature updates are suspended around the loop and resumed in the finally block, with
            // a flag saying whether anything changed.
            m_featureManager.BeginUpdateFeatures(m_project);

            try
            {
                foreach (int id in nodeIds)
                {
                    // An abort stops the loop but still runs the finally block, so morphs done so
                    // far are kept in the undo action and the project.
                    if (progressIndicator.IsAborted)
                    {
                        break;
                    }

                    int elementType = DomainDataSet.DomainElementTypeID(id);
                    if (elementType != m_element.TargetElementType)
                    {
                        // Read in the geometry alternative type.
                        IGeometryPointField geometryField =
                            (IGeometryPointField)DomainDataSet.FieldManager.DomainElementField(
                                                WellKnownModelingFieldName.HMIGeometry.ToString(),
                                                (int)StandardAlternativeType.Geometry, elementType);
                        GeometryPoint geometryPoint = geometryField.GetPoint(id);
                        // The stored point is converted from physical to world coordinates only
                        // when the project has a drawing; without one it is passed on as stored.
                        if (((IGraphicalProject)m_project).Drawing != null)
                        {
                            geometryPoint = ((IGraphicalProject)m_project).Drawing.ConvertPhysicalToWorldCoordinate(geometryPoint);
                        }

                        // Morphs the node into the target type at that point, passing the
                        // composite action and the domain manager's current project.
                        m_domainManager.MorphNode(m_element.TargetElementType,
                            new ElementIdentifier(elementType, id),
                            geometryPoint,
                            null,
                            m_domainManager.CurrentProject,
                            action,
                            true);

                        // Steps advance only for morphed nodes, matching the count given to
                        // BeginTask.
                        progressIndicator.IncrementStep();
                    }
                }

            }
            finally
            {
                // Read before the batch ends. This flag decides whether the undo action is added
                // and the project marked dirty, and it is what EndUpdateFeatures is told.
                bool actionsWereCreated = !action.IsEmpty;

                if (isHittingUndoLimit && (m_domainManager is IBatchDomainManager))
                {
                    IBatchDomainManager batchDomainManager = ((IBatchDomainManager)m_domainManager);
                    batchDomainManager.EndBatch();
                }

                progressIndicator.EndTask();
                progressIndicator.Done();
                System.Windows.Forms.Application.DoEvents();

                if (actionsWereCreated)
                {
                    m_project.UndoManager.AddAction(action);
                    ((ProjectBase)m_project).MakeDirty();
                }

                m_featureManager.EndUpdateFeatures(m_project, actionsWereCreated);

                // The post-morph step is run once here and then attached to the composite action
                // as its PostUndoRedoAction. This happens whenever the limit was passed, even if
                // no morph was recorded.
                if (isHittingUndoLimit)
                {
                    PostBatchMorphAction batchMorphAction = new PostBatchMorphAction(this.DomainApplicationModel);
                    batchMorphAction.Execute();
                    action.PostUndoRedoAction = batchMorphAction;
                }

            }
        }

        private bool ConfirmResetUndoHistory()
        {
            // Only a Yes result lets PerformBatchMorphing go on; any other result stops it.
            DialogResult result = MessageBoxLibrary.ShowStoredResponseMessageBox(
                  PromptKey.Question_BatchMorphResetUndoLimit,
                                                    DialogResult.Yes,
                                                    (IWin32Window)this.ApplicationModel.UserInterface.OwnerWindow,
                                                    TextManager.Current["ClearUndoForBatchMorphPrompt"],
                                                    TextManager.Current["ClearUndoHistoryCaption"]);

            return result == DialogResult.Yes;
        }

        public HmIDCollection GetScopeIds(SelectionGroup scopeType, int selectionSetID)
        {
            HmIDCollection scopeIds = null;

            // Whole model collects the ids of every node element type, including the types the
            // editor model left out of its target list. FilterScopeIds later drops isolation
            // valves and structured air valves.
            if (scopeType == SelectionGroup.WholeModel)
            {
                HmIDCollection elementTypes = ((FeatureManagerBase)m_featureManager).GetNodeElementTypeIDs(m_project);
                scopeIds = new HmIDCollection();
                foreach (int elementType in elementTypes)
                {
                    scopeIds.AddRange(DomainDataSet.DomainElementManager(elementType).ElementIDs());
                }
            }
            else if (scopeType == SelectionGroup.CurrentSelection)
            {
                // The drawing selection is taken with every selected element's id regardless of
                // type. The filter below removes polyline and polygon elements among them.
                ElementIdentifier[] identifiableElements;
                m_featureManager.GetSelectedElementIdentifiers(m_project, out identifiableElements);
                scopeIds = new HmIDCollection(identifiableElements.Length);
                for (int i = 0; i < identifiableElements.Length; i++)
                {
                    scopeIds.Add(identifiableElements[i].ID);
                }
            }
            else if (scopeType == SelectionGroup.SelectionSet)
            {
                ISelectionSet selectionSetElement =
                    (ISelectionSet)DomainDataSet.SelectionSetManager.Element(selectionSetID);

                // A selection set contributes the ids stored in its SelectionSetElementIDs field.
                IField elementIdsField = selectionSetElement.SelectionSetField(WellKnownModelingFieldName.SelectionSetElementIDs.ToString());
                scopeIds = (HmIDCollection)elementIdsField.GetValue(selectionSetElement.Id);
            }

            // Every branch's ids pass through the same filter before being returned.
            return FilterScopeIds(scopeIds);
        }

        #endregion


        /// <summary>
        /// Creates the shared settings object on first use; reading BatchMorphToolEditorModel is
        /// what triggers this.
        /// </summary>
        private BatchMorphToolSingleElement BatchMorphToolSingleElement
        {
            get
            {
                if (m_element == null)
                    m_element = new BatchMorphToolSingleElement();
                return m_element;
            }
        }

        private IDomainDataSet DomainDataSet
        {
            get { return m_project.DomainDataSet; }
        }

        /// <summary>
        /// Walks backwards so removing an id never shifts entries not yet visited. An id is dropped
        /// if it no longer exists, if its type is drawn as a polyline or polygon, or if it is an
        /// isolation valve or structured air valve. It is also dropped if its topology active flag
        /// is false, unless inactive elements are included.
        /// </summary>
        private HmIDCollection FilterScopeIds(HmIDCollection scopeIds)
        {
            for (int scopeIdsIndex = scopeIds.Count - 1; scopeIdsIndex >= 0; scopeIdsIndex--)
            {
                int id = scopeIds[scopeIdsIndex];
                if (!DomainDataSet.Exists(id))
                {
                    scopeIds.Remove(id);
                    continue;
                }
                int domainElementTypeId = DomainDataSet.DomainElementTypeID(id);

                DomainElementShapeType shapeType = DomainDataSet.DomainElementManager(domainElementTypeId).DomainElementType().DomainElementShapeType();
                if (shapeType == DomainElementShapeType.Polyline || shapeType == DomainElementShapeType.Polygon)
                {
                    scopeIds.Remove(id);
                    continue;
                }
                DomainElementType type = (DomainElementType)domainElementTypeId;
                if (type == DomainElementType.PressureIsolationValveElementManager || type == DomainElementType.AirValveStructured)
                {
                    scopeIds.Remove(id);
                    continue;
                }

                if (!m_element.IncludeInactiveElements)
                {
                    // The active flag comes from the topology alternative used by the active
                    // scenario, looked up again for each id. An id set inactive in that
                    // alternative is removed even if it is active in another.
                    int activeScenarioId = DomainDataSet.ScenarioManager.ActiveScenarioID;
                    IScenario activescenario = (IScenario)m_project.ScenarioManager.Element(activeScenarioId);
                    int topologyAlternativeId = activescenario.AlternativeID((int)DomainAlternativeType.Topology);

                    IField activeTopologyIsActiveField = DomainDataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive",
                        (int)DomainAlternativeType.Topology,
                        domainElementTypeId,
                        topologyAlternativeId);

                    if (!(bool)activeTopologyIsActiveField.GetValue(id))
                    {
                        scopeIds.Remove(id);
                        continue;
                    }
                }
            }
            return scopeIds;
        }
    }
}
