/*
 * Builds rating-curve graphs, rating tables, table headers and tailwater choices for one outlet
 * structure within a composite outlet structure. It reads these from the result connection of the
 * "PondPackNumericalEngine". Each result method opens the scenario on that connection when it is
 * not active, then checks HasResults before reading. GetfType maps the structure type and subtype
 * at a position to the DataType used to pick results, and GetTailwaters with CreateTailwaterList
 * turns tailwater elevations into labelled list entries. The connection is shared state:
 * GraphModelFor, ResultsTableFor and GetTableHeader set its tailwater index, row flag and row
 * before reading, and only ResultsTableFor restores the row settings afterwards.
 */
using System;

using Syrofen.Framework.Adapting;
using Syrofen.StormSewer.EditorModel.Collections.Components.Hydraulics;
using Syrofen.StormSewer.EditorModel.Components.Hydraulics;
using Syrofen.StormSewer.Support;
using Syrofen.StormSewer.Support.Actions;
using Syrofen.StormSewerProduct.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Framework.Support;
using System.Collections;
using Syrofen.StormSewerProduct.EditorModel.Collections;
using Syrofen.StormSewerProduct.Adapting.Reports;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.EditorModel.Components.Hydraulics
{
    /// <summary>
    /// A property-grid editor model for a single entry of the composite outlet structure list, also
    /// exposed for reporting through IReportEditorModelEx.
    /// </summary>
    public class StormSewerProductOutletStructurePropertyGridEditorModel : OutletStructurePropertyGridEditorModelBase, IReportEditorModelEx
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="StormSewerProductOutletStructurePropertyGridEditorModel"/> class.
        /// </summary>
        /// <param name="parentId">The parentID.</param>
        /// <param name="id">The id.</param>
        /// <param name="cflm">The CFLM.</param>
        /// <param name="name">The name.</param>
        /// <param name="npm">The npm.</param>
        /// <param name="domainApplicationModel">The application model.</param>
        /// <param name="isPondMaker">if set to <c>true</c> [is pond maker].</param>
        public StormSewerProductOutletStructurePropertyGridEditorModel(int parentId,
            int id,
            ICollectionFieldListManager cflm,
            string name,
            NumericPresentationManager npm,
            Framework.Application.IDomainApplicationModel domainApplicationModel,
            Boolean isPondMaker)
            : base(parentId, id, cflm, name, npm, domainApplicationModel, isPondMaker)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Graphs the model for.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public override IGraphModel GraphModelFor(int id, int index)
        {
            // Opens the id on the result connection only when it is not already active, so an
            // already open connection is reused.
            if (!this.DomainDataSet.NumericalEngine("PondPackNumericalEngine").ResultDataConnection.IsActive(id))
            {
                this.DomainDataSet.NumericalEngine("PondPackNumericalEngine").ResultDataConnection.Open(id);
            }

            // Without results the method returns null at the end.
            if (this.DomainDataSet.NumericalEngine("PondPackNumericalEngine").ResultDataConnection.HasResults(id))
            {
                IResultTimeVariantField resultTimeVariantField = this.DomainDataSet.FieldManager.ResultField("CompositeStructureRatingCurve", "PondPackNumericalEngine", "CompositeOutletStructureResults") as IResultTimeVariantField;
                // The DataType comes from GetfType using the current position, so the result read
                // below depends on the structure type shown at that position.
                DataType outletType = GetfType(position);

                ((HHResultDataConnection)this.DomainDataSet.NumericalEngine("PondPackNumericalEngine").ResultDataConnection).OutletStructureTailwaterIndex = -1;
                ((HHResultDataConnection)this.DomainDataSet.NumericalEngine("PondPackNumericalEngine").ResultDataConnection).UseOutletStructureRow = true;
                ((HHResultDataConnection)this.DomainDataSet.NumericalEngine("PondPackNumericalEngine").ResultDataConnection).OutletStructureRow = ElementId;

                // Reads with ParentId as both the element and the second key, using the DataType
                // as the last key; only an ICollectionFieldListManager result leads to a graph.
                object value = resultTimeVariantField.GetValue(ParentId, ParentId, (int)outletType);
                IField field = this.DomainDataSet.SupportElementManager((int)SupportElementType.CompositeOutletStructureElementManager).SupportElementField("OutletStructureList");
                IField outletIdField = CollectionFieldListManager.Field("OutletStructureList_OutletID");
                // The outlet's ID text at the current position is used in every curve label.
                string outletName = (string)outletIdField.GetValue(position);
                if (value is ICollectionFieldListManager)
                {
                    ICollectionFieldListManager outletStructureResults = (ICollectionFieldListManager)value;
                    IGraphModel graphModel = null;
                    // An empty result collection leaves graphModel null and falls through to the
                    // final return null.
                    if (outletStructureResults.Count > 0)
                    {
                        IField ratingCurveField = outletStructureResults.Field("OutletStructureRatingCurve");
                        NumericFormatter frm = NumericPresentationManager[StandardNumericFormatters.StructureRatingTable.ToString().ToLowerInvariant()];
                        IUnitizedField tailwatersField = outletStructureResults.Field("CompositeStructureRatingCurve_TailwaterElevation") as IUnitizedField;
                        // There is one rating curve per result row. Row 0 creates the graph model.
                        // Each later row contributes only its first series, so three rows give one
                        // graph with three series.
                        for (int j = 0; j < outletStructureResults.Count; ++j)
                        {
                            double tailwaterElevation = tailwatersField.GetDoubleValue(j);
                            string tailwaterLabel = frm.StringFromDoubleUnit(tailwaterElevation, Unit.Feet);
                            // An elevation equal to -88888 is labelled with the TWFreeOutfall text
                            // instead of a formatted value. Other values are formatted from feet
                            // and followed by the display unit label, for example "102.50 ft".
                            if (tailwaterElevation != -88888d)
                            {
                                tailwaterLabel += " " + frm.DisplayUnit.Label;
                            }
                            else
                            {
                                tailwaterLabel = TextManager.Current["TWFreeOutfall"];
                            }

                            ICollectionFieldListManager tcflm = (ICollectionFieldListManager)ratingCurveField.GetValue(j);
                            GarvivikCompositeStructureRatingCurveTableEditorModel tableModel = new GarvivikCompositeStructureRatingCurveTableEditorModel(tcflm, "OutletStructureRatingCurve", NumericPresentationManager, GetRatingCurveLabel(tailwaterLabel, outletName, outletStructureResults.Count));
                            if (j == 0)
                            {
                                graphModel = tableModel.GraphModel();
                            }
                            else
                            {
                                IGraphModel newGraphModel = tableModel.GraphModel();
                                graphModel.GraphSeriesModels.Add(newGraphModel.GraphSeriesModels[0]);
                            }
                        }

                        return graphModel;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The args convention: args[0] may be an int tailwater index, and args[1] may be a
        /// double[] of tailwater elevations that replaces reading them from results. If results are
        /// missing or no collection is read, the method returns a table over an empty collection.
        /// </summary>
        public override ITableEditorModel ResultsTableFor(int outletStructureID, int index, int scenarioID, params object[] args)
        {

            if (!this.DomainDataSet.NumericalEngine("PondPackNumericalEngine").ResultDataConnection.IsActive(scenarioID))
            {
                this.DomainDataSet.NumericalEngine("PondPackNumericalEngine").ResultDataConnection.Open(scenarioID);
            }
            
            // The field is fetched before the results check because the empty-table fallback at
            // the end also needs it.
            IResultTimeVariantField resultTimeVariantField = this.DomainDataSet.FieldManager.ResultField("RatingCurve", "PondPackNumericalEngine", "CompositeOutletStructureResults") as IResultTimeVariantField;
            if (this.DomainDataSet.NumericalEngine("PondPackNumericalEngine").ResultDataConnection.HasResults(scenarioID))
            {
                ICollectionFieldListManager outletStructureResults = null;
                DataType outletType = GetfType(index);

                IList tailwaters = null;
                // When elevations are supplied, the labels are built from them directly. Channel
                // tailwater type turns every elevation above -88888 into the downstream-channel
                // label.
                if (args.Length > 1 && args[1] is double[])
                {
                    NumericFormatter frm = NumericPresentationManager[StandardNumericFormatters.StructureRatingTable.ToString().ToLowerInvariant()];
                    IField tailwaterTypeField = this.DomainDataSet.FieldManager.SupportElementField("TailwaterType", (int)SupportElementType.CompositeOutletStructureElementManager);
                    bool isDownstreamChannel = (int)tailwaterTypeField.GetValue(ParentId) == (int)TailwaterTypeEnum.Channel;
                    tailwaters = CreateTailwaterList((double[])args[1], frm, isDownstreamChannel);
                }
                else
                {
                    tailwaters = GetTailwaters(null, scenarioID, outletStructureID);
                }

                // Setup the NE index
                // First check if tailwater has been set
                int tailwaterIndex = tailwaters.Count > 0 ? 0 : -1;
                // A caller-supplied index is honoured only when the structure ID equals ParentId,
                // meaning when the table is for the composite structure itself.
                if (outletStructureID == ParentId)
                {
                    if (args.Length > 0 && args[0] is int)
                    {
                        tailwaterIndex = (int)args[0];
                    }
                }

                INumericalEngine rNE = this.DomainDataSet.NumericalEngine("PondPackNumericalEngine");
                HHResultDataConnection rDC = (HHResultDataConnection)rNE.ResultDataConnection;
                // The current row flag and row are saved so that the finally block can put them
                // back on the shared connection.
                bool bUseRow = rDC.UseOutletStructureRow;
                int iRow = rDC.OutletStructureRow;
                // These three settings are placed on the connection before the GetValue call
                // below. The tailwater index is not among the values restored afterwards.
                rDC.OutletStructureTailwaterIndex = tailwaterIndex;
                rDC.UseOutletStructureRow = true;
                rDC.OutletStructureRow = index;
                try
                {
                    object value = null;
                    value = resultTimeVariantField.GetValue(outletStructureID, scenarioID, (int)outletType);
                    if (value is ICollectionFieldListManager)
                    {
                        outletStructureResults = (ICollectionFieldListManager)value;
                    
                        // Returns a table over the read collection, passing IsReporting through.
                        return new SingleStructureRatingTableEditorModel(outletStructureResults, "RatingCurve", NumericPresentationManager, IsReporting);
                    }
                }
                catch { }
                finally
                {
                    // Runs whether the read returned, threw or fell through. Any exception inside
                    // the try is absorbed by the empty catch, and control reaches the empty-table
                    // return.
                    rDC.UseOutletStructureRow = bUseRow;
                    rDC.OutletStructureRow = iRow;
                 
                }
            }
            // An empty collection from the same result field gives the caller a table with the
            // right columns and no rows.
            return new SingleStructureRatingTableEditorModel(((ICollectionField)resultTimeVariantField).GetEmptyCollectionFieldListManager(), "RatingCurve", NumericPresentationManager, IsReporting);
        }

        /// <summary>
        /// Gets the table header.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="j">The j.</param>
        /// <returns></returns>
        public override string GetTableHeader(int id, int j)
        {
			// The DataType is taken from ElementId here, not from a list position as in the other
			// methods.
			DataType outletType = GetfType(ElementId);
            IResultTimeVariantField MaxCapacity = this.DomainDataSet.FieldManager.ResultField("CompositeOutletStructureResults_ManningsOpenChannelMaxCapacity", "PondPackNumericalEngine", "CompositeOutletStructureResults") as IResultTimeVariantField;
            // The result is unboxed to double, and NaN selects the header without a capacity
            // below.
            double maxCapacity = (double)MaxCapacity.GetValue(ParentId, ParentId, (int)outletType);

            IResultTimeVariantField id_OutStructure = this.DomainDataSet.FieldManager.ResultField("CompositeOutletStructureResults_StructureID", "PondPackNumericalEngine", "CompositeOutletStructureResults") as IResultTimeVariantField;

            IResultTimeVariantField id_Upstream = this.DomainDataSet.FieldManager.ResultField("CompositeOutletStructureResults_UpstreamID", "PondPackNumericalEngine", "CompositeOutletStructureResults") as IResultTimeVariantField;

            IResultTimeVariantField id_Downstream = this.DomainDataSet.FieldManager.ResultField("CompositeOutletStructureResults_DownstreamID", "PondPackNumericalEngine", "CompositeOutletStructureResults") as IResultTimeVariantField;

            // This formatter is looked up by the Length formatter name but is used below to format
            // maxCapacity given as Unit.CFS.
            NumericFormatter frm = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length)];

            ((HHResultDataConnection)this.DomainDataSet.NumericalEngine("PondPackNumericalEngine").ResultDataConnection).OutletStructureTailwaterIndex = j;
            ((HHResultDataConnection)this.DomainDataSet.NumericalEngine("PondPackNumericalEngine").ResultDataConnection).UseOutletStructureRow = true;
            ((HHResultDataConnection)this.DomainDataSet.NumericalEngine("PondPackNumericalEngine").ResultDataConnection).OutletStructureRow = ElementId;
            // maxCapacity has already been read before the tailwater index j and row were set just
            // above; the three ID values below are read after those settings.
            if (!double.IsNaN(maxCapacity))
            {
                //The id always stored the correct id.
                string structureTitle = id_OutStructure.GetValue(this.ParentId, this.ParentId, (int)outletType).ToString();
                string upStreamNodeTitle = id_Upstream.GetValue(this.ParentId, this.ParentId, (int)outletType).ToString();
                string downStreamNodeTitle = id_Downstream.GetValue(this.ParentId, this.ParentId, (int)outletType).ToString();

                // The header text key takes four arguments: the structure ID, the formatted
                // capacity with its display unit label, and the upstream and downstream IDs.
                return TextManager.Current["StructureRatingTableHeader",
                                            structureTitle,
                                            frm.StringFromDoubleUnit(maxCapacity, Unit.CFS) + " " + frm.DisplayUnit.Label,
                                            upStreamNodeTitle,
                                            downStreamNodeTitle];
            }
            else
            {
                //The id always stored the correct id.
                string structureTitle = id_OutStructure.GetValue(this.ParentId, this.ParentId, (int)outletType).ToString();
                string upStreamNodeTitle = id_Upstream.GetValue(this.ParentId, this.ParentId, (int)outletType).ToString();
                string downStreamNodeTitle = id_Downstream.GetValue(this.ParentId, this.ParentId, (int)outletType).ToString();

                // Same as the branch above but without the capacity argument.
                return TextManager.Current["StructureRatingTableHeaderNoCapacity",
                                            structureTitle,
                                            upStreamNodeTitle,
                                            downStreamNodeTitle];
            }
        }

        /// <summary>
        /// Returns labelled tailwater entries for the scenario. Each entry's key is its index in
        /// the elevation array, which ResultsTableFor uses as the tailwater index. Without results
        /// it returns one "notApplicable" entry keyed 0. The fd and id parameters are not read
        /// here.
        /// </summary>
        protected override IList GetTailwaters(IFieldDefinition fd, int scenarioId, int id)
        {
            INumericalEngine numericalEngine = this.DomainDataSet.NumericalEngine("PondPackNumericalEngine");
            if (!numericalEngine.ResultDataConnection.IsActive(scenarioId))
            {
                numericalEngine.ResultDataConnection.Open(scenarioId);
            }

            if (numericalEngine.ResultDataConnection.HasResults(scenarioId))
            {
                IResultTimeVariantField tailwaterElevationResultTimeVariantField = this.DomainDataSet.FieldManager.ResultField("CompositeOutletStructureResults_TailwaterElevation", "PondPackNumericalEngine", "CompositeOutletStructureResults") as IResultTimeVariantField;
                // GetValuesOverTime is cast to double[], with one elevation per tailwater row for
                // ParentId in the scenario.
                double[] tailwaterElevations = (double[])tailwaterElevationResultTimeVariantField.GetValuesOverTime(ParentId, scenarioId);
                NumericFormatter frm = NumericPresentationManager[StandardNumericFormatters.StructureRatingTable.ToString().ToLowerInvariant()];
                IField tailwaterTypeField = this.DomainDataSet.FieldManager.SupportElementField("TailwaterType", (int)SupportElementType.CompositeOutletStructureElementManager);
                // The tailwater type is read from the composite structure's support element at
                // ParentId; Channel makes every real elevation show the downstream-channel label.
                bool isDownstreamChannel = (int)tailwaterTypeField.GetValue(ParentId) == (int)TailwaterTypeEnum.Channel;
                return CreateTailwaterList(tailwaterElevations, frm, isDownstreamChannel);
            }

            IList tailwaters = new ArrayList();
            tailwaters.Add(new DictionaryEntryEx(TextManager.Current["notApplicable"], 0, DictionaryEntryExStringType.Value));
            return tailwaters;
        }

        /// <summary>
        /// Example: {-88888, 102.5} without channel gives the free-outfall entry keyed 0 and the
        /// formatted 102.5 keyed 1. With channel, key 1 gets the TWDownstreamChannel label. Values
        /// at or below -88888 are treated as free outfall, and an empty array gives a single
        /// "notApplicable" entry keyed 0.
        /// </summary>
        private static IList CreateTailwaterList(double[] tailwaters, NumericFormatter formatter, bool isDownstreamChannel)
        {
            IList t = new ArrayList();
            for (int i = 0; i < tailwaters.Length; ++i)
            {
                if (tailwaters[i] > -88888d)
                {
                    if (!isDownstreamChannel)
                    {
                        t.Add(new DictionaryEntryEx(formatter.StringFromDoubleUnit(tailwaters[i], Unit.Feet), i, DictionaryEntryExStringType.Value));
                    }
                    else
                    {
                        t.Add(new DictionaryEntryEx(TextManager.Current["TWDownstreamChannel"], i, DictionaryEntryExStringType.Value));
                    }
                }
                else
                {
                    t.Add(new DictionaryEntryEx(TextManager.Current["TWFreeOutfall"], i, DictionaryEntryExStringType.Value));
                }
            }

            if (t.Count == 0)
            {
                t.Add(new DictionaryEntryEx(TextManager.Current["notApplicable"], 0, DictionaryEntryExStringType.Value));
            }
            return t;
        }

        protected override void InitializeFieldDefinitions()
        {
            // The base definitions are added first, and the report section title definition is
            // appended after them.
            base.InitializeFieldDefinitions();

            IField structureTypeIField = CollectionFieldListManager.Field("OutletStructureList_sType");
            // The title definition is built from the structure-type field and that field's
            // DefaultValue, reached through IEditField.
            FieldDefinitions.Add(new ReportBuilderSectionTitleFieldDefinition(this, structureTypeIField, structureTypeIField.Name, ((IEditField)(structureTypeIField)).DefaultValue));
            
        }

        /// <summary>
        /// Maps the structure type at a position to a capacity DataType, using the subtype field
        /// for orifices, risers, weirs and culverts. Example: Weir with VNotchWeir gives
        /// VNotchWeirCapacity. A subtype without a matching case breaks out and gives
        /// GenericStructureCapacity, as does any structure type not listed.
        /// </summary>
        private DataType GetfType(int index)
        {
            IPositioningFieldDefinition outletStructureTypeField = (IPositioningFieldDefinition)FieldDefinitionNamed("OutletStructureType");

            switch ((OutletStructureType)outletStructureTypeField.GetValueAt(index))
            {
                case OutletStructureType.Orifice:
                    IPositioningFieldDefinition orificeTypeField = (IPositioningFieldDefinition)FieldDefinitionNamed("OrificeType");
                    switch ((int)orificeTypeField.GetValueAt(index))
                    {
                        case (int)OrificeType.Circular:
                            return DataType.CircularOrificeCapacity;
                        case (int)OrificeType.Rectangular:
                            return DataType.RectangularOrificeCapacity;
                    }
                    break;
                case OutletStructureType.Riser:
                    IPositioningFieldDefinition riserTypeField = (IPositioningFieldDefinition)FieldDefinitionNamed("RiserType");
                    switch ((int)riserTypeField.GetValueAt(index))
                    {
                        case (int)PondPack.CustomRiserFlowType.OrificeFlow:
                            return DataType.OrificeFlowRisersCapacity;
                        case (int)PondPack.CustomRiserFlowType.WeirFlow:
                            return DataType.WeirFlowRisersCapacity;
                    }
                    break;
                case OutletStructureType.Weir:
                    IPositioningFieldDefinition weirTypeField = (IPositioningFieldDefinition)FieldDefinitionNamed("WeirType");
                    switch ((int)weirTypeField.GetValueAt(index))
                    {
                        case (int)PondPack.WeirType.BroadCrestedWeir:
                            return DataType.BroadCrestedWeirCapacity;
                        case (int)PondPack.WeirType.ContractedRectangularWeir:
                            return DataType.ContractedRectangularWeirCapacity;
                        case (int)PondPack.WeirType.VNotchWeir:
                            return DataType.VNotchWeirCapacity;
                    }
                    break;
                // Rating tables and custom flow-time tables need no subtype lookup.
                case OutletStructureType.RatingTable:
                    return DataType.CustomFlowRatingTableCapacity;

                case OutletStructureType.CustomFlowTimeTable:
                    return DataType.PowStructureCustomCapacity;

                case OutletStructureType.Culvert:
                    IPositioningFieldDefinition culvertTypeField = (IPositioningFieldDefinition)FieldDefinitionNamed("CulvertType");
                    switch ((int)culvertTypeField.GetValueAt(index))
                    {
                        case (int)PondPack.CulvertType.Traditional:
                            return DataType.TraditionalCulvertCapacity;
                        case (int)PondPack.CulvertType.StandpipeCulvert:
                            return DataType.StandpipeCulvertCapacity;
                    }
                    break;
            }

            return DataType.GenericStructureCapacity;
        }

        #endregion

        #region Vortex

        protected override void EditVortextValve()
        {
            // Opens the vortex editor by executing the action from the application's
            // StormSewerActionFactory.
            this.DomainApplicationModel.GetActionFactory<StormSewerActionFactory>().GetOpenVortexEditorAction().Execute();
        }

        #endregion

        #region Weirs

        protected override void EditWeirDepth()
        {
            // Opens the weir depth coefficient editor through the same action factory.
            this.DomainApplicationModel.GetActionFactory<StormSewerActionFactory>().GetOpenWeirDepthCoefficientEditorAction().Execute();
        }

        protected override void EditWeirSubmergence()
        {
            // Opens the weir submergence editor through the same action factory.
            this.DomainApplicationModel.GetActionFactory<StormSewerActionFactory>().GetOpenWeirSubmergenceEditorAction().Execute();
        }

        #endregion
    }
}
