/*
 * Represents one HEC-22 third edition headloss flex table and decides which result columns it
 * offers. GetAvailableFields builds a field list and a parallel header list for one of two sets:
 * 23 columns when tableTypeID is 0, and 14 for any other value. It then joins the two lists by
 * index into column definitions of width 15, and a null or empty header falls back to the field's
 * own Label. The element also stores a headloss table type passed to its constructor, plus Tag and
 * Project values, which this class only keeps and hands back.
 */
using System.Collections.Specialized;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.EditorModel.Domain.Polylines
{
    public class HeadlossHec22ThirdEditionFlexTableManagerElement : FlexTableManagerElement
    {
        private object m_tag;
        private IProject m_project;
        private int m_intHeadlossTableType;

        /// <summary>
        /// parentElement may be null, and both manager methods that create this element pass null.
        /// </summary>
        public HeadlossHec22ThirdEditionFlexTableManagerElement(int headlossTableType, IDomainDataSet domainDataSet, IElementListManager manager, 
            FlexTableManagerCache.FlexTableElementRow flexTableElementRow, IElementListManagerElement parentElement)
            : base(domainDataSet, manager, flexTableElementRow, parentElement, true)
        {
            // The base constructor receives the row, manager, parent and a fixed true flag, and
            // only the headloss type is kept here.
            m_intHeadlossTableType = headlossTableType;
        }

        /// <summary>
        /// tableTypeID alone picks the set. A value of 0 yields the full 23-column set, and any
        /// other value, negatives included, yields the reduced 14-column set. Each call builds and
        /// returns a new collection.
        /// </summary>
        public override FlexTableColumnDefinitionCollection GetAvailableFields(int tableTypeID)
        {
            // fieldsCollection and labels are filled in step, one label per field, and the loop
            // below pairs them by index. Adding a field without its label would shift every later
            // header by one and make labels[i] run past the end for the last field.
            FieldCollection fieldsCollection = new FieldCollection();
            FlexTableColumnDefinitionCollection defaultFieldsCollection;
            defaultFieldsCollection = new FlexTableColumnDefinitionCollection(100);

            StringCollection labels = new StringCollection();
            // Every column uses this one width, the same 15 the manager uses for its default
            // columns.
            int flexTableWidth = 15;

            // The full set lists the same fields, in the same order, as the default columns the
            // manager sets on a new table.
            if (tableTypeID == 0)
            {
                fieldsCollection.Add(this.DomainDataSet.FieldManager.ResultField(
                    "GVFHec22PipeResults_DownstreamStructure",
                    "GVFEngine",
                    "GVFHec22PipeResults"));
                // Headers taken from TextManager.Current are read each time this method runs and
                // are not cached in the element.
                labels.Add(TextManager.Current["Hec22_Structure"]);

                fieldsCollection.Add(this.DomainDataSet.FieldManager.ResultField(
                    "DownStructBenching",
                    "GVFEngine",
                    "GVFHec22PipeResults"));
                labels.Add(TextManager.Current["Hec22_StructureBenchingType"]);

                fieldsCollection.Add(this.DomainDataSet.FieldManager.ModelingElementField(
                    "Label", ModelingElementType.Link,
                    3));
                // As in the manager, the upstream conduit comes from the Label modeling field of
                // links rather than from an engine result.
                labels.Add(TextManager.Current["Hec22_UpstreamConduit"]);

                fieldsCollection.Add(this.DomainDataSet.FieldManager.ResultField(
                    "GVFHec22PipeResults_DeflectionAngle",
                    "GVFEngine",
                    "GVFHec22PipeResults"));
                labels.Add(TextManager.Current["Hec22_UpstreamConduitDeflectionAngle"]);

                fieldsCollection.Add(this.DomainDataSet.FieldManager.ResultField(
                    "GVFHec22PipeResults_EquivalentDiameter",
                    "GVFEngine",
                    "GVFHec22PipeResults"));
                labels.Add(TextManager.Current["Hec22_UpstreamConduitEquivalentDiameter"]);

                fieldsCollection.Add(this.DomainDataSet.FieldManager.ResultField(
                    "BasicFlowResults_Flow",
                    "GVFEngine",
                    "BasicFlowResults"));
                labels.Add(TextManager.Current["Hec22_DownstreamConduitFlow"]);

                fieldsCollection.Add(this.DomainDataSet.FieldManager.ResultField(
                    "GVFHec22PipeResults_DownstreamConduit",
                    "GVFEngine",
                    "GVFHec22PipeResults"));
                labels.Add(TextManager.Current["Hec22_DownstreamConduit"]);

                fieldsCollection.Add(this.DomainDataSet.FieldManager.ResultField(
                    "GVFHec22PipeResults_DownConduitDepth",
                    "GVFEngine",
                    "GVFHec22PipeResults"));
                labels.Add(TextManager.Current["Hec22_DownstreamConduitDepth"]);

                fieldsCollection.Add(this.DomainDataSet.FieldManager.ResultField(
                    "GVFHec22PipeResults_DownStructRendatiaOut",
                    "GVFEngine",
                    "GVFHec22PipeResults"));
                labels.Add(TextManager.Current["Hec22_HydraulicGradeLineOut"]);

                fieldsCollection.Add(this.DomainDataSet.FieldManager.ResultField(
                    "GVFHec22PipeResults_DownStructEglOut",
                    "GVFEngine",
                    "GVFHec22PipeResults"));
                labels.Add(TextManager.Current["Hec22_EnergyGradeLineOut"]);

                fieldsCollection.Add(this.DomainDataSet.FieldManager.ResultField(
                    "Hec22ThirdEditionLinkResults_ExitLoss",
                    "GVFEngine",
                    "Hec22ThirdEditionLinkResults"));
                // A null header means the loop uses field.Label for this column. This gives the
                // same header the manager reads from field.Label for its default loss columns.
                labels.Add(null);

                fieldsCollection.Add(this.DomainDataSet.FieldManager.ResultField(
                    "Hec22ThirdEditionLinkResults_HasAngledInflow",
                    "GVFEngine",
                    "Hec22ThirdEditionLinkResults"));
                labels.Add(null);

                fieldsCollection.Add(this.DomainDataSet.FieldManager.ResultField(
                    "Hec22ThirdEditionLinkResults_AngledInflowEnergyLoss",
                    "GVFEngine",
                    "Hec22ThirdEditionLinkResults"));
                labels.Add(null);

                fieldsCollection.Add(this.DomainDataSet.FieldManager.ResultField(
                    "Hec22ThirdEditionNodeResults_TotalAngledInflowEnergyLosses",
                    "GVFEngine",
                    "Hec22ThirdEditionNodeResults"));
                labels.Add(null);

                fieldsCollection.Add(this.DomainDataSet.FieldManager.ResultField(
                    "Hec22ThirdEditionLinkResults_HasPlungingInflow",
                    "GVFEngine",
                    "Hec22ThirdEditionLinkResults"));
                labels.Add(null);

                fieldsCollection.Add(this.DomainDataSet.FieldManager.ResultField(
                    "Hec22ThirdEditionNodeResults_TotalPlungingInflowEnergyLosses",
                    "GVFEngine",
                    "Hec22ThirdEditionNodeResults"));
                labels.Add(null);

                fieldsCollection.Add(this.DomainDataSet.FieldManager.ResultField(
                    "Hec22ThirdEditionLinkResults_PlungingInflowEnergyLoss",
                    "GVFEngine",
                    "Hec22ThirdEditionLinkResults"));
                labels.Add(null);

                fieldsCollection.Add(this.DomainDataSet.FieldManager.ResultField(
                    "Hec22ThirdEditionNodeResults_BenchingEnergyLoss",
                    "GVFEngine",
                    "Hec22ThirdEditionNodeResults"));
                labels.Add(null);

                fieldsCollection.Add(this.DomainDataSet.FieldManager.ResultField(
                    "Hec22ThirdEditionNodeResults_TotalAdditionalStructureEnergyLosses",
                    "GVFEngine",
                    "Hec22ThirdEditionNodeResults"));
                labels.Add(null);

                fieldsCollection.Add(this.DomainDataSet.FieldManager.ResultField(
                    "Hec22ThirdEditionNodeResults_EntranceLoss",
                    "GVFEngine",
                    "Hec22ThirdEditionNodeResults"));
                labels.Add(null);

                fieldsCollection.Add(this.DomainDataSet.FieldManager.ResultField(
                    "Hec22ThirdEditionNodeResults_TotalStructureEnergyLosses",
                    "GVFEngine",
                    "Hec22ThirdEditionNodeResults"));
                labels.Add(null);

                fieldsCollection.Add(this.DomainDataSet.FieldManager.ResultField(
                    "GVFHec22PipeResults_DownStructRendatiaIn",
                    "GVFEngine",
                    "GVFHec22PipeResults"));
                // Both sets end with the RENDATIA and EGL entering the structure.
                labels.Add(TextManager.Current["Hec22_HydraulicGradeLineIn"]);

                fieldsCollection.Add(this.DomainDataSet.FieldManager.ResultField(
                    "GVFHec22PipeResults_DownStructEglIn",
                    "GVFEngine",
                    "GVFHec22PipeResults"));
                labels.Add(TextManager.Current["Hec22_EnergyGradeLineIn"]);
            }
            else
            {
                // The reduced set keeps the structure, both conduits, the RENDATIA and EGL out and in,
                // and only the node-level totals for the loss terms. HasAngledInflow,
                // HasPlungingInflow and the per-link angled and plunging losses are left out.
                fieldsCollection.Add(this.DomainDataSet.FieldManager.ResultField(
                    "GVFHec22PipeResults_DownstreamStructure",
                    "GVFEngine",
                    "GVFHec22PipeResults"));
                // Besides the inflow flags and per-link losses named above, the reduced set also
                // drops the benching type, deflection angle, equivalent diameter, flow and
                // downstream conduit depth columns. Exit loss stays as the one link-level loss
                // next to the node totals.
                labels.Add(TextManager.Current["Hec22_Structure"]);

                fieldsCollection.Add(this.DomainDataSet.FieldManager.ModelingElementField(
                    "Label", ModelingElementType.Link,
                    3));
                labels.Add(TextManager.Current["Hec22_UpstreamConduit"]);

                fieldsCollection.Add(this.DomainDataSet.FieldManager.ResultField(
                    "GVFHec22PipeResults_DownstreamConduit",
                    "GVFEngine",
                    "GVFHec22PipeResults"));
                // In the reduced set the downstream conduit follows the upstream conduit directly,
                // with no flow or depth columns between them.
                labels.Add(TextManager.Current["Hec22_DownstreamConduit"]);

                fieldsCollection.Add(this.DomainDataSet.FieldManager.ResultField(
                    "GVFHec22PipeResults_DownStructRendatiaOut",
                    "GVFEngine",
                    "GVFHec22PipeResults"));
                labels.Add(TextManager.Current["Hec22_HydraulicGradeLineOut"]);

                fieldsCollection.Add(this.DomainDataSet.FieldManager.ResultField(
                    "GVFHec22PipeResults_DownStructEglOut",
                    "GVFEngine",
                    "GVFHec22PipeResults"));
                labels.Add(TextManager.Current["Hec22_EnergyGradeLineOut"]);

                fieldsCollection.Add(this.DomainDataSet.FieldManager.ResultField(
                    "Hec22ThirdEditionLinkResults_ExitLoss",
                    "GVFEngine",
                    "Hec22ThirdEditionLinkResults"));
                labels.Add(null);

                fieldsCollection.Add(this.DomainDataSet.FieldManager.ResultField(
                    "Hec22ThirdEditionNodeResults_TotalAngledInflowEnergyLosses",
                    "GVFEngine",
                    "Hec22ThirdEditionNodeResults"));
                labels.Add(null);

                fieldsCollection.Add(this.DomainDataSet.FieldManager.ResultField(
                    "Hec22ThirdEditionNodeResults_TotalPlungingInflowEnergyLosses",
                    "GVFEngine",
                    "Hec22ThirdEditionNodeResults"));
                labels.Add(null);

                fieldsCollection.Add(this.DomainDataSet.FieldManager.ResultField(
                    "Hec22ThirdEditionNodeResults_BenchingEnergyLoss",
                    "GVFEngine",
                    "Hec22ThirdEditionNodeResults"));
                labels.Add(null);

                fieldsCollection.Add(this.DomainDataSet.FieldManager.ResultField(
                    "Hec22ThirdEditionNodeResults_TotalAdditionalStructureEnergyLosses",
                    "GVFEngine",
                    "Hec22ThirdEditionNodeResults"));
                labels.Add(null);

                fieldsCollection.Add(this.DomainDataSet.FieldManager.ResultField(
                    "Hec22ThirdEditionNodeResults_EntranceLoss",
                    "GVFEngine",
                    "Hec22ThirdEditionNodeResults"));
                labels.Add(null);

                fieldsCollection.Add(this.DomainDataSet.FieldManager.ResultField(
                    "Hec22ThirdEditionNodeResults_TotalStructureEnergyLosses",
                    "GVFEngine",
                    "Hec22ThirdEditionNodeResults"));
                labels.Add(null);

                fieldsCollection.Add(this.DomainDataSet.FieldManager.ResultField(
                    "GVFHec22PipeResults_DownStructRendatiaIn",
                    "GVFEngine",
                    "GVFHec22PipeResults"));
                labels.Add(TextManager.Current["Hec22_HydraulicGradeLineIn"]);

                fieldsCollection.Add(this.DomainDataSet.FieldManager.ResultField(
                    "GVFHec22PipeResults_DownStructEglIn",
                    "GVFEngine",
                    "GVFHec22PipeResults"));
                labels.Add(TextManager.Current["Hec22_EnergyGradeLineIn"]);
            }

            #region Apply Flex Table Widths

            // Example: at i = 0 of the full set, labels[0] holds the localized structure text, so
            // that text becomes the header. At i = 10, labels[10] is null, so the exit loss
            // field's own Label is used. A localized text that comes back empty is also replaced
            // by field.Label.
            for (int i = 0; i < fieldsCollection.Count; i++)
            {
                IField field = fieldsCollection[i];

                if (string.IsNullOrEmpty(labels[i]))
                {
                    defaultFieldsCollection.Add(new FlexTableColumnDefinition(field, 
                        flexTableWidth, field.Label));
                }
                else
                {
                    defaultFieldsCollection.Add(new FlexTableColumnDefinition(field, 
                        flexTableWidth, labels[i]));
                }
            }

            #endregion

            // Columns appear in the order the fields were added above, and the width and header
            // chosen in the loop are the only per-column settings made here.
            return defaultFieldsCollection;
        }

        #region IProjectTag Members

        /// <summary>
        /// The tag is only stored here and stays null until a caller assigns it.
        /// </summary>
        public object Tag
        {
            get
            {
                return m_tag;
            }
            set
            {
                m_tag = value;
            }
        }

        #endregion

        #region IElementListManagerElement Members

        /// <summary>
        /// The constructor does not set the project, so it stays null until assigned.
        /// </summary>
        public IProject Project
        {
            get
            {
                return m_project;
            }
            set
            {
                m_project = value;
            }
        }

        #endregion

        /// <summary>
        /// Returns the value given to the constructor: 0 from both NewElement and
        /// NewElementListManagerElement.
        /// </summary>
        private int HeadlossTableType
        {
            get
            {
                return m_intHeadlossTableType;
            }
        }
    }
}
