/*
 * Edits a single DemandCalculatorElement through two read-only labels, scenario and base date, and
 * a calculated estimated daily demand. The demand field's Compute command runs the element's
 * calculation. The constructor stores the data set and two delegates before building field
 * definitions, because building them needs the data set and the command needs the delegates.
 * ComputeDemand calls the delegates for the current adjustment collections and passes them to
 * Calculate. It then raises an items-modified event so the displayed demand is read again through
 * the nested field definition.
 */
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Support.SCADA;

namespace Syrofen.Water.Forms.EditorModel.SCADA
{
    public class DemandCalculatorElementEditorModel : SingleElementEditorModelBase
    {
        #region Constructors

        public DemandCalculatorElementEditorModel(string asName, NumericPresentationManager anpm, object aoElement
            , IDomainDataSet domainDataSet, GetCurrentDemandAdjustmentsCollection getAdjustmentsCollection, GetCurrentUnitDemandAdjustmentsCollection getUnitDemandAdjustmentsCollection)
            : base(asName, anpm, aoElement)
        {
            DomainDataSet = domainDataSet;
            GetAdjustmentsCollection = getAdjustmentsCollection;
            GetUnitDemandAdjustmentsCollection = getUnitDemandAdjustmentsCollection;
            // Field definitions are built here, after DomainDataSet is set, since the method adds
            // nothing while it is null.
            InitializeFieldDefinitions();
        }

        #endregion

        #region Public Members (overridable)

        protected override void InitializeFieldDefinitions()
        {
            // A null data set leaves the model with no field definitions at all.
            if (DomainDataSet == null)
            {
                return;
            }

            IAttributeDefinition arDefinition = null;
            IField field = null;

            arDefinition = new DisconnectedAttributeDefinition("ScenarioLabel", typeof(string),
                        string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), 
                        "BaselineScenarioLabel", string.Empty, string.Empty, string.Empty);
            // The attribute model binds the definition to the element's ScenarioLabel property.
            // The definition just added is then made read-only through index Count - 1.
            field = new ObjectAttributeModel(arDefinition, this.Element, "ScenarioLabel");
            FieldDefinitions.Add(new FieldDefinition(this, field, field.Name));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            arDefinition = new DisconnectedAttributeDefinition("StartBaseDate", typeof(string),
                        string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(),
                        "BaseDateLabel", string.Empty, string.Empty, string.Empty);
            field = new ObjectAttributeModel(arDefinition, this.Element, "StartBaseDate");
            FieldDefinitions.Add(new FieldDefinition(this, field, field.Name));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            // The demand field gets a Compute edit command that runs ComputeDemand; the as cast
            // yields null if Element is another type.
            this.FieldDefinitions.Add(new EstimatedDailyDemandFieldDefinition(this, (Element as DemandCalculatorElement), DomainDataSet, NumericPresentationManager));
            ((IFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["Compute"], new SimpleCommand(ComputeDemand)));
        }

        #endregion


        #region Private/Protected

        protected override string[] ElementProperties
        {
            get
            {
                return new string[]
                           {
                               "ScenarioID",
                               "BaseDate"
                           };
            }
        }

        /// <summary>
        /// Gets the DomainDataSet.
        /// </summary>
        private IDomainDataSet DomainDataSet { get; set; }

        /// <summary>
        /// Gets the GetAdjustmentsCollection.
        /// </summary>
        private GetCurrentDemandAdjustmentsCollection GetAdjustmentsCollection { get; set; }

        /// <summary>
        /// Gets the GetUnitDemandAdjustmentsCollection.
        /// </summary>
        private GetCurrentUnitDemandAdjustmentsCollection GetUnitDemandAdjustmentsCollection { get; set; }

        /// <summary>
        /// Computes the estimated daily demand.
        /// </summary>
        private void ComputeDemand()
        {
            (Element as DemandCalculatorElement).Calculate(DomainDataSet, GetAdjustmentsCollection(), GetUnitDemandAdjustmentsCollection());
            // An ItemsModified change with an empty list makes views reread the fields, so the
            // recomputed demand appears.
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));
        }
        #endregion

        /// <summary>
        /// Computed field that shows Element.EstimatedDailyDemand formatted as gallons, or a text
        /// when there is no numeric value.
        /// </summary>
        public class EstimatedDailyDemandFieldDefinition : CalculatedFieldDefinition
        {
            #region Private Variables

            private NumericConversionHandler _handler;

            #endregion

            #region Constructors
            public EstimatedDailyDemandFieldDefinition(IEditorModel amodel, DemandCalculatorElement element, Syrofen.Domain.IDomainDataSet domainDataSet, NumericPresentationManager anpm) : base(amodel, anpm)
            {
                Element = element;
                DomainDataSet = domainDataSet;
                // Storage values are treated as gallons, and the formatter is the presentation
                // manager's entry for the None standard formatter.
                _handler = new NumericConversionHandler(Unit.Gallons, anpm[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.None)]);
            }
            #endregion

            #region Public Methods
            /// <summary>
            /// String results from GetValueAtBasic pass through unchanged, while numbers are turned
            /// into a view string by the handler. Any exception, for example from a null Element,
            /// yields the notAvailable_short text instead.
            /// </summary>
            public override object GetValueAt(int aposition)
            {
                try
                {
                    object result = GetValueAtBasic(aposition);
                    if (result is string)
                        return result;
                    else
                        return NumericConversionHandler.ViewStringFromStorageDouble((double)GetValueAtBasic(aposition));
                }
                catch
                {
                    return Syrofen.Support.Support.TextManager.Current["notAvailable_short"];
                }
            }

            #endregion
            #region ICalculatedEditorField Implementation
            public override string Name
            {
                get { return "EstimatedDailyDemand"; }
            }
            /// <summary>
            /// The label text is looked up by Name plus "Label", that is EstimatedDailyDemandLabel.
            /// </summary>
            protected override string DefaultLabel
            {
                get { return TextManager.Current[Name + "Label"]; }
            }
            protected override object GetValueAtBasic(int aposition)
            {
                double estimatedDailyDemand = Element.EstimatedDailyDemand;
                // A NaN demand is shown as the notApplicable text. A value such as 1250.0 is
                // returned as a double for GetValueAt to format.
                if (!double.IsNaN(estimatedDailyDemand))
                {
                    return estimatedDailyDemand;
                }
                else
                {
                    return TextManager.Current["notApplicable"];
                }
            }
            #endregion
            #region CalculatedFieldDefinition Implementation
            protected override NumericConversionHandler NumericConversionHandler
            {
                get
                {
                    return _handler;
                }
            }
            #endregion
            #region IDataMembers
            private DemandCalculatorElement Element { get; set; }
            private Syrofen.Domain.IDomainDataSet DomainDataSet { get; set; }
            #endregion        
        }
    }
}
