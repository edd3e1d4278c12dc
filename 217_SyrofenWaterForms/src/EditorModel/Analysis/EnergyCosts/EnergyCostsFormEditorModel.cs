/*
 * Backs a scenario-level energy cost form as a read-only table model. Its field definitions are
 * five scenario result fields from the energy cost engine, each wrapped in a unitized definition
 * with the numeric formatter its field type names. The constructor hands the scenario manager to
 * the base class and keeps its own copy, which field setup and scenario lookup read through the
 * private ScenarioManager property. LoadScenarioList builds two parallel lists, display labels and
 * scenario Ids, in the manager's enumeration order and then moves the active scenario to index 0
 * of both. New, edit and remove are all refused, and Position is a plain stored value.
 */
using System;
using System.Collections;

using Syrofen.Drawing.Control.Application;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application;

namespace Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts
{
    /// <summary>
    /// Summary description for EnergyCostsFormEditorModel.
    /// </summary>
    public class EnergyCostsFormEditorModel : EnergyCostsScenarioNonTimeVariantEditorModelBase
    {
        /// <summary>
        /// Same manager that is passed to the base constructor; it is set before
        /// InitializeFieldDefinitions runs, so the override below can find the result fields.
        /// </summary>
        IScenarioManager m_ScenarioManager;
        #region Construction

		private int m_Position;

        public EnergyCostsFormEditorModel(IScenarioManager scenarioManager, NumericPresentationManager npm, int currentScenarioId, DomainElementEventChannel domainElementEventChannel, UndoManager undoManager, IDomainProject domainProject)
            : base("EnergyCostsFormEditorModel", 2, npm, scenarioManager, currentScenarioId, domainElementEventChannel, undoManager, domainProject)
        {
            m_ScenarioManager = scenarioManager;
            // Must follow the assignment above: the override checks ScenarioManager, which reads
            // that field, and adds no fields while it is null.
            InitializeFieldDefinitions();
        }

        /// <summary>
        /// Returns display labels and, through the out parameter, scenario Ids at matching indexes.
        /// Example: scenarios 5, 8 and 12 enumerated in that order, with 8 active, give Ids [8, 5,
        /// 12] and labels in the same order.
        /// </summary>
        public ArrayList LoadScenarioList(out ArrayList orderedScenarioIdsByScenarioIndex)
        {
            ArrayList list = new ArrayList(ScenarioManager.Count);
            orderedScenarioIdsByScenarioIndex = new ArrayList(ScenarioManager.Count);

			ModelingElementCollection coll = ScenarioManager.Elements();
			ModelingElementCollection.IModelingElementCollectionEnumerator it = coll.GetEnumerator();
			IModelingElement scenarioElement = null;
			// Formats each label with the project's element identifier format, so the label built
			// for the active scenario below has the same text as its entry in the list.
			ModelingElementManagerWrapper scenarioManagerWrapper = new ModelingElementManagerWrapper(ScenarioManager, true, null, this.Project.Options.ElementIdentifierFormat);

            while (it.MoveNext())
            {
                scenarioElement = it.Current;
                // Label and Id are added together so index i in both lists refers to the same
                // scenario.
                list.Add(scenarioManagerWrapper.DisplayLabel(scenarioElement.Id, scenarioElement.Label));
                orderedScenarioIdsByScenarioIndex.Add(scenarioElement.Id);
            }

            // always insert active scenario's name (and matching index) at the beginning of the list
            string sActiveScenarioLabel = scenarioManagerWrapper.DisplayLabel(ScenarioManager.ActiveScenarioID, ScenarioManager.Element(ScenarioManager.ActiveScenarioID).Label);

            // ArrayList.Remove drops the first equal entry; the boxed int Id compares by value and
            // the label by string equality.
            orderedScenarioIdsByScenarioIndex.Remove(ScenarioManager.ActiveScenarioID);
            list.Remove(sActiveScenarioLabel);

            // Inserting at 0 in both lists keeps them aligned, with the active scenario first.
            orderedScenarioIdsByScenarioIndex.Insert(0, ScenarioManager.ActiveScenarioID);
            list.Insert(0, sActiveScenarioLabel);

            // Now return list.
            return list;
        }

