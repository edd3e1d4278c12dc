/*
 * Builds a read-only summary table of calculation results for nodes, drawn from every element type
 * whose ID the caller supplies. The constructor stores those type IDs, collects the active element
 * IDs for each type, and then builds the field definitions and the columns that reference them by
 * name, in that order. IsInitialized gates every initialization step. Field lookups go through the
 * data set's FieldManager instead of a single element manager, so one set of field definitions
 * serves all the supplied types. The columns mix general node statistics, catch-basin statistics,
 * an element-type column and a branch ID result.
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
	public class NodeCalculationSummaryViewerModel : CalculationSummaryViewerModelBase
    {
        #region Fields

        /// <summary>
        /// Holds the caller's array as given, with no copy. ElementTypeIds reads it during
        /// InitializeElementIds.
        /// </summary>
        private int[]                              m_intValidElementTypeIds;

        #endregion

        #region Constructors

        /// <summary>
        /// The type IDs must be stored before InitializeElementIds runs, because its loop reads
        /// them. A null array throws NullReferenceException there, while an empty array leaves
        /// ElementIds empty.
        /// </summary>
        public NodeCalculationSummaryViewerModel(int aintActiveScenarioId, string astringEngineTypeName, IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannelDomainElements, UndoManager amanagerUndo, IDomainProject project, int[] aintValidElementTypeIds)
            : base(aintActiveScenarioId, astringEngineTypeName, "NodeCalculationSummaryViewerModel", (int)DomainModelingElementType.Node, amanager, anpm, achannelDomainElements, amanagerUndo, project)
        {
            IsInitialized = true;

            m_intValidElementTypeIds = aintValidElementTypeIds;

            InitializeElementIds();
            SetColumnDefinitionCount(11);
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
        /// ElementIds is replaced with a new collection on each call, so repeated calls do not
        /// duplicate IDs from earlier runs. For each type ID, the loop gets that type's domain
        /// element manager and filters on the HMIActiveTopologyIsActive field equal to true. It
        /// then appends the matching IDs. For example, type IDs {1, 2} yield the active IDs of type
        /// 1 followed by those of type 2.
        /// </summary>
        protected override void InitializeElementIds()
        {
            if (IsInitialized)
            {
                ElementIds = new HmIDCollection();

                for (var i = 0; i < ElementTypeIds.Length; i++)
                {
                    var intTypeId = ElementTypeIds[i];

                    var domainmanager = (IDomainElementManager)Manager.DomainDataSet.DomainElementManager(intTypeId);
                    var field = domainmanager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");

                    var filters = new FilterContextCollection(1);
                    var filtercontext = new FilterContext(field, ComparisonOperator.EqualTo, true);
                    filters.Add(filtercontext);

                    // The delayed collection is disposed when the using block ends, so AddRange
                    // has to stay inside the block to read the IDs first. The cast through object
                    // defers the type check to run time, where a mismatch throws
                    // InvalidCastException.
                    using (var ids = (IHmIDDelayedCollection)((ISelectableManager)domainmanager).SelectElementIDs(new SortContextCollection(), filters))
                    {
                        ElementIds.AddRange((HmIDCollection)(object)ids);
                    }
                }
            }
        }

        /// <summary>
        /// The Name given to each definition here is the key that InitializeColumnDefinitions uses
        /// to find it, so renaming a field means changing both places.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            if (IsInitialized)
            {
                IEditField editfield = null;
                IResultField resultfield = null;

                editfield = AttributeNamed("Label");
                FieldDefinitions.Add(new DomainFieldDefinition(this, editfield, editfield.Name, editfield.DefaultValue));

                // Takes the data set rather than a field, so it can show each element's type
                // across the mixed set of types.
                FieldDefinitions.Add(new DomainElementTypeFieldDefinition(this, Manager.DomainDataSet));

                // The branch ID is added as a plain DomainFieldDefinition with default value 0,
                // not as a unitized summary field, so no numeric formatter or integer array
                // applies to it.
                resultfield = ResultAttributeNamed("FloodwaveElementResults_BranchID", EngineTypeName, "FloodwaveElementResults");
                FieldDefinitions.Add(new DomainFieldDefinition(this, resultfield, resultfield.Name, 0));
                
                // The two-argument overload passes EngineTypeName, so this call is the same as the
                // three-argument form used above. Time values use the extended time formatter and
                // flows use the flow formatter.
                resultfield = ResultAttributeNamed("StandardNodeStatistics_TimeToMaxInflow", "StandardNodeStatistics");
                FieldDefinitions.Add(new SummaryResultUnitizedFieldDefinition(this, (IResultNonTimeVariantField)resultfield, Manager.DomainDataSet.ScenarioManager, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Extended)], new[] { 1, 2, 5, 7, 12 }, ActiveScenarioId));
                
                resultfield = ResultAttributeNamed("StandardNodeStatistics_MaxCalcedInflow", "StandardNodeStatistics");
                FieldDefinitions.Add(new SummaryResultUnitizedFieldDefinition(this, (IResultNonTimeVariantField)resultfield, Manager.DomainDataSet.ScenarioManager, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)], new[] { 1, 2, 5, 7, 12 }, ActiveScenarioId));
                
                // The catch-basin statistics pass the array {2}, while the node statistics pass
                // {1, 2, 5, 7, 12}.
                resultfield = ResultAttributeNamed("StandardCatchbasinStatistics_TimeToMaximumInletFlow", "StandardCatchbasinStatistics");
                FieldDefinitions.Add(new SummaryResultUnitizedFieldDefinition(this, (IResultNonTimeVariantField)resultfield, Manager.DomainDataSet.ScenarioManager, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Extended)], new[] { 2 }, ActiveScenarioId));
                
                resultfield = ResultAttributeNamed("StandardCatchbasinStatistics_MaximumInletFlow", "StandardCatchbasinStatistics");
                FieldDefinitions.Add(new SummaryResultUnitizedFieldDefinition(this, (IResultNonTimeVariantField)resultfield, Manager.DomainDataSet.ScenarioManager, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)], new[] { 2 }, ActiveScenarioId));
                
                resultfield = ResultAttributeNamed("StandardCatchbasinStatistics_TimeToMaximumCapturedFlow", "StandardCatchbasinStatistics");
                FieldDefinitions.Add(new SummaryResultUnitizedFieldDefinition(this, (IResultNonTimeVariantField)resultfield, Manager.DomainDataSet.ScenarioManager, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Extended)], new[] { 2 }, ActiveScenarioId));
                
                resultfield = ResultAttributeNamed("StandardCatchbasinStatistics_MaximumCapturedFlow", "StandardCatchbasinStatistics");
                FieldDefinitions.Add(new SummaryResultUnitizedFieldDefinition(this, (IResultNonTimeVariantField)resultfield, Manager.DomainDataSet.ScenarioManager, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)], new[] { 2 }, ActiveScenarioId));
                
                resultfield = ResultAttributeNamed("StandardNodeStatistics_TimeToMaximumOverflow", "StandardNodeStatistics");
                FieldDefinitions.Add(new SummaryResultUnitizedFieldDefinition(this, (IResultNonTimeVariantField)resultfield, Manager.DomainDataSet.ScenarioManager, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Extended)], new[] { 1, 2, 5, 7, 12 }, ActiveScenarioId));
                
                resultfield = ResultAttributeNamed("StandardNodeStatistics_MaximumOverflow", "StandardNodeStatistics");
                FieldDefinitions.Add(new SummaryResultUnitizedFieldDefinition(this, (IResultNonTimeVariantField)resultfield, Manager.DomainDataSet.ScenarioManager, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)], new[] { 1, 2, 5, 7, 12 }, ActiveScenarioId));
                
                // This runs after the last Add, so every definition added above is in the list it
                // receives.
                SetReadOnly(FieldDefinitions);
            }
        }
        
        /// <summary>
        /// There are eleven columns, matching SetColumnDefinitionCount(11) in the constructor. They
        /// follow the order in which the fields were added.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            if (IsInitialized)
            {
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 15));
                // This column looks up the element-type field by the name
                // DomainElementTypeFieldDefinition rather than by an attribute name.
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("DomainElementTypeFieldDefinition"), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("FloodwaveElementResults_BranchID"), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StandardNodeStatistics_TimeToMaxInflow"), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StandardNodeStatistics_MaxCalcedInflow"), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StandardCatchbasinStatistics_TimeToMaximumInletFlow"), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StandardCatchbasinStatistics_MaximumInletFlow"), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StandardCatchbasinStatistics_TimeToMaximumCapturedFlow"), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StandardCatchbasinStatistics_MaximumCapturedFlow"), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StandardNodeStatistics_TimeToMaximumOverflow"), 15));
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("StandardNodeStatistics_MaximumOverflow"), 15));
            }
        }

        /// <summary>
        /// The field is looked up through FieldManager with ModelingElementType.Node and 0, so it
        /// does not depend on the element type of Manager.
        /// </summary>
        protected override IEditField AttributeNamed(string astringFieldName)
        {
            return (IEditField)Manager.DomainDataSet.FieldManager.ModelingElementField(astringFieldName, ModelingElementType.Node, 0);
        }

        /// <summary>
        /// Resolves the field through the data set's FieldManager, not through Manager, so any type
        /// ID supplied to the constructor resolves the same field.
        /// </summary>
        protected override IResultField ResultAttributeNamed(string astringResultFieldName, string astringEngineTypeName, string astringRecordTypeName)
        {
            return (IResultField)Manager.DomainDataSet.FieldManager.ResultField(astringResultFieldName, astringEngineTypeName, astringRecordTypeName);
        }

        /// <summary>
        /// Forwards using the engine type this model was constructed with.
        /// </summary>
        protected override IResultField ResultAttributeNamed(string astringResultFieldName, string astringRecordTypeName)
        {
            return ResultAttributeNamed(astringResultFieldName, EngineTypeName, astringRecordTypeName);
        }

        #endregion

        #region Properties

        protected override bool DelayInitializeFieldDefinitions { get { return true; } }
        
        private int[] ElementTypeIds { get { return m_intValidElementTypeIds; } }

        #endregion
    }
}
