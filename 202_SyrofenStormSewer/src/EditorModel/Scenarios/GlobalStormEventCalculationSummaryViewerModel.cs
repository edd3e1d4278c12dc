/*
 * Builds a read-only summary of the storm event chosen for the active scenario: the label, the
 * selected system storm event and its return period. The constructor points ElementIds at one
 * alternative of the active scenario, sets IsInitialized and builds the field definitions itself,
 * which is why DelayInitializeFieldDefinitions returns true. Every field except the label is read
 * from that alternative's system record, which ActiveAlternative fetches once and caches.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Library.StormEvents;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Support.Support;
using StandardNumericFormatters=Syrofen.Framework.Support.StandardNumericFormatters;

namespace Syrofen.StormSewer.EditorModel.Scenarios
{
    public class GlobalStormEventCalculationSummaryViewerModel : CalculationSummaryViewerModelBase
    {
        /// <summary>
        /// Cache for ActiveAlternative; null until the first successful lookup.
        /// </summary>
        private IAlternative m_alternativeActive;

        public GlobalStormEventCalculationSummaryViewerModel(int aintActiveScenarioId, string astringEngineTypeName,
            IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannelDomainElements, UndoManager amanagerUndo, IDomainProject project)
            : base(
                aintActiveScenarioId, astringEngineTypeName, "GlobalStormEventCalculationSummaryViewerModel",
                1, amanager, anpm, achannelDomainElements, amanagerUndo, project)
        {
            // ElementIds, Position and IsInitialized are set before InitializeFieldDefinitions
            // runs. That method adds nothing unless IsInitialized is true, and its AttributeNamed
            // call reaches the alternative through ElementId.
            ElementIds.Clear();
            ElementIds.Add(ActiveScenario.AlternativeID(10));
            Position = 0;
            base.IsInitialized = true;
            InitializeFieldDefinitions();
            
        }

        /// <summary>
        /// Copies the list and gives each definition the storm event report category. The foreach
        /// casts every entry to DomainFieldDefinition, so each must be one or derive from it,
        /// otherwise InvalidCastException is thrown. The copy holds the same objects, so the
        /// categories stay on the model's definitions too.
        /// </summary>
        public override IList ReportFieldDefinitions()
        {
            IList theReportFieldDefinitions = new ArrayList(FieldDefinitions);

            foreach (DomainFieldDefinition item in theReportFieldDefinitions)
            {
                item.SetCategory(TextManager.Current["GlobalStormEventReportCategory"]);
            }

            return theReportFieldDefinitions;
        }

        #region IElementEditorModel Implementation

        public override string ElementLabel
        {
            get
            {
                IField labelField = Manager.ModelingElementField("Label");
                return (string)labelField.GetValue(ElementId);
            }
        }

        #endregion //IElementEditorModel Implementation


        #region InitializeFieldDefinitions Helper Methods

        protected override void InitializeFieldDefinitions()
        {
            if (IsInitialized)
            {
                IEditField currentAttribute = null;

                currentAttribute = (IEditField) Manager.ModelingElementField("Label");
                FieldDefinitions.Add(
                    new DomainFieldDefinition(this, currentAttribute, currentAttribute.Name, currentAttribute.DefaultValue));

                // The storm event is a pick-only choice whose entries display their Key and store
                // their Value. HandleStormEventList supplies the entries whenever the choices are
                // asked for.
                currentAttribute = AttributeNamed("SystemStormEventID");
                FieldDefinitions.Add(
                    new ChoiceDomainFieldDefinition(this, currentAttribute, currentAttribute.Name,
                                                    currentAttribute.DefaultValue));
                ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
                ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
                ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;

                ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate =
                    HandleStormEventList;

                // The return period is a field object built from the domain data set rather than a
                // named attribute, so its default is given as 0.0.
                IField sef = new StormEventReturnPeriodField(Manager.DomainDataSet);
                FieldDefinitions.Add(
                    new UnitizedDomainFieldDefinition(this, sef, sef.Name, 0.0,
                          this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ReturnPeriodNumericFormatter)]));

                SetReadOnly(FieldDefinitions);


            }
        }


        /// <summary>
        /// Ignores both the definition and the element ID, and returns the storm events available
        /// in the domain data set.
        /// </summary>
        private IList HandleStormEventList(IFieldDefinition fd, int id) {

            return StormEventLibrary.AvailableStormEvents(Manager.DomainDataSet);

        }


        protected override void InitializeColumnDefinitions()
        {
        }
        #endregion //InitializeFieldDefinitions Helper Methods

        #region CalculationSummaryBase Overrides / Overloads

        protected override IEditField AttributeNamed(string astringFieldName)
        {
            return ActiveAlternative.SystemRecordField(astringFieldName) as IEditField;
        }

        protected override IResultField ResultAttributeNamed(string astringResultFieldName, string astringEngineTypeName,
                                                             string astringRecordTypeName)
        {
            return null;
        }

        protected override IResultField ResultAttributeNamed(string astringResultFieldName, string astringRecordTypeName)
        {
            return null;
        }

        /// <summary>
        /// True because the constructor builds the field definitions itself once the alternative ID
        /// is in place.
        /// </summary>
        protected override bool DelayInitializeFieldDefinitions
        {
            get { return true;}
        }  

        #endregion CalculationSummaryBase Overrides / Overloads

        #region Alternative Element Access

        /// <summary>
        /// Resolves ElementId to an alternative on the first read and keeps it, so a later change
        /// of ElementId is not seen. If the element is not an IAlternative, the as cast leaves the
        /// cache null and the lookup is repeated next time.
        /// </summary>
        private IAlternative ActiveAlternative
        {
            get
            {
                if(m_alternativeActive==null)
                {
                    m_alternativeActive = ((IAlternativeManager) Manager).Element(ElementId) as IAlternative;
                }
                
                return m_alternativeActive;
                
            }
        }

        #endregion //Alternative Element Access
    }
}
