/*
 * Provides the flex-table manager for HEC-22 headloss tables, in which every element it builds is
 * a HeadlossHec22FlexTableManagerElement. A new table comes from NewElement, which adds an element
 * row and a linked definition row to the shared FlexTableManagerCache and wraps them in an
 * element. InitializeNewElement then finds that element again by its position in the collection
 * and gives it an untitled name and a default set of 32 columns. Tables rebuilt from rows already
 * in the cache go through NewElementListManagerElement, which reads the table type from the first
 * definition row. The class keeps no fields of its own, so all the state it creates lives in the
 * cache and the domain data set that it was given.
 */
using System;
using System.Collections.Specialized;

using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

using TextManager = Syrofen.Support.Support.TextManager;

namespace Syrofen.StormSewerProduct.Support.EditorModel.Domain.Polylines
{
    public class HeadlossHec22FlexTableManager : FlexTableManager
    {
        #region Constructors

        /// <summary>
        /// Passes the data set and cache straight to FlexTableManager together with fixed settings.
        /// This class adds no state, so every row it creates goes into the cache supplied here.
        /// </summary>
        public HeadlossHec22FlexTableManager( IDomainDataSet domainDataSet, FlexTableManagerCache flexTableManagerCache )
            : base( domainDataSet, flexTableManagerCache, false, true, new Version(0,0,0,0) )
        {
        }

        #endregion

        #region Overridden FlexTableManager Methods

        /// <summary>
        /// Create a new HeadlossHec22FlexTableManagerElement.
        /// </summary>
        /// <returns>The new element.</returns>
        protected override IElementListManagerElement NewElement()
        {
            // Gather the element and definition rows.
            FlexTableManagerCache.FlexTableElementRow flexTableElementRow =

                FlexTableManagerCache.FlexTableElement.AddFlexTableElementRow( string.Empty, 2, 0, true );
          
            // The definition row is linked to the element row created just above, so each table
            // made here has a definition row at index 0. NewElementListManagerElement depends on
            // that row when the table is later rebuilt from the cache.
            FlexTableManagerCache.FlexTableDefinition.AddFlexTableDefinitionRow( flexTableElementRow, 400, 300, -1, -1, 0, 0, string.Empty );


            // Create and return the member based on those rows.
            return new HeadlossHec22FlexTableManagerElement(0, DomainDataSet, this, flexTableElementRow, null);
        }


