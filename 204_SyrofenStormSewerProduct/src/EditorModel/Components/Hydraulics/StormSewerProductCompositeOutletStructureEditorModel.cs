/*
 * Backs the property grid, the report and the result views for a composite outlet structure
 * support element, on top of CompositeOutletStructureEditorModelBase. InitializeFieldDefinitions
 * declares the headwater, tailwater, spot elevation and tolerance fields. FilterTailwaterFields
 * and NewReportGenerator choose which of them appear from the current headwater and tailwater type
 * values. Range fields are filled through PpkDynamicHeadwaterTailwaterRangeLibrary from a
 * referenced pond or element, and the topology given at construction is used when no reference is
 * set. Results are read from the PondPackNumericalEngine result connection, whose tailwater and
 * row selectors are shared state that GraphModelFor and ResultsTableFor set just before each read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.Calculations.HandH.Library;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Mapping.Forms;
using Syrofen.Mapping.Support;
using Syrofen.StormSewer;
using Syrofen.StormSewer.EditorModel;
using Syrofen.StormSewer.EditorModel.Collections.Components.Hydraulics;
using Syrofen.StormSewer.EditorModel.Components.Hydraulics;
using Syrofen.StormSewer.Support.Actions;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.EditorModel.Collections;
using Syrofen.StormSewerProduct.Support;
using Syrofen.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.EditorModel.Components.Hydraulics
{
   /// <summary>
   /// Adds two things to the base editor model: a topology used when a pond reference is empty, and
   /// an owner window that is sent along with editor selection notifications.
   /// </summary>
   public class StormSewerProductCompositeOutletStructureEditorModel : CompositeOutletStructureEditorModelBase, IPropertyGridEditorModel
   {
      /// <summary>
      /// Topology supplied at construction and never replaced afterwards. Its PondId and LinkId are
      /// used when a reference field holds 0, and NewTopology clones it to build tailwater range
      /// queries.
      /// </summary>
      private IOutletStructureTopologyData m_topology;

      /// <summary>
      /// Creates the model for a new element. The base class receives every argument except the
      /// topology and the owner window, which this class keeps itself.
      /// </summary>
      public StormSewerProductCompositeOutletStructureEditorModel(IModelingElementManager manager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel, IDomainProject project, bool isPondMaker, IPondMakerHandler pondMakerHandler, IOutletStructureTopologyData structureTopology, object ownerWindow)
         : base( manager, npm, channel, undomanager, aapplicationmodel, project, isPondMaker, pondMakerHandler )
      {
         m_topology = structureTopology;
         CompositeStructureWindow = ownerWindow;
      }

      /// <summary>
      /// Same as the other constructor, but it also passes an existing element id to the base
      /// class.
      /// </summary>
      public StormSewerProductCompositeOutletStructureEditorModel(int id, IModelingElementManager manager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel, IDomainProject project, bool isPondMaker, IPondMakerHandler pondMakerHandler, IOutletStructureTopologyData structureTopology, object ownerwindow)
         : base( id, manager, npm, channel, undomanager, aapplicationmodel, project, isPondMaker, pondMakerHandler )
      {
         m_topology = structureTopology;
         CompositeStructureWindow = ownerwindow;
      }

      /// <summary>
      /// Builds the element report in a fixed order: details, headwater, headwater spot elevations,
      /// tailwater (interconnected ponds only), tailwater settings, one block per inner outlet
      /// structure, and then, when a graph exists, the rating tables and curves.
      /// </summary>
      public override IReportGenerator NewReportGenerator(int elementId)
      {
         // Rebinds the model to the single reported element and calls InitializePosition before
         // any field definition value is read below.
         ElementIds.Clear();
         ElementIds.Add( elementId );
         InitializePosition();

         // The title is formatted from the localized element type name and the element label. The
         // active scenario id is handed to the generator.
         IReportGenerator reportGenerator = new XtraReportGenerator( Name, TextManager.Current["ReportTitle", TextManager.Current[StandardSupportElementTypeName.GetStandardSupportElementTypeName(ElementTypeID)],
            ElementLabel], Manager.DomainDataSet.ScenarioManager.ActiveScenarioID, elementId );

         IReportSection detailsSection = new XtraReportSection("ElementDetailsSection", TextManager.Current["ElementDetailsSection"],reportGenerator);

         detailsSection.FieldDefinitions.Add(FieldDefinitionNamed( "Label" ));
         detailsSection.FieldDefinitions.Add(FieldDefinitionNamed( "Notes" ));

         reportGenerator.ReportSections.Add(detailsSection);

         // The headwater type is always listed. Range fields follow only for the user-defined and
         // pond types, so any other type value leaves the section with the type alone.
         IReportSection headwaterSection = new XtraReportSection("HeadwaterSection", TextManager.Current["HeadwaterSection"],reportGenerator);

         IBindingFieldDefinition headwaterTypeFd = BindingFieldDefinitionNamed( "HeadwaterType" );

         headwaterSection.FieldDefinitions.Add(headwaterTypeFd);

         switch ((int)headwaterTypeFd.Value)
         {
            case ( int )HeadwaterTypeEnum.UserDefined:
               headwaterSection.FieldDefinitions.Add(FieldDefinitionNamed( "UserDefinedType_Minimum" ));
               headwaterSection.FieldDefinitions.Add(FieldDefinitionNamed( "UserDefinedType_Step" ));
               headwaterSection.FieldDefinitions.Add(FieldDefinitionNamed( "UserDefinedType_Maximum" ));
               break;

            case ( int )HeadwaterTypeEnum.Pond:

               // For a pond headwater, the minimum, step and maximum are recomputed from the
               // referenced pond before they are added. If no pond is found, the stored values are
               // printed unchanged.
               UpdateHeadwaterRange( elementId );

               headwaterSection.FieldDefinitions.Add(FieldDefinitionNamed( "UsePondType_Pond" ));
               headwaterSection.FieldDefinitions.Add(FieldDefinitionNamed( "UserDefinedType_Minimum" ));
               headwaterSection.FieldDefinitions.Add(FieldDefinitionNamed( "UserDefinedType_Step" ));
               headwaterSection.FieldDefinitions.Add(FieldDefinitionNamed( "UserDefinedType_Maximum" ));

               break;
         }

         reportGenerator.ReportSections.Add(headwaterSection);

         // Headwater spot elevations print as a bordered table with a group header, built from the
         // collection field's own definition.
         ITableReportSection spotElevationsHWTable
            = new XtraReportCollectionSection("SpotElevationsHW", TextManager.Current["SpotElevationsHW"],
            reportGenerator, FieldDefinitionNamed("SpotElevationsHW") as ICollectionFieldDefinition);

         spotElevationsHWTable.UseBorders                                            = true;

         spotElevationsHWTable.UseColumnWidthInCharacters                            = true;

         spotElevationsHWTable.UseGroupHeader                                        = true;

         reportGenerator.ReportSections.Add(spotElevationsHWTable);

         IReportSection tailwaterSection = new XtraReportSection("TailwaterSection", TextManager.Current["TailwaterSection"], reportGenerator );

         IBindingFieldDefinition tailwaterTypeFd = BindingFieldDefinitionNamed( "TailwaterType" );

         tailwaterSection.FieldDefinitions.Add(tailwaterTypeFd);

         // The tailwater section and its spot elevation table are added to the report only inside
         // the interconnected ponds case. For other tailwater types neither appears, but the
         // settings section below is always added.
         switch ((int)tailwaterTypeFd.Value)
         {
            case ( int )TailwaterTypeEnum.InterconnectedPonds:

               // Refreshes the stored tailwater minimum, maximum and step from the referenced
               // element before they are read into the report.
               UpdateTailwaterRange( elementId );

               IBindingFieldDefinition interconnectedPondTypeFd = BindingFieldDefinitionNamed( "InterconnectedPondType" );

               tailwaterSection.FieldDefinitions.Add(FieldDefinitionNamed( "InterconnectedPondsType_Minimum" ));
               tailwaterSection.FieldDefinitions.Add(FieldDefinitionNamed( "InterconnectedPondsType_Step" ));
               tailwaterSection.FieldDefinitions.Add(FieldDefinitionNamed( "InterconnectedPondsType_Maximum" ));

               reportGenerator.ReportSections.Add(tailwaterSection);

               ITableReportSection spotElevationsTWTable
                  = new XtraReportCollectionSection("SpotElevationsTW", TextManager.Current["SpotElevationsTW"],
                  reportGenerator, FieldDefinitionNamed("SpotElevationsTW") as ICollectionFieldDefinition);

               spotElevationsTWTable.UseBorders                                            = true;

               spotElevationsTWTable.UseColumnWidthInCharacters                            = true;

               spotElevationsTWTable.UseGroupHeader                                        = true;

               reportGenerator.ReportSections.Add(spotElevationsTWTable);

               break;
         }

         // Iteration and tolerance settings are listed for every tailwater type.
         IReportSection tailwaterSettingsSection = new XtraReportSection("TailwaterSettings", TextManager.Current["TailwaterSettings"], reportGenerator );

         tailwaterSettingsSection.FieldDefinitions.Add(FieldDefinitionNamed( "CompositeOutletStructure_MaxIterations" ));
         tailwaterSettingsSection.FieldDefinitions.Add(FieldDefinitionNamed( "CompositeOutletStructure_MinHwTol" ));
         tailwaterSettingsSection.FieldDefinitions.Add(FieldDefinitionNamed( "CompositeOutletStructure_MaxHwTol" ));
         tailwaterSettingsSection.FieldDefinitions.Add(FieldDefinitionNamed( "CompositeOutletStructure_MinTwTol" ));
         tailwaterSettingsSection.FieldDefinitions.Add(FieldDefinitionNamed( "CompositeOutletStructure_MaxTwTol" ));
         tailwaterSettingsSection.FieldDefinitions.Add(FieldDefinitionNamed( "CompositeOutletStructure_MinQTol" ));
         tailwaterSettingsSection.FieldDefinitions.Add(FieldDefinitionNamed( "CompositeOutletStructure_MaxQTol" ));

         reportGenerator.ReportSections.Add(tailwaterSettingsSection);

         // The outlet structure list is a collection field. Each of its rows gets its own property
         // grid model, and that model's sections are appended in list order.
         IField outletStructureListField = SupportElementField( "OutletStructureList" );

         ICollectionFieldListManager cflm = (ICollectionFieldListManager)outletStructureListField.GetValue( elementId );

         for ( int i = 0; i < cflm.Count; i++ )
         {
            // The child model is built with index i into the same list manager, and its generator
            // is asked for id i. Child sections therefore address list rows, not domain elements.
            IReportEditorModelEx outletStructureEditorModel = (IReportEditorModelEx)NewOutletStructurePropertyGridEditorModel(elementId, i, cflm, "OutletStructureList",
               NumericPresentationManager, Project.ProjectManager.ApplicationModel as IDomainApplicationModel);

            IReportGenerator structureReportGenerator = outletStructureEditorModel.NewReportGenerator( i );

            reportGenerator.ReportSections.AddRange( structureReportGenerator.ReportSections );
         }

         // Sets UseGeneratorElementId on every section added so far, including the appended child
         // sections. Graph and table sections added later set the flag one by one.
         for ( int i = 0; i < reportGenerator.ReportSections.Count; i++ )
         {
            reportGenerator.ReportSections[i].UseGeneratorElementId = true;
         }

         IList dataSource = GetGraphTypeList();

         bool hasGraph = false;

         // A graph exists only when the list is non-empty and its first entry has a value above
         // -1. A -1 entry adds no graph sections at all.
         if ( dataSource.Count > 0 && (int)((DictionaryEntryEx)dataSource[0]).Value > -1 )
         {
            hasGraph = true;
         }

         if ( hasGraph )
         {
            // Starts the graphs on a new page by flagging whichever section was added last before
            // them.
            reportGenerator.ReportSections[reportGenerator.ReportSections.Count - 1].AddPageBreak = true;

            // Tailwater elevations are read in the elevation formatter's display unit, so the
            // labels built from them below format them in that same unit.
            IResultTimeVariantField tailwaterElevationResultField = Manager.DomainDataSet.FieldManager.ResultField
               ( "CompositeOutletStructureResults_TailwaterElevation", "PondPackNumericalEngine", "CompositeOutletStructureResults" ) as IResultTimeVariantField;

            ((IUnitizedField)tailwaterElevationResultField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor( NumericPresentationManager[StandardNumericFormatters.Elevation.ToString().ToLowerInvariant()].DisplayUnit );

            // One value per tailwater. Its length sets how many results tables the first graph
            // type gets.
            double[] tailwaterElevations = (double[])tailwaterElevationResultField.GetValuesOverTime( elementId, elementId );

            NumericFormatter formatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName( StandardNumericFormatters.Elevation )];

            for ( int i = 0; i < dataSource.Count; i++ )
            {
               DictionaryEntryEx element = (DictionaryEntryEx)dataSource[i];

               // A non-null model here decides whether this graph type produces a section. A null
               // model skips both the graph and its tables.
               IGraphModel ratingGraphModel = GraphModelFor( elementId, i );

               if ( ratingGraphModel != null )
               {
                  IGraphReportSection ratingCurveSection = new XtraReportGraphSection( "GraphSection", element.ToString(), reportGenerator, ChartType.Line, GraphModelFor( i ), false );

                  ratingCurveSection.GraphWidth                                                  = 500;
                  ratingCurveSection.Scale                                                       = true;
                  ratingCurveSection.UseGeneratorElementId                                       = true;

                  // Results tables come only with the first graph type: one table per tailwater
                  // elevation. Each table is added before the graph section, so the tables precede
                  // the curve.
                  if ( i == 0 )
                  {
                     for ( int j = 0; j < tailwaterElevations.Length; j++ )
                     {
                        string tailwaterElevationLabel = String.Empty;

                        // The value -88888 is labeled with the localized TWFreeOutfall text
                        // instead of a number. Any other value is formatted and followed by a
                        // space and the display unit label.
                        if ( tailwaterElevations[j] == -88888 )
                        {
                           tailwaterElevationLabel = TextManager.Current["TWFreeOutfall"];
                        }
                        else
                        {
                           tailwaterElevationLabel = formatter.StringFromDoubleUnit( tailwaterElevations[j], formatter.DisplayUnit );

                           tailwaterElevationLabel = tailwaterElevationLabel + " " + formatter.DisplayUnit.Label;
                        }

                        // The final caption combines the tailwater label, the element label and
                        // the structure count through the base class's GetRatingCurveLabel.
                        tailwaterElevationLabel = GetRatingCurveLabel( tailwaterElevationLabel, ElementLabel, cflm.Count );

                        // Passes j as the extra argument, which ResultsTableFor uses as the
                        // connection's tailwater index, and i as the structure row. Each table
                        // therefore holds one tailwater's ratings.
                        ITableEditorModel resultsTable = ResultsTableFor( elementId, i, elementId, j );

                        ICollectionReportSection resultsTableSection = new XtraReportCollectionSection( "ResultsTable_" + i, TextManager.Current["CompositeRatingTableTitle", tailwaterElevationLabel], reportGenerator, resultsTable );

                        // The group header carries the tailwater title and is displayed in a
                        // custom 9.5 pt Tahoma font, left aligned.
                        resultsTableSection.GroupHeaderSettings.UseCustomFont               = true;

                        resultsTableSection.GroupHeaderSettings.FontFamilyName              = "Tahoma";

                        resultsTableSection.GroupHeaderSettings.FontSize                    = 9.5F;

                        resultsTableSection.GroupHeaderSettings.TextAlignment               = ColumnDefinitionHorizontalAlignment.Left;

                        resultsTableSection.UseGeneratorElementId                           = true;

                        resultsTableSection.UseBorders                                      = true;

                        resultsTableSection.UseColumnWidthInCharacters                      = true;

                        resultsTableSection.UseGroupHeader                                  = true;

                        resultsTableSection.DisplayGroupHeader                              = true;

                        resultsTableSection.WrapTable                                       = true;

                        reportGenerator.ReportSections.Add( resultsTableSection );
                     }
                  }

                  // Added after its tables, so each rating curve graph follows the tables of the
                  // same graph type.
                  reportGenerator.ReportSections.Add( ratingCurveSection );
               }
            }
         }

         return reportGenerator;
      }

      public override void Dispose()
      {
         base.Dispose();
      }

      /// <summary>
      /// Builds one graph with a series per tailwater row of the composite rating curve results.
      /// Only index 0 with results yields a graph; any other index, missing results or an empty
      /// collection give null. For example, three tailwater rows give a model whose series come
      /// from rows 0, 1 and 2, each captioned with its own tailwater label.
      /// </summary>
      public override IGraphModel GraphModelFor(int id, int index)
      {
         // Opens the result connection for id when it is not yet active, so that HasResults below
         // reads from an open connection.
         if ( !Manager.DomainDataSet.NumericalEngine( "PondPackNumericalEngine" ).ResultDataConnection.IsActive( id ) )
         {
            Manager.DomainDataSet.NumericalEngine( "PondPackNumericalEngine" ).ResultDataConnection.Open( id );
         }

         // Resets the shared connection selectors that ResultsTableFor sets (tailwater index -1,
         // row selection off) before this read. Without the reset, a previous table query would
         // still be shaping this one.
         if ( Manager.DomainDataSet.NumericalEngine( "PondPackNumericalEngine" ).ResultDataConnection.HasResults( id ) && index == 0 )
         {
            ( (HHResultDataConnection)Manager.DomainDataSet.NumericalEngine( "PondPackNumericalEngine" ).ResultDataConnection ).OutletStructureTailwaterIndex = -1;

            ( (HHResultDataConnection)Manager.DomainDataSet.NumericalEngine( "PondPackNumericalEngine" ).ResultDataConnection ).UseOutletStructureRow = false;

            IResultTimeVariantField resultField
               = Manager.DomainDataSet.FieldManager.ResultField
               ( "CompositeStructureRatingCurve", "PondPackNumericalEngine", "CompositeOutletStructureResults" ) as IResultTimeVariantField;

            // The element label goes into every series caption.
            IField nameField = ModelingElementField( "Label" );

            string name = (string)nameField.GetValue( ElementId );

            // Only a collection result is turned into a graph. Any other object falls through to
            // null.
            object obj = resultField.GetValue( ElementId, id, (int)DataType.OutletSturctureRatingCurve );

            if ( obj is ICollectionFieldListManager )
            {
               ICollectionFieldListManager cflm = (ICollectionFieldListManager)obj;

               IGraphModel graphModel = null;

               if ( cflm.Count > 0 )
               {
                  IField outletStructureRatingCurveField = cflm.Field( "OutletStructureRatingCurve" );

                  NumericFormatter formatter = NumericPresentationManager[StandardNumericFormatters.Elevation.ToString().ToLowerInvariant()];

                  IUnitizedField tailwaterField = cflm.Field( "CompositeStructureRatingCurve_TailwaterElevation" ) as IUnitizedField;

                  for ( int i = 0; i < cflm.Count; i++ )
                  {
                     // Each result row holds one tailwater elevation and its own nested rating
                     // curve collection.
                     double tailwaterElevation = tailwaterField.GetDoubleValue( i );

                     // The number is formatted taking the stored value as feet. For -88888 the
                     // whole label is then replaced by the TWFreeOutfall text, and for other
                     // values the display unit label is appended.
                     string tailwaterElevationLabel = formatter.StringFromDoubleUnit( tailwaterElevation, Unit.Feet );

                     if ( tailwaterElevation != -88888 )
                     {
                        tailwaterElevationLabel = tailwaterElevationLabel + " " + formatter.DisplayUnit.Label;
                     }
                     else
                     {
                        tailwaterElevationLabel = TextManager.Current["TWFreeOutfall"];
                     }

                     ICollectionFieldListManager rowOutletStructureRatingCurve = (ICollectionFieldListManager)outletStructureRatingCurveField.GetValue( i );

                     GarvivikCompositeStructureRatingCurveTableEditorModel ratingCurveEditorModel = new
                        GarvivikCompositeStructureRatingCurveTableEditorModel( rowOutletStructureRatingCurve, "OutletStructureRatingCurve",
                        NumericPresentationManager, this.GetRatingCurveLabel( tailwaterElevationLabel, name, cflm.Count ) );

                     // The model from row 0 becomes the result and supplies the graph settings.
                     // Every later row adds only its first series to it, so row 0 has to be
                     // processed first.
                     if ( i == 0 )
                     {
                        graphModel = ratingCurveEditorModel.GraphModel();
                     }
                     else
                     {
                        IGraphModel tempModel = ratingCurveEditorModel.GraphModel();

                        graphModel.GraphSeriesModels.Add( tempModel.GraphSeriesModels[0] );
                     }
                  }

                  return graphModel;
               }
            }
         }

         return null;
      }

      /// <summary>
      /// Returns a rating table for one structure row and one tailwater. When there are no results,
      /// or the read returns no collection, it returns a table over an empty collection instead of
      /// null, so callers always get a table to bind.
      /// </summary>
      public override ITableEditorModel ResultsTableFor(int elementID, int index, int scenarioID, params object[] args)
      {
         // The connection is opened for the scenario id before HasResults and the read below use
         // it.
         if ( !Manager.DomainDataSet.NumericalEngine( "PondPackNumericalEngine" ).ResultDataConnection.IsActive( scenarioID ) )
         {
            Manager.DomainDataSet.NumericalEngine( "PondPackNumericalEngine" ).ResultDataConnection.Open( scenarioID );
         }

         IResultTimeVariantField field = Manager.DomainDataSet.FieldManager.ResultField( "RatingCurve", "PondPackNumericalEngine", "CompositeOutletStructureResults" ) as IResultTimeVariantField;

         if ( Manager.DomainDataSet.NumericalEngine( "PondPackNumericalEngine" ).ResultDataConnection.HasResults( scenarioID ) )
         {
            ICollectionFieldListManager cflm = null;

            DataType dataType = DataType.OutletSturctureRatingCurve;

            // Defaults to the first tailwater, or -1 for an empty list. This class's GetTailwaters
            // adds at least one entry in every branch, so with it the default is 0.
            IList tailwaters = GetTailwaters( null, ElementId );

            int tailwaterIndex = tailwaters.Count > 0 ? 0 : -1;

            // An int first argument overrides the tailwater index; NewReportGenerator passes j
            // here, for example. Arguments of any other type are ignored.
            if ( ( args.Length != 0 ) && ( args[0] is int ) )
            {
               tailwaterIndex = (int)args[0];
            }

            ( (HHResultDataConnection)Manager.DomainDataSet.NumericalEngine( "PondPackNumericalEngine" ).ResultDataConnection ).OutletStructureTailwaterIndex = tailwaterIndex;

            ( (HHResultDataConnection)Manager.DomainDataSet.NumericalEngine( "PondPackNumericalEngine" ).ResultDataConnection ).UseOutletStructureRow = true;

            ( (HHResultDataConnection)Manager.DomainDataSet.NumericalEngine( "PondPackNumericalEngine" ).ResultDataConnection ).OutletStructureRow = index;

            // The three selectors set just above are state on the shared connection, so they must
            // be set before this GetValue. Row mode stays on afterwards until GraphModelFor resets
            // it.
            object obj = field.GetValue( elementID, scenarioID, (int)dataType );

            if ( obj is ICollectionFieldListManager )
            {
               cflm = (ICollectionFieldListManager)obj;

               return new SingleStructureRatingTableEditorModel( cflm, "RatingCurve", NumericPresentationManager, IsReporting );
            }
         }

         return new SingleStructureRatingTableEditorModel( ( field as ICollectionField ).GetEmptyCollectionFieldListManager(), "RatingCurve", NumericPresentationManager, IsReporting );
      }

      /// <summary>
      /// Inner structure rows get the product's outlet structure model, which is also given the
      /// pond maker flag.
      /// </summary>
      protected override OutletStructurePropertyGridEditorModelBase NewOutletStructurePropertyGridEditorModel(int elementID, int index, ICollectionFieldListManager cflm, string name, NumericPresentationManager npm, IDomainApplicationModel aapplicationModel)
      {
         return new StormSewerProductOutletStructurePropertyGridEditorModel( elementID, index, cflm, name, npm, aapplicationModel, IsPondMaker );
      }

      /// <summary>
      /// Builds the tailwater choice list with one entry per result elevation, each valued by its
      /// position. Elevations {98.5, -88888} give a formatted 98.5 valued 0 and TWFreeOutfall
      /// valued 1; under the downstream boundary tailwater type the first becomes
      /// TWDownstreamChannel instead. No results, or no elevations, give a single notApplicable
      /// entry valued -1.
      /// </summary>
      protected override IList GetTailwaters(IFieldDefinition fd, int id)
      {
         INumericalEngine pondPackNumericalEngine = Manager.DomainDataSet.NumericalEngine( "PondPackNumericalEngine" );

         int elementId = id;

         // OverrideID redirects only the result connection and the second read argument. The
         // tailwater type read and the first read argument below still use id.
         if ( OverrideID )
         {
            elementId = OverrideElementID;
         }

         if ( !pondPackNumericalEngine.ResultDataConnection.IsActive( elementId ) )
         {
            pondPackNumericalEngine.ResultDataConnection.Open( elementId );
         }

         if ( pondPackNumericalEngine.ResultDataConnection.HasResults( elementId ) )
         {
            IResultTimeVariantField tailwaterElevationResultField = Manager.DomainDataSet.FieldManager.ResultField
                ( "CompositeOutletStructureResults_TailwaterElevation", "PondPackNumericalEngine", "CompositeOutletStructureResults" ) as IResultTimeVariantField;

            double[] tailwaterElevations = (double[])tailwaterElevationResultField.GetValuesOverTime( id, elementId );

            IList retVal = new ArrayList();

            NumericFormatter formatter = NumericPresentationManager[StandardNumericFormatters.Elevation.ToString().ToLowerInvariant()];

            IField field = Manager.DomainDataSet.FieldManager.SupportElementField( "TailwaterType", (int)SupportElementType.CompositeOutletStructureElementManager );

            // Evaluated once, before the loop. It only changes the label of values above -88888.
            bool isPropUseDownstreamBoundary = ((int)field.GetValue(id)) == (int)TailwaterTypeEnum.UseDownstreamBoundaryCondition;

            for ( int i = 0; i < tailwaterElevations.Length; i++ )
            {
               // Every value not greater than -88888 gets the TWFreeOutfall label.
               if ( tailwaterElevations[i] > -88888 )
               {
                  if ( !isPropUseDownstreamBoundary )
                  {
                     // The number is formatted taking the stored value as feet.
                     retVal.Add( new DictionaryEntryEx( formatter.StringFromDoubleUnit( tailwaterElevations[i], Unit.Feet ), i, DictionaryEntryExStringType.Key ) );
                  }
                  else
                  {
                     retVal.Add( new DictionaryEntryEx( TextManager.Current["TWDownstreamChannel"], i, DictionaryEntryExStringType.Key ) );
                  }
               }
               else
               {
                  retVal.Add( new DictionaryEntryEx( TextManager.Current["TWFreeOutfall"], i, DictionaryEntryExStringType.Key ) );
               }
            }

            // Guarantees at least one entry when the results hold no elevations.
            if ( retVal.Count == 0 )
            {
               retVal.Add( new DictionaryEntryEx( TextManager.Current["notApplicable"], -1, DictionaryEntryExStringType.Key ) );
            }

            return retVal;
         }

         IList defaultRetVal = new ArrayList();
         defaultRetVal.Add( new DictionaryEntryEx( TextManager.Current["notApplicable"], -1, DictionaryEntryExStringType.Key ) );
         return defaultRetVal;
      }

      /// <summary>
      /// Writes the headwater minimum, maximum and step from the pond referenced by
      /// UsePondType_Pond. When that reference is 0 and a topology is present, the topology's
      /// PondId is used instead. If the id is not positive or no such element exists, nothing is
      /// written and the stored values remain.
      /// </summary>
      protected override void UpdateHeadwaterRange(int elementId)
      {
         ReferenceField downStreamIDField = new SupportReferenceField(SupportElementField("UsePondType_Pond") as IEditField);
         int pondID = (int)downStreamIDField.GetValue( elementId );

         if ( StructureTopology.HasTopology && pondID == 0 )
         {
            pondID = StructureTopology.PondId;
         }

         if ( pondID > 0 && Manager.DomainDataSet.Exists( pondID ) )
         {
            IEditField minHeadwaterField = EditableSupportElementField("UserDefinedType_Minimum");
            IEditField maxHeadwaterField = EditableSupportElementField("UserDefinedType_Maximum");
            IEditField stepHeadwaterField = EditableSupportElementField("UserDefinedType_Step");
            double minHeadwaterElevation;
            double maxHeadwaterElevation;

            PpkDynamicHeadwaterTailwaterRangeLibrary.GetHeadwaterRange(Manager.DomainDataSet, pondID, out minHeadwaterElevation, out maxHeadwaterElevation );

            // The step is derived from the range alone, after both bounds are known.
            double step = PpkDynamicHeadwaterTailwaterRangeLibrary.AdjustRangeIncrement( minHeadwaterElevation, maxHeadwaterElevation );

            minHeadwaterField.SetValue(elementId, minHeadwaterElevation );
            maxHeadwaterField.SetValue(elementId, maxHeadwaterElevation );
            stepHeadwaterField.SetValue(elementId, step );
         }
      }

      protected override void UpdateTailwaterRange(int elementId)
      {
         // Follows the headwater pattern with four differences: the reference is
         // UsePondOutfallType_PondOutfallID, the fallback is the topology's LinkId, the range
         // comes from a topology built by NewTopology ending at that element, and the three values
         // are rounded together before they are stored.
         ReferenceField downStreamIDField = new SupportReferenceField(EditableSupportElementField("UsePondOutfallType_PondOutfallID"));
         int pondID = (int)downStreamIDField.GetValue( elementId );

         if ( StructureTopology.HasTopology && pondID == 0 )
         {
            pondID = StructureTopology.LinkId;
         }

         if ( pondID > 0 && Manager.DomainDataSet.Exists( pondID ) )
         {
            IEditField minTailwaterField = EditableSupportElementField("InterconnectedPondsType_Minimum");
            IEditField maxTailwaterField = EditableSupportElementField("InterconnectedPondsType_Maximum");
            IEditField stepTailwaterField = EditableSupportElementField("InterconnectedPondsType_Step");
            double minTailwaterElevation;
            double maxTailwaterElevation;

            PpkDynamicHeadwaterTailwaterRangeLibrary.GetTailwaterRange(Manager.DomainDataSet, NewTopology(pondID), out minTailwaterElevation, out maxTailwaterElevation );

            double step = PpkDynamicHeadwaterTailwaterRangeLibrary.AdjustRangeIncrement( minTailwaterElevation, maxTailwaterElevation );
            // Rounding runs after the step is derived and can change all three values passed by
            // ref. The SetValue calls below store the rounded values.
            PpkDynamicHeadwaterTailwaterRangeLibrary.RoundoffRange( ref minTailwaterElevation, ref maxTailwaterElevation, ref step );

            minTailwaterField.SetValue(elementId, minTailwaterElevation );
            maxTailwaterField.SetValue(elementId, maxTailwaterElevation );
            stepTailwaterField.SetValue(elementId, step );
         }
      }

      /// <summary>
      /// Declares every field the grid and the report can show; FilterTailwaterFields and the
      /// report pick subsets by name. Each tweak after an Add targets FieldDefinitions[Count - 1],
      /// so it must come directly after the Add it belongs to.
      /// </summary>
      protected override void InitializeFieldDefinitions()
      {
         IField field = null;

         // ElementID is shown read-only with default 0.
         field = ModelingElementField( "ElementID" );
         FieldDefinitions.Add( new DomainFieldDefinition( this, field, field.Name, 0 ) );
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

         FieldDefinitions.Add( NewLabelFieldDefinition( this ) );
         FieldDefinitions.Add( NewNotesFieldDefinition( this) );

         field = SupportElementField( "HeadwaterType" );
         FieldDefinitions.Add( ChoiceFieldDefinitionFactory.New(field.Name, this, field as IEnumeratedField));

         // Headwater minimum, step and maximum take their formatter from the field type's numeric
         // formatter name. GetHeadwaterRangeReadOnly decides when they are locked.
         field = SupportElementField( "UserDefinedType_Minimum" );
         FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, field, field.Name, ( field as IEditField ).DefaultValue,
            NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName] ) );
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = GetHeadwaterRangeReadOnly;

         field = SupportElementField( "UserDefinedType_Step" );
         FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, field, field.Name, ( field as IEditField ).DefaultValue,
            NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName] ) );
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = GetHeadwaterRangeReadOnly;

         field = SupportElementField( "UserDefinedType_Maximum" );
         FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, field, field.Name, ( field as IEditField ).DefaultValue,
            NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName] ) );
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = GetHeadwaterRangeReadOnly;

         // The pond reference is a pick-only choice whose list comes from HandlePondList. Each
         // entry shows its Key and stores its Value, and the extra command starts a drawing pick
         // through SelectPond.
         field = new SupportReferenceField( SupportElementField( "UsePondType_Pond" ) as IEditField );
         FieldDefinitions.Add( new ChoiceDomainFieldDefinition( this, field, field.Name, ( field as IEditField ).DefaultValue ) );
         ( (ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).ChoiceDisplayMember = "Key";
         ( (ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).ChoiceValueMember   = "Value";
         ( (ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).PickOnly   = true;
         ( (ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).ChoicesDelegate = HandlePondList;
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add( new CommandItem( TextManager.Current["selectFromDrawing"],
            new SimpleCommand( SelectPond ) ) );

         // Headwater spot elevations are a collection edited in
         // SpotElevationsHWCollectionTableEditorModel, starting from an empty collection, with an
         // Edit command attached.
         field = SupportElementField( "SpotElevationsHW" );
         FieldDefinitions.Add( new CollectionDomainFieldDefinition( field.Name, typeof( SpotElevationsHWCollectionTableEditorModel ),
            this, NumericPresentationManager, field, field.Name, ( field as ICollectionField ).GetEmptyCollectionFieldListManager() ) );
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add( new CommandItem( TextManager.Current["Edit"], new SimpleCommand( EditHWSpotElevations ) ) );

         // The headwater spot elevation count is registered as a plain field with default 0.
         field = SupportElementField( "SpotElevationsHWCount" );
         IField spotElevationsCountTW = SupportElementField( "SpotElevationsHWCount" );
         FieldDefinitions.Add( new DomainFieldDefinition( this, spotElevationsCountTW, spotElevationsCountTW.Name, 0 ) );

         field = SupportElementField( "TailwaterType" );
         FieldDefinitions.Add( ChoiceFieldDefinitionFactory.New(field.Name, this, field as IEnumeratedField));

         // Only the interconnected pond type passes the extra true argument to the choice factory.
         field = SupportElementField( "InterconnectedPondType" );
         FieldDefinitions.Add( ChoiceFieldDefinitionFactory.New(field.Name, this, field as IEnumeratedField, true));

         // The tailwater element reference mirrors the pond reference, using HandleTWPondList for
         // its choices and SelectTWPond for its pick.
         field = new SupportReferenceField( SupportElementField( "UsePondOutfallType_PondOutfallID" ) as IEditField );
         FieldDefinitions.Add( new ChoiceDomainFieldDefinition( this, field, field.Name, ( field as IEditField ).DefaultValue ) );
         ( (ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).ChoiceDisplayMember = "Key";
         ( (ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).ChoiceValueMember   = "Value";
         ( (ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).PickOnly   = true;
         ( (ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1] ).ChoicesDelegate = HandleTWPondList;
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add( new CommandItem( TextManager.Current["selectFromDrawing"],
            new SimpleCommand( SelectTWPond ) ) );

         // Tailwater minimum, step and maximum use GetICPMRangeReadOnly to decide when they are
         // locked.
         field = SupportElementField( "InterconnectedPondsType_Minimum" );
         FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, field, field.Name, ( field as IEditField ).DefaultValue,
            NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName] ) );
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = GetICPMRangeReadOnly;

         field = SupportElementField( "InterconnectedPondsType_Step" );
         FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, field, field.Name, ( field as IEditField ).DefaultValue,
            NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName] ) );
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = GetICPMRangeReadOnly;

         field = SupportElementField( "InterconnectedPondsType_Maximum" );
         FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, field, field.Name, ( field as IEditField ).DefaultValue,
            NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName] ) );
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = GetICPMRangeReadOnly;

         field = SupportElementField( "SpotElevationsTW" );
         FieldDefinitions.Add( new CollectionDomainFieldDefinition( field.Name, typeof( SpotElevationsTWCollectionTableEditorModel ),
            this, NumericPresentationManager, field, field.Name, ( field as ICollectionField ).GetEmptyCollectionFieldListManager() ) );
         ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add( new CommandItem( TextManager.Current["Edit"], new SimpleCommand( EditTWSpotElevations ) ) );

         field = SupportElementField( "SpotElevationsTWCount" );
         FieldDefinitions.Add( new DomainFieldDefinition( this, field, field.Name, 0 ) );

         // Iteration and tolerance settings start from their field default values. All of them
         // except MaxIterations are unitized.
         field = SupportElementField( "CompositeOutletStructure_MaxIterations" );
         FieldDefinitions.Add( new DomainFieldDefinition( this, field, field.Name, ( field as IEditField ).DefaultValue ) );

         field = SupportElementField( "CompositeOutletStructure_MinTwTol" );
         FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, field, field.Name, ( field as IEditField ).DefaultValue,
            NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName] ) );

         field = SupportElementField( "CompositeOutletStructure_MaxTwTol" );
         FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, field, field.Name, ( field as IEditField ).DefaultValue,
            NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName] ) );

         field = SupportElementField( "CompositeOutletStructure_MinHwTol" );
         FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, field, field.Name, ( field as IEditField ).DefaultValue,
            NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName] ) );

         field = SupportElementField( "CompositeOutletStructure_MaxHwTol" );
         FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, field, field.Name, ( field as IEditField ).DefaultValue,
            NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName] ) );

         field = SupportElementField( "CompositeOutletStructure_MinQTol" );
         FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, field, field.Name, ( field as IEditField ).DefaultValue,
            NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName] ) );

         field = SupportElementField( "CompositeOutletStructure_MaxQTol" );
         FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, field, field.Name, ( field as IEditField ).DefaultValue,
            NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName] ) );
      }

      /// <summary>
      /// Builds the topology passed to the tailwater range library, ending at downstreamElementID.
      /// When a topology is present, it is cloned and only the clone's stop node is set. Otherwise
      /// a new topology is built whose start node and pond id both come from UsePondType_Pond,
      /// which is 0 when unset.
      /// </summary>
      private IOutletStructureTopologyData NewTopology(int downstreamElementID)
      {
         IOutletStructureTopologyData retVal;

         if ( ( StructureTopology != null ) && StructureTopology.HasTopology )
         {
            retVal = StructureTopology.Clone() as IOutletStructureTopologyData;

            retVal.StopNodeID = downstreamElementID;

            return retVal;
         }

         ReferenceField upstreamNodeIDField = new SupportReferenceField( SupportElementField( "UsePondType_Pond" ) as IEditField );

         retVal = new OutletStructureTopologyData(false, false, 0, ElementId, 0, DomainElementType.CompositeOutletStructure, downstreamElementID);
         retVal.StartNodeID = (int)upstreamNodeIDField.GetValue(ElementId);
         retVal.PondId = (int)upstreamNodeIDField.GetValue(ElementId);
         retVal.StopNodeID = downstreamElementID;

         return retVal;
      }

      /// <summary>
      /// Choices for the headwater pond reference: an automaticSelectionWithBrackets entry valued
      /// 0, plus the currently referenced pond when it exists. The wrapper is built over a
      /// collection that holds only that one id.
      /// </summary>
      protected override IList HandlePondList(IFieldDefinition fd, int id)
      {
         ReferenceField referenceDownStreamIDField = new SupportReferenceField( SupportElementField( "UsePondType_Pond" ) as IEditField );

         int downstreamElementID = (int)referenceDownStreamIDField.GetValue( id );

         if ( downstreamElementID > 0 && Manager.DomainDataSet.Exists( downstreamElementID ) )
         {
            IDomainElementManager pondManager = Manager.DomainDataSet.DomainElementManager( (int)DomainElementType.PondElementManager );

            ModelingElementManagerWrapper pondManagerWrapper = new ModelingElementManagerWrapper( new HmIDCollection( new int[] { downstreamElementID } ), pondManager, true,
               new DictionaryEntryEx( TextManager.Current["automaticSelectionWithBrackets"], 0, DictionaryEntryExStringType.Key ),
               Project.Options.ElementIdentifierFormat );

            return pondManagerWrapper.AvailableChoices( fd, id );
         }

         IList defaultRetVal = new ArrayList();
         defaultRetVal.Add( new DictionaryEntryEx( TextManager.Current["automaticSelectionWithBrackets"], 0, DictionaryEntryExStringType.Key ) );
         return defaultRetVal;
      }

      /// <summary>
      /// Same as HandlePondList but for the tailwater reference. The element manager is looked up
      /// from the referenced element's own type, because the tailwater pick accepts ponds,
      /// manholes, outfalls, catch basins and junction chambers.
      /// </summary>
      protected override IList HandleTWPondList(IFieldDefinition fd, int id)
      {
         ReferenceField referenceDownStreamIDField = new SupportReferenceField( SupportElementField( "UsePondOutfallType_PondOutfallID" ) as IEditField );

         int downstreamElementID = (int)referenceDownStreamIDField.GetValue( id );

         if ( downstreamElementID > 0 && Manager.DomainDataSet.Exists( downstreamElementID ) )
         {
            IDomainElementManager pondManager = Manager.DomainDataSet.DomainElementManager( Manager.DomainDataSet.DomainElementTypeID( downstreamElementID ) );

            ModelingElementManagerWrapper pondManagerWrapper = new ModelingElementManagerWrapper( new HmIDCollection( new int[] { downstreamElementID } ), pondManager, true,
               new DictionaryEntryEx( TextManager.Current["automaticSelectionWithBrackets"], 0, DictionaryEntryExStringType.Key ),
               Project.Options.ElementIdentifierFormat );

            return pondManagerWrapper.AvailableChoices( fd, id );
         }

         IList defaultRetVal = new ArrayList();
         defaultRetVal.Add( new DictionaryEntryEx( TextManager.Current["automaticSelectionWithBrackets"], 0, DictionaryEntryExStringType.Key ) );
         return defaultRetVal;
      }

      /// <summary>
      /// Appends the tailwater fields to show, in display order. The type is always added; for
      /// interconnected ponds the subtype, the range fields and the tailwater spot elevations
      /// follow. For the Link subtype the reference comes first and the range is recomputed before
      /// the range fields are added, so building the list rewrites the stored values.
      /// </summary>
      protected override void FilterTailwaterFields(IList fields)
      {
         IBindingFieldDefinition tailwaterTypeFd = BindingFieldDefinitionNamed( "TailwaterType" );

         fields.Add( tailwaterTypeFd );

         TailwaterTypeEnum tailwaterType = (TailwaterTypeEnum)tailwaterTypeFd.Value;

         if ( tailwaterType == TailwaterTypeEnum.InterconnectedPonds )
         {
            IBindingFieldDefinition interconnectedPondTypeFd = BindingFieldDefinitionNamed( "InterconnectedPondType" );

            fields.Add( interconnectedPondTypeFd );

            switch ((InterconnectedPondTypeEnum)interconnectedPondTypeFd.Value)
            {
               case InterconnectedPondTypeEnum.None:

                  fields.Add( FieldDefinitionNamed( "InterconnectedPondsType_Minimum" ));
                  fields.Add( FieldDefinitionNamed( "InterconnectedPondsType_Step" ));
                  fields.Add( FieldDefinitionNamed( "InterconnectedPondsType_Maximum" ));

                  break;

               case InterconnectedPondTypeEnum.Link:

                  fields.Add( FieldDefinitionNamed("UsePondOutfallType_PondOutfallID" ));
                  UpdateTailwaterRange( ElementId );
                  fields.Add( FieldDefinitionNamed( "InterconnectedPondsType_Minimum" ));
                  fields.Add( FieldDefinitionNamed( "InterconnectedPondsType_Maximum" ));
                  fields.Add( FieldDefinitionNamed( "InterconnectedPondsType_Step" ));

                  break;
            }

            fields.Add( FieldDefinitionNamed( "SpotElevationsTW" ));
         }
      }

      private int GetElementId()
      {
         return ElementId;
      }

      /// <summary>
      /// Starts a single-element pick from the drawing for the named reference field. The
      /// completion handler is chosen by field name; other names get no handler from this class.
      /// The assistance form is shown first, then the pick starts through the feature manager,
      /// which runs an interactive pick when Context.IsAutoCADObserving is set and an element pick
      /// in the standalone manager otherwise.
      /// </summary>
      protected override void DoSelectionSinglePick( string astringFieldname,
                                                     GenericGetOneObjectWithOneParameterEventHandler<int, bool> elementValidationCallback,
                                                     params int[] avalidTypeIds )
      {
         OnSelectionStarted();

         // Kept in the shared SelectionSinglePick property. The handlers use it to detach
         // themselves and then set it to null.
         SelectionSinglePick = new SelectionSinglePick( Manager.DomainDataSet, this, astringFieldname, ElementId, elementValidationCallback, avalidTypeIds );

         switch ( astringFieldname )
         {
            case "UsePondType_Pond":

               SelectionSinglePick.SelectionEnded += PondSelectionSinglePick_SelectionEnded;

               break;

            case "UsePondOutfallType_PondOutfallID":

               SelectionSinglePick.SelectionEnded += PondTWSelectionSinglePick_SelectionEnded;

               break;
         }

         // Explicit casts through the application model, its factory and the parent UI model. This
         // model has to run inside StormSewerProductApplicationModel with a
         // SyrofenEditorModelFactory whose parent UI model is graphical, or these casts throw.
         GraphicalParentFormUIModelBase parentFormUIModel = ( GraphicalParentFormUIModelBase )( ( SyrofenEditorModelFactory )
            ( ( StormSewerProductApplicationModel )ApplicationModel ).EditorModelFactory ).ParentFormUIModel;

         Form form = new SelectFromDrawingAssistanceForm( SelectionSinglePick, parentFormUIModel.LayoutController.FeatureManager );

         FormLibrary.Show( form, ApplicationModel.UserInterface.OwnerWindow );

         if ( ApplicationModel.Context.IsAutoCADObserving )
         {
            parentFormUIModel.LayoutController.FeatureManager.DoSinglePick( SelectionSinglePick, false, TextManager.Current["SinglePickSelectionLabel"] );
         }
         else
         {
            ( ( StandAloneFeatureManagerBase )parentFormUIModel.LayoutController.FeatureManager ).DoSingleElementPick( SelectionSinglePick );
         }

         // Notifies listeners that the editor selection changed, with the composite structure
         // window as the source.
         ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged( CompositeStructureWindow, ApplicationChangeType.EditorSelectionChanged );
      }

      protected override void EditEQTW()
      {}

      /// <summary>
      /// Opens the conduit catalog editor through the storm sewer action factory and runs it at
      /// once.
      /// </summary>
      protected override void EditCatalogConduit()
      {
         var action = ApplicationModel.GetActionFactory<StormSewerActionFactory>().GetOpenCatalogConduitEditor();

         action.Execute();
      }

      /// <summary>
      /// Completes a headwater pond pick. It detaches itself, stores the picked pond's minimum and
      /// maximum headwater elevation when the id is positive and exists, raises the base
      /// completion, and then clears the pick.
      /// </summary>
      protected override void PondSelectionSinglePick_SelectionEnded(object sender, SelectionEndedEventArgs e)
      {
         SelectionSinglePick.SelectionEnded -= PondSelectionSinglePick_SelectionEnded;

         IEditField field1 = SupportElementField("UserDefinedType_Minimum") as IEditField;
         IEditField field2 = SupportElementField("UserDefinedType_Maximum") as IEditField;

         if ( e.Id > 0 && Manager.DomainDataSet.Exists( e.Id ) )
         {
            double min;
            double max;

            PpkDynamicHeadwaterTailwaterRangeLibrary.GetHeadwaterRange( Manager.DomainDataSet, e.Id, out min, out max );
            field1.SetValue( ElementId, min );
            field2.SetValue( ElementId, max );
         }

         OnSelectionEnded( e );

         SelectionSinglePick = null;
      }

      /// <summary>
      /// Completes a tailwater pick like the headwater handler, but builds a topology that ends at
      /// the picked element. If either bound comes back NaN, the reference field is set to 0
      /// instead and the stored range is left as it was.
      /// </summary>
      protected override void PondTWSelectionSinglePick_SelectionEnded(object sender, SelectionEndedEventArgs e)
      {
         SelectionSinglePick.SelectionEnded -= PondTWSelectionSinglePick_SelectionEnded;

         IEditField field1 = SupportElementField("InterconnectedPondsType_Minimum") as IEditField;
         IEditField field2 = SupportElementField("InterconnectedPondsType_Maximum") as IEditField;

         if ( e.Id > 0 && Manager.DomainDataSet.Exists( e.Id ) )
         {
            double min;
            double max;
            PpkDynamicHeadwaterTailwaterRangeLibrary.GetTailwaterRange( Manager.DomainDataSet, NewTopology(e.Id), out min, out max );

            if ( !Double.IsNaN( min ) && !Double.IsNaN( max ) )
            {
               field1.SetValue( ElementId, min );
               field2.SetValue( ElementId, max );
            }
            else
            {
               ReferenceField upstreamElementField = new SupportReferenceField( SupportElementField("UsePondOutfallType_PondOutfallID") as IEditField );

               upstreamElementField.SetValue( ElementId, 0 );
            }
         }

         OnSelectionEnded( e );

         SelectionSinglePick = null;
      }

      /// <summary>
      /// Starts a pick restricted to pond elements for the headwater reference.
      /// </summary>
      protected override void SelectPond()
      {
         DoSelectionSinglePick( "UsePondType_Pond", ( int ) DomainElementType.PondElementManager );
      }

      /// <summary>
      /// Accepts every candidate, so only the type list passed to the pick limits it.
      /// </summary>
      protected override bool HandleTWElementSelectionValidation(int elementId)
      {
         return true;
      }

      /// <summary>
      /// Tailwater picks accept pond, manhole, outfall, catch basin and junction chamber elements,
      /// and completion goes to PondTWSelectionSinglePick_SelectionEnded.
      /// </summary>
      protected override void SelectTWPond()
      {
         DoSelectionSinglePick( "UsePondOutfallType_PondOutfallID", HandleTWElementSelectionValidation,
            ( int ) DomainElementType.PondElementManager, ( int ) DomainElementType.ManholeElementManager, ( int ) DomainElementType.OutfallElementManager,
            ( int ) DomainElementType.CatchBasinElementManager, ( int ) DomainElementType.JunctionChamberElementManager,
            ( int ) DomainElementType.JunctionChamberElementManager );
      }

      /// <summary>
      /// Read-only access to the topology given at construction.
      /// </summary>
      IOutletStructureTopologyData StructureTopology
      {
         get { return m_topology; }
      }

      /// <summary>
      /// Owner window from the constructor, used as the source of the editor selection
      /// notification.
      /// </summary>
      object CompositeStructureWindow
      {
         get;
         set;
      }
   }
}
