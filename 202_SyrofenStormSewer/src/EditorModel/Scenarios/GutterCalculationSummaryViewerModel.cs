/*
 * Builds a read-only summary grid of gutter link results for one scenario. The constructor sets
 * IsInitialized, then builds the field definitions and then the column list, because each column
 * finds its field by name. InitializeElementIds supplies the rows and keeps only elements whose
 * active-topology flag is true. Label and gutter shape come from element attributes, and shape is
 * routed through HandleGetGutterShape. Maximum flow, time to maximum flow and maximum velocity are
 * unitized result fields read for the active scenario and engine type.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewer.EditorModel.Scenarios
{
    /// <summary>
    /// Passes the gutter link manager type ID and this model's name to the base viewer. The rest of
    /// the class supplies the fields, columns and row IDs that the base class works with.
    /// </summary>
    public class GutterCalculationSummaryViewerModel : CalculationSummaryViewerModelBase
    {
        #region Constructors

        public GutterCalculationSummaryViewerModel(int aintActiveScenarioId, string astringEngineTypeName,
                                            IModelingElementManager amanager,
                                            NumericPresentationManager anpm,
                                            DomainElementEventChannel achannelDomainElements,
                                            UndoManager amanagerUndo,
                                            IDomainProject project)
            : base(aintActiveScenarioId, astringEngineTypeName, "GutterCalculationSummaryViewerModel", (int)DomainElementType.GutterLinkElementManager, amanager, anpm, achannelDomainElements, amanagerUndo, project)
        {
            // The flag must be set before InitializeFieldDefinitions runs, because that method
            // adds nothing while IsInitialized is false.
            IsInitialized = true;
            SetColumnDefinitionCount(7);
            // Fields come before columns because InitializeColumnDefinitions looks each field up
            // by name, so the fields must already exist.
            InitializeFieldDefinitions();
            InitializeColumnDefinitions();
        }

        #endregion Constructors

        #region Public methods

        public override System.Collections.IList ReportFieldDefinitions()
        {
            return null;
        }

        #endregion Public methods

        #region Properties

        public override string ElementLabel
        {
            get { return String.Empty; }
        }

        #endregion Properties

        #region Protected methods

        override protected void InitializeElementIds()
        {
            // Should solution be filtered by active topology.
            IField FilterField = ((IDomainElementManager)Manager).DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");

            // A single filter, the active-topology flag equal to true, keeps elements outside the
            // active topology out of the grid. The empty sort collection leaves the order to the
            // manager.
            FilterContextCollection filterCollection = new FilterContextCollection(1);
            FilterContext filterContext = new FilterContext(FilterField, ComparisonOperator.EqualTo, true);
            filterCollection.Add(filterContext);

            // The delayed collection is disposed when the block ends, so its IDs are copied out
            // first. ElementIds is replaced with a new collection on each call, not appended to.
            using (IHmIDDelayedCollection FilteredIDsDelayedCollection = ((ISelectableManager)Manager).SelectElementIDs(new SortContextCollection(), filterCollection))
            {
                ElementIds = new HmIDCollection();

                ElementIds.AddRange((HmIDCollection)FilteredIDsDelayedCollection);
            }
        }

        protected override void InitializeFieldDefinitions()
        {
            // Guards against calls made before the constructor sets IsInitialized; those calls add
            // no fields.
            if (IsInitialized)
            {
                // Create a new element editor field definition and add it to the field definition list
                IEditField efdAttribute = null;
                IResultField resultField = null;

                efdAttribute = AttributeNamed("Label");
                // The definition takes the attribute's own name, which is the name the Label
                // column later looks up.
                FieldDefinitions.Add(new DomainFieldDefinition(this, efdAttribute, efdAttribute.Name, efdAttribute.DefaultValue));

                efdAttribute = DomainAttributeNamed("GutterShape", "Physical");
                // The statement after this one casts the definition just added, the last in the
                // list, to DomainFieldDefinition. It then makes HandleGetGutterShape its value
                // source, so a link whose shape is derived from a start inlet shows that inlet's
                // shape.
                FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(efdAttribute.Name,
                                                                        this,
                                                                        (IEnumeratedField)efdAttribute));

                ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).GetValueDelegate =  new GetValueDelegate(HandleGetGutterShape);
                
                // Maximum flow accepts IDs of the gutter link type and of the three other listed
                // type IDs. Its values are formatted with the flow formatter.
                resultField = ResultAttributeNamed("FlowStatisticsResults_MaxFlow", EngineTypeName, "FlowStatisticsResults");
                FieldDefinitions.Add(new SummaryResultUnitizedFieldDefinition(
                                                    this,
                                                    (IResultNonTimeVariantField)resultField,
                                                    Manager.DomainDataSet.ScenarioManager,
                                                    NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)],
                                                    new int[] { 3, 4, (int)DomainElementType.GutterLinkElementManager, 14 },
                                                    ActiveScenarioId));


                // Time to maximum flow, and maximum velocity below it, accept gutter link IDs
                // only.
                resultField = ResultAttributeNamed("FlowStatisticsResults_TimeToMaxFlow", EngineTypeName, "FlowStatisticsResults");
                FieldDefinitions.Add(new SummaryResultUnitizedFieldDefinition(
                                                    this,
                                                    (IResultNonTimeVariantField)resultField,
                                                    Manager.DomainDataSet.ScenarioManager,
                                                    NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time)],
                                                    new int[] { (int)DomainElementType.GutterLinkElementManager },
                                                    ActiveScenarioId));


                resultField = ResultAttributeNamed("VelocityStatistics_MaxVelocity", EngineTypeName, "VelocityStatistics");
                FieldDefinitions.Add(new SummaryResultUnitizedFieldDefinition(
                                                    this,
                                                    (IResultNonTimeVariantField)resultField,
                                                    Manager.DomainDataSet.ScenarioManager,
                                                    NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Velocity)],
                                                    new int[] { (int)DomainElementType.GutterLinkElementManager },
                                                    ActiveScenarioId));


                //
                // All fields are read only
                //
                SetReadOnly(FieldDefinitions);
            }
        }

        protected override void InitializeColumnDefinitions()
        {
            // Five columns are added, each bound to a field by the name it was added under. Every
            // column is 15 wide except the shape column, which is 20.
            ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("Label"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("GutterShape"), 20));
            ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("FlowStatisticsResults_MaxFlow"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("FlowStatisticsResults_TimeToMaxFlow"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("VelocityStatistics_MaxVelocity"), 15));
        }

        /// <summary>
        /// Looks up a plain modeling element field by name, whereas DomainAttributeNamed also takes
        /// an alternative type name.
        /// </summary>
        protected override IEditField AttributeNamed(string astringFieldName)
        {
            return (IEditField)Manager.ModelingElementField(astringFieldName);
        }

        protected override IResultField ResultAttributeNamed(string astringResultFieldName, string astringEngineTypeName, string astringRecordTypeName)
        {
            return (IResultField)GutterElementManager.ResultField(astringResultFieldName, astringEngineTypeName, astringRecordTypeName);
        }

        /// <summary>
        /// Fills in this model's EngineTypeName and delegates to the three-argument lookup.
        /// </summary>
        protected override IResultField ResultAttributeNamed(string astringResultFieldName, string astringRecordTypeName)
        {
            return ResultAttributeNamed(astringResultFieldName, EngineTypeName, astringRecordTypeName);
        }

        protected override IEditField DomainAttributeNamed(string astringFieldName, string astringAlternativeTypeName)
        {
            return (IEditField)GutterElementManager.DomainElementField(astringFieldName, astringAlternativeTypeName);
        }

        /// <summary>
        /// Tells the base class to delay field definition initialization.
        /// </summary>
        protected override bool DelayInitializeFieldDefinitions
        {
            get
            {
                return true;
            }
        }

        #endregion Protected methods

        #region private methods

        /// <summary>
        /// Returns the same Manager seen through its domain element interface; the cast throws if
        /// Manager does not implement IDomainElementManager.
        /// </summary>
        IDomainElementManager GutterElementManager
        {
            get
            {
                return (IDomainElementManager)Manager;
            }
        }

        /// <summary>
        /// Supplies values for the gutter shape column. A link whose gutter type is
        /// DerivedFromStartInlet shows the shape of the catch basin at its start node, and any
        /// other link shows its own shape. All three fields are looked up again on every call.
        /// </summary>
        object HandleGetGutterShape(IFieldDefinition fd, int id)
        {
            IField gutterLinkFieldGutterType = Manager.DomainDataSet.FieldManager.DomainElementField("GutterLinkGutterType", "Physical", "GutterLink");
            IField gutterLinkFieldGutterShape = Manager.DomainDataSet.FieldManager.DomainElementField("GutterShape", "Physical", "GutterLink");
            ReferenceField gutterLinkFieldStartNode = new ReferenceField(Manager.DomainDataSet.FieldManager.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology", "GutterLink") as IEditField);


            if ((GutterLinkGutterType)gutterLinkFieldGutterType.GetValue(id) == GutterLinkGutterType.DerivedFromStartInlet)
            {
                // Get the gutter shape from the overlying catch basin.
                int lintCatchBasinId = (int)gutterLinkFieldStartNode.GetValue(id);

                // For example, a link whose start node 40 exists in the data set gets the
                // CatchBasin GutterShape of element 40. A start node ID of 0 or less, or one not
                // in the data set, gives 0.
                if ((lintCatchBasinId > 0) && Manager.DomainDataSet.Exists(lintCatchBasinId))
                {
                    gutterLinkFieldGutterShape = Manager.DomainDataSet.FieldManager.DomainElementField("GutterShape", "Physical", "CatchBasin");
                    return (int)gutterLinkFieldGutterShape.GetValue(lintCatchBasinId);
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                return gutterLinkFieldGutterShape.GetValue(id);
            }
        }

        #endregion private methods


    }
}
