/*
 * Defines a HEC-22 headloss flex table and the fields a user can pick for it. GetAvailableFields
 * builds two parallel lists, one of result fields and one of headings, chosen by the table type it
 * is given. It then pairs them by index into column definitions, and where a heading is an empty
 * string it uses the field's own label instead. HeadlossHec22FlexTableManager creates these
 * elements and seeds a new table with the same 32 fields, in the same order, as the type 0 list
 * here. Apart from what the base class holds, each element keeps a table-type number from its
 * constructor and two settable references, Tag and Project.
 */
using System.Collections.Specialized;

using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

using TextManager = Syrofen.Support.Support.TextManager;

namespace Syrofen.StormSewerProduct.Support.EditorModel.Domain.Polylines
{
    /// <summary>
    /// Element of a HEC-22 headloss flex table. Table type 0 offers the full set of fields;
    /// all other table types offer a reduced set.
    /// </summary>
    public class HeadlossHec22FlexTableManagerElement : FlexTableManagerElement
    {

        #region Methods

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="headlossTableType">The headloss table type</param>
        /// <param name="domainDataSet">The domain data set.</param>
        /// <param name="manager">The manager.</param>
        /// <param name="flexTableElementRow">The flex table element row.</param>
        /// <param name="parentElement">The parent element.</param>
        public HeadlossHec22FlexTableManagerElement( 
            int headlossTableType, 
            IDomainDataSet domainDataSet, 
            IElementListManager manager, 
            FlexTableManagerCache.FlexTableElementRow flexTableElementRow, 
            IElementListManagerElement parentElement ) :

            base( domainDataSet, manager, flexTableElementRow, parentElement, true )
        {
            // Both creation paths in HeadlossHec22FlexTableManager pass 0 here, and a stored
            // table's type is applied afterwards through SetTableType. GetAvailableFields reads
            // its tableTypeID argument, not this value.
            m_intHeadlossTableType = headlossTableType;
        }

        #endregion

        #region Overriden Methods

