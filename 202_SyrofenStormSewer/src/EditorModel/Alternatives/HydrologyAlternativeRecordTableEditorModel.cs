/*
 * Builds the hydrology alternative's record table and its printable report, and changes which
 * columns the table shows to suit a chosen runoff or loss method. When the field definitions are
 * set up, the base columns are built with the data set's product filter lifted. The result is
 * saved whole in AllColumnDefinitions and indexed by field name in ColumnDefinitionMap.
 * FilterColumns later rebuilds ColumnDefinitions from that data. For All it restores the saved
 * list; for any other method it takes the standard alternative columns plus a fixed, ordered set
 * of map entries. The map must be filled before any method-specific filter runs, because those
 * filters read their columns from it by name.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.StormSewer.Support.Alternatives;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.EditorModel.Alternatives
{
    /// <summary>
    /// Record table for hydrology alternatives whose visible column set can be switched per
    /// hydrology method while a full copy of the columns is kept for restoring.
    /// </summary>
    public class HydrologyAlternativeRecordTableEditorModel : StormSewerAlternativeRecordTableEditorModel
    {
        #region Fields

        /// <summary>
        /// Field-name lookup of every column built during field initialization; created lazily by
        /// ColumnDefinitionMap and never cleared, so it keeps the first definition stored for each
        /// name.
        /// </summary>
        private IDictionary<string, ColumnDefinition> m_columnDefinitionMap; 

        #endregion


        #region Construction

        /// <summary>
        /// Passes every dependency straight to the base; no column or map state is built here.
        /// </summary>
        public HydrologyAlternativeRecordTableEditorModel(ITableEditorModel tableEditorModel,
                                                          IAlternative alternative,
                                                          IDomainElementType domainElementType,
                                                          IModelingElementManager manager,
                                                          NumericPresentationManager npm,
                                                          UndoManager undoManager,
                                                          DomainElementEventChannel domainEventChannel,
                                                          IDomainProject project) :
            base(tableEditorModel, alternative, domainElementType, manager, npm, undoManager, domainEventChannel, project)
        {
        }

        #endregion


        #region StormSewerAlternativeReportEditorModel Overrides

        public override string ElementLabel
        {
            // The caption is the localized text looked up with ReportTypeKey as its key, so
            // renaming the key also changes which caption is found.
            get { return TextManager.Current[ReportTypeKey]; }
        }

        public override string ReportTypeKey
        {
            // Also returned by Name, so the report name, the text key and the element label key
            // are one string.
            get { return "HydrologyAlternativeRecordTableEditorModel"; }
        }

        public override string Name
        {
            get { return ReportTypeKey; }
        }

        /// <summary>
        /// Builds a one-section report for the alternative with the given id. The caption is
        /// localized from the domain element type's label, the id and the alternative's label. The
        /// generator and its single collection section both carry Name and that caption, and the
        /// section draws its rows from this editor model.
        /// </summary>
        public override IReportGenerator NewReportGenerator(int id)
        {
            // The label is read through the label field of this table's alternative type, so id must
            // identify an alternative of that type.
            IField iname = Manager.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Alternative, Alternative.AlternativeType().Id);
            // A non-string value here makes the cast throw; a null label passes through as null
            // into the caption text.
            string name = (string) iname.GetValue(id);
            string label = TextManager.Current["AlternativeEditorModelLabel", DomainElementType.Label, id.ToString(), name];
            // The generator receives the report name, caption, a literal 0 and the alternative id,
            // in that order.
            IReportGenerator generator = new XtraReportGenerator(Name, label, 0, id);
            // Passing this model makes the section read its columns and rows from whatever
            // ColumnDefinitions holds at that time, so a prior FilterColumns call shapes the
            // printed table.
            ITableReportSection section = new XtraReportCollectionSection(Name, label, generator, this);
            // Section layout: no page break before it, a fixed (non-flex) table with borders,
            // column widths counted in characters, wrapping of wide tables, and group headers both
            // used and displayed.
            section.AddPageBreak = false;
            section.IsFlexTable = false;
            section.UseBorders = true;
            section.UseColumnWidthInCharacters = true;
            section.UseGroupHeader = true;
            section.WrapTable = true;
            section.DisplayGroupHeader = true;
            // The section has to be registered on the generator, or the returned report would
            // contain no table.
            generator.ReportSections.Add(section);

            return generator;
        }


        /// <summary>
        /// Hands back the base FieldDefinitions list itself, not a copy.
        /// </summary>
        public override IList ReportFieldDefinitions()
        {
            return FieldDefinitions;
        }

        #endregion

        /// <summary>
        /// Rebuilds ColumnDefinitions in place for the chosen method. All restores the saved full
        /// set. Every other case starts from the standard alternative columns and then appends map
        /// entries in a fixed order, so the map must already hold each name the case uses, or the
        /// dictionary lookup throws KeyNotFoundException.
        /// </summary>
        public void FilterColumns(HydrologyColumnFilterType filterType)
        {
            // There is no default branch, so a filter type not listed below leaves the current
            // columns untouched.
            switch (filterType)
            {
                case HydrologyColumnFilterType.All:
                    // All is the only case that can trigger editor-model initialization by itself;
                    // the other cases assume the map was filled earlier.
                    InitializeAllColumnDefinitions();
                    break;
                case HydrologyColumnFilterType.fLoss:
                    InitializefLossColumnDefinitions();
                    break;
                case HydrologyColumnFilterType.GenericUH:
                    InitializeGenericUHColumnDefinitions();
                    break;
                case HydrologyColumnFilterType.GreenAmpt:
                    InitializeGreenAmptColumnDefinitions();
                    break;
                case HydrologyColumnFilterType.Groundwater:
                    InitializeGroundwaterColumnDefinitions();
                    break;
                case HydrologyColumnFilterType.Horton:
                    InitializeHortonColumnDefinitions();
                    break;
                case HydrologyColumnFilterType.ModifiedRational:
                    InitializeModifiedRationalColumnDefinitions();
                    break;
                case HydrologyColumnFilterType.RTKUH:
                    InitializeRTKUHColumnDefinitions();
                    break;
                case HydrologyColumnFilterType.SCSCN:
                    InitializeSCSCNColumnDefinitions();
                    break;
                case HydrologyColumnFilterType.SCSUH:
                    InitializeSCSUHColumnDefinitions();
                    break;
                case HydrologyColumnFilterType.SWMMRunoff:
                    InitializeSWMMRunoffColumnDefinitions();
                    break;
                case HydrologyColumnFilterType.InitialLossConstantFraction:
                    InitializeInitialLossConstantFractionColumnDefinitions();
                    break;
                case HydrologyColumnFilterType.InitialLossConstantLossRate:
                    InitializeInitialLossConstantLossRateColumnDefinitions();
                        break;
                case HydrologyColumnFilterType.ILSAX:
                        InitializeILSAXColumnDefinitions();
                        break;
                case HydrologyColumnFilterType.TimeArea:
                        InitializeTimeAreaColumnDefinitions();
                        break;
                case HydrologyColumnFilterType.RationalUK:
                        InitializeRationalMethodUKColumnDefinitins();
                        break;
            }
        }

        #region Overrides

        /// <summary>
        /// Builds the base field and column definitions, then records them for later filtering. The
        /// active product filter is cleared for the duration, so the full, unfiltered column set is
        /// what gets saved and mapped, and it is put back afterwards even if the base call throws.
        /// </summary>
        protected override void InitializeFieldDefinitionsImpl()
        {
            // The current value is kept so that the finally block can restore exactly what the
            // data set had before, including null.
            string currentProductFilter = Manager.DomainDataSet.DomainDataSetType().ActiveProductFilter;
            Manager.DomainDataSet.DomainDataSetType().ActiveProductFilter = null;
            try
            {
                // ColumnDefinitions is complete here and still unfiltered; everything below copies
                // from it.
                base.InitializeFieldDefinitionsImpl();
                // A new list is made on each run, so the saved full set always matches the latest
                // base initialization rather than piling up.
                AllColumnDefinitions = new ArrayList();
                for (int i = 0; i < ColumnDefinitions.Count; i++)
                {
                    ColumnDefinition cd = (ColumnDefinition)ColumnDefinitions[i];
                    AllColumnDefinitions.Add(cd);
                    // When two columns share a field name, only the first is mapped, and later
                    // ones stay reachable only through AllColumnDefinitions. The same applies
                    // across repeated runs, because the map is never cleared: for example, a
                    // second initialization keeps the first run's ColumnDefinition objects in the
                    // map.
                    if (!ColumnDefinitionMap.ContainsKey(cd.FieldDefinition.Name))
                    {
                        ColumnDefinitionMap.Add(cd.FieldDefinition.Name, cd);
                    }
                }               
               
            }
            finally
            {
                // Restoring in finally keeps the product filter from being left null for the rest
                // of the application when initialization fails.
                Manager.DomainDataSet.DomainDataSetType().ActiveProductFilter = currentProductFilter;
            }
        }


        #endregion

        #region Private

        /// <summary>
        /// Restores every saved column in its original order, then moves the runoff method, loss
        /// method and outflow node columns to positions 3, 4 and 5 as new definitions. The rest of
        /// the order is unchanged.
        /// </summary>
        private void InitializeAllColumnDefinitions()
        {
            // A null saved list means field initialization has not run yet; InitializeEditorModel
            // is called to trigger it before the copy.
            if (AllColumnDefinitions == null)
            {
                InitializeEditorModel();
            }

            // If initialization still produced no saved list, the current columns are left as they
            // are, and only the removal and inserts below apply.
            if (AllColumnDefinitions != null)
            {
                // Cleared first so that repeated calls do not duplicate columns.
                ColumnDefinitions.Clear();
                for (int i = 0; i < AllColumnDefinitions.Count; i++)
                {
                    ColumnDefinitions.Add(AllColumnDefinitions[i]);
                }
            }

           
            // Each removal drops at most the first matching column, so the inserts below leave
            // exactly one column per name, provided the saved list held at most one.
            RemoveColumnDefinition("RunoffMethodType");
            RemoveColumnDefinition("LossMethodType");
            RemoveColumnDefinition("Hydrologic_OutflowNode"); 

            // The inserts need at least three columns ahead of them after the removals. These are
            // fresh ColumnDefinition objects built from the field definitions with 15 as the
            // second argument, not the objects stored in the map.
            ColumnDefinitions.Insert(3, new ColumnDefinition(FieldDefinitionNamed("RunoffMethodType"), 15));
            ColumnDefinitions.Insert(4, new ColumnDefinition(FieldDefinitionNamed("LossMethodType"), 15));
            ColumnDefinitions.Insert(5, new ColumnDefinition(FieldDefinitionNamed("Hydrologic_OutflowNode"), 15));
            
        }

        /// <summary>
        /// Linear scan for the first column whose field definition has the given name. A name that
        /// is not present is silently ignored, and later duplicates are left in place.
        /// </summary>
        private void RemoveColumnDefinition(string fieldName)
        {
            int index = -1;
            for (int i = 0; i < ColumnDefinitions.Count; i++)
            {
                if (((ColumnDefinition)ColumnDefinitions[i]).FieldDefinition.Name == fieldName)
                {
                    index = i;
                    break;
                }
            }
            // index stays -1 when nothing matched, so the list is not touched in that case.
            if (index > -1)
            {
                ColumnDefinitions.RemoveAt(index);
            }
        }


        /// <summary>
        /// Only show the filtered columns
        /// </summary>

        private void InitializefLossColumnDefinitions()
        {
            // Every method-specific filter clears the list, adds the standard alternative columns,
            // and then appends its own columns, so these appear after the standard set.
            ColumnDefinitions.Clear();
            // Called the same way, with false, by every method-specific filter.
            InitializeStandardAlternativeFieldDefinitions(false);

            // The lookups use the dictionary indexer, so a name absent from the map throws
            // KeyNotFoundException instead of skipping the column.
            ColumnDefinitions.Add(ColumnDefinitionMap["RunoffMethodType"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["LossMethodType"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_OutflowNode"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_UseScaledArea"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_Area"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["fLossType_fLoss"]);
        }

        /// <summary>
        /// Generic unit hydrograph view: the common method and outflow columns, plus the unit
        /// hydrograph method, convolution time step and curve. It has no area column, only the
        /// scaled-area switch.
        /// </summary>
        private void InitializeGenericUHColumnDefinitions()
        {
            ColumnDefinitions.Clear();
            InitializeStandardAlternativeFieldDefinitions(false);

            ColumnDefinitions.Add(ColumnDefinitionMap["RunoffMethodType"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["LossMethodType"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_OutflowNode"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_UseScaledArea"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["UnitHydrographMethodType"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["GenericUnitHydrographType_ConvolutionTimeStep"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["GenericUnitHydrographCurve"]);
        }

        /// <summary>
        /// Green–Ampt view: the common columns and area, followed by moisture deficit, capillary
        /// suction and Ks in that order.
        /// </summary>
        private void InitializeGreenAmptColumnDefinitions()
        {
            ColumnDefinitions.Clear();
            InitializeStandardAlternativeFieldDefinitions(false);

            ColumnDefinitions.Add(ColumnDefinitionMap["RunoffMethodType"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["LossMethodType"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_OutflowNode"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_UseScaledArea"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_Area"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["GreenAndAmptType_MoistureDeficit"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["GreenAndAmptType_CapillarySuction"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["GreenAndAmptType_Ks"]);
        }
        
        /// <summary>
        /// Groundwater view has no area or scaled-area columns. After the three common columns come
        /// the aquifer, receiving node and the groundwater and surface-water flow coefficients and
        /// exponents.
        /// </summary>
        private void InitializeGroundwaterColumnDefinitions()
        {
            ColumnDefinitions.Clear();
            InitializeStandardAlternativeFieldDefinitions(false);

            ColumnDefinitions.Add(ColumnDefinitionMap["RunoffMethodType"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["LossMethodType"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_OutflowNode"]);

            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_AquiferName"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_ReceivingNode"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_ApplyGroundWater"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_SurfaceElevation"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_GroundwaterFlowCoefficient"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_GroundwaterFlowExponent"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_SurfWaterFlowCoefficient"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_SurfWaterFlowExponent"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_SurfGwInteractionCoeff"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_FixedSurfWaterDepth"]);
        }

        /// <summary>
        /// Horton view: the common columns and area, followed by fc, fo, K, initial abstraction and
        /// maximum volume.
        /// </summary>
        private void InitializeHortonColumnDefinitions()
        {
            ColumnDefinitions.Clear();
            InitializeStandardAlternativeFieldDefinitions(false);

            ColumnDefinitions.Add(ColumnDefinitionMap["RunoffMethodType"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["LossMethodType"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_OutflowNode"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_UseScaledArea"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_Area"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["GenericHortonType_fc"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["GenericHortonType_fo"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["GenericHortonType_K"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["GenericHortonType_InitialAbstraction"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["GenericHortonType_MaxVolume"]);

        }

        /// <summary>
        /// Modified rational view omits the loss method column. It shows area, the
        /// time-of-concentration compute type, value and data list, and the rational C coefficient.
        /// </summary>
        private void InitializeModifiedRationalColumnDefinitions()
        {
            ColumnDefinitions.Clear();
            InitializeStandardAlternativeFieldDefinitions(false);

            ColumnDefinitions.Add(ColumnDefinitionMap["RunoffMethodType"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_OutflowNode"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_UseScaledArea"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_Area"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["TcComputeType"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_TimeOfConcentration"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["TcDataList"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["RationalMethodType_RationalCCoefficient"]);
        }

        /// <summary>
        /// Same columns as the modified rational view except that the last column is Cv instead of
        /// the rational C coefficient.
        /// </summary>
        private void InitializeRationalMethodUKColumnDefinitins()
        {
            ColumnDefinitions.Clear();
            InitializeStandardAlternativeFieldDefinitions(false);

            ColumnDefinitions.Add(ColumnDefinitionMap["RunoffMethodType"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_OutflowNode"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_UseScaledArea"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_Area"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["TcComputeType"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_TimeOfConcentration"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["TcDataList"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_Cv"]);
        }

        /// <summary>
        /// Here the unit hydrograph method column comes before scaled area and area, unlike the SCS
        /// unit hydrograph view, where it follows them.
        /// </summary>
        private void InitializeRTKUHColumnDefinitions()
        {
            ColumnDefinitions.Clear();
            InitializeStandardAlternativeFieldDefinitions(false);

            ColumnDefinitions.Add(ColumnDefinitionMap["RunoffMethodType"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["LossMethodType"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_OutflowNode"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["UnitHydrographMethodType"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_UseScaledArea"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_Area"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["RTKUnitHydrographType_RTKSetID"]);
        }

        /// <summary>
        /// SCS curve number view: the common columns and area, followed by the area definition
        /// type, CN and the subarea collection.
        /// </summary>
        private void InitializeSCSCNColumnDefinitions()
        {
            ColumnDefinitions.Clear();
            InitializeStandardAlternativeFieldDefinitions(false);

            ColumnDefinitions.Add(ColumnDefinitionMap["RunoffMethodType"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["LossMethodType"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_OutflowNode"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_UseScaledArea"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_Area"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["AreaDefinitionType"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["ScsCnType_CN"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["SubareaCollection"]);
        }

        /// <summary>
        /// SCS unit hydrograph view: the common columns and area, the unit hydrograph method, the
        /// time-of-concentration columns, and then the SCS unit hydrograph type, shape factor and
        /// dimensionless hydrograph id.
        /// </summary>
        private void InitializeSCSUHColumnDefinitions()
        {
            ColumnDefinitions.Clear();
            InitializeStandardAlternativeFieldDefinitions(false);

            ColumnDefinitions.Add(ColumnDefinitionMap["RunoffMethodType"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["LossMethodType"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_OutflowNode"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_UseScaledArea"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_Area"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["UnitHydrographMethodType"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["TcComputeType"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_TimeOfConcentration"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["TcDataList"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["ScsUnitHydrographMethodType"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["TriangularType_ShapeFactor"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["DimensionlessUnitHydrographType_DimensionlessUnitHydrographID"]);
        }

        /// <summary>
        /// SWMM runoff view has no area or scaled-area columns. After the three common columns come
        /// the width, slope, impervious percentages, Manning's n and depression storage pairs,
        /// percent routed and subarea routing.
        /// </summary>
        private void InitializeSWMMRunoffColumnDefinitions()
        {
            ColumnDefinitions.Clear();
            InitializeStandardAlternativeFieldDefinitions(false);

            ColumnDefinitions.Add(ColumnDefinitionMap["RunoffMethodType"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["LossMethodType"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_OutflowNode"]);

            ColumnDefinitions.Add(ColumnDefinitionMap["EpaSwmmRunoffMethodType_CharacteristicWidth"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["EpaSwmmRunoffMethodType_Slope"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["EpaSwmmRunoffMethodType_PercentImpervious"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["EpaSwmmRunoffMethodType_ManningsNImpervious"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["EpaSwmmRunoffMethodType_ManningsNPervious"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["EpaSwmmRunoffMethodType_DepressionStorageImpervious"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["EpaSwmmRunoffMethodType_DepressionStoragePervious"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["EpaSwmmRunoffMethodType_ZeroPercentImpervious"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["EpaSwmmRunoffMethodType_PercentRouted"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["SubareaRouting"]);
        }

        /// <summary>
        /// Differs from the constant loss rate view only in its last column, ConstantLossFraction.
        /// </summary>
        private void InitializeInitialLossConstantFractionColumnDefinitions()
        {
            ColumnDefinitions.Clear();
            InitializeStandardAlternativeFieldDefinitions(false);

            ColumnDefinitions.Add(ColumnDefinitionMap["RunoffMethodType"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["LossMethodType"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_OutflowNode"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["InitialLoss"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["ConstantLossFraction"]);
        }

        private void InitializeInitialLossConstantLossRateColumnDefinitions()
        {
            ColumnDefinitions.Clear();
            InitializeStandardAlternativeFieldDefinitions(false);

            ColumnDefinitions.Add(ColumnDefinitionMap["RunoffMethodType"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["LossMethodType"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_OutflowNode"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["InitialLoss"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["ConstantLossRate"]);
        }

        /// <summary>
        /// ILSAX view omits the loss method, scaled area and area columns. It shows subareas,
        /// moisture condition, pervious cover definition and the user-defined rainfall depths, fc,
        /// fo and K.
        /// </summary>
        private void InitializeILSAXColumnDefinitions()
        {
            ColumnDefinitions.Clear();
            InitializeStandardAlternativeFieldDefinitions(false);

            ColumnDefinitions.Add(ColumnDefinitionMap["RunoffMethodType"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_OutflowNode"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["SubareaCollection"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["ILSAXMethodType_MoistureCondition"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["ILSAXPerviousCoverDefinitionType"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["UserDefinedType_AMC1RainfallDepth"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["UserDefinedType_AMC2RainfallDepth"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["UserDefinedType_AMC3RainfallDepth"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["UserDefinedType_AMC4RainfallDepth"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["UserDefinedType_fc"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["UserDefinedType_fo"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["UserDefinedType_K"]);
        }

        /// <summary>
        /// Time–area view shows the time–area method columns first, then the columns of every loss
        /// method together, so one table covers whichever loss method each row uses. The loss
        /// method column sits after area here rather than second.
        /// </summary>
        private void InitializeTimeAreaColumnDefinitions()
        {
            ColumnDefinitions.Clear();
            InitializeStandardAlternativeFieldDefinitions(false);

            ColumnDefinitions.Add(ColumnDefinitionMap["RunoffMethodType"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_OutflowNode"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["TimeAreaMethodType"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["TimeAreaMethodCollection"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["AreaDefinitionType"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_UseScaledArea"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_Area"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["LossMethodType"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["fLossType_fLoss"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["GreenAndAmptType_CapillarySuction"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["GreenAndAmptType_Ks"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["GreenAndAmptType_MoistureDeficit"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["GenericHortonType_fc"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["GenericHortonType_fo"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["GenericHortonType_InitialAbstraction"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["GenericHortonType_K"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["GenericHortonType_MaxVolume"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["InitialLoss"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["ConstantLossFraction"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["RunoffCoefficientType_RunoffCoefficient"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["ConstantLossRate"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["ScsCnType_CN"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["SubareaCollection"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["TcComputeType"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["Hydrologic_TimeOfConcentration"]);
            ColumnDefinitions.Add(ColumnDefinitionMap["TcDataList"]);
        }

        /// <summary>
        /// Lazily creates the map on first access. The capacity is only a sizing hint taken from
        /// the current column count; the map grows past it as needed.
        /// </summary>
        private IDictionary<string, ColumnDefinition>  ColumnDefinitionMap
        {
            get
            {
                if (m_columnDefinitionMap == null)
                {
                    m_columnDefinitionMap = new Dictionary<string, ColumnDefinition>(ColumnDefinitions.Count);
                }
                return m_columnDefinitionMap;
            }
        }

        /// <summary>
        /// Full, unfiltered column list saved by InitializeFieldDefinitionsImpl. It is null until
        /// that method runs, which InitializeAllColumnDefinitions checks for.
        /// </summary>
        private IList AllColumnDefinitions { get; set; }

        #endregion
    }
}
