/*
 * Builds a read-only summary table of gutter calculation results for the active scenario. The
 * constructor marks the model initialized, sets the column count, adds field definitions and then
 * adds the columns that look those fields up by name. The fields are the label, the open
 * cross-section type and three link statistics read from the engine's result records.
 * InitializeElementIds selects the gutters whose active-topology flag is true, but the constructor
 * does not call it. Every field and result lookup goes through the manager cast to
 * IDomainElementManager.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.EditorModel
{
	public class GutterCalculationSummaryViewerModel : CalculationSummaryViewerModelBase
    {
        #region Constructors

        /// <summary>
        /// IsInitialized must be set first because InitializeFieldDefinitions skips all its work
        /// while it is false. Fields must exist before InitializeColumnDefinitions runs, because
        /// each column resolves its field by name.
        /// </summary>
        public GutterCalculationSummaryViewerModel(int aintActiveScenarioId, string astringEngineTypeName, IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannelDomainElements, UndoManager amanagerUndo, IDomainProject project)
            : base(aintActiveScenarioId, astringEngineTypeName, "GutterCalculationSummaryViewerModel", (int)DomainModelingElementType.Gutter, amanager, anpm, achannelDomainElements, amanagerUndo, project)
        {
            IsInitialized = true;
            SetColumnDefinitionCount(7);
            InitializeFieldDefinitions();
            InitializeColumnDefinitions();
        }

        #endregion

        #region Miscellaneous Methods

        /// <summary>
        /// Returns null rather than a list, so callers must handle a null result for this viewer.
        /// </summary>
        public override IList ReportFieldDefinitions()
        {
            return null;
        }

        #endregion

        #region Properties

        public override string ElementLabel { get { return string.Empty; } }

        #endregion

        #region Methods)

        /// <summary>
        /// Builds one filter: the HMIActiveTopologyIsActive field of the HMIActiveTopology
        /// alternative, compared EqualTo true. With an empty sort collection, the manager returns
        /// the IDs of active gutters in whatever order it produces. The cast through object skips
        /// the compile-time conversion check, so a result that is not an HmIDCollection fails only
        /// at run time with InvalidCastException.
        /// </summary>
        protected override void InitializeElementIds()
        {
            var field = GutterElementManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
            var filters = new FilterContextCollection(1);
            var filtercontext = new FilterContext(field, ComparisonOperator.EqualTo, true);

            filters.Add(filtercontext);

            ElementIds = (HmIDCollection)(object)((ISelectableManager)Manager).SelectElementIDs(new SortContextCollection(), filters);
        }


        /// <summary>
        /// The result fields are built from the EngineTypeName given to the constructor. The Name
        /// of each definition added here is the key InitializeColumnDefinitions later uses to find
        /// it.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            if (IsInitialized)
            {
                IEditField editfield = null;
                IResultField resultfield = null;

                editfield = AttributeNamed("Label");
                FieldDefinitions.Add(new DomainFieldDefinition(this, editfield, editfield.Name, editfield.DefaultValue));

                // The cross-section type is cast to IEnumeratedField so
                // ChoiceFieldDefinitionFactory can build a choice field. The field comes from the
                // Physical alternative rather than from the manager's own attributes.
                editfield = DomainAttributeNamed("GutterPhysical_OpenCrossSectionType", "Physical");
                FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(editfield.Name, this, (IEnumeratedField)editfield));

                // Each statistic uses its own numeric formatter, chosen from the presentation
                // manager by standard formatter name: flow for the peak flow, extended time for
                // the time to peak, and velocity for the peak velocity. Each also passes its own
                // integer array.
                resultfield = ResultAttributeNamed("StandardLinkStatistics_LinkMaxFlow", EngineTypeName, "StandardLinkStatistics");
                FieldDefinitions.Add(new SummaryResultUnitizedFieldDefinition(this, (IResultNonTimeVariantField)resultfield, Manager.DomainDataSet.ScenarioManager, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)], new[] { 3, 4, 10, 14 }, ActiveScenarioId));

                resultfield = ResultAttributeNamed("StandardLinkStatistics_LinkTimeToMaxFlow", EngineTypeName, "StandardLinkStatistics");
                FieldDefinitions.Add(new SummaryResultUnitizedFieldDefinition(this, (IResultNonTimeVariantField)resultfield, Manager.DomainDataSet.ScenarioManager, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Extended)], new[] { 10 }, ActiveScenarioId));

                resultfield = ResultAttributeNamed("StandardLinkStatistics_LinkMaxVelocity", EngineTypeName, "StandardLinkStatistics");
                FieldDefinitions.Add(new SummaryResultUnitizedFieldDefinition(this, (IResultNonTimeVariantField)resultfield, Manager.DomainDataSet.ScenarioManager, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Velocity)], new[] { 10 }, ActiveScenarioId));
                
                // This runs after the last Add, so every definition added above is in the list it
                // receives.
                SetReadOnly(FieldDefinitions);
            }
        }

        /// <summary>
        /// Unlike InitializeFieldDefinitions, this method does not check IsInitialized. A name with
        /// no matching field definition is passed to ColumnDefinition as whatever
        /// FieldDefinitionNamed returns.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("GutterPhysical_OpenCrossSectionType"), 20));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StandardLinkStatistics_LinkMaxFlow"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StandardLinkStatistics_LinkTimeToMaxFlow"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StandardLinkStatistics_LinkMaxVelocity"), 15));
        }
        
        protected override IEditField AttributeNamed(string astringFieldName)
        {
            return (IEditField)Manager.ModelingElementField(astringFieldName);
        }

        /// <summary>
        /// Throws InvalidCastException through GutterElementManager if Manager is not an
        /// IDomainElementManager.
        /// </summary>
        protected override IResultField ResultAttributeNamed(string astringResultFieldName, string astringEngineTypeName, string astringRecordTypeName)
        {
            return (IResultField)GutterElementManager.ResultField(astringResultFieldName, astringEngineTypeName, astringRecordTypeName);
        }

        /// <summary>
        /// Forwards using the engine type this model was constructed with.
        /// </summary>
        protected override IResultField ResultAttributeNamed(string astringResultFieldName, string astringRecordTypeName)
        {
            return ResultAttributeNamed(astringResultFieldName, EngineTypeName, astringRecordTypeName);
        }

        protected override IEditField DomainAttributeNamed(string astringFieldName, string astringAlternativeTypeName)
        {
            return (IEditField)GutterElementManager.DomainElementField(astringFieldName, astringAlternativeTypeName);
        }

        #endregion

        #region Properties

        protected override bool DelayInitializeFieldDefinitions { get { return true; } }

        /// <summary>
        /// Casts on every read; there is no cached reference.
        /// </summary>
        private IDomainElementManager GutterElementManager { get { return (IDomainElementManager)Manager; } }

        #endregion
    }
}
