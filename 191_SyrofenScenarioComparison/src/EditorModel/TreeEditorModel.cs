/*
 * Presents scenario comparisons as a tree and runs the comparisons behind it. Roots come from the
 * comparison manager; each root has an alternatives branch and a calculation-options branch, and
 * each type under those branches has one result leaf. Parent and path nodes are never stored: they
 * are rebuilt from the comparison and type that each node model carries. ScenariosToCompare must
 * be called before AddElementBasic, which reads the stored scenario IDs. Each comparison's label
 * and expanded state are mirrored in the project's comparison element manager under the same
 * comparison ID.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.ScenarioComparison.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.ScenarioComparison.EditorModel
{
    public class TreeEditorModel : TreeEditorModelBase
    {
        #region Fields

        /// <summary>
        /// Set at the end of Dispose so that a second call neither disposes the base again nor
        /// tries to unsubscribe the handler again.
        /// </summary>
        bool m_isDisposed;
        /// <summary>
        /// Scenario pair stored by ScenariosToCompare and read by AddElementBasic; both stay zero
        /// until ScenariosToCompare is called.
        /// </summary>
        int m_scenarioID1;
        int m_scenarioID2;

        private string m_projectLabel = string.Empty;
        private string m_ComparisonLabel = string.Empty;

        IDomainProject m_project;
        /// <summary>
        /// Engine type names that decide which children the calculation options branch shows;
        /// ExecuteCompare also uses them to filter which engine types it recomputes.
        /// </summary>
        StringCollection m_engineTypeNames;
        /// <summary>
        /// Held as IApplicationModel but cast to IDomainApplicationModel wherever its scenario
        /// event channel or current project is needed.
        /// </summary>
        IApplicationModel m_applicationModel;
        /// <summary>
        /// Holds the comparison objects; Project.ScenarioComparisonManager holds the matching
        /// project elements, and both are keyed by the same comparison ID.
        /// </summary>
        IScenarioComparisonManager m_scenarioComparisonManager;

        #endregion //Fields

        #region Constructors

        /// <summary>
        /// The cast in the body throws if applicationModel is not an IDomainApplicationModel. The
        /// subscription keeps this model referenced by the event channel until Dispose removes the
        /// handler.
        /// </summary>
        public TreeEditorModel(IMessageHandler messageHandler, IApplicationModel applicationModel, IScenarioComparisonManager scenarioComparisonManager, StringCollection engineTypeNames, IDomainProject project)
            : base(messageHandler)
        {
            m_applicationModel = applicationModel;
            m_project = project;
            m_scenarioComparisonManager = scenarioComparisonManager;
            m_engineTypeNames = engineTypeNames;

            ((IDomainApplicationModel)m_applicationModel).ScenarioEventChannel.ScenarioChanged += HandleScenarioChanged;
        } 
        #endregion //Constructors

        #region Methods

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public override void Dispose()
        {
            // Repeated calls return here, so the handler is removed once and the base is disposed
            // once.
            if (m_isDisposed)
            {
                return;
            }

            base.Dispose();

            ((IDomainApplicationModel)m_applicationModel).ScenarioEventChannel.ScenarioChanged -= HandleScenarioChanged;

            m_isDisposed = true;
          
        }

        /// <summary>
        /// Returns whether the source node model can be dropped onto the target node model.
        /// </summary>
        /// <param name="asourceNodemodel">Source node model.</param>
        /// <param name="atargetNodeModel">Target node model.</param>
        public override bool AllowDrop(ITreeNodeModel asourceNodemodel, ITreeNodeModel atargetNodeModel)
        {
            // Matches SupportsDragDrop returning false; any call throws.
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Returns whether the node model is editable (disregarding SupportsLabelEdit).
        /// </summary>
        /// <param name="anodeModel">Node model.</param>
        public override bool AllowEdit(ITreeNodeModel anodeModel)
        {
            return false;
        }

        /// <summary>
        /// Returns whether the model node supports label editing.
        /// </summary>
        /// <param name="anodeModel">Node model.</param>
        public override bool AllowLabelEdit(ITreeNodeModel anodeModel)
        {
            // Only root comparison nodes may be renamed; SetLabelBasic writes the new label to
            // both the node model and the project element.
            return anodeModel is ScenarioComparisonTreeNodeModel;
        }

        /// <summary>
        /// Returns whether new children are allowed for the model node.
        /// </summary>
        /// <param name="aparentNodeModelOrNull">Parent node model or null.</param>
        public override bool AllowNew(ITreeNodeModel aparentNodeModelOrNull)
        {
            return false;
        }

        /// <summary>
        /// Returns whether removing the model node is allowed.
        /// </summary>
        /// <param name="anodeModel">Node model.</param>
        public override bool AllowRemove(ITreeNodeModel anodeModel)
        {
            return false;
        }

        /// <summary>
        /// Returns the command item to use for adding objects.
        /// </summary>
        /// <param name="aparentNodeModelOrNull">Parent node model or null.</param>
        /// <returns>The command item for the node.</returns>
        public override ICommandItem CommandItemForAdd(ITreeNodeModel aparentNodeModelOrNull)
        {
            // New children are never allowed here, so an empty command item is enough.
            return new CommandItem(string.Empty);
        }

        /// <summary>
        /// Commits the changes made.
        /// </summary>
        /// <returns>Always zero.</returns>
        public override int Commit()
        {
            // Nothing is buffered for a commit: edits go straight to the comparison and the
            // project, and MakeDirty flags the project.
            return 0;
        }

        /// <summary>
        /// Checked state for the model node is not supported by this model.
        /// </summary>
        /// <param name="anodeModel">Node model.</param>
        public override bool GetChecked(ITreeNodeModel anodeModel)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Returns the child tree node models for the parent.
        /// </summary>
        /// <param name="aparentNodeModel">Parent node model.</param>
        public override ITreeNodeModel[] GetChildTreeNodeModels(ITreeNodeModel aparentNodeModel)
        {
            // This cast runs before any type check, so a parent of an unrelated type throws
            // InvalidCastException. A null parent passes the cast, matches no branch and ends in
            // the trace fallback below.
            ScenarioComparisonTreeNodeModelBase modelBase = (ScenarioComparisonTreeNodeModelBase)aparentNodeModel;

            if (aparentNodeModel is ScenarioComparisonTreeNodeModel)
            {
                // A root always has exactly two children, alternatives first and calculation
                // options second.
                return new ITreeNodeModel[]
                { 
                    new AlternativesTreeNodeModel(modelBase.Comparison)
                    , new CalculationOptionsTreeNodeModel(modelBase.Comparison) 
                };
            }

            if (aparentNodeModel is AlternativesTreeNodeModel)
            {
                List<ITreeNodeModel> list = new List<ITreeNodeModel>();
                // The children list every alternative type in the data set, not only the types the
                // comparison selects. The helper already drops the two named types, so the checks
                // below apply the same filter a second time.
                foreach (IAlternativeType alternativeType in GetAlternativeTypesForComparison(this.DomainDataSet))
                {
                    //SKIP THE MODELING TOPOLOGY TYPES (alternatives)
                    if (alternativeType.Name == "HMIDataSetTopology")
                        continue;
                    if (alternativeType.Name == "HmiDataSetGeometry")
                        continue;
                    list.Add(new AlternativeTypeTreeNodeModel(modelBase.Comparison, alternativeType));
                }
                return list.ToArray();
            }

            if (aparentNodeModel is AlternativeTypeTreeNodeModel)
            {
                // Each alternative type has a single result child. GetHasChildren decides whether
                // that child is reachable, based on whether results exist.
                return new ITreeNodeModel[] { new AlternativeTypeResultTreeNodeModel(modelBase.Comparison, ((AlternativeTypeTreeNodeModel)aparentNodeModel).AlternativeType) };
            }

            if (aparentNodeModel is CalculationOptionsTreeNodeModel)
            {
                // The list is sized up front, with one child per configured engine type name in
                // collection order. An empty name collection yields an empty branch.
                List<ITreeNodeModel> models = new List<ITreeNodeModel>(m_engineTypeNames.Count);

                IDomainDataSetType domainDataSetType = this.DomainDataSet.DomainDataSetType();
                foreach (string engineTypeName in m_engineTypeNames)
                {
                    // Each engine type is looked up by name through the data set type.
                    models.Add(new EngineTypeTreeNodeModel(modelBase.Comparison, domainDataSetType.NumericalEngineType(engineTypeName)));
                }
                return models.ToArray();
            }

            if (aparentNodeModel is EngineTypeTreeNodeModel)
            {
                EngineTypeTreeNodeModel engineTypeModel = (EngineTypeTreeNodeModel)aparentNodeModel;
                return new ITreeNodeModel[] { new EngineTypeResultTreeNodeModel(modelBase.Comparison, engineTypeModel.NumericalEngineType) };
            }

            // Unhandled parents, such as result nodes, are logged by type name at release trace
            // level and get an empty array. For a null parent the placeholder text is logged
            // instead.
            string nodeType = "NodeModel type";
            if (aparentNodeModel != null)
            {
                nodeType = aparentNodeModel.GetType().ToString();
            }
            TraceLibrary.WriteLine(HmTraceLevel.Release, this, "GetChildTreeNodeModels", string.Format("{0} not handled", nodeType));
            return new ITreeNodeModel[0];

        }

        /// <summary>
        /// Valid only while both scenarios still exist. For example, once scenario 2 of a
        /// comparison is deleted, the root shows the invalid image.
        /// </summary>
        public bool IsScenarioComparisonValid(ScenarioComparisonTreeNodeModelBase treeNodeModel)
        {
            return DomainDataSet.ScenarioManager.Exists(treeNodeModel.Comparison.ScenarioID1) &&
                   DomainDataSet.ScenarioManager.Exists(treeNodeModel.Comparison.ScenarioID2);
        }

        /// <summary>
        /// Raises ImageChanged for the given path; HandleScenarioChanged passes only the root so
        /// the validity image is redrawn.
        /// </summary>
        public void RefreshTreeNodeImage(ITreeNodeModel[] treeNodeModelPath)
        {
            OnTreeNodeChanged(treeNodeModelPath, TreeNodeChangedType.ImageChanged);
        }

        /// <summary>
        /// Returns whether the model node has children or not.
        /// </summary>
        /// <param name="anodeModel">Node model.</param>
        public override bool GetHasChildren(ITreeNodeModel anodeModel)
        {
            // Structural nodes always report children, even when their branch would turn out
            // empty.
            if (anodeModel is ScenarioComparisonTreeNodeModel || anodeModel is AlternativesTreeNodeModel || anodeModel is CalculationOptionsTreeNodeModel)
            {
                return true;
            }

            if (anodeModel is AlternativeTypeTreeNodeModel)
            {
                AlternativeTypeTreeNodeModel alternativeTypeTreeNodeModel = (AlternativeTypeTreeNodeModel)anodeModel;
                // A type node is expandable only when the result connection holds results for that
                // type ID. This hides the result leaf until a compare has run.
                return alternativeTypeTreeNodeModel.Comparison.ComparisonResultConnection.HasResultsForAlternativeType(alternativeTypeTreeNodeModel.AlternativeType.Id);
            }

            if (anodeModel is EngineTypeTreeNodeModel)
            {
                EngineTypeTreeNodeModel calculationOptionsTreeNodeModel = (EngineTypeTreeNodeModel)anodeModel;
                // Same rule for engine types, checked by engine type name rather than by ID.
                return calculationOptionsTreeNodeModel.Comparison.ComparisonResultConnection.HasResultsForCalculationOptions(calculationOptionsTreeNodeModel.NumericalEngineType.Name);
            }

            // Result nodes and unknown types are leaves.
            return false;
        }

        /// <summary>
        /// Returns the index of the image to use for the model node.
        /// </summary>
        /// <param name="anodeModel">Node model.</param>
        public override int GetIndexOfImage(ITreeNodeModel anodeModel)
        {
            if (anodeModel is ScenarioComparisonTreeNodeModel)
            {
                // The root image reflects whether both scenarios of the comparison still exist.
                if (IsScenarioComparisonValid((ScenarioComparisonTreeNodeModel)anodeModel))
                {
                    return (int)TreeNodeImages.ScenarioComparisonTreeNodeImage;
                }
                else
                {
                    return (int)TreeNodeImages.InvalidScenarioTreeNodeImage;
                }
            }

            if (anodeModel is AlternativesTreeNodeModel)
            {
                return (int)TreeNodeImages.AlternativesTreeNodeImage;
            }

            if (anodeModel is AlternativeTypeTreeNodeModel)
            {
                // Whether a type node is comparable picks the normal image or the incomparable
                // image.
                if (((AlternativeTypeTreeNodeModel)anodeModel).IsComparable())
                {
                    return (int)TreeNodeImages.AlternativeTypeTreeNodeImage;
                }
                else
                {
                    return (int)TreeNodeImages.IncomparableAlternativeTypeTreeNodeImage;
                }
            }

            if (anodeModel is CalculationOptionsTreeNodeModel)
            {
                return (int)TreeNodeImages.CalculationOptionsTreeNodeImage;
            }

            if (anodeModel is EngineTypeTreeNodeModel)
            {
                if (((EngineTypeTreeNodeModel)anodeModel).IsComparable())
                {
                    // A comparable engine type reuses the calculation options branch image.
                    return (int)TreeNodeImages.CalculationOptionsTreeNodeImage;
                }
                else
                {
                    return (int)TreeNodeImages.IncomparableCalculationOptionsTreeNodeImage;
                }
            }

            // Both kinds of result leaf share one image.
            if (anodeModel is AlternativeTypeResultTreeNodeModel || anodeModel is EngineTypeResultTreeNodeModel)
            {
                return (int)TreeNodeImages.ScenarioComparisonResultTreeNodeImage;
            }


            string nodeType = "NodeModel type";
            if (anodeModel != null)
            {
                nodeType = anodeModel.GetType().ToString();
            }
            TraceLibrary.WriteLine(HmTraceLevel.Release, this, "GetIndexOfImage", string.Format("{0} not handled", nodeType));
            // Unknown node types are logged and get the invalid index.
            return (int)TreeNodeImages.InvalidImageIndex;
        }

        /// <summary>
        /// Returns whether the model node is to be initially expanded.
        /// </summary>
        /// <param name="anodeModel">Node model.</param>
        public override bool GetInitiallyExpanded(ITreeNodeModel anodeModel)
        {
            if (anodeModel is ScenarioComparisonTreeNodeModel)
            {
                ScenarioComparisonTreeNodeModel model = (ScenarioComparisonTreeNodeModel)anodeModel;

                // The expanded state of a root is read from the project element with the same
                // comparison ID; the cast assumes the project's manager is a
                // ScenarioComparisonElementManager. All other nodes start expanded.
                return ((ScenarioComparisonElementManager)Project.ScenarioComparisonManager).Element(model.Comparison.ComparisonID).Expanded;
            }
            return true;
        }

        /// <summary>
        /// Returns label text for the model node.
        /// </summary>
        /// <param name="anodeModel">Node model.</param>
        public override string GetLabel(ITreeNodeModel anodeModel)
        {
            // Throws InvalidCastException for node models not derived from
            // ScenarioComparisonTreeNodeModelBase.
            return ((ScenarioComparisonTreeNodeModelBase)anodeModel).Label;
        }

        /// <summary>
        /// Returns the parent node model path from root Parent to immediate model.
        /// </summary>
        /// <param name="anodeModel">Node model.</param>
        public override ITreeNodeModel[] GetNodeModelPathBasic(ITreeNodeModel anodeModel)
        {
            // Each path runs from the root to the node itself, and its ancestors are fresh
            // instances built from the node's comparison and type. For example, an engine type
            // result gives four entries: root, calculation options, engine type, node.
            if (anodeModel is ScenarioComparisonTreeNodeModel)
            {
                return new ITreeNodeModel[] { anodeModel };
            }

            if (anodeModel is AlternativesTreeNodeModel)
            {
                return new ITreeNodeModel[] { new ScenarioComparisonTreeNodeModel(((AlternativesTreeNodeModel)anodeModel).Comparison), anodeModel };
            }

            if (anodeModel is AlternativeTypeTreeNodeModel)
            {
                AlternativeTypeTreeNodeModel alternativeModel = (AlternativeTypeTreeNodeModel)anodeModel;

                return new ITreeNodeModel[] 
                { 
                    new ScenarioComparisonTreeNodeModel(alternativeModel.Comparison), 
                    new AlternativesTreeNodeModel(alternativeModel.Comparison), 
                    anodeModel 
                };
            }

            if (anodeModel is AlternativeTypeResultTreeNodeModel)
            {
                AlternativeTypeResultTreeNodeModel alternativeModelResult = (AlternativeTypeResultTreeNodeModel)anodeModel;

                return new ITreeNodeModel[] 
                { 
                    new ScenarioComparisonTreeNodeModel(alternativeModelResult.Comparison), 
                    new AlternativesTreeNodeModel(alternativeModelResult.Comparison), 
                    new AlternativeTypeTreeNodeModel(alternativeModelResult.Comparison, alternativeModelResult.AlternativeType), 
                    anodeModel 
                };
            }

            if (anodeModel is CalculationOptionsTreeNodeModel)
            {
                return new ITreeNodeModel[] 
                { 
                    new ScenarioComparisonTreeNodeModel(((CalculationOptionsTreeNodeModel)anodeModel).Comparison), 
                    anodeModel 
                };
            }

            if (anodeModel is EngineTypeTreeNodeModel)
            {
                EngineTypeTreeNodeModel calculationOptionsModel = (EngineTypeTreeNodeModel)anodeModel;

                return new ITreeNodeModel[] 
                { 
                    new ScenarioComparisonTreeNodeModel(calculationOptionsModel.Comparison), 
                    new CalculationOptionsTreeNodeModel(calculationOptionsModel.Comparison), 
                    anodeModel 
                };
            }

            if (anodeModel is EngineTypeResultTreeNodeModel)
            {
                EngineTypeResultTreeNodeModel calculationOptionsModelResult = (EngineTypeResultTreeNodeModel)anodeModel;

                return new ITreeNodeModel[] 
                { 
                    new ScenarioComparisonTreeNodeModel(calculationOptionsModelResult.Comparison), 
                    new CalculationOptionsTreeNodeModel(calculationOptionsModelResult.Comparison), 
                    new EngineTypeTreeNodeModel(calculationOptionsModelResult.Comparison, calculationOptionsModelResult.NumericalEngineType), 
                    anodeModel 
                };
            }

            // Unhandled types are logged and get an empty path.
            string nodeType = "NodeModel type";
            if (anodeModel != null)
            {
                nodeType = anodeModel.GetType().ToString();
            }
            TraceLibrary.WriteLine(HmTraceLevel.Release, this, "GetNodeModelPathBasic", string.Format("{0} not handled", nodeType));
            return new ITreeNodeModel[0];

        }

        /// <summary>
        /// Returns the root tree node models.
        /// </summary>
        public override ITreeNodeModel[] GetRootTreeNodeModels()
        {
            // Builds one root per comparison ID, in the order the manager returns them; an empty
            // manager gives an empty array.
            HmIDCollection ids = this.ScenarioComparisonManager.ComparisonIDs();
            ITreeNodeModel[] rootModelsOut = new ITreeNodeModel[ids.Count];

            for (int i = 0; i < ids.Count; i++)
            {
                int id = ids[i];
                IScenarioComparison comparison = this.ScenarioComparisonManager.Comparison(id);
                rootModelsOut[i] = new ScenarioComparisonTreeNodeModel(comparison);
            }

            return rootModelsOut;
        }

        /// <summary>
        /// Returns whether there are any changes for the tree model.
        /// </summary>
        public override bool IsDirty
        {
            // Always false, since changes are not held here; MakeDirty flags the project instead.
            get { return false; }
        }

        /// <summary>
        /// Returns the tree model name.
        /// </summary>
        public override string Label
        {
            get { return null; }
        }

        /// <summary>
        /// Sets whether the tree node is expanded or not.
        /// </summary>
        /// <param name="anodeModel">Node model.</param>
        /// <param name="aboolexpanded">Expanded state.</param>
        public override void SetExpanded(ITreeNodeModel anodeModel, bool aboolexpanded)
        {
            // Only root expansion is persisted. Other nodes are ignored, which matches
            // GetInitiallyExpanded returning true for them.
            if (!(anodeModel is ScenarioComparisonTreeNodeModel))
            {
                return;
            }

            ScenarioComparisonTreeNodeModel model = (ScenarioComparisonTreeNodeModel)anodeModel;
            ((ScenarioComparisonElementManager)Project.ScenarioComparisonManager).Element(model.Comparison.ComparisonID).Expanded = aboolexpanded;
        }

        /// <summary>
        /// Returns whether the model node supports checkboxes or not.
        /// </summary>
        public override bool SupportsCheckBoxes
        {
            get { return false; }
        }

        /// <summary>
        /// Returns whether the tree model supports drag drop operations or not.
        /// </summary>
        public override bool SupportsDragDrop
        {
            get { return false; }
        }

        /// <summary>
        /// Only stores the pair, without validation; the next AddElementBasic call builds a
        /// comparison from it.
        /// </summary>
        public void ScenariosToCompare(int scenarioID1, int scenarioID2)
        {
            m_scenarioID1 = scenarioID1;
            m_scenarioID2 = scenarioID2;
        }

        /// <summary>
        /// A root matches both the alternatives branch and the calculation options branch, so it
        /// recomputes everything. A branch node recomputes its own branch, and type-based nodes
        /// recompute a single type and re-raise selection. The finally block always marks the
        /// project dirty and resets the node's path, even when a compute throws; the exception
        /// still propagates.
        /// </summary>
        public void ExecuteCompare(ITreeNodeModel anodeModel)
        {
            ProgressIndicatorForm progress = null;

            try
            {
                // The cast sits inside try, so an unrelated node type still reaches the finally
                // block.
                ScenarioComparisonTreeNodeModelBase scenarioComparisonModelBase = (ScenarioComparisonTreeNodeModelBase)anodeModel;

                if (anodeModel is AlternativesTreeNodeModel || anodeModel is ScenarioComparisonTreeNodeModel)
                {
                    IDomainDataSetType domainDataSetType = this.DomainDataSet.DomainDataSetType();

                    // Type IDs come from the comparison's own selection, unlike the tree children,
                    // which list every type in the data set. The two named types are skipped here
                    // as well.
                    foreach (int alternativeTypeId in scenarioComparisonModelBase.Comparison.GetAlternativeTypeIDsToCompare())
                    {
                        IAlternativeType alternativeType = domainDataSetType.AlternativeType(alternativeTypeId);
                        //SKIP THE MODELING TOPOLOGY TYPES (alternatives)
                        if (alternativeType.Name == "HMIDataSetTopology")
                            continue;
                        if (alternativeType.Name == "HmiDataSetGeometry")
                            continue;
                        // A new progress form is created for each alternative type compared.
                        progress = new ProgressIndicatorForm(false);
                        ExecuteCompareAlternative(scenarioComparisonModelBase.Comparison, alternativeType, progress);
                    }
                }

                // Matches any node derived from AlternativeTypeTreeNodeModelBase. Re-raising
                // selection afterwards lets views bound to the selected node reload the new diffs.
                if (anodeModel is AlternativeTypeTreeNodeModelBase)
                {
                    AlternativeTypeTreeNodeModelBase alternativeTreeNodeModelBase = (AlternativeTypeTreeNodeModelBase)anodeModel;

                    progress = new ProgressIndicatorForm(false);

                    ExecuteCompareAlternative(scenarioComparisonModelBase.Comparison, alternativeTreeNodeModelBase.AlternativeType, progress);
                    OnTreeNodeSelectionChanged(anodeModel);

                }

                // The root also enters this block after the alternatives loop, so alternatives are
                // recomputed before calculation options.
                if (anodeModel is CalculationOptionsTreeNodeModel || anodeModel is ScenarioComparisonTreeNodeModel)
                {
                    foreach (string numericalEngineTypeName in scenarioComparisonModelBase.Comparison.GetNumericalEngineTypeNamesToCompare())
                    {
                        // Engine names selected in the comparison but missing from the configured
                        // list are skipped. For example, with engines A and B selected and only A
                        // configured, only A is recomputed.
                        if (m_engineTypeNames.IndexOf(numericalEngineTypeName) > -1)
                        {
                            ExecuteCompareCalculationOptions(scenarioComparisonModelBase.Comparison, numericalEngineTypeName);
                        }
                    }
                }

                if (anodeModel is EngineTypeTreeNodeModelBase)
                {
                    EngineTypeTreeNodeModelBase calculationOptionsTreeNodeModelBase = (EngineTypeTreeNodeModelBase)anodeModel;
                    // Calculation options are compared without a progress indicator.
                    ExecuteCompareCalculationOptions(scenarioComparisonModelBase.Comparison, calculationOptionsTreeNodeModelBase.NumericalEngineType.Name);
                    OnTreeNodeSelectionChanged(anodeModel);
                }

            }
            finally
            {
                // Closes the most recently created progress form if it is still open.
                if (progress != null && !progress.IsDisposed)
                {
                    progress.Close();
                }

                MakeDirty();

                // Reset on the node's path makes the tree reload that node and its children with
                // the new results.
                OnTreeNodeChanged(GetNodeModelPath(anodeModel), TreeNodeChangedType.Reset);
            }

        }

        #endregion //Methods

        #region Properties

        public bool IsEmpty
        {
            // True when the comparison manager holds no comparisons.
            get { return ScenarioComparisonManager.Count == 0; }
        }

        /// <summary>
        /// Gets the DomainDataSet.
        /// </summary>
        public IDomainDataSet DomainDataSet
        {
            get
            {
                return m_project.DomainDataSet;
            }
        }

        /// <summary>
        /// Gets the project.
        /// </summary>
        public IDomainProject2 Project
        {
            get
            {
                // The cast throws if the project does not implement IDomainProject2.
                return (IDomainProject2)m_project;
            }
        }

        /// <summary>
        /// Makes the project dirty.
        /// </summary>
        protected void MakeDirty()
        {
            // Only projects derived from ProjectBase are flagged; for any other project this does
            // nothing.
            if (this.Project is ProjectBase)
            {
                ((ProjectBase)this.Project).MakeDirty();
            }
        }
        #endregion

        #region Private/Protected Methods

        protected override bool ValidateLabel(ITreeNodeModel anodeModel, string alabel, ref string aerror)
        {
            // Every label is accepted, including an empty one.
            return true;
        }

        /// <summary>
        /// Adds an element based on the parent tree node model.
        /// </summary>
        /// <param name="aparentNodeModel">Parent node model.</param>
        /// <param name="atype">Zero value adds a scenario comparison.</param>
        protected override ITreeNodeModel AddElementBasic(ITreeNodeModel aparentNodeModel, int atype)
        {
            // Add a ScenarioComparison to the ScenarioComparison manager that is hooked into the application and tree
            if (atype == 0)
            {
                // The comparison is created from the stored scenario pair. A project element is
                // then added with the same comparison ID and scenario IDs, so the two managers
                // stay in step.
                int id = this.ScenarioComparisonManager.Add(m_scenarioID1, m_scenarioID2);
                IScenarioComparison comparison = this.ScenarioComparisonManager.Comparison(id);

                ScenarioComparisonElement element = (ScenarioComparisonElement)Project.ScenarioComparisonManager.Add(new object[] { comparison.ComparisonID, comparison.ScenarioID1, comparison.ScenarioID2 });

                // Throws if a stored scenario ID has no element, for example when
                // ScenariosToCompare was never called and both IDs are zero.
                string scenario1Label = DomainDataSet.ScenarioManager.Element(m_scenarioID1).Label;
                string scenario2Label = DomainDataSet.ScenarioManager.Element(m_scenarioID2).Label;

                // The default label comes from the text resource, with both scenario labels as
                // arguments, and is copied to the project element.
                comparison.Label = TextManager.Current["hsc.info.DefaultComparisonLabel", new string[] { scenario1Label, scenario2Label }];
                element.Label = comparison.Label;
                // New comparisons start expanded, as read back by GetInitiallyExpanded.
                element.Expanded = true;

                MakeDirty();

                return new ScenarioComparisonTreeNodeModel(comparison);
            }

            // Any type value other than zero is logged with the parent's type, and null is
            // returned.
            string nodeType = "NodeModel type";
            if (aparentNodeModel != null)
            {
                nodeType = aparentNodeModel.GetType().ToString();
            }
            TraceLibrary.WriteLine(HmTraceLevel.Release, this, "AddElementBasic", string.Format("{0} not handled", nodeType));
            return null;
        }

        protected override void DropElementBasic(ITreeNodeModel asourceNodeModel, ITreeNodeModel atargetNodeModel)
        {
            throw new System.NotSupportedException();
        }

        protected override ITreeNodeModel[] GetParentNodeModelPath(ITreeNodeModel anodeModel)
        {
            return GetNodeModelPath(anodeModel);
        }

        protected override bool RemoveElementBasic(ITreeNodeModel anodeModel)
        {
            // The cast runs first, so unrelated node types throw.
            ScenarioComparisonTreeNodeModelBase model = (ScenarioComparisonTreeNodeModelBase)anodeModel;
            bool modified = false;

            // Removing a root deletes the project element and then the comparison. Removing a
            // result leaf only clears the stored diffs and keeps the comparison. Any other node
            // returns false and leaves the project unflagged.
            if (anodeModel is ScenarioComparisonTreeNodeModel)
            {
                Project.ScenarioComparisonManager.Delete(model.Comparison.ComparisonID);
                this.ScenarioComparisonManager.Delete(model.Comparison.ComparisonID);
                modified = true;
            }
            else if (anodeModel is AlternativeTypeResultTreeNodeModel)
            {
                AlternativeTypeResultTreeNodeModel alternativeTypeModel = (AlternativeTypeResultTreeNodeModel)anodeModel;
                model.Comparison.InvalidateAlternativeTypeResultDiffs(alternativeTypeModel.AlternativeType.Id);
                modified = true;
            }
            else if (anodeModel is EngineTypeResultTreeNodeModel)
            {
                EngineTypeResultTreeNodeModel calculationOptionsModel = (EngineTypeResultTreeNodeModel)anodeModel;
                model.Comparison.InvalidateCalculationOptionsTypeResultDiffs(calculationOptionsModel.NumericalEngineType.Name);
                modified = true;
            }

            if (modified)
            {
                MakeDirty();
            }

            return modified;
        }

        protected override void SetCheckedBasic(ITreeNodeModel anodeModel, bool aboolchecked)
        {
            throw new System.NotSupportedException();
        }

        protected override bool SetLabelBasic(ITreeNodeModel anodeModel, string alabel)
        {
            try
            {
                // The label goes to the node model and to the project element. Any exception is
                // caught and returns false, and the finally block marks the project dirty in both
                // cases.
                ScenarioComparisonTreeNodeModelBase scenarioTreeNodeModel = (ScenarioComparisonTreeNodeModelBase)anodeModel;
                scenarioTreeNodeModel.Label = alabel;
                ((ScenarioComparisonElementManager)Project.ScenarioComparisonManager).Element(scenarioTreeNodeModel.Comparison.ComparisonID).Label = alabel;

                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                MakeDirty();
            }
        }

        protected IScenarioComparisonManager ScenarioComparisonManager
        {
            get { return m_scenarioComparisonManager; }
        }

        /// <summary>
        /// Returns a new collection holding every alternative type of the data set except the two
        /// named ones, in their original order.
        /// </summary>
        public static AlternativeTypeCollection GetAlternativeTypesForComparison(IDomainDataSet domainDataSet)
        {
            AlternativeTypeCollection unfilteredAlternativeTypes = domainDataSet.DomainDataSetType().AlternativeTypes();
            AlternativeTypeCollection alternativeTypes = new AlternativeTypeCollection(unfilteredAlternativeTypes.Count);

            foreach (IAlternativeType alternativeType in unfilteredAlternativeTypes)
            {
                //SKIP THE MODELING TOPOLOGY TYPES (alternatives)
                if (alternativeType.Name == "HMIDataSetTopology")
                    continue;
                if (alternativeType.Name == "HmiDataSetGeometry")
                    continue;

                alternativeTypes.Add(alternativeType);
            }

            return alternativeTypes;
        }

        void ExecuteCompareAlternative(IScenarioComparison comparison, IAlternativeType alternativeType, IProgressIndicator progress)
        {
            // Stored diffs for the type are cleared first, then computed again with progress
            // reported to the indicator.
            comparison.InvalidateAlternativeTypeResultDiffs(alternativeType.Id);
            comparison.ComputeAlternativeTypeDiffs(alternativeType.Id, progress);
        }

        void ExecuteCompareCalculationOptions(IScenarioComparison comparison, string numericalEngineTypeName)
        {
            // Same clear-then-compute order for one engine type, without progress reporting.
            comparison.InvalidateCalculationOptionsTypeResultDiffs(numericalEngineTypeName);
            comparison.ComputeCalculationOptionsDiffs(numericalEngineTypeName);
        }

        void HandleScenarioChanged(object sender, ScenarioChangedEventArgs e)
        {
            // Events are ignored when nothing is selected, when this model's project is not the
            // current one, or when neither scenario of the selected comparison changed.
            if (SelectedNodeModel == null)
            {
                return;
            }
            if (this.Project != ((IDomainApplicationModel)m_applicationModel).ProjectManager.CurrentProject)
            {
                return;
            }
            // Assumes the selected node derives from ScenarioComparisonTreeNodeModelBase; any
            // other selection type throws here.
            if (((ScenarioComparisonTreeNodeModelBase)SelectedNodeModel).Comparison.ScenarioID1 != e.ScenarioId &&
                ((ScenarioComparisonTreeNodeModelBase)SelectedNodeModel).Comparison.ScenarioID2 != e.ScenarioId)
            {
                return;
            }

            // Only these four change types react; the others fall through with nothing done.
            switch (e.ScenarioChangeType)
            {
                case ScenarioChangeType.Added:
                case ScenarioChangeType.Deleted:
                case ScenarioChangeType.SetCurrent:
                case ScenarioChangeType.AlternativesChanged:
                    // path[0] is the root comparison, whose image shows whether both scenarios
                    // exist. After redrawing it, selection is re-raised so dependent views reload.
                    ITreeNodeModel[] path = GetNodeModelPath(SelectedNodeModel);
                    RefreshTreeNodeImage(new ITreeNodeModel[] { path[0] });
                    OnTreeNodeSelectionChanged(SelectedNodeModel);
                    break;
            }
        }  

        #endregion //Private/Protected Methods
    }
}
