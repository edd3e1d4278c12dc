using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard;

namespace Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard
{
    /// <summary>
    /// Grid model over the scenario wizard's ScenarioCreator: one row per scenario to be created
    /// (return period, depth, duration, rainfall curve, parent and climate change). Rows the user
    /// inserts are marked as manually added; global edits reach every listed row.
    /// </summary>
    public class ScenarioCreatorTableModel : SelectableDisconnectedObjectEditorModelBase, IFlexGridTableEditorModel
    {
        private IApplicationModel m_applicationModel;
        private ScenarioWizard m_scenarioWizard;

        public ScenarioCreatorTableModel(IApplicationModel applicationModel, ScenarioCreatorElementManager manager,
            NumericPresentationManager npm, ScenarioWizard scenarioWizard)
            : base("ScenarioCreatorTableModel", manager, npm)
        {
            m_applicationModel = applicationModel;
            m_scenarioWizard = scenarioWizard;
            AllowNew = true;
            AllowEdit = true;
            AllowRemove = true;
        }

        private ScenarioCreatorElementManager ScenarioCreatorElementManager
        {
            get { return (ScenarioCreatorElementManager)ElementManager; }
        }

        /// <summary>
        /// Sets the value on every row the manager lists, then redraws the grid.
        /// </summary>
        public void SetValues(ISelectableField field, SetValuesOperation operation, object newValue)
        {
            FilterContextCollection fcc = NewFilterContextCollection();
            fcc.IdsToFilter = ScenarioCreatorElementManager.GetFilteredIDs();
            field.SetValues(operation, newValue, fcc);
            FullRefresh(false);
        }

        /// <summary>
        /// Inserts a new row at the current row (at the end when none is current); the scenario
        /// builder treats it as added by hand.
        /// </summary>
        public void InsertRow()
        {
            int position = InsertNewCore();
            ((ScenarioCreatorElement)ElementAt(position)).ManuallyAdded = true;
            EndEdit();
        }

        /// <summary>
        /// Tells the grid its rows were rebuilt (all of them when resetAll) or their values changed.
        /// </summary>
        public void FullRefresh(bool resetAll)
        {
            OnItemsChanged(new ItemsChangedEventArgs(resetAll ? ItemChangeType.ItemsReset : ItemChangeType.ItemsModified, new ArrayList()));
        }

        public override string GetRowLabelAt(int aindex)
        {
            return (aindex + 1).ToString();
        }

        public int RowHeaderColumnWidthInCharacters
        {
            get { return 4; }
        }

        public override bool SupportsSorting
        {
            get { return true; }
        }

        protected override void InitializeFieldDefinitions()
        {
            foreach (string name in new string[] { "ReturnPeriod", "Depth", "Duration", "FixedTimeCurveDuration",
                "ProfileLibrary", "Profile", "Parent", "AddClimateChange", "ClimateChange" })
            {
                IField field = ScenarioCreatorElementManager.Field(name);
                if (field is IUnitizedField)
                {
                    FieldDefinitions.Add(new ScenarioCreatorUnitizedFieldDefinition(this, field, field.Name,
                        NumericPresentationManager[((IAttributeDefinition)field).TypeCategory]));
                }
                else
                {
                    FieldDefinitions.Add(new ScenarioCreatorFieldDefinition(this, field, field.Name));
                }
            }
        }

        protected override void InitializeColumnDefinitions()
        {
            foreach (IFieldDefinition fieldDefinition in FieldDefinitions)
            {
                ColumnDefinitions.Add(new ColumnDefinition(fieldDefinition, 12));
            }
        }
    }
}