        #endregion

        #region ITableEditorModel
        public override bool AllowNew
        {
            get { return false; }
        }
        public override bool AllowEdit
        {
            get { return false; }
        }
        public override bool AllowRemove
        {
            get { return false; }
        }

        public override string Label
        {
            get
            {
                return base.Label;
            }
        }

        public override int Position
        {
            get {return m_Position;}
            set { m_Position = value;}
        }

        #endregion

        /// <summary>
        /// Looks up the element for the base class's ScenarioId; the cast throws if that element is
        /// not an IScenario.
        /// </summary>
        private IScenario Scenario
        {
            get { return (IScenario)ScenarioManager.Element(ScenarioId); }
        }

        protected override bool IsEditStatusModified()
        {
            return false;
        }

        /// <summary>
        /// Adds five result fields in a fixed order (usage cost, total daily cost, overall energy
        /// use, overall unit cost, total carbon emission), so column positions follow this
        /// sequence. Nothing is added while no scenario manager is set.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            if (ScenarioManager != null)
            {
                IResultNonTimeVariantField field = null;
				
				field = (IResultNonTimeVariantField)ScenarioManager.ResultField("HmiScenarioResultRecord_UsageCost", "EnergyCostEngine");
				// The formatter is found through the field type that the field's result record
				// type gives for the field name.
				FieldDefinitions.Add(new EnergyCostUnitizedResultNonTimeVariantFieldDefinition(this, field, ScenarioManager, NumericPresentationManager[field.ResultRecordType.FieldType(field.Name).NumericFormatterName]));

				field = (IResultNonTimeVariantField)ScenarioManager.ResultField("HmiScenarioResultRecord_TotalDailyCost", "EnergyCostEngine");
				FieldDefinitions.Add(new EnergyCostUnitizedResultNonTimeVariantFieldDefinition(this, field, ScenarioManager, NumericPresentationManager[field.ResultRecordType.FieldType(field.Name).NumericFormatterName]));

                field = (IResultNonTimeVariantField)ScenarioManager.ResultField("HmiScenarioResultRecord_OverallEnergyUse", "EnergyCostEngine");
                FieldDefinitions.Add(new EnergyCostUnitizedResultNonTimeVariantFieldDefinition(this, field, ScenarioManager, NumericPresentationManager[field.ResultRecordType.FieldType(field.Name).NumericFormatterName]));

                field = (IResultNonTimeVariantField)ScenarioManager.ResultField("HmiScenarioResultRecord_OverallUnitCost", "EnergyCostEngine");
                FieldDefinitions.Add(new EnergyCostUnitizedResultNonTimeVariantFieldDefinition(this, field, ScenarioManager, NumericPresentationManager[field.ResultRecordType.FieldType(field.Name).NumericFormatterName]));

                field = (IResultNonTimeVariantField)ScenarioManager.ResultField("HmiScenarioResultRecord_TotalCarbonEmission", "EnergyCostEngine");
                // Unlike the four fields above, this formatter comes from the field's own field
                // type through the IDomainField cast.
                FieldDefinitions.Add(new EnergyCostUnitizedResultNonTimeVariantFieldDefinition(this, field, ScenarioManager, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));
            }
        }


        #region SelectableDomainElementTableEditorModelBase members
        protected override string LabelKey
        {
            get { return ""; }
        }
        #endregion

        private object NewFactoryChoiceListElement(object aoKey, object aoValue)
        {
            return new DictionaryEntryEx(aoKey, aoValue, DictionaryEntryExStringType.Word);
        }

        private IScenarioManager ScenarioManager
        {
            get { return m_ScenarioManager; }
        }
    }
}
