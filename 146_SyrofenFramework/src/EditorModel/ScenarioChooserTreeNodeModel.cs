using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.User;
using Syrofen.Support.Support;

namespace Syrofen.Framework.EditorModel
{
    /// <summary>
    /// Tree node for one scenario. Its identifier is the scenario ID, and its children are built
    /// fresh from the scenario's child scenarios on every call.
    /// </summary>
    public class ScenarioChooserTreeNodeModel : TreeNodeModelBaseEx
    {
        #region Constructor
        public ScenarioChooserTreeNodeModel(
            TreeNodeModelBaseEx parent,
            IScenario scenario,
            bool checkScenarioState)
            : base((int)scenario.ModelingElementType, scenario.Id, parent)
        {
            Scenario = scenario;
            CheckScenarioState = checkScenarioState;
        }
        #endregion

        #region TreeNodeModelBaseEx
        /// <summary>
        /// Determines if a tree node model can accept drag-drop elements.
        /// </summary>
        /// <param name="anodeModel">The <code>ITreeNodeModel</code> that was DragDropped onto the target node model.</param>
        /// <returns><code>Boolean true</code> if the model can accept any elements, so long as the model's children collection
        /// is writeable. Returns <code>Boolean false</code> if the target node model cannot update the model element. </returns>
        public override bool AllowDrop(TreeNodeModelBaseEx anodeModel)
        {
            return false;
        }

        /// <summary>
        /// Returns an array of <code>TreeNodeModelBase</code> objects representing the node model's children.
        /// </summary>
        /// <returns>An array of <code>TreeNodeModelBase</code> objects representing the node model's children</returns>
        public override TreeNodeModelBaseEx[] GetChildren()
        {
            ModelingElementCollection mec = Scenario.Children();
            TreeNodeModelBaseEx[] children = new TreeNodeModelBaseEx[mec.Count];

            for (int i = 0; i < mec.Count; i++)
            {
                // Each child gets the same checkScenarioState flag, so results images apply at
                // every depth.
                children[i] = new ScenarioChooserTreeNodeModel(this, mec[i] as IScenario, CheckScenarioState);
            }

            return children;
        }
        #endregion

        #region ITreeNodeModel Members

        /// <summary>
        /// Determines if any child elements may be added to this node model from the user interface.
        /// </summary>
        /// <returns><code>Boolean true</code> if the model can accept any new child elements; <code>Boolean false</code> if the
        /// target node model cannot create any new child elements from the user interface.</returns>
        public override bool AllowNew
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// If the target node model does not support editable labels, the value of this property is ignored.
        /// </summary>
        public override bool AllowEdit
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Determines whether the label for this node model's corresponding 
        /// Tree Node is editable from the User Interface
        /// </summary>
        /// <returns><code>Boolean true</code> if the node's label (and corresponding model value) can be 
        /// edited from the user interface; <code>Boolean false</code> if the label (and corresponding model
        /// vaue) can never be edited from the user interface</returns>
        public override bool AllowLabelEdit
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Determines if an instance of this node may be removed from the model element's owning collection,
        /// through the user interface (such as via a Cut).
        /// </summary>
        public override bool AllowRemove
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Determines if the target node model can return child node models (<see cref="GetChildren"/>).
        /// </summary>
        public override bool HasChildren
        {
            get
            {
                // Asks the scenario for its children on every call, so the result reflects changes
                // made after the node was built.
                return Scenario.Children().Count > 0;
            }
        }

        /// <summary>
        /// Determines if any instances of this node model should initially be expanded when the editor model is connected to 
        /// the tree view control, regardless of any previous internal state.
        /// </summary>
        public override bool InitiallyExpanded
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Retrieves the image list index for the node model. 
        /// </summary>
        public override int ImageIndex
        {
            get
            {
                if (CheckScenarioState)
                {
                    return GetImageIndexImpl();
                }

                // Zero means selectable. The editor model refuses to check nodes with any other
                // index.
                return 0;
            }
        }

        /// <summary>
        /// Gets or sets the target node model's label.
        /// </summary>
        public override string Label
        {
            get
            {
                return this.Scenario.Label;
            }

            set
            {
                // NO OP
            }
        }
        #endregion
        #region Private Methods

        /// <summary>
        /// Image index 1 means the scenario has no results. Index 2 means results from a snapshot
        /// run, or from GVFEngine. Index 0 means results from any other run. The editor model
        /// refuses to check nodes with index 1 or 2.
        /// </summary>
        protected virtual int GetImageIndexImpl()
        {
            string strEngineTypeName = Scenario.Manager.DomainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName();

            INumericalEngine engine = null;

            // For the composite engine, the engine active for this scenario decides the results
            // status, not the composite engine itself.
            if (strEngineTypeName == "IxsalioProductEngine")
            {
                ICompositeNumericalEngine compositeEngine =
                    Scenario.Manager.DomainDataSet.NumericalEngine(strEngineTypeName) as ICompositeNumericalEngine;

                engine = compositeEngine.GetActiveNumericalEngine(Scenario.Id);
            }
            else
            {
                engine = Scenario.Manager.DomainDataSet.NumericalEngine(strEngineTypeName);
            }

            if (!engine.ResultDataConnection.HasResults(Scenario.Id))
            {
                return 1;
            }

            string engineTypeName = engine.NumericalEngineTypeName;
            switch (engineTypeName)
            {
                case "GVFPressureEngine":
                case "EpaNetEngine":
                    {
                        // The calculation options are looked up with the main engine type name,
                        // not the active engine's name.
                        ICalculationOptionsManager calculationOptionsManager = Scenario.Manager.DomainDataSet.ScenarioManager.CalculationOptionsManager(strEngineTypeName);
                        int calcOptionsId = Scenario.CalculationOptionsID(strEngineTypeName);
                        IField analysisTypeField = calculationOptionsManager.CalculationOptionsField("TimeAnalysisType");
                        // Only a snapshot time analysis is marked 2. Results from other analysis
                        // types fall through to 0.
                        if ((int)analysisTypeField.GetValue(calcOptionsId) == (int)TimeAnalysisType.Snapshot)
                        {
                            return 2;
                        }
                    }
                    break;
                case "GVFEngine":
                    return 2;
            }
            return 0;
        }
        #endregion
        #region Private Properties
        private IScenario Scenario { get; set; }

        private bool CheckScenarioState { get; set; }
        #endregion
    }
}
