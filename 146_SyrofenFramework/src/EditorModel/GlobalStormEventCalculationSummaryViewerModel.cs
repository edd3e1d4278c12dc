/*
 * Summary viewer for the storm event set on the active scenario's CivilStorm alternative. Its one
 * element is that alternative. Its read-only fields are the label, the chosen system storm event
 * and a return event value shown in long time units. Field setup is delayed past the base
 * constructor because it needs the element id that this constructor sets; the type has no result
 * fields and no columns.
 */
#region Using directives

using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

using Hdo = Syrofen.Domain.ModelingObjects;

#endregion

namespace Syrofen.Framework.EditorModel
{
    public class GlobalStormEventCalculationSummaryViewerModel : CalculationSummaryViewerModelBase
    {
        #region Private Fields

        /// <summary>
        /// Cached by ActiveAlternative from the element id on first use.
        /// </summary>
        private IAlternative m_alternativeActive;

        #endregion

        #region Constructors

        public GlobalStormEventCalculationSummaryViewerModel(
            int aintActiveScenarioId,
            string astringEngineTypeName,
            IModelingElementManager amanager,
            NumericPresentationManager anpm,
            DomainElementEventChannel achannelDomainElements,
            UndoManager amanagerUndo,
            IDomainProject project
        )
            : base(aintActiveScenarioId, astringEngineTypeName, "GlobalStormEventCalculationSummaryViewerModel", (int)Syrofen.Domain.DomainElementType.Alternative, amanager, anpm, achannelDomainElements, amanagerUndo, project)
        {
            // The single element is the alternative id the active scenario holds for the
            // CivilStorm subdomain; ActiveScenario works here because the base constructor already
            // stored the scenario id.
            ElementIds.Clear();
            ElementIds.Add(ActiveScenario.AlternativeID((int)Syrofen.Domain.SubDomainTypeId.CivilStorm));
            Position = 0;

            // Initialization runs only after the element list and position are set, since
            // AttributeNamed reads the alternative through ElementId;
            // DelayInitializeFieldDefinitions keeps the base constructor from doing this earlier.
            IsInitialized = true;
            InitializeFieldDefinitions();
        }

        #endregion Constructors

        public override IList ReportFieldDefinitions()
        {
            IList fieldDefinitions = new ArrayList(FieldDefinitions);

            // Set the field definition categories.
            foreach (DomainFieldDefinition dfd in fieldDefinitions)
            {
                // The foreach casts every entry to DomainFieldDefinition, so each definition added
                // in InitializeFieldDefinitions must derive from it or this throws
                // InvalidCastException; all entries get the same category.
                dfd.SetCategory(TextManager.Current["GlobalStormEventReportCategory"]);
            }

            return fieldDefinitions;
        }

        public override string ElementLabel
        {
            get
            {
                IField modelingLabelField = this.Manager.ModelingElementField("Label");
                return (string)modelingLabelField.GetValue(ElementId);
            }
        }

        #region Protected Methods

        // Must be called after the class has been constructed

        /// <summary>
        /// CalculatedFieldDefinitions
        /// </summary>
        /// <returns></returns>
        protected override void InitializeFieldDefinitions()
        {
            if (IsInitialized)
            {
                IEditField editField = null;

                // The label comes from the manager's modeling element fields, not from the
                // alternative's system record.
                editField = (IEditField)this.Manager.ModelingElementField("Label");
                FieldDefinitions.Add(new DomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue));

                editField = AttributeNamed("RainfallRunoff_SystemStormEventID");
                // The storm event support manager supplies the choices and is passed to the
                // factory together with the project's element identifier format.
                ISupportElementManager storm = this.Manager.DomainDataSet.SupportElementManager((int) Syrofen.Domain.SupportDomainElementTypes.StormEvent);
                FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(editField.Name, this, editField, storm, Project.Options.ElementIdentifierFormat));

                // The return event value comes from a StormEventReturnEventField over the domain
                // data set, defaults to 0 and uses the Time_Long formatter.
                IField mainField = new StormEventReturnEventField(this.Manager.DomainDataSet);
                FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, mainField, mainField.Name, 0d, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Long)]));

                SetReadOnly(FieldDefinitions);
            }
        }

        protected override void InitializeColumnDefinitions()
        {
        }

        /// <summary>
        /// AttributeNamed
        /// </summary>
        /// <param name="astringFieldName"></param>
        /// <returns></returns>
        protected override IEditField AttributeNamed(string astringFieldName)
        {
            // Attributes are read from the active alternative's system record, so field names must
            // be system record fields.
            return (IEditField)ActiveAlternative.SystemRecordField(astringFieldName);
        }

        /// <summary>
        /// ResultAttributeNamed
        /// </summary>
        /// <param name="astringResultFieldName"></param>
        /// <param name="astringEngineTypeName"></param>
        /// <param name="astringRecordTypeName"></param>
        /// <returns></returns>
        protected override IResultField ResultAttributeNamed(string astringResultFieldName, string astringEngineTypeName, string astringRecordTypeName)
        {
            // This viewer has no result fields; both overloads return null.
            return null;
        }

        /// <summary>
        /// ResultAttributeNamed
        /// </summary>
        /// <param name="astringResultFieldName"></param>
        /// <param name="astringRecordTypeName"></param>
        /// <returns></returns>
        protected override IResultField ResultAttributeNamed(string astringResultFieldName, string astringRecordTypeName)
        {
            return null;
        }

        #endregion Protected Methods

        #region Protected Properties
        protected override bool DelayInitializeFieldDefinitions
        {
            get
            {
                // True so that the base constructor skips initialization; this constructor does it
                // once the element id is known.
                return true;
            }
        }

        #endregion

        #region Private Properties

        private IAlternative ActiveAlternative
        {
            get
            {
                if (null == m_alternativeActive)
                {
                    // The manager passed to the constructor must be an IAlternativeManager, or
                    // this cast throws.
                    m_alternativeActive = (IAlternative)((IAlternativeManager)Manager).Element(ElementId);
                }

                return m_alternativeActive;
            }
        }

        #endregion Private Properties

    }
}