        /// <summary>
        /// Gets the available fields for use in this table instance
        /// </summary>
        public override FlexTableColumnDefinitionCollection GetAvailableFields( int tableTypeID )
        {
            // availableFields and labels are parallel lists: entry i of labels is the heading for
            // field i, so both must have the same length and order. The largest branch adds 32 of
            // each.
            FieldCollection availableFields = new FieldCollection();
            FlexTableColumnDefinitionCollection columnDefinitions = new FlexTableColumnDefinitionCollection( 100 );
            StringCollection labels = new StringCollection();

            //Hec22 Table 1
            if ( tableTypeID == 0 )
            {
                // The full list is used only when tableTypeID is exactly 0, and any other value,
                // including a negative one, takes the reduced branch. These 32 fields must stay in
                // the order used by HeadlossHec22FlexTableManager.InitializeNewElement.
                availableFields.Add( DomainDataSet.FieldManager.ResultField( "GVFHec22PipeResults_DownstreamStructure", "GVFEngine", "GVFHec22PipeResults" ));
                availableFields.Add( DomainDataSet.FieldManager.ResultField( "GVFHec22PipeResults_DownStructEquivDiameter", "GVFEngine", "GVFHec22PipeResults" ));
                availableFields.Add( DomainDataSet.FieldManager.ResultField( "DownStructBenching", "GVFEngine", "GVFHec22PipeResults" ) );
                availableFields.Add( DomainDataSet.FieldManager.ResultField( "GVFHec22PipeResults_DownConduitDepth", "GVFEngine", "GVFHec22PipeResults" ));
                availableFields.Add( DomainDataSet.FieldManager.ResultField( "GVFHec22PipeResults_StructurePlungingDepth", "GVFEngine", "GVFHec22PipeResults" ));
                availableFields.Add( DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_DownstreamConduit", "GVFEngine", "GVFHec22PipeResults" ));
                availableFields.Add( DomainDataSet.FieldManager.ResultField("DownConduitFlowType", "GVFEngine", "GVFHec22PipeResults"));
                availableFields.Add( DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_DownConduitEquivalentDiameter", "GVFEngine", "GVFHec22PipeResults"));
                availableFields.Add( DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_DownConduitRise", "GVFEngine", "GVFHec22PipeResults" ));
                availableFields.Add( DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_DownConduitFlow", "GVFEngine", "GVFHec22PipeResults" ));
                availableFields.Add( DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_DownConduitVelocity", "GVFEngine", "GVFHec22PipeResults" ));
                availableFields.Add( DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_DownConduitVelocityHead", "GVFEngine", "GVFHec22PipeResults"));
                availableFields.Add( DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_DownStructRendatiaOut", "GVFEngine", "GVFHec22PipeResults"));
                availableFields.Add( DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_DownStructEglOut", "GVFEngine", "GVFHec22PipeResults" ));
                // The upstream conduit name comes from a modeling-element Label field, not from
                // the GVFHec22PipeResults group.
                availableFields.Add( DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, 3));
                availableFields.Add( DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_EquivalentDiameter", "GVFEngine", "GVFHec22PipeResults"));
                availableFields.Add( DomainDataSet.FieldManager.ResultField("BasicFlowResults_Flow", "GVFEngine", "BasicFlowResults"));
                availableFields.Add( DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_DeflectionAngle", "GVFEngine", "GVFHec22PipeResults"));
                // From here through AdjustedHeadlossCoefficient there are eleven coefficient and
                // correction fields, and each gets an empty heading below.
                availableFields.Add( DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_InitialHeadlossCoefficient", "GVFEngine", "GVFHec22PipeResults" ));
                availableFields.Add( DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_UsesDiameterCorrection", "GVFEngine", "GVFHec22PipeResults" ));
                availableFields.Add( DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_DiameterCorrectionFactor", "GVFEngine", "GVFHec22PipeResults" ));
                availableFields.Add( DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_UsesFlowDepthCorrection", "GVFEngine", "GVFHec22PipeResults"));
                availableFields.Add( DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_FlowDepthCorrectionFactor", "GVFEngine", "GVFHec22PipeResults"));
                availableFields.Add( DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_UsesRelativeFlowCorrectionFactor", "GVFEngine", "GVFHec22PipeResults"));
                availableFields.Add( DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_RelativeFlowCorrectionFactor", "GVFEngine", "GVFHec22PipeResults"));
                availableFields.Add( DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_UsesPlungingCorrectionFactor", "GVFEngine", "GVFHec22PipeResults"));
                availableFields.Add( DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_PlungingFlowCorrectionFactor", "GVFEngine", "GVFHec22PipeResults"));
                availableFields.Add( DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_BenchingCorrectionFactor", "GVFEngine", "GVFHec22PipeResults"));
                availableFields.Add( DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_AdjustedHeadlossCoefficient", "GVFEngine", "GVFHec22PipeResults"));
                availableFields.Add( DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_ConduitSpecificHec22Headloss", "GVFEngine", "GVFHec22PipeResults"));
                availableFields.Add( DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_DownStructRendatiaIn", "GVFEngine", "GVFHec22PipeResults"));
                availableFields.Add( DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_DownStructEglIn", "GVFEngine", "GVFHec22PipeResults" ));

                // The headings follow field order: 18 localized, then 11 empty, then 3 localized,
                // for 32 in all. For example, index 18 is InitialHeadlossCoefficient, and because
                // labels[18] is empty its column shows the field's own label. Index 29 is
                // ConduitSpecificHec22Headloss, and it gets the HeadlossforConduit heading.
                labels.Add(TextManager.Current["Hec22_Structure"]);
                labels.Add(TextManager.Current["Hec22_StructureEquivalentDiameter"]);
                labels.Add(TextManager.Current["Hec22_StructureBenchingType"]);
                labels.Add(TextManager.Current["Hec22_DownstreamConduitDepth"]);
                labels.Add(TextManager.Current["Hec22_StructurePlungingDepth"]);
                labels.Add(TextManager.Current["Hec22_DownstreamConduit"]);
                labels.Add(TextManager.Current["Hec22_DownstreamConduitFlowType"]);
                labels.Add(TextManager.Current["Hec22_DownstreamConduitEquivalentDiameter"]);
                labels.Add(TextManager.Current["Hec22_DownstreamConduitRise"]);
                labels.Add(TextManager.Current["Hec22_DownstreamConduitFlow"]);
                labels.Add(TextManager.Current["Hec22_DownstreamConduitVelocity"]);
                labels.Add(TextManager.Current["Hec22_DownstreamConduitVelocityHead"]);
                labels.Add(TextManager.Current["Hec22_HydraulicGradeLineOut"]);
                labels.Add(TextManager.Current["Hec22_EnergyGradeLineOut"]);
                labels.Add(TextManager.Current["Hec22_UpstreamConduit"]);
                labels.Add(TextManager.Current["Hec22_UpstreamConduitEquivalentDiameter"]);
                labels.Add(TextManager.Current["Hec22_UpstreamConduitFlow"]);
                labels.Add(TextManager.Current["Hec22_UpstreamConduitDeflectionAngle"]);
                // There is one empty entry for each coefficient field, in the same order as the
                // Add calls above. Adding or removing one entry would shift the three localized
                // headings that follow onto the wrong fields.
                labels.Add(string.Empty);
                labels.Add(string.Empty);
                labels.Add(string.Empty);
                labels.Add(string.Empty);
                labels.Add(string.Empty);
                labels.Add(string.Empty);
                labels.Add(string.Empty);
                labels.Add(string.Empty);
                labels.Add(string.Empty);
                labels.Add(string.Empty);
                labels.Add(string.Empty);
                labels.Add(TextManager.Current["Hec22_HeadlossforConduit"]);
                labels.Add(TextManager.Current["Hec22_HydraulicGradeLineIn"]);
                labels.Add(TextManager.Current["Hec22_EnergyGradeLineIn"]);

            }
                // All other Hec22 tables
            else
            {
                // The reduced list keeps 16 fields: the downstream structure and conduit, the Out
                // and In pairs, the upstream conduit label, the deflection angle and the
                // coefficient chain. It leaves out the Uses flags, depths, diameters, flows and
                // velocities.
                availableFields.Add( DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_DownstreamStructure", "GVFEngine", "GVFHec22PipeResults"));
                availableFields.Add( DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_DownstreamConduit", "GVFEngine", "GVFHec22PipeResults"));
                availableFields.Add( DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_DownStructRendatiaOut", "GVFEngine", "GVFHec22PipeResults"));
                availableFields.Add( DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_DownStructEglOut", "GVFEngine", "GVFHec22PipeResults"));
                availableFields.Add( DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, 3));
                availableFields.Add( DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_DeflectionAngle", "GVFEngine", "GVFHec22PipeResults" ));
                availableFields.Add( DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_InitialHeadlossCoefficient", "GVFEngine", "GVFHec22PipeResults"));
                availableFields.Add( DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_DiameterCorrectionFactor", "GVFEngine", "GVFHec22PipeResults"));
                availableFields.Add( DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_FlowDepthCorrectionFactor", "GVFEngine", "GVFHec22PipeResults" ));
                availableFields.Add( DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_RelativeFlowCorrectionFactor", "GVFEngine", "GVFHec22PipeResults"));
                availableFields.Add( DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_PlungingFlowCorrectionFactor", "GVFEngine", "GVFHec22PipeResults"));
                availableFields.Add( DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_BenchingCorrectionFactor", "GVFEngine", "GVFHec22PipeResults" ));
                availableFields.Add( DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_AdjustedHeadlossCoefficient", "GVFEngine", "GVFHec22PipeResults"));
                availableFields.Add( DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_ConduitSpecificHec22Headloss", "GVFEngine", "GVFHec22PipeResults" ));
                availableFields.Add( DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_DownStructRendatiaIn", "GVFEngine", "GVFHec22PipeResults" ));
                availableFields.Add( DomainDataSet.FieldManager.ResultField("GVFHec22PipeResults_DownStructEglIn", "GVFEngine", "GVFHec22PipeResults" ));

                // Unlike type 0, the deflection angle at index 5 falls in the empty run here, so
                // in this table it shows the field's own label instead of the
                // UpstreamConduitDeflectionAngle heading.
                labels.Add(TextManager.Current["Hec22_Structure"] );
                labels.Add(TextManager.Current["Hec22_DownstreamConduit"]);
                labels.Add(TextManager.Current["Hec22_HydraulicGradeLineOut"]);
                labels.Add(TextManager.Current["Hec22_EnergyGradeLineOut"]);
                labels.Add(TextManager.Current["Hec22_UpstreamConduit" ]);
                labels.Add(string.Empty);
                labels.Add(string.Empty);
                labels.Add(string.Empty);
                labels.Add(string.Empty);
                labels.Add(string.Empty);
                labels.Add(string.Empty);
                labels.Add(string.Empty);
                labels.Add(string.Empty);
                labels.Add(string.Empty);
                // The headloss column has no translated heading here, so the last two labels fall
                // on RendatiaIn and EglIn only because the empty run above holds 9 entries; an extra or
                // missing entry would shift every heading after it.
                labels.Add(TextManager.Current["Hec22_HydraulicGradeLineIn"]);
                labels.Add(TextManager.Current["Hec22_EnergyGradeLineIn" ]);
            }


            // Builds one column for each field. labels[i] is read by the field's index, so a
            // labels list shorter than availableFields would make StringCollection throw
            // ArgumentOutOfRangeException, and any extra headings in a longer list would be
            // ignored.
            for( int i = 0; i < availableFields.Count; i++ )
            {
                IField currField = availableFields[i];
                
                // Only the exact empty string triggers the fallback. A heading made of spaces is
                // shown as it stands, and a null heading from a lookup would also not equal
                // string.Empty and would be passed on.
                if (labels[i] != string.Empty) // if there is something unique to show instead of the default label
                {
                    columnDefinitions.Add(new FlexTableColumnDefinition(currField, 15, labels[i] ) );
                }
                else
                {
                    // The fallback uses the field's own Label, which is the heading
                    // InitializeNewElement gives these fields directly.
                    columnDefinitions.Add(new FlexTableColumnDefinition(currField, 15, currField.Label ) );
                }
            }

            // A new collection is built on every call, and nothing is kept on the element, so each
            // call repeats all the field lookups.
            return columnDefinitions;
        }

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// The tag for the domain element. This allows the object to retain other objects that may
        /// be required for calculations.
        /// </summary>
        public object Tag
        {
            get
            {
                return m_tag;
            }
            // Stores the reference exactly as given, null included, without raising a notification
            // or writing anything to the data set or cache.
            set
            {
                m_tag = value;
            }
        }

        /// <summary>
        /// Project that this element belongs to.
        /// </summary>
        public IProject Project
        {
            get
            {
                return m_project;
            }
            // Works the same way as Tag. The element does not check that the project matches its
            // domain data set.
            set
            {
                m_project = value;
            }
        }

        /// <summary>
        /// The Headloss Hec22 table type of this element
        /// </summary>
        private int HeadlossTableType
        {
            // Returns the value fixed by the constructor. There is no setter, so a different type
            // needs a new element.
            get
            {
                return m_intHeadlossTableType;
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// the tag
        /// </summary>
        private object m_tag;

        /// <summary>
        /// the project
        /// </summary>
        private IProject m_project;

        /// <summary>
        /// the HeadlossHec22FlexTable type
        /// </summary>
        private int m_intHeadlossTableType;

        #endregion
    }
}