        /// <summary>
        /// Initializes the new element.
        /// </summary>
        /// <param name="position">The position of the element in the collection to initialize.</param>
        protected override void InitializeNewElement( int position )
        {
            // The element is fetched by position instead of being passed in, so position must
            // point to an element that is already in the collection.
            IElementListManagerElement element = ElementAt( position );

            // Only FlexTableManagerElement instances get columns. The cast below assumes that
            // every such element in this manager is a HeadlossHec22FlexTableManagerElement, and
            // any other subclass would throw InvalidCastException.
            if( element is FlexTableManagerElement )
            {
                HeadlossHec22FlexTableManagerElement newHeadlossHec22FlexTableManager = 
                    (HeadlossHec22FlexTableManagerElement)element;

                // Tables take their untitled name from the table text key, while the else branch
                // below uses a separate key for other elements.
                newHeadlossHec22FlexTableManager.Label =
                    CalcNextUntitledName( TextManager.Current["hfm.FlexTableManagerNextUntitledTableName"] );

                // This collection receives 32 column definitions below. Their fields and order
                // match the type 0 list in
                // HeadlossHec22FlexTableManagerElement.GetAvailableFields, so a new table starts
                // with every column that type offers.
                FlexTableColumnDefinitionCollection columnDefinitions =
                    new FlexTableColumnDefinitionCollection( 1 );

                // field is reused for each column, and each lookup result is wrapped in a
                // definition before the next lookup replaces it.
                IField field = null;

                                StringCollection labels = new StringCollection();

                // The downstream structure and downstream conduit columns come first, and each
                // gets a localized heading from TextManager instead of the field's own label.
                field = DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_DownstreamStructure", "GVFEngine", "GVFHec22PipeResults");
                columnDefinitions.Add(new FlexTableColumnDefinition( field, 15, TextManager.Current["Hec22_Structure"] ) );
                labels.Add(TextManager.Current["Hec22_Structure"]);
                
                field = DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_DownStructEquivDiameter", "GVFEngine", "GVFHec22PipeResults");
                columnDefinitions.Add( new FlexTableColumnDefinition( field, 15, TextManager.Current["Hec22_StructureEquivalentDiameter"] ) );
                labels.Add(TextManager.Current["Hec22_StructureEquivalentDiameter"]);

                field = DomainDataSet.FieldManager.ResultField("DownStructBenching", "GVFEngine", "GVFHec22PipeResults");
                columnDefinitions.Add( new FlexTableColumnDefinition( field, 15, TextManager.Current["Hec22_StructureBenchingType"] ) );
                labels.Add(TextManager.Current["Hec22_StructureBenchingType"]);
                
                field = DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_DownConduitDepth", "GVFEngine", "GVFHec22PipeResults");
                columnDefinitions.Add( new FlexTableColumnDefinition( field, 15, TextManager.Current["Hec22_DownstreamConduitDepth"] ) );
                labels.Add(TextManager.Current["Hec22_DownstreamConduitDepth"]);

                field = DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_StructurePlungingDepth", "GVFEngine", "GVFHec22PipeResults");
                columnDefinitions.Add( new FlexTableColumnDefinition( field, 15, TextManager.Current["Hec22_StructurePlungingDepth"] ) );
                labels.Add(TextManager.Current["Hec22_StructurePlungingDepth"]);

                field = DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_DownstreamConduit", "GVFEngine", "GVFHec22PipeResults");
                columnDefinitions.Add( new FlexTableColumnDefinition( field, 15, TextManager.Current["Hec22_DownstreamConduit"] ) );
                labels.Add(TextManager.Current["Hec22_DownstreamConduit"]);

                field = DomainDataSet.FieldManager.ResultField("DownConduitFlowType", "GVFEngine", "GVFHec22PipeResults");
                columnDefinitions.Add( new FlexTableColumnDefinition( field, 15, TextManager.Current["Hec22_DownstreamConduitFlowType"] ) );
                labels.Add(TextManager.Current["Hec22_DownstreamConduitFlowType"]);

                field = DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_DownConduitEquivalentDiameter", "GVFEngine", "GVFHec22PipeResults");
                columnDefinitions.Add( new FlexTableColumnDefinition( field, 15, TextManager.Current["Hec22_DownstreamConduitEquivalentDiameter"] ) );
                labels.Add(TextManager.Current["Hec22_DownstreamConduitEquivalentDiameter"]);

                field = DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_DownConduitRise", "GVFEngine", "GVFHec22PipeResults");
                columnDefinitions.Add( new FlexTableColumnDefinition( field, 15, TextManager.Current["Hec22_DownstreamConduitRise"] ) );
                labels.Add(TextManager.Current["Hec22_DownstreamConduitRise"]);

                field = DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_DownConduitFlow", "GVFEngine", "GVFHec22PipeResults");
                columnDefinitions.Add( new FlexTableColumnDefinition( field, 15, TextManager.Current["Hec22_DownstreamConduitFlow"] ) );
                labels.Add(TextManager.Current["Hec22_DownstreamConduitFlow"]);

                field = DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_DownConduitVelocity", "GVFEngine", "GVFHec22PipeResults");
                columnDefinitions.Add( new FlexTableColumnDefinition( field, 15, TextManager.Current["Hec22_DownstreamConduitVelocity"] ) );
                labels.Add(TextManager.Current["Hec22_DownstreamConduitVelocity"]);

                field = DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_DownConduitVelocityHead", "GVFEngine", "GVFHec22PipeResults");
                columnDefinitions.Add( new FlexTableColumnDefinition( field, 15, TextManager.Current["Hec22_DownstreamConduitVelocityHead"] ) );
                labels.Add(TextManager.Current["Hec22_DownstreamConduitVelocityHead"]);

                // The Out pair of the downstream structure sits here, before the upstream conduit
                // columns. The matching In pair closes the table after the headloss column.
                field = DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_DownStructRendatiaOut", "GVFEngine", "GVFHec22PipeResults");
                columnDefinitions.Add( new FlexTableColumnDefinition( field, 15, TextManager.Current["Hec22_HydraulicGradeLineOut"] ) );
                labels.Add(TextManager.Current["Hec22_HydraulicGradeLineOut"]);

                field = DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_DownStructEglOut", "GVFEngine", "GVFHec22PipeResults");
                columnDefinitions.Add( new FlexTableColumnDefinition( field, 15, TextManager.Current["Hec22_EnergyGradeLineOut"] ) );
                labels.Add(TextManager.Current["Hec22_EnergyGradeLineOut"]);

                // The upstream conduit column uses a modeling-element Label field instead of a
                // result field. The flow column two places later comes from BasicFlowResults
                // instead of GVFHec22PipeResults.
                field = DomainDataSet.FieldManager.ModelingElementField( "Label", ModelingElementType.DomainElement, 3 );
                columnDefinitions.Add( new FlexTableColumnDefinition(field, 15, TextManager.Current["Hec22_UpstreamConduit"] ) );
                labels.Add(TextManager.Current["Hec22_UpstreamConduit"]);

                field = DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_EquivalentDiameter", "GVFEngine", "GVFHec22PipeResults");
                columnDefinitions.Add( new FlexTableColumnDefinition( field, 15, TextManager.Current["Hec22_UpstreamConduitEquivalentDiameter"] ) );
                labels.Add(TextManager.Current["Hec22_UpstreamConduitEquivalentDiameter"]);

                field = DomainDataSet.FieldManager.ResultField("BasicFlowResults_Flow", "GVFEngine", "BasicFlowResults");
                columnDefinitions.Add( new FlexTableColumnDefinition( field, 15, TextManager.Current["Hec22_UpstreamConduitFlow"] ) );
                labels.Add(TextManager.Current["Hec22_UpstreamConduitFlow"]);

                field = DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_DeflectionAngle", "GVFEngine", "GVFHec22PipeResults");
                columnDefinitions.Add( new FlexTableColumnDefinition( field, 15, TextManager.Current["Hec22_UpstreamConduitDeflectionAngle"] ) );
                labels.Add(TextManager.Current["Hec22_UpstreamConduitDeflectionAngle"]);

                // From here through AdjustedHeadlossCoefficient, the columns are headed with
                // field.Label. GetAvailableFields produces the same heading for these fields
                // through its empty-string fallback, so the two lists must be changed together.
                field = DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_InitialHeadlossCoefficient", "GVFEngine", "GVFHec22PipeResults");
                columnDefinitions.Add( new FlexTableColumnDefinition( field, 15, field.Label ) );
                labels.Add(field.Label);

                field = DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_UsesDiameterCorrection", "GVFEngine", "GVFHec22PipeResults");
                columnDefinitions.Add( new FlexTableColumnDefinition( field, 15, field.Label ) );
                labels.Add(field.Label );

                field = DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_DiameterCorrectionFactor", "GVFEngine", "GVFHec22PipeResults");
                columnDefinitions.Add( new FlexTableColumnDefinition( field, 15, field.Label ) );
                labels.Add(field.Label);

                field = DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_UsesFlowDepthCorrection", "GVFEngine", "GVFHec22PipeResults");
                columnDefinitions.Add( new FlexTableColumnDefinition( field, 15, field.Label ) );
                labels.Add(field.Label);

                field = DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_FlowDepthCorrectionFactor", "GVFEngine", "GVFHec22PipeResults");
                columnDefinitions.Add( new FlexTableColumnDefinition( field, 15, field.Label ) );
                labels.Add(field.Label);

                field = DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_UsesRelativeFlowCorrectionFactor", "GVFEngine", "GVFHec22PipeResults");
                columnDefinitions.Add( new FlexTableColumnDefinition( field, 15, field.Label ) );
                labels.Add(field.Label);

                field = DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_RelativeFlowCorrectionFactor", "GVFEngine", "GVFHec22PipeResults");
                columnDefinitions.Add( new FlexTableColumnDefinition( field, 15, field.Label ) );
                labels.Add(field.Label);

                field = DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_UsesPlungingCorrectionFactor", "GVFEngine", "GVFHec22PipeResults");
                columnDefinitions.Add( new FlexTableColumnDefinition( field, 15, field.Label ) );
                labels.Add(field.Label);

                field = DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_PlungingFlowCorrectionFactor", "GVFEngine", "GVFHec22PipeResults");
                columnDefinitions.Add( new FlexTableColumnDefinition( field, 15, field.Label ) );
                 labels.Add(field.Label);

                field = DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_BenchingCorrectionFactor", "GVFEngine", "GVFHec22PipeResults");
                columnDefinitions.Add( new FlexTableColumnDefinition( field, 15, field.Label ) );
                labels.Add(field.Label);

                field = DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_AdjustedHeadlossCoefficient", "GVFEngine", "GVFHec22PipeResults");
                columnDefinitions.Add( new FlexTableColumnDefinition( field, 15, field.Label ) );
              labels.Add(field.Label);

                // The last three columns go back to localized headings, in the same order as the
                // last three entries of the type 0 list.
                field = DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_ConduitSpecificHec22Headloss", "GVFEngine", "GVFHec22PipeResults");
                columnDefinitions.Add( new FlexTableColumnDefinition( field, 15, TextManager.Current["Hec22_HeadlossforConduit"] ) );
                labels.Add(TextManager.Current["Hec22_HeadlossforConduit"]);

                field = DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_DownStructRendatiaIn", "GVFEngine", "GVFHec22PipeResults");
                columnDefinitions.Add( new FlexTableColumnDefinition( field, 15, TextManager.Current["Hec22_HydraulicGradeLineIn"] ) );
                labels.Add(TextManager.Current["Hec22_HydraulicGradeLineIn"]);

                field = DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_DownStructEglIn", "GVFEngine", "GVFHec22PipeResults");
                columnDefinitions.Add( new FlexTableColumnDefinition( field, 15, TextManager.Current["Hec22_EnergyGradeLineIn"] ) );
                labels.Add(TextManager.Current["Hec22_EnergyGradeLineIn"]);

                // The definitions are passed in the order of the Add calls above: structure and
                // downstream data, the Out pair, the upstream conduit, the coefficient chain, the
                // headloss, and then the In pair.
                newHeadlossHec22FlexTableManager.SetSelectedFields( columnDefinitions );
            }
            else
            {
                // Elements that are not FlexTableManagerElement get only an untitled name from a
                // different text key, and no column set is built for them.
                element.Label =
                    CalcNextUntitledName( TextManager.Current["hfm.FlexTableManagerNexUntitledFolderName"] );
            }
        }

        /// <summary>
        /// Returns a new HeadlossHec22ManagerElement with elements based on teh FlexTableElementRow.
        /// </summary>
        /// <param name="row">FlexTableElementRow to build the element from.</param>
        /// <returns></returns>
        protected override ElementListManagerElementBase NewElementListManagerElement(FlexTableManagerCache.FlexTableElementRow row)
        {
            // Rebuilds an element from a stored row. The constructor is given type 0, and the type
            // kept in the cache is then applied with SetTableType. Reading
            // GetFlexTableDefinitionRows()[0] requires at least one definition row, which
            // NewElement always adds for the rows it creates; a row without one fails with an
            // index exception.
            ElementListManagerElementBase element = new HeadlossHec22FlexTableManagerElement(0, this.DomainDataSet, this, row, null);
            ((FlexTableManagerElement)element).SetTableType(row.GetFlexTableDefinitionRows()[0].DomainElementTypeID);
            return element;
        }
        #endregion
    }
}
