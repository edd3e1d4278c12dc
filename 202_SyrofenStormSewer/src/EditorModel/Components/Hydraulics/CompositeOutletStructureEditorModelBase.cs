/*
 * Provides the shared editor model for a composite outlet structure element. It builds the
 * property-grid field definitions, filters them down to those that fit the chosen headwater and
 * tailwater types, and assembles a printable report for one element. InitializeFieldDefinitions
 * registers each field definition once. FilteredFieldDefinitions and NewReportGenerator then look
 * those definitions up by name and read the current element's values to decide which ones to show.
 * The graph list, the default selection, the tailwater choice field and the report graphs all open
 * the numerical engine's result connection for the element when it is not active, then branch on
 * whether results exist. Derived classes supply graphs, result tables, range updates,
 * per-structure editor models and drawing picks through the abstract members.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

using Steema.TeeChart.Drawing;

using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Grid.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Reporting;
using Syrofen.Framework.Windows.Forms.Steema.Components;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;

using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Forms;

using Syrofen.Mapping.Support;

using Syrofen.StormSewer.Adapting;
using Syrofen.StormSewer.EditorModel.Collections.Components.Channels;
using Syrofen.StormSewer.EditorModel.Collections.Components.Hydraulics;

using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.EditorModel.Components.Hydraulics
{
    /// <summary>
    /// Base editor model registered under the CompositeOutletStructureElementManager support
    /// element type. It keeps field setup, filtering and reporting here and leaves graph models,
    /// results tables, range updates and drawing picks to derived classes.
    /// </summary>
    [TypeConverter(typeof(ElementEditorModelTypeConverter))]
    [DefaultProperty("Label")]
	public abstract class CompositeOutletStructureEditorModelBase : StormSewerComponentElementEditorModelBase, IGraphableOutletStructureWithTable
	{
        #region Private member variables
        private bool m_boolIsReporting;
		/// <summary>
		/// Re-entrancy guard for HandleValueSet, read and written through IsCommitting. It is true
		/// only while the items-changed notification is being raised.
		/// </summary>
		private bool m_boolCommitting;
		/// <summary>
		/// Pick tool held for derived classes through the SelectionSinglePick property; this class
		/// only stores it.
		/// </summary>
		private SelectionSinglePick m_selectionSinglePick;

        /// <summary>
        /// Pond-maker flag taken from the constructor. GetRatingCurveLabel checks it to drop the
        /// tailwater elevation from the label when there is a single rating curve.
        /// </summary>
        private bool m_boolIsPondMaker;
        /// <summary>
        /// Handler passed in at construction; it is only handed on to derived classes through
        /// PondMakerHandler.
        /// </summary>
        private IPondMakerHandler m_pondMakerHandler;
        #endregion

        #region Constructors

        // The derived editor models (the storm-sewer product's composite outlet structure editor
        // model) pass the pond maker flag and handler, kept for IsPondMaker and PondMakerHandler.
        protected CompositeOutletStructureEditorModelBase(IModelingElementManager manager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel, IDomainProject project, bool isPondMaker, IPondMakerHandler pondMakerHandler)
            : base("CompositeOutletStructureEditorModel", (int)SupportElementType.CompositeOutletStructureElementManager, manager, npm, channel, undomanager, aapplicationmodel, project)
        {
            m_boolIsPondMaker = isPondMaker;
            m_pondMakerHandler = pondMakerHandler;
        }

        /// <summary>
        /// Builds the model through the other constructor first, so the pond-maker values are
        /// stored before Position is moved to the element with the given id.
        /// </summary>
        protected CompositeOutletStructureEditorModelBase(int id, IModelingElementManager manager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel, IDomainProject project, bool isPondMaker, IPondMakerHandler pondMakerHandler)
            : this(manager, npm, channel, undomanager, aapplicationmodel, project, isPondMaker, pondMakerHandler)
        {
            this.Position = InitializePositionFromID(id);
        }

        #endregion

        #region Interface IGraphableOutletStructureWithTable Implementations

        /// <summary>
        /// Returns the graph model for one graph type. The index is the Value of an entry from
        /// GetGraphTypeList: 0 for elevation-flow and 1 to 6 for the channel graphs.
        /// NewReportGenerator treats a null result as no graph for that type.
        /// </summary>
        public abstract IGraphModel GraphModelFor (int id, int index);

        /// <summary>
        /// NewReportGenerator calls this with graph index 0 and passes the position of one computed
        /// tailwater elevation as the extra argument, so it gets one rating table per tailwater
        /// elevation.
        /// </summary>
        public abstract ITableEditorModel ResultsTableFor(int elementID, int index, int scenarioID, params object[] args);

        #endregion

        #region Abstract Methods

        /// <summary>
        /// Called from FilterHeadwaterFields when the headwater type is Pond, just before the
        /// headwater range fields are listed. In that case the minimum and maximum are read-only
        /// through GetHeadwaterRangeReadOnly.
        /// </summary>
        protected abstract void UpdateHeadwaterRange(int elementId);

        /// <summary>
        /// Tailwater counterpart, called from FilterTailwaterFields when the interconnected pond
        /// type is Link. Its minimum and maximum are then read-only through GetICPMRangeReadOnly.
        /// </summary>
        protected abstract void UpdateTailwaterRange(int ElementId);

        /// <summary>
        /// Creates the property-grid model for one entry of the OutletStructureList collection.
        /// NewReportGenerator asks each of these models for its own report sections and appends
        /// them.
        /// </summary>
        protected abstract OutletStructurePropertyGridEditorModelBase NewOutletStructurePropertyGridEditorModel(int elementID, int index, ICollectionFieldListManager cflm, string name, NumericPresentationManager npm, IDomainApplicationModel aapplicationModel);

        /// <summary>
        /// Starts a drawing pick that fills the named field. The type ids limit what can be picked,
        /// and the callback, when not null, decides from the picked element id whether the pick is
        /// accepted.
        /// </summary>
        protected abstract void DoSelectionSinglePick(string astringFieldname, GenericGetOneObjectWithOneParameterEventHandler<int, bool> elementValidationCallback, params int[] avalidTypeIds);

        /// <summary>
        /// Supplies the choice list for the tailwater-elevation field built by
        /// GetTailwaterFieldDefinition.
        /// </summary>
        protected abstract IList GetTailwaters(IFieldDefinition fd, int id);

        /// <summary>
        /// Runs from the edit command attached to the StoreEQTWTableType_EQTWTableID field
        /// definition.
        /// </summary>
        protected abstract void EditEQTW();

        /// <summary>
        /// Runs from the edit command attached to the ChannelCatalogType_CatalogConduitID field
        /// definition.
        /// </summary>
        protected abstract void EditCatalogConduit();

        /// <summary>
        /// Selection-ended handler for pond picks, with the SelectionEndedEventHandler signature;
        /// this class does not subscribe it anywhere.
        /// </summary>
        protected abstract void PondSelectionSinglePick_SelectionEnded(object sender, SelectionEndedEventArgs e);

        /// <summary>
        /// Selection-ended handler for tailwater pond picks, with the same signature; this class
        /// does not subscribe it anywhere either.
        /// </summary>
        protected abstract void PondTWSelectionSinglePick_SelectionEnded(object sender, SelectionEndedEventArgs e);

        #endregion

		#region Event relays

		/// <summary>
		/// Raised through OnSelectionEnded, which passes on the pick's event arguments unchanged.
		/// </summary>
		public event SelectionEndedEventHandler SelectionEnded;

		/// <summary>
		/// Raised through OnSelectionStarted with empty event arguments.
		/// </summary>
		public event EventHandler SelectionStarted;
		
		#endregion

		#region IReportEditorModel Members
        /// <summary>
        /// Builds the report for one element in this order: details, headwater, headwater spot
        /// elevations, tailwater (depending on its type), tolerance settings, then each outlet
        /// structure's own sections. When results exist it finishes with rating tables and graphs.
        /// The branches read field values at the model's current position, which is why the element
        /// is selected first.
        /// </summary>
        public override IReportGenerator NewReportGenerator(int elementId)
		{	
			// Narrows the model to this single element and resets the position, so the binding
			// field definitions read below return this element's values.
			this.ElementIds.Clear();
			this.ElementIds.Add(elementId);
			this.InitializePosition();

			// The title combines the localized element type name with the element label. The
			// active scenario id and the element id are handed to the generator.
			IReportGenerator reportGenerator = new XtraReportGenerator(this.Name, TextManager.Current["ReportTitle", TextManager.Current[StandardSupportElementTypeName.GetStandardSupportElementTypeName(this.ElementTypeID)], ElementLabel], this.Manager.DomainDataSet.ScenarioManager.ActiveScenarioID, elementId);			
    
			IReportSection topSection = new XtraReportSection("ElementDetailsSection", TextManager.Current["ElementDetailsSection"], reportGenerator);
			topSection.FieldDefinitions.Add(this.FieldDefinitionNamed("Label"));
			topSection.FieldDefinitions.Add(this.FieldDefinitionNamed("Notes"));
            reportGenerator.ReportSections.Add(topSection);
    
            IReportSection headwaterSection = new XtraReportSection("HeadwaterSection", TextManager.Current["HeadwaterSection"], reportGenerator);
            // The headwater type decides the extra fields. UserDefined lists minimum, step and
            // maximum. Pond adds the pond, then minimum, maximum and step. Any other value leaves
            // only the type in this section.
            IBindingFieldDefinition headwaterType = this.BindingFieldDefinitionNamed("HeadwaterType");
            headwaterSection.FieldDefinitions.Add(headwaterType);
            switch((int)headwaterType.Value)
            {
                case ((int)HeadwaterTypeEnum.UserDefined):
                    headwaterSection.FieldDefinitions.Add(this.FieldDefinitionNamed("UserDefinedType_Minimum"));
                    headwaterSection.FieldDefinitions.Add(this.FieldDefinitionNamed("UserDefinedType_Step"));
                    headwaterSection.FieldDefinitions.Add(this.FieldDefinitionNamed("UserDefinedType_Maximum"));
                    break;
                case ((int)HeadwaterTypeEnum.Pond):
                    headwaterSection.FieldDefinitions.Add(this.FieldDefinitionNamed("UsePondType_Pond"));
                    headwaterSection.FieldDefinitions.Add(this.FieldDefinitionNamed("UserDefinedType_Minimum"));
                    headwaterSection.FieldDefinitions.Add(this.FieldDefinitionNamed("UserDefinedType_Maximum"));
                    headwaterSection.FieldDefinitions.Add(this.FieldDefinitionNamed("UserDefinedType_Step"));
                    break;
            }
            reportGenerator.ReportSections.Add(headwaterSection);

            // The headwater spot elevations table is added whatever the headwater type. The cast
            // expects the SpotElevationsHW definition registered in InitializeFieldDefinitions to
            // be a collection definition.
            ITableReportSection spotElevationsHwSection = new XtraReportCollectionSection("SpotElevationsHW", TextManager.Current["SpotElevationsHW"], reportGenerator, (ICollectionFieldDefinition)this.FieldDefinitionNamed("SpotElevationsHW"));
            spotElevationsHwSection.UseBorders = true;
            spotElevationsHwSection.UseColumnWidthInCharacters = true;
            spotElevationsHwSection.UseGroupHeader = true;
            reportGenerator.ReportSections.Add(spotElevationsHwSection);


			// Unlike the headwater section, the tailwater section is added to the report inside
			// each case. For KnownWS, WSvAreaKnown and any unlisted value it never appears in the
			// report.
			IReportSection tailwaterSection = new XtraReportSection("TailwaterSection", TextManager.Current["TailwaterSection"], reportGenerator);
            IBindingFieldDefinition tailwaterType = this.BindingFieldDefinitionNamed("TailwaterType");
            tailwaterSection.FieldDefinitions.Add(tailwaterType);
            switch((int)tailwaterType.Value)
            {
                case ((int)TailwaterTypeEnum.NoTailwater):
                    reportGenerator.ReportSections.Add(tailwaterSection);
                    break;
                case ((int)TailwaterTypeEnum.Channel):
                    IBindingFieldDefinition downstreamChannelType = this.BindingFieldDefinitionNamed("DownstreamChannelType");
                    tailwaterSection.FieldDefinitions.Add(downstreamChannelType);
                    reportGenerator.ReportSections.Add(tailwaterSection);
                    // This runs after the section was already added to the report. A field added
                    // here still shows, because the report holds the same section object. Only the
                    // catalog channel type adds the conduit id.
                    switch((int)downstreamChannelType.Value)
                    {
                        case ((int)DownstreamChannelTypeEnum.ChannelCatalogType):
                            tailwaterSection.FieldDefinitions.Add(this.FieldDefinitionNamed("ChannelCatalogType_CatalogConduitID"));
                            break;
                    }
                    break;
                case ((int)TailwaterTypeEnum.InterconnectedPonds):
                    tailwaterSection.FieldDefinitions.Add(this.FieldDefinitionNamed("InterconnectedPondsType_Minimum"));
                    tailwaterSection.FieldDefinitions.Add(this.FieldDefinitionNamed("InterconnectedPondsType_Step"));
                    tailwaterSection.FieldDefinitions.Add(this.FieldDefinitionNamed("InterconnectedPondsType_Maximum"));
                    reportGenerator.ReportSections.Add(tailwaterSection);
                    // The tailwater spot elevations table appears only for the interconnected
                    // ponds tailwater type.
                    ITableReportSection spotElevationsTwSection = new XtraReportCollectionSection("SpotElevationsTW", TextManager.Current["SpotElevationsTW"], reportGenerator, (ICollectionFieldDefinition)this.FieldDefinitionNamed("SpotElevationsTW"));
                    spotElevationsTwSection.UseBorders = true;
                    spotElevationsTwSection.UseColumnWidthInCharacters = true;
                    spotElevationsTwSection.UseGroupHeader = true;
                    reportGenerator.ReportSections.Add(spotElevationsTwSection);
                    break;
                case ((int)TailwaterTypeEnum.ConstantTailwater):
                    tailwaterSection.FieldDefinitions.Add(this.FieldDefinitionNamed("ConstantTailwaterType_ConstantTailwater"));
                    reportGenerator.ReportSections.Add(tailwaterSection);
                    break;
                case ((int)TailwaterTypeEnum.KnownWS):
                case ((int)TailwaterTypeEnum.WSvAreaKnown):
                    break;
            }
    
            // The tolerance section is always added, with the same seven fields that
            // FilterOutletStructureTolerances lists.
            IReportSection tsSection = new XtraReportSection("TailwaterSettings", TextManager.Current["TailwaterSettings"], reportGenerator);
            tsSection.FieldDefinitions.Add(this.FieldDefinitionNamed("CompositeOutletStructure_MaxIterations"));
            tsSection.FieldDefinitions.Add(this.FieldDefinitionNamed("CompositeOutletStructure_MinHwTol"));
            tsSection.FieldDefinitions.Add(this.FieldDefinitionNamed("CompositeOutletStructure_MaxHwTol"));
            tsSection.FieldDefinitions.Add(this.FieldDefinitionNamed("CompositeOutletStructure_MinTwTol"));
            tsSection.FieldDefinitions.Add(this.FieldDefinitionNamed("CompositeOutletStructure_MaxTwTol"));
            tsSection.FieldDefinitions.Add(this.FieldDefinitionNamed("CompositeOutletStructure_MinQTol"));
            tsSection.FieldDefinitions.Add(this.FieldDefinitionNamed("CompositeOutletStructure_MaxQTol"));
            reportGenerator.ReportSections.Add(tsSection);

            // Reads this element's outlet structure collection. For each index, in collection
            // order, a per-structure editor model generates its own report, and those sections are
            // appended to this report.
            IField f = SupportElementField("OutletStructureList");
            ICollectionFieldListManager osCollectionFieldlistManager = (ICollectionFieldListManager)f.GetValue(elementId);
            for (int sectionIndex = 0; sectionIndex < osCollectionFieldlistManager.Count; ++sectionIndex)
            {
                OutletStructurePropertyGridEditorModelBase editorModel = NewOutletStructurePropertyGridEditorModel(elementId, sectionIndex, osCollectionFieldlistManager,
                    "OutletStructureList", this.NumericPresentationManager, this.Project.ProjectManager.ApplicationModel as IDomainApplicationModel);
				IReportGenerator generator = editorModel.NewReportGenerator(sectionIndex);

                reportGenerator.ReportSections.AddRange(generator.ReportSections);
            }
            
            // Makes every section added so far use the generator's element id. The results-table
            // and graph sections added later set this flag one by one.
            for(int sectionIndex = 0; sectionIndex < reportGenerator.ReportSections.Count; ++sectionIndex)
            {
                reportGenerator.ReportSections[sectionIndex].UseGeneratorElementId = true;
            }

            // GetGraphTypeList returns a single None entry with value -1 when the element has no
            // results. A first entry with a value above -1 therefore means results exist and
            // graphs are added. Example: no results gives [None:-1], so showGraphs stays false.
            IList al = GetGraphTypeList();
            bool showGraphs = false;
            if((al.Count > 0) && (int)((DictionaryEntryEx)al[0]).Value > -1)
            {
                showGraphs = true;
            }

            if(showGraphs)
            {
                // Start graphs on a new page
                reportGenerator.ReportSections[reportGenerator.ReportSections.Count - 1].AddPageBreak = true;
        
                // Want numbers in working display units not storage units
				IResultTimeVariantField field = (IResultTimeVariantField)this.Manager.DomainDataSet.FieldManager.ResultField("CompositeOutletStructureResults_TailwaterElevation", "PondPackNumericalEngine", "CompositeOutletStructureResults");
                ((IUnitizedField)field).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(this.NumericPresentationManager[StandardNumericFormatters.Elevation.ToString().ToLowerInvariant()].DisplayUnit);
                // Holds one tailwater elevation per computed rating curve, already in the
                // elevation display unit because the working unit was set just above. An empty
                // array adds no results tables.
                double[] values = (double[])field.GetValuesOverTime(elementId, elementId);
                NumericFormatter formatter = this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation)];
				
        
                // Entry position i equals its graph type value, because GetGraphTypeList adds
                // entries 0 to 6 in order, so i is passed as the graph index. Example: a channel
                // tailwater with three computed tailwater elevations can yield seven graphs, and
                // entry 0 alone adds three results tables ahead of its graph.
                for(int i = 0; i < al.Count; ++i)
                {
                    DictionaryEntryEx entryex = (DictionaryEntryEx)al[i];
                    IGraphModel model = GraphModelFor(elementId, i);
                    if(model != null)
                    {
                        // The graph section is created here but added only after any tables for
                        // this entry, so the rating tables come before the elevation-flow graph.
                        IGraphReportSection graphReportSection = new XtraReportGraphSection("GraphSection", entryex.ToString(), reportGenerator, ChartType.Line, GraphModelFor(i), false);
                        graphReportSection.GraphWidth = 500;
                        graphReportSection.Scale = true;
                        graphReportSection.UseGeneratorElementId = true;
            
                        // Rating tables are added only for the first graph type, the
                        // elevation-flow entry.
                        if(i == 0)
                        {
                            for(int j = 0; j < values.Length; ++j)
                            {
                                string formattedString = "";
                                // A value of exactly -88888 is shown with the TWFreeOutfall text
                                // instead of a number. Any other value is formatted in the display
                                // unit, with the unit label appended after a space.
                                if(values[j] == -88888d)
                                {
                                    formattedString = TextManager.Current["TWFreeOutfall"];
                                }
                                else
                                {
                                    formattedString = formatter.StringFromDoubleUnit(values[j], formatter.DisplayUnit);
                                    formattedString = formattedString + " " + formatter.DisplayUnit.Label;
                                }

                                //Add outlet structure number to rating curve string.
                                formattedString = GetRatingCurveLabel(formattedString, ElementLabel, osCollectionFieldlistManager.Count);
                                
                                // j, the position of this tailwater elevation, goes through the
                                // extra argument so the derived class can return the table for
                                // that rating curve.
                                ITableEditorModel resultsTable = this.ResultsTableFor(elementId, i, elementId, j);
                                ICollectionReportSection resultsTableReportSection = new XtraReportCollectionSection("ResultsTable_" + i.ToString(),
                                TextManager.Current["CompositeRatingTableTitle", formattedString], reportGenerator, resultsTable);
                                
                                // The group header uses Tahoma at 9.5 points, left aligned, and is
                                // displayed above a wrapped, bordered table.
                                resultsTableReportSection.GroupHeaderSettings.UseCustomFont = true;
                                resultsTableReportSection.GroupHeaderSettings.FontFamilyName = "Tahoma";
                                resultsTableReportSection.GroupHeaderSettings.FontSize = (float)9.5;
                                resultsTableReportSection.GroupHeaderSettings.TextAlignment = ColumnDefinitionHorizontalAlignment.Left;

                                resultsTableReportSection.UseGeneratorElementId = true;
                                resultsTableReportSection.UseBorders = true;
                                resultsTableReportSection.UseColumnWidthInCharacters = true;
                                resultsTableReportSection.UseGroupHeader = true;
                                resultsTableReportSection.DisplayGroupHeader = true;
                                resultsTableReportSection.WrapTable = true;
                                reportGenerator.ReportSections.Add(resultsTableReportSection);
                            }
                        }
                        // Added whenever the graph model is not null, after any rating tables for
                        // this entry.
                        reportGenerator.ReportSections.Add(graphReportSection);
                    }
                }
            }

            return reportGenerator;
		}
        #endregion

        /// <summary>
        /// Returns the field definitions to show for the current element: id, label and notes
        /// first, then headwater, tailwater and tolerance fields. The three virtual filters append
        /// to the same list in place, so derived classes can change any group by overriding its
        /// filter.
        /// </summary>
        public virtual IList FilteredFieldDefinitions()
        {
			// The capacity is only a starting size; the filters add fewer or more entries
			// depending on the chosen types.
			IList list = new ArrayList(this.FieldDefinitions.Count);

            list.Add(this.FieldDefinitionNamed("ElementID"));
            list.Add(this.FieldDefinitionNamed("Label"));
			list.Add(this.FieldDefinitionNamed("Notes"));

            // The call order fixes the display order: headwater fields come before tailwater
            // fields, and tolerances come last.
            FilterHeadwaterFields(list);
            FilterTailwaterFields(list);
            FilterOutletStructureTolerances(list);

			return list;
        }

        public IList GetGraphTypeList()
        {
            return this.GetGraphTypeList(this.ElementId);
        }

        /// <summary>
        /// Lists the graphs available for an element as DictionaryEntryEx items whose Value is the
        /// graph index used by GraphModelFor. Without results, or for id -1, the list holds only a
        /// None entry with value -1. With results it starts with elevation-flow (0), and a channel
        /// tailwater adds six channel graphs (1 to 6) labeled with the downstream conduit's label.
        /// </summary>
        public IList GetGraphTypeList(int id)
        {
			IList graphTypeList = new ArrayList(6);

            // The result connection is opened on demand so that HasResults below can be asked.
            if(!this.Manager.DomainDataSet.NumericalEngine("PondPackNumericalEngine").ResultDataConnection.IsActive(id))
            {
                this.Manager.DomainDataSet.NumericalEngine("PondPackNumericalEngine").ResultDataConnection.Open(id);
            }

            if((id == -1) || (!this.Manager.DomainDataSet.NumericalEngine("PondPackNumericalEngine").ResultDataConnection.HasResults(id)))
            {
                graphTypeList.Add(new DictionaryEntryEx(TextManager.Current["hfm.None"], -1, DictionaryEntryExStringType.DisplayString));
            }
            else
            {
                graphTypeList.Add(new DictionaryEntryEx(TextManager.Current["OutletStructureElevFlow"], 0, DictionaryEntryExStringType.DisplayString));

                IField tailwaterTypeField = this.SupportElementField("TailwaterType");
                if((TailwaterTypeEnum)tailwaterTypeField.GetValue(this.ElementId) == TailwaterTypeEnum.Channel)
                {
                    // The downstream conduit id is read through a reference field. Its display
                    // label comes from the Label field of the Conduit modeling element type.
                    ReferenceField downstreamChannelFlowTypeField = new SupportReferenceField(this.SupportElementField("ChannelCatalogType_CatalogConduitID") as IEditField);
                    int channelId = (int)downstreamChannelFlowTypeField.GetValue(this.ElementId);
                    IField labelField = this.Manager.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Conduit, 0);
                    string channelLabel = (string)labelField.GetValue(channelId);
                    graphTypeList.Add(new DictionaryEntryEx(TextManager.Current["channelCrossSectionGraphDC", channelLabel], 1, DictionaryEntryExStringType.DisplayString));
                    graphTypeList.Add(new DictionaryEntryEx(TextManager.Current["channelElevFlowDC", channelLabel], 2, DictionaryEntryExStringType.DisplayString));
                    graphTypeList.Add(new DictionaryEntryEx(TextManager.Current["channelElevFlowAreaDC", channelLabel], 3, DictionaryEntryExStringType.DisplayString));
                    graphTypeList.Add(new DictionaryEntryEx(TextManager.Current["channelElevTopWidthDC", channelLabel], 4, DictionaryEntryExStringType.DisplayString));
                    graphTypeList.Add(new DictionaryEntryEx(TextManager.Current["channelElevVelocityDC", channelLabel], 5, DictionaryEntryExStringType.DisplayString));
                    graphTypeList.Add(new DictionaryEntryEx(TextManager.Current["channelElevWettedPerimDC", channelLabel], 6, DictionaryEntryExStringType.DisplayString));
                }
            }
            return graphTypeList;
        }

        /// <summary>
        /// Convenience overload for the element the model currently points at.
        /// </summary>
        public IGraphModel GraphModelFor(int index)
        {
            return this.GraphModelFor(this.ElementId, index);
        }

        /// <summary>
        /// Convenience overload that passes the current element id for both ids and no extra
        /// arguments.
        /// </summary>
        public ITableEditorModel ResultsTableFor(int index)
        {
            return this.ResultsTableFor(this.ElementId, index, this.ElementId);
        }

        /// <summary>
        /// Fills in the ChoiceField for TW Elevation selection with Tailwater Series
        /// </summary>
        /// <returns></returns>
        public IBindingFieldDefinition GetTailwaterFieldDefinition(int id)
        {
            // Builds a pick-only elevation choice field whose choices come from GetTailwaters,
            // opening the result connection if needed. With results, the initial value is 0 when
            // at least one tailwater elevation was computed and -1 otherwise; without results it
            // is -1. Apart from that value, both branches configure the definition the same way.
            INumericalEngine engine = this.Manager.DomainDataSet.NumericalEngine("PondPackNumericalEngine");

            if(!engine.ResultDataConnection.IsActive(id))
            {
                engine.ResultDataConnection.Open(id);
            }

            // The result field is fetched in both branches, because its storage unit is the unit
            // given to the choice definition.
            IResultTimeVariantField resultField = (IResultTimeVariantField)this.Manager.DomainDataSet.FieldManager.ResultField("CompositeOutletStructureResults_TailwaterElevation", "PondPackNumericalEngine", "CompositeOutletStructureResults");
            if(engine.ResultDataConnection.HasResults(id))
            {
                ((IUnitizedField)resultField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(this.NumericPresentationManager[StandardNumericFormatters.Elevation.ToString().ToLowerInvariant()].DisplayUnit);
                // Only the length of this array is used, to choose the initial value 0 or -1.
                double[] tailwaterElevations = (double[])resultField.GetValuesOverTime(id, id);

                TailwaterField resultTailwaterField = new TailwaterField();
                if(tailwaterElevations.Length > 0)
                {
                    resultTailwaterField.SetValue(id, 0);
                }
                else
                {
                    resultTailwaterField.SetValue(id, -1);
                }

                // The definition's default is -1 and its values are formatted with the elevation
                // formatter.
                UnitizedChoiceDomainFieldDefinition resultsTailwaterElevationFieldDefinition = new UnitizedChoiceDomainFieldDefinition(this, resultTailwaterField, resultTailwaterField.Name, -1, UnitConversionManager.Current.UnitAt(((IUnitizedField)resultField).StorageUnitIndex), this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation)]);
                resultsTailwaterElevationFieldDefinition.ChoiceDisplayMember = "Key";
			    resultsTailwaterElevationFieldDefinition.ChoiceValueMember = "Value";
                resultsTailwaterElevationFieldDefinition.PickOnly = true;
                resultsTailwaterElevationFieldDefinition.ChoicesDelegate = new ChoicesDelegate(GetTailwaters);
                resultsTailwaterElevationFieldDefinition.SupportsNoPositionChoicesDelegate = true;

                return resultsTailwaterElevationFieldDefinition;
            }
            else
            {
                TailwaterField resultTailwaterField = new TailwaterField();
                resultTailwaterField.SetValue(this.ElementId, -1);
                UnitizedChoiceDomainFieldDefinition resultsTailwaterElevationFieldDefinition = new UnitizedChoiceDomainFieldDefinition(this, resultTailwaterField, resultTailwaterField.Name, -1, UnitConversionManager.Current.UnitAt(((IUnitizedField)resultField).StorageUnitIndex), this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation)]);
                resultsTailwaterElevationFieldDefinition.ChoiceDisplayMember = "Key";
				resultsTailwaterElevationFieldDefinition.ChoiceValueMember = "Value";
                resultsTailwaterElevationFieldDefinition.PickOnly = true;
                resultsTailwaterElevationFieldDefinition.ChoicesDelegate = new ChoicesDelegate(GetTailwaters);
                resultsTailwaterElevationFieldDefinition.SupportsNoPositionChoicesDelegate = true;

                return resultsTailwaterElevationFieldDefinition;
            }
        }

        public int DefaultSelection()
		{
			return this.DefaultSelection(this.ElementId);
		}

        /// <summary>
        /// Return 0 indicating Grid or -1 indicating None.
        /// </summary>
        /// <returns></returns>
        public int DefaultSelection(int id)
		{
            // Opens the result connection if needed, then returns -1 when the element has no
            // results and 0 otherwise.
            if(!this.Manager.DomainDataSet.NumericalEngine("PondPackNumericalEngine").ResultDataConnection.IsActive(id))
            {
                this.Manager.DomainDataSet.NumericalEngine("PondPackNumericalEngine").ResultDataConnection.Open(id);
            }

            if(!this.Manager.DomainDataSet.NumericalEngine("PondPackNumericalEngine").ResultDataConnection.HasResults(id))
            {
                return -1;
            }
			return 0;
		}

		#region Public Properties

		public bool IsReporting
		{
			get { return this.m_boolIsReporting; }
			set { this.m_boolIsReporting = value; }
		}

		/// <summary>
		/// Returns an empty string for element id 0 without reading any field. Otherwise it reads
		/// the Label modeling element field for the current element.
		/// </summary>
		public override string ElementLabel
		{
			get
			{
				if (this.ElementId == 0)
					return string.Empty;

				IField fullLabelField = this.ModelingElementField("Label");
				return (string)fullLabelField.GetValue(this.ElementId);
			}
		}

		#endregion
		
		#region Protected Virtual Methods

        /// <summary>
        /// Get the fields listed if they meet the requirements.
        /// </summary>
        /// <param name="fields"></param>
        protected virtual void FilterTailwaterFields(IList fields)
        {
            // Appends the tailwater type, then the fields that belong to its value. Channel adds
            // the channel type and, for catalog channels, conduit id, invert and slope.
            // Interconnected ponds adds the pond type, range, spot elevations, the EQTW choice
            // and, when EQTW is chosen, the table id. Constant, known water surface and
            // elevation-flow-area add one field each.
            IBindingFieldDefinition tailwaterType = this.BindingFieldDefinitionNamed("TailwaterType");
            fields.Add(tailwaterType);

            switch ((TailwaterTypeEnum)tailwaterType.Value)
            {
                case TailwaterTypeEnum.NoTailwater:
                    break;
                case TailwaterTypeEnum.Channel:
                    IBindingFieldDefinition downstreamChannelType = this.BindingFieldDefinitionNamed("DownstreamChannelType");
                    fields.Add(downstreamChannelType);
                    switch ((int)downstreamChannelType.Value)
                    {
                        case ((int)DownstreamChannelTypeEnum.ChannelCatalogType):
                            fields.Add(this.FieldDefinitionNamed("ChannelCatalogType_CatalogConduitID"));
                            fields.Add(this.FieldDefinitionNamed("ChannelCatalogType_ChannelInvertElevation"));
                            fields.Add(this.FieldDefinitionNamed("ChannelCatalogType_ChannelSlope"));
                            break;
                    }
                    break;
                case TailwaterTypeEnum.InterconnectedPonds:
                    IBindingFieldDefinition interconnectedPondType = this.BindingFieldDefinitionNamed("InterconnectedPondType");
                    fields.Add(interconnectedPondType);
                    switch ((InterconnectedPondTypeEnum)interconnectedPondType.Value)
                    {
                        case InterconnectedPondTypeEnum.None:
                            fields.Add(this.FieldDefinitionNamed("InterconnectedPondsType_Minimum"));
                            fields.Add(this.FieldDefinitionNamed("InterconnectedPondsType_Step"));
                            fields.Add(this.FieldDefinitionNamed("InterconnectedPondsType_Maximum"));
                            break;
                        // For Link, UpdateTailwaterRange runs before the range fields are listed.
                        // The range is then listed as minimum, maximum, step instead of minimum,
                        // step, maximum.
                        case InterconnectedPondTypeEnum.Link:
                            fields.Add(this.FieldDefinitionNamed("UsePondOutfallType_PondOutfallID"));
                            this.UpdateTailwaterRange(this.ElementId);
                            fields.Add(this.FieldDefinitionNamed("InterconnectedPondsType_Minimum"));
                            fields.Add(this.FieldDefinitionNamed("InterconnectedPondsType_Maximum"));
                            fields.Add(this.FieldDefinitionNamed("InterconnectedPondsType_Step"));
                            break;
                    }
                    // These two fields are added for every interconnected pond type, including
                    // values the inner switch does not list.
                    fields.Add(this.FieldDefinitionNamed("SpotElevationsTW"));
					fields.Add(this.FieldDefinitionNamed("StormEQTW"));

                    IBindingFieldDefinition stormEQTWBinding = this.BindingFieldDefinitionNamed("StormEQTW");
                    // The EQTW table id is listed only when the StormEQTW value equals EQTW.
                    if ((int)stormEQTWBinding.Value == (int)TailwaterUsingEQTWEnum.EQTW)
                    {
                    	fields.Add(this.FieldDefinitionNamed("StoreEQTWTableType_EQTWTableID"));
                    }
                    break;
                case TailwaterTypeEnum.ConstantTailwater:
                    fields.Add(this.FieldDefinitionNamed("ConstantTailwaterType_ConstantTailwater"));
                    break;
                case TailwaterTypeEnum.KnownWS:
                    fields.Add(this.FieldDefinitionNamed("BoundaryElevationFlowCurve"));
                    break;
                case TailwaterTypeEnum.WSvAreaKnown:
                    fields.Add(this.FieldDefinitionNamed("EQAChannelCurve"));
                    break;
            }
        }

        /// <summary>
        /// Return a list of headwater related fields.
        /// </summary>
        /// <param name="fields"></param>
        protected virtual void FilterHeadwaterFields(IList fields)
        {
            // Appends the headwater type and its fields, and always the headwater spot elevations.
            // For Pond, the pond is listed and UpdateHeadwaterRange runs before the range fields,
            // which are then listed as minimum, maximum, step.
            IBindingFieldDefinition headwaterType = this.BindingFieldDefinitionNamed("HeadwaterType");
            fields.Add(headwaterType);

            switch ((int)headwaterType.Value)
            {
                case ((int)HeadwaterTypeEnum.UserDefined):
                    fields.Add(this.FieldDefinitionNamed("UserDefinedType_Minimum"));
                    fields.Add(this.FieldDefinitionNamed("UserDefinedType_Step"));
                    fields.Add(this.FieldDefinitionNamed("UserDefinedType_Maximum"));
                    break;
                case ((int)HeadwaterTypeEnum.Pond):
                    fields.Add(this.FieldDefinitionNamed("UsePondType_Pond"));
                    this.UpdateHeadwaterRange(this.ElementId);
                    fields.Add(this.FieldDefinitionNamed("UserDefinedType_Minimum"));
                    fields.Add(this.FieldDefinitionNamed("UserDefinedType_Maximum"));
                    fields.Add(this.FieldDefinitionNamed("UserDefinedType_Step"));
                    break;
            }

            //Spot elevations field available in both headwater types.
            fields.Add(this.FieldDefinitionNamed("SpotElevationsHW"));
        }

        /// <summary>
        /// Appends the seven iteration and tolerance fields in a fixed order, the same order the
        /// report's tolerance section uses.
        /// </summary>
        protected virtual void FilterOutletStructureTolerances(IList fields)
        {
            fields.Add(this.FieldDefinitionNamed("CompositeOutletStructure_MaxIterations"));
            fields.Add(this.FieldDefinitionNamed("CompositeOutletStructure_MinHwTol"));
            fields.Add(this.FieldDefinitionNamed("CompositeOutletStructure_MaxHwTol"));
            fields.Add(this.FieldDefinitionNamed("CompositeOutletStructure_MinTwTol"));
            fields.Add(this.FieldDefinitionNamed("CompositeOutletStructure_MaxTwTol"));
            fields.Add(this.FieldDefinitionNamed("CompositeOutletStructure_MinQTol"));
            fields.Add(this.FieldDefinitionNamed("CompositeOutletStructure_MaxQTol"));
        }
		#endregion
        #region Protected Methods

        /// <summary>
        /// Registers every field definition the model can show, each once. The filters and the
        /// report later find definitions by name, so any name passed to FieldDefinitionNamed or
        /// BindingFieldDefinitionNamed must be registered here. Range bounds get read-only
        /// delegates, pick fields get choice delegates and select-from-drawing commands, and
        /// collections get edit commands.
        /// </summary>
        protected override void InitializeFieldDefinitions()
		{
            IField field = null;

            field = this.ModelingElementField("ElementID");
            // The element id is read-only. Each follow-up line configures the last definition in
            // the list, so it must come directly after its Add.
            this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;

            this.FieldDefinitions.Add(this.NewLabelFieldDefinition(this));
            this.FieldDefinitions.Add(this.NewNotesFieldDefinition(this));

            field = this.SupportElementField("HeadwaterType");
            this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, field as IEnumeratedField));

            field = this.SupportElementField("UserDefinedType_Minimum");
            // Only the minimum and maximum, not the step, become read-only when the headwater type
            // is Pond.
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue, this.NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(GetHeadwaterRangeReadOnly);

            field = this.SupportElementField("UserDefinedType_Step");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue, this.NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));

            field = this.SupportElementField("UserDefinedType_Maximum");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue, this.NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(GetHeadwaterRangeReadOnly);

            IDomainElementManager pondManager = this.Manager.DomainDataSet.DomainElementManager((int)Syrofen.Domain.DomainElementType.PondElementManager);
            field = this.SupportElementField("UsePondType_Pond");
            // Choices come from HandlePondList, which offers only the current pond or a none
            // entry. The select-from-drawing command runs SelectPond.
            this.FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue));
            (this.FieldDefinitions[this.FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceDisplayMember = "Key";
            (this.FieldDefinitions[this.FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceValueMember = "Value";
            (this.FieldDefinitions[this.FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).PickOnly = true;
            (this.FieldDefinitions[this.FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoicesDelegate = new ChoicesDelegate(this.HandlePondList);
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["selectFromDrawing"], new SimpleCommand(this.SelectPond)));

            field = this.SupportElementField("SpotElevationsHW");
            // Collection definitions start with an empty collection list manager; the edit command
            // opens EditHWSpotElevations.
            this.FieldDefinitions.Add(new CollectionDomainFieldDefinition(field.Name, typeof(SpotElevationsHWCollectionTableEditorModel), this, this.NumericPresentationManager, field, field.Name, (field as ICollectionField).GetEmptyCollectionFieldListManager()));
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["Edit"], new SimpleCommand(this.EditHWSpotElevations)));

            field = this.SupportElementField("SpotElevationsHWCount");
            IField sehwCountField = this.SupportElementField("SpotElevationsHWCount");
            // Count fields are plain domain definitions with a default of 0.
            this.FieldDefinitions.Add(new DomainFieldDefinition(this, sehwCountField, sehwCountField.Name, 0));

            field = this.SupportElementField("TailwaterType");
            this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, field as IEnumeratedField));

            field = this.SupportElementField("DownstreamChannelType");
            this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, field as IEnumeratedField));

            field = this.SupportElementField("ChannelCatalogType_CatalogConduitID");
            // The conduit choice is built from the catalog conduit support element manager, using
            // the project's element identifier format. Its edit command runs the abstract
            // EditCatalogConduit.
            this.FieldDefinitions.Add(Syrofen.Framework.Adapting.ChoiceFieldDefinitionFactory.New(field.Name, this, field, this.Manager.DomainDataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager), this.Project.Options.ElementIdentifierFormat));
			((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["edit"], new SimpleCommand(this.EditCatalogConduit)));

            field = this.SupportElementField("ChannelCatalogType_ChannelInvertElevation");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, field as IEditField, this.NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));

            field = this.SupportElementField("ChannelCatalogType_ChannelSlope");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, field as IEditField, this.NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));

            field = this.SupportElementField("InterconnectedPondType");
            this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, field as IEnumeratedField, true));

            field = this.SupportElementField("UsePondOutfallType_PondOutfallID");
            // Choices come from HandleTWPondList. The select-from-drawing command runs
            // SelectTWPond, which accepts ponds and outfalls and validates outfalls.
            this.FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue));
            (this.FieldDefinitions[this.FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceDisplayMember = "Key";
            (this.FieldDefinitions[this.FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceValueMember = "Value";
            (this.FieldDefinitions[this.FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).PickOnly = true;
            (this.FieldDefinitions[this.FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoicesDelegate = new ChoicesDelegate(this.HandleTWPondList);
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["selectFromDrawing"], new SimpleCommand(this.SelectTWPond)));

            field = this.SupportElementField("InterconnectedPondsType_Minimum");
            // Minimum and maximum are read-only when the interconnected pond type is Link; the
            // step stays editable.
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue, this.NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(GetICPMRangeReadOnly);

            field = this.SupportElementField("InterconnectedPondsType_Step");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue, this.NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));

            field = this.SupportElementField("InterconnectedPondsType_Maximum");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue, this.NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate(GetICPMRangeReadOnly);

            field = this.SupportElementField("SpotElevationsTW");
            this.FieldDefinitions.Add(new CollectionDomainFieldDefinition(field.Name, typeof(SpotElevationsTWCollectionTableEditorModel), this, this.NumericPresentationManager, field, field.Name, (field as ICollectionField).GetEmptyCollectionFieldListManager()));
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["Edit"], new SimpleCommand(this.EditTWSpotElevations)));

            field = this.SupportElementField("SpotElevationsTWCount");
            this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));

            field = this.SupportElementField("StormEQTW");
            this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, field as IEnumeratedField, true));

            // The table id field is wrapped in a SupportReferenceField before use. Its choices
            // come from GetEQTWSeriesList, and its edit command runs the abstract EditEQTW.
            field = new SupportReferenceField(this.SupportElementField("StoreEQTWTableType_EQTWTableID") as IEditField);
            this.FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue));
            (this.FieldDefinitions[this.FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceDisplayMember = "Key";
            (this.FieldDefinitions[this.FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoiceValueMember = "Value";
            (this.FieldDefinitions[this.FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).PickOnly = true;
            (this.FieldDefinitions[this.FieldDefinitions.Count - 1] as ChoiceDomainFieldDefinition).ChoicesDelegate = new ChoicesDelegate(this.GetEQTWSeriesList);
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["edit"], new SimpleCommand(this.EditEQTW)));

            field = this.SupportElementField("ConstantTailwaterType_ConstantTailwater");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue, this.NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));

            field = this.SupportElementField("BoundaryElevationFlowCurve");
            this.FieldDefinitions.Add(new CollectionDomainFieldDefinition(field.Name, typeof(ElevationFlowChannelCurveTableEditorModel), this, this.NumericPresentationManager, field, field.Name, (field as ICollectionField).GetEmptyCollectionFieldListManager()));
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["edit"], new SimpleCommand(this.EditElevFlow)));

            field = this.SupportElementField("BoundaryElevationFlowCurveCount");
            this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));

            field = this.SupportElementField("EQAChannelCurve");
            // The field's Label is changed before its definition is built.
            field.Label = "ElevationFlowAreaCurve";
            this.FieldDefinitions.Add(new CollectionDomainFieldDefinition(field.Name, typeof(EQAChannelCurveTableEditorModel), this, this.NumericPresentationManager, field, field.Name, (field as ICollectionField).GetEmptyCollectionFieldListManager()));
            ((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["edit"], new SimpleCommand(this.EditEQAChannel)));

            field = this.SupportElementField("EQAChannelCurveCount");
            this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));

            field = this.SupportElementField("CompositeOutletStructure_MaxIterations");
            // Maximum iterations gets a plain definition with no numeric formatter; each tolerance
            // below is unitized with its field type's formatter.
            this.FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue));

            field = this.SupportElementField("CompositeOutletStructure_MinTwTol");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue, this.NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));

            field = this.SupportElementField("CompositeOutletStructure_MaxTwTol");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue, this.NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));

            field = this.SupportElementField("CompositeOutletStructure_MinHwTol");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue, this.NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));

            field = this.SupportElementField("CompositeOutletStructure_MaxHwTol");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue, this.NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));

            field = this.SupportElementField("CompositeOutletStructure_MinQTol");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue, this.NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));

            field = this.SupportElementField("CompositeOutletStructure_MaxQTol");
            this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue, this.NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
        }

		/// <summary>
		/// Only forwards to the base handler.
		/// </summary>
		protected override void HandleElementsChanged(object asender, DomainElementsChangedEventArgs e)
		{
			base.HandleElementsChanged(asender, e);
		}

		/// <summary>
		/// After the base handles the value, raises one ItemsModified notification with an empty
		/// item list. IsCommitting stops a nested HandleValueSet during that notification from
		/// raising a second one. The finally block clears the flag even if a listener throws, so
		/// later edits still notify.
		/// </summary>
		protected override void HandleValueSet(FieldDefinitionBase afielddefinitionbase)
		{
            base.HandleValueSet(afielddefinitionbase);
            if (!this.IsCommitting)
            {
                this.IsCommitting = true;

                try
                {
                    this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));
                }
                finally
                {
                    this.IsCommitting = false;
                }
            }
		}

        /// <summary>
        /// Chooses the rating-curve label. With one rating curve and IsPondMaker true, the
        /// tailwater elevation is dropped and only the structure label is used; otherwise both
        /// appear. NewReportGenerator passes the number of outlet structures as the count.
        /// </summary>
        protected string GetRatingCurveLabel(string twElevation, string structureLabel, int ratingCurveCount)
        {
            string ratingCurveLabel = TextManager.Current["TWSeriesLabelWithStructureLabel", twElevation, structureLabel];
            if (ratingCurveCount == 1 && IsPondMaker)
            {
                ratingCurveLabel = TextManager.Current["TWSeriesLabelForPondMaker", structureLabel];
            }

            return ratingCurveLabel;
        }

        protected bool IsPondMaker
        {
            get { return m_boolIsPondMaker; }
        }

        protected IPondMakerHandler PondMakerHandler
        {
            get { return m_pondMakerHandler; }
        }

        /// <summary>
        /// Returns the index of the field definition associated with this guid.  Will not throw an error if it is not found.
        /// Instead, the index 0 will be returned, because an error would be worthless at this stage.
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        protected int IndexForGuid(ICollectionFieldListManager outletStructureCollection, string guid)
        {
            // Searches the stored OutletStructureList_Guid values in index order and returns the
            // first match. A miss and an empty collection both give 0, so a caller cannot tell a
            // miss from a match at the first position.
            IField guidsField = outletStructureCollection.Field("OutletStructureList_Guid");
            for (int i = 0; i < outletStructureCollection.Count; ++i)
            {
                string storedGuid = (string)guidsField.GetValue(i);
                if (storedGuid == guid)
                {
                    return i;
                }
            }

            return 0;
        }

		/// <summary>
		/// Overload with no validation callback; SelectPond uses it, so any pond that can be picked
		/// is accepted.
		/// </summary>
		protected virtual void DoSelectionSinglePick(string astringFieldname, params int[] avalidTypeIds)
		{
            this.DoSelectionSinglePick(astringFieldname, null, avalidTypeIds);
		}

		/// <summary>
		/// Raises SelectionStarted only when there is at least one subscriber.
		/// </summary>
		protected void OnSelectionStarted()
		{
			if(SelectionStarted != null)
			{
				SelectionStarted(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Raises SelectionEnded only when there is at least one subscriber.
		/// </summary>
		protected void OnSelectionEnded(SelectionEndedEventArgs e)
		{
			if(SelectionEnded != null)
			{
				SelectionEnded(this, e);
			}
		}
		
		protected bool IsCommitting
		{
			get
			{
				return this.m_boolCommitting;
			}
			set
			{
				this.m_boolCommitting = value;
			}
		}

        protected SelectionSinglePick SelectionSinglePick
        {
            get{return this.m_selectionSinglePick;}
            set {this.m_selectionSinglePick = value;}
        }

        #region Editors

        /// <summary>
        /// Opens the headwater spot elevations in a modal generic collection editor tied to this
        /// element. The element label comes from the Label field of this support element type.
        /// EditTWSpotElevations does the same for SpotElevationsTW with its own help id.
        /// </summary>
        protected void EditHWSpotElevations()
        {
            CollectionDomainFieldDefinition cdfd = this.FieldDefinitionNamed("SpotElevationsHW") as CollectionDomainFieldDefinition;

            GenericCollectionEditorFormModel gcefm = new GenericCollectionEditorFormModel(cdfd.Name, this, cdfd, "", this.ElementId, ElementTypeID, cdfd);
            gcefm.DomainElementTypeName = "";
            gcefm.DomainElementId = this.ElementId;
            gcefm.DomainElementTypeId = ElementTypeID;
            IField labelField = this.Manager.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.SupportElement, ElementTypeID);
            gcefm.DomainElementLabel = (string)labelField.GetValue(this.ElementId);
            gcefm.SetHelpId("60020");

            GenericCollectionEditorForm gcef = new GenericCollectionEditorForm(gcefm, false, false);
            FormLibrary.ShowDialog(gcef, this.ApplicationModel.UserInterface.OwnerWindow, true);
        }

        protected void EditTWSpotElevations()
        {
            CollectionDomainFieldDefinition cdfd = this.FieldDefinitionNamed("SpotElevationsTW") as CollectionDomainFieldDefinition;

            GenericCollectionEditorFormModel gcefm = new GenericCollectionEditorFormModel(cdfd.Name, this, cdfd, "", this.ElementId, ElementTypeID, cdfd);
            gcefm.DomainElementTypeName = "";
            gcefm.DomainElementId = this.ElementId;
            gcefm.DomainElementTypeId = ElementTypeID;
            IField labelField = this.Manager.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.SupportElement, ElementTypeID);
            gcefm.DomainElementLabel = (string)labelField.GetValue(this.ElementId);
            gcefm.SetHelpId("60021");

            GenericCollectionEditorForm gcef = new GenericCollectionEditorForm(gcefm, false, false);
            FormLibrary.ShowDialog(gcef, this.ApplicationModel.UserInterface.OwnerWindow, true);
        }

		#endregion
        
        #endregion
        #region Event Handlers
        /// <summary>
        /// Resets only the chart header text after a graph refresh. The argument must be a
        /// LineChartControl whose header is a TextShape, otherwise the cast or the property access
        /// throws.
        /// </summary>
        protected void CompositeStructure_GraphRefreshed(object chartControl)
        {
            //Only want to change the label text.
            (((LineChartControl)chartControl).Chart.Header as Steema.TeeChart.TextShape).Text = TextManager.Current["OutletStructureElevFlow"];
        }

        /// <summary>
        /// Create the EditorForm with the current field details.
        /// </summary>
        private void EditElevFlow()
        {
            // Unlike the spot elevation editors, the boundary elevation-flow curve opens in a
            // graphable editor form model that is given the element id and type id.
            CollectionDomainFieldDefinition collectionFieldDefinition = this.FieldDefinitionNamed("BoundaryElevationFlowCurve") as CollectionDomainFieldDefinition;

            GraphableCollectionEditorFormModel graphableEditorFormModel = new GraphableCollectionEditorFormModel(this.ApplicationModel, collectionFieldDefinition);
            graphableEditorFormModel.ElementId = this.ElementId;
            graphableEditorFormModel.ElementTypeID = ElementTypeID;
            graphableEditorFormModel.SetHelpId("60003");

            GraphableCollectionEditorForm pipeFlowEditor = new GraphableCollectionEditorForm(graphableEditorFormModel);
            FormLibrary.ShowDialog(pipeFlowEditor, this.ApplicationModel.UserInterface.OwnerWindow, true);
        }
        private void EditEQAChannel()
        {
            // The same EQAChannelCurve definition is passed twice. The title uses the localized
            // element type name and ElementLabel.
            GenericCollectionEditorFormModel genericGridEditorFormModel = new GenericCollectionEditorFormModel("EQAChannelCurve", this, this.FieldDefinitionNamed("EQAChannelCurve") as CollectionDomainFieldDefinition, string.Empty, this.ElementId, ElementTypeID, this.FieldDefinitionNamed("EQAChannelCurve") as CollectionDomainFieldDefinition);
            genericGridEditorFormModel.SetHelpId("60022");
            genericGridEditorFormModel.DomainElementTypeName = TextManager.Current[StandardSupportElementTypeName.GetStandardSupportElementTypeName(ElementTypeID)];
            genericGridEditorFormModel.DomainElementLabel = this.ElementLabel;

            GenericCollectionEditorForm gridEditor = new GenericCollectionEditorForm(genericGridEditorFormModel,true, true);
            FormLibrary.ShowDialog(gridEditor, this.ApplicationModel.UserInterface.OwnerWindow, true);
        }
        /// <summary>
        /// Restricts the pick to pond elements and fills UsePondType_Pond, with no extra
        /// validation.
        /// </summary>
        protected virtual void SelectPond()
        {
            this.DoSelectionSinglePick("UsePondType_Pond", (int)Syrofen.Domain.DomainElementType.PondElementManager);
        }
        /// <summary>
        /// Allows ponds and outfalls and fills UsePondOutfallType_PondOutfallID. Each pick is
        /// checked by HandleTWElementSelectionValidation.
        /// </summary>
        protected virtual void SelectTWPond()
        {
            this.DoSelectionSinglePick("UsePondOutfallType_PondOutfallID", this.HandleTWElementSelectionValidation, (int)Syrofen.Domain.DomainElementType.PondElementManager, (int)Syrofen.Domain.DomainElementType.OutfallElementManager);
        }

        /// <summary>
        /// Get the selected pond, or a none entry if there is none.
        /// </summary>
        /// <param name="fd"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        protected virtual IList HandlePondList(IFieldDefinition fd, int id)
        {
            //Get the selected pond.
            ReferenceField pondField = new SupportReferenceField(this.SupportElementField("UsePondType_Pond") as IEditField);
            // Reads the stored pond id for this element. Only an id above 0 that still exists in
            // the data set yields choices, built from a wrapper holding just that id. Anything
            // else yields a single none entry whose value is DBNull.
            int pondId = (int)pondField.GetValue(id);

            if (pondId > 0 && this.Manager.DomainDataSet.Exists(pondId))
			{
                IDomainElementManager pondManager = this.Manager.DomainDataSet.DomainElementManager((int)Syrofen.Domain.DomainElementType.PondElementManager);
                ModelingElementManagerWrapper wrapper = new ModelingElementManagerWrapper(new HmIDCollection(new int[]{pondId}),  pondManager, true, null, this.Project.Options.ElementIdentifierFormat);

                return wrapper.AvailableChoices(fd, id);
			}
			else
			{
                IList al = new ArrayList();
                al.Add(new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], System.DBNull.Value, DictionaryEntryExStringType.DisplayString));

                return al;
            }
        }

        /// <summary>
        /// Get the selected pond or outfall, or a none entry if there is none.
        /// </summary>
        /// <param name="fd"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        protected virtual IList HandleTWPondList(IFieldDefinition fd, int id)
        {
            //Get the selected outfall.
            ReferenceField outletField = new SupportReferenceField(this.SupportElementField("UsePondOutfallType_PondOutfallID") as IEditField);
            // Works like HandlePondList, but the stored element may be a pond or an outfall, so
            // the element manager is looked up from that element's own type.
            int outletElId = (int)outletField.GetValue(id);

            if (outletElId > 0 && this.Manager.DomainDataSet.Exists(outletElId))
			{
                IDomainElementManager startNodeManager = this.Manager.DomainDataSet.DomainElementManager(this.Manager.DomainDataSet.DomainElementTypeID(outletElId));
                ModelingElementManagerWrapper startNodeWrapper = new ModelingElementManagerWrapper(new HmIDCollection(new int[]{outletElId}),  startNodeManager, true, null, this.Project.Options.ElementIdentifierFormat);

                return startNodeWrapper.AvailableChoices(fd, id);
 			}
			else
			{
                IList al = new ArrayList();
                al.Add(new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], System.DBNull.Value, DictionaryEntryExStringType.DisplayString));

                return al;
            }
        }

        /// <summary>
        /// Read-only delegate for the headwater range bounds; it returns true only when the
        /// element's headwater type is Pond.
        /// </summary>
        protected bool GetHeadwaterRangeReadOnly(IFieldDefinition fd, int id)
        {
            IField headwaterTypeField = this.SupportElementField("HeadwaterType");
            return (HeadwaterTypeEnum)headwaterTypeField.GetValue(id) == HeadwaterTypeEnum.Pond;
        }

        /// <summary>
        /// Read-only delegate for the interconnected pond range bounds; it returns true only when
        /// the interconnected pond type is Link.
        /// </summary>
        protected bool GetICPMRangeReadOnly(IFieldDefinition fd, int id)
        {
            IField interconnectedPondTypeField = this.SupportElementField("InterconnectedPondType");
            return (InterconnectedPondTypeEnum)interconnectedPondTypeField.GetValue(id) == InterconnectedPondTypeEnum.Link;
        }

        protected IList GetEQTWSeriesList(IFieldDefinition fd, int id)
        {
            // Offers the EQTW tables through a wrapper over their support element manager, plus an
            // extra newEQTWSeries entry whose value is 0.
            ISupportElementManager sem = this.Manager.DomainDataSet.SupportElementManager((int)SupportElementType.EQTWTableElementManager);
            ModelingElementManagerWrapper newDefinition = new ModelingElementManagerWrapper(sem, true, new DictionaryEntryEx(TextManager.Current["newEQTWSeries"], 0, DictionaryEntryExStringType.DisplayString), this.Project.Options.ElementIdentifierFormat);

            return newDefinition.AvailableChoices(fd, id);
        }
		
        /// <summary>
        /// Return true if the outfall is a suitable outfall.
        /// </summary>
        /// <param name="elementId"></param>
        /// <returns></returns>
        protected virtual bool HandleTWElementSelectionValidation(int elementId)
        {
            // Accepts any element that is not an outfall. An outfall is accepted only when its
            // boundary condition type is BoundaryElementType or FreeOutfallType.
            IDomainDataSet domainDataSet = this.Manager.DomainDataSet;
            if (domainDataSet.DomainElementTypeID(elementId) != (int)Syrofen.Domain.DomainElementType.OutfallElementManager)
            {
                return true;
            }

            //Check only the correct BoundaryConditionType
            IDomainElementManager outfallElementManager = domainDataSet.DomainElementManager((int)Syrofen.Domain.DomainElementType.OutfallElementManager);

            IField outfallTypeField = outfallElementManager.DomainElementField("BoundaryConditionType", "BoundaryCondition");
            BoundaryConditionTypeEnum boundaryConditionType = (BoundaryConditionTypeEnum)outfallTypeField.GetValue(elementId);

            // Any other outfall boundary type shows a warning captioned with the application's
            // label and returns false, which rejects the pick.
            if (boundaryConditionType != BoundaryConditionTypeEnum.BoundaryElementType && boundaryConditionType != BoundaryConditionTypeEnum.FreeOutfallType)
            {
                MessageBoxLibrary.ShowWarning(null, TextManager.Current["InvalidOutfallForTWSelection"], this.ApplicationModel.Description.Label);
                return false;
            }

            return true;
        }
        #endregion
	}
}
