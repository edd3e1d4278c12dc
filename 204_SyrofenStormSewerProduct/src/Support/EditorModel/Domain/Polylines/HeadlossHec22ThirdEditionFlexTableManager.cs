/*
 * Creates, names and restores HEC-22 third edition headloss flex tables on top of the base
 * FlexTableManager. NewElement writes a new element row and one definition row into the shared
 * FlexTableManagerCache, then wraps the element row in a
 * HeadlossHec22ThirdEditionFlexTableManagerElement. InitializeNewElement is then given the
 * element's position. A table element gets the next untitled table name and a default list of 23
 * result columns, while any other element only gets a name built from the untitled folder text
 * key. NewElementListManagerElement rebuilds an element from a stored row and restores its table
 * type from that row's first definition row.
 */
using System;
using System.Collections.Specialized;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.EditorModel.Domain.Polylines
{
    public class HeadlossHec22ThirdEditionFlexTableManager : FlexTableManager
    {
        public HeadlossHec22ThirdEditionFlexTableManager(IDomainDataSet domainDataSet, FlexTableManagerCache flexTableManagerCache)
            : base(domainDataSet, flexTableManagerCache, false, true, new Version(0, 0, 0, 0))
        {
        }

        protected override IElementListManagerElement NewElement()
        {
            FlexTableManagerCache.FlexTableElementRow flexTableElementRow;
            // The element row starts with an empty label. The visible name is set later by
            // InitializeNewElement, which finds the element by its list position.
            flexTableElementRow = FlexTableManagerCache.FlexTableElement.AddFlexTableElementRow(String.Empty, 2, 0, true);

            // Each new element row gets exactly one definition row linked to it.
            // NewElementListManagerElement reads the table type from the first definition row of a
            // stored element row, so the row written here is the one a reopened table takes its
            // type from.
            FlexTableManagerCache.FlexTableDefinition.AddFlexTableDefinitionRow(flexTableElementRow,
                400, 300, 
                -1, -1, 
                0, 
                0, 
                String.Empty);

            HeadlossHec22ThirdEditionFlexTableManagerElement flexTableManagerElement;
            // 0 is passed as the element's first constructor argument, which the element keeps
            // as its headloss table type. A table rebuilt from a stored row in
            // NewElementListManagerElement gets 0 there as well.
            flexTableManagerElement = new HeadlossHec22ThirdEditionFlexTableManagerElement(0,
                DomainDataSet, this, flexTableElementRow, null);

            // The element is returned with no parent element, and its label is still the empty
            // text written into the row above.
            return flexTableManagerElement;
        }

        /// <summary>
        /// Called with the list position of an element just added. The element is fetched by that
        /// position, so position must index an existing element.
        /// </summary>
        protected override void InitializeNewElement(int position)
        {
            IElementListManagerElement element;
            element = this.ElementAt(position);

            // Elements built by NewElement are of the headloss element type, so the cast below
            // holds for them. An element that is not a FlexTableManagerElement at all takes the
            // else branch and only gets a name.
            if (element is FlexTableManagerElement)
            {
                HeadlossHec22ThirdEditionFlexTableManagerElement flexTableElement;
                flexTableElement = (HeadlossHec22ThirdEditionFlexTableManagerElement)element;
                // The name comes from the base class's CalcNextUntitledName, built from the
                // localized untitled table-name text.
                flexTableElement.Label = CalcNextUntitledName(
                    TextManager.Current["hfm.FlexTableManagerNextUntitledTableName"]);
                
                #region Manually add flex column contents for Hec22ThirdEditionFlexTableManager
                // The columns are added in display order: structure and upstream details first,
                // then the RENDATIA and EGL leaving the structure, then the loss terms, and finally the
                // RENDATIA and EGL entering. Reordering these blocks reorders the default table.
                FlexTableColumnDefinitionCollection fieldsCollection;
                fieldsCollection = new FlexTableColumnDefinitionCollection(1);

                IField field = null;
                // labels grows in step with fieldsCollection, and each column takes
                // labels[labels.Count - 1], which is the header just added. A block that added a
                // column without first adding its label would reuse the previous header.
                StringCollection labels = new StringCollection();

                //Hec22_Structure
                field = (
                    this.DomainDataSet.FieldManager.ResultField(
                        "GVFHec22PipeResults_DownstreamStructure",
                        "GVFEngine",
                        "GVFHec22PipeResults"));
                // Each block below follows the same three steps: look up the field, add its header
                // text, then add a column of width 15 with that header.
                labels.Add(TextManager.Current["Hec22_Structure"]);
                fieldsCollection.Add(new FlexTableColumnDefinition(field, 
                    15, labels[labels.Count - 1]));

                //Downstream Structure Benching
                field = (
                    this.DomainDataSet.FieldManager.ResultField(
                        "DownStructBenching",
                        "GVFEngine",
                        "GVFHec22PipeResults"));
                labels.Add(TextManager.Current["Hec22_StructureBenchingType"]);
                fieldsCollection.Add(new FlexTableColumnDefinition(field, 
                    15, labels[labels.Count - 1]));

                //Upstream Conduit
                field = (
                    this.DomainDataSet.FieldManager.ModelingElementField(
                        "Label", ModelingElementType.Link,
                        3));
                // The upstream conduit column shows the Label modeling field of links, not a
                // result field from the engine.
                labels.Add(TextManager.Current["Hec22_UpstreamConduit"]);
                fieldsCollection.Add(new FlexTableColumnDefinition(field, 
                    15, labels[labels.Count - 1]));

                //Hec22_UpstreamConduitDeflectionAngle
                field = (
                    this.DomainDataSet.FieldManager.ResultField(
                        "GVFHec22PipeResults_DeflectionAngle",
                        "GVFEngine",
                        "GVFHec22PipeResults"));
                labels.Add(TextManager.Current["Hec22_UpstreamConduitDeflectionAngle"]);
                fieldsCollection.Add(new FlexTableColumnDefinition(field, 
                    15, labels[labels.Count - 1]));

                //Hec22_UpstreamConduitEquivalentDiameter
                field = (
                    this.DomainDataSet.FieldManager.ResultField(
                        "GVFHec22PipeResults_EquivalentDiameter",
                        "GVFEngine",
                        "GVFHec22PipeResults"));
                labels.Add(TextManager.Current["Hec22_UpstreamConduitEquivalentDiameter"]);
                fieldsCollection.Add(new FlexTableColumnDefinition(field, 
                    15, labels[labels.Count - 1]));

                //FlowFinalUnadjusted
                field = (
                    this.DomainDataSet.FieldManager.ResultField(
                        "BasicFlowResults_Flow",
                        "GVFEngine",
                        "BasicFlowResults"));
                // Flow is read from the BasicFlowResults table rather than GVFHec22PipeResults,
                // but it is shown under the downstream conduit flow header.
                labels.Add(TextManager.Current["Hec22_DownstreamConduitFlow"]);
                fieldsCollection.Add(new FlexTableColumnDefinition(field, 
                    15, labels[labels.Count - 1]));

                //Hec22_DownstreamConduit
                field = (
                    this.DomainDataSet.FieldManager.ResultField(
                        "GVFHec22PipeResults_DownstreamConduit",
                        "GVFEngine",
                        "GVFHec22PipeResults"));
                labels.Add(TextManager.Current["Hec22_DownstreamConduit"]);
                fieldsCollection.Add(new FlexTableColumnDefinition(field, 
                    15, labels[labels.Count - 1]));

                //Hec22_DownstreamConduitDepth
                field = (
                    this.DomainDataSet.FieldManager.ResultField(
                        "GVFHec22PipeResults_DownConduitDepth",
                        "GVFEngine",
                        "GVFHec22PipeResults"));
                labels.Add(TextManager.Current["Hec22_DownstreamConduitDepth"]);
                fieldsCollection.Add(new FlexTableColumnDefinition(field, 
                    15, labels[labels.Count - 1]));

                //Hec22_HydraulicGradeLineOut
                field = (
                    this.DomainDataSet.FieldManager.ResultField(
                        "GVFHec22PipeResults_DownStructRendatiaOut",
                        "GVFEngine",
                        "GVFHec22PipeResults"));
                labels.Add(TextManager.Current["Hec22_HydraulicGradeLineOut"]);
                fieldsCollection.Add(new FlexTableColumnDefinition(field, 
                   15, labels[labels.Count - 1]));

                //Hec22_EnergyGradeLineOut
                field = (
                    this.DomainDataSet.FieldManager.ResultField(
                        "GVFHec22PipeResults_DownStructEglOut",
                        "GVFEngine",
                        "GVFHec22PipeResults"));
                labels.Add(TextManager.Current["Hec22_EnergyGradeLineOut"]);
                fieldsCollection.Add(new FlexTableColumnDefinition(field, 
                    15, labels[labels.Count - 1]));

                // From the exit loss through the total structure energy losses, headers come from
                // each field's own Label instead of the TextManager, so these columns show the
                // text the result field definitions carry. Because field.Label is read, field must
                // not be null here.
                field = (
                    this.DomainDataSet.FieldManager.ResultField(
                        "Hec22ThirdEditionLinkResults_ExitLoss",
                        "GVFEngine",
                        "Hec22ThirdEditionLinkResults"));
                // field.Label is also stored in labels, which keeps the labels list in step with
                // the columns.
                labels.Add(field.Label);
                fieldsCollection.Add(new FlexTableColumnDefinition(field, 
                    15, labels[labels.Count - 1]));

                field = (
                    this.DomainDataSet.FieldManager.ResultField(
                        "Hec22ThirdEditionLinkResults_HasAngledInflow",
                        "GVFEngine",
                        "Hec22ThirdEditionLinkResults"));
                labels.Add(field.Label);
                fieldsCollection.Add(new FlexTableColumnDefinition(field, 
                    15, labels[labels.Count - 1]));

                field = (
                    this.DomainDataSet.FieldManager.ResultField(
                        "Hec22ThirdEditionLinkResults_AngledInflowEnergyLoss",
                        "GVFEngine",
                        "Hec22ThirdEditionLinkResults"));
                labels.Add(field.Label);
                fieldsCollection.Add(new FlexTableColumnDefinition(field, 
                    15, labels[labels.Count - 1]));

                field = (
                    this.DomainDataSet.FieldManager.ResultField(
                        "Hec22ThirdEditionNodeResults_TotalAngledInflowEnergyLosses",
                        "GVFEngine",
                        "Hec22ThirdEditionNodeResults"));
                labels.Add(field.Label);
                fieldsCollection.Add(new FlexTableColumnDefinition(field, 
                    15, labels[labels.Count - 1]));

                field = (
                    this.DomainDataSet.FieldManager.ResultField(
                        "Hec22ThirdEditionLinkResults_HasPlungingInflow",
                        "GVFEngine",
                        "Hec22ThirdEditionLinkResults"));
                labels.Add(field.Label);
                fieldsCollection.Add(new FlexTableColumnDefinition(field, 
                    15, labels[labels.Count - 1]));

                field = (
                    this.DomainDataSet.FieldManager.ResultField(
                        "Hec22ThirdEditionNodeResults_TotalPlungingInflowEnergyLosses",
                        "GVFEngine",
                        "Hec22ThirdEditionNodeResults"));
                labels.Add(field.Label);
                fieldsCollection.Add(new FlexTableColumnDefinition(field, 
                    15, labels[labels.Count - 1]));

                field = (
                    this.DomainDataSet.FieldManager.ResultField(
                        "Hec22ThirdEditionLinkResults_PlungingInflowEnergyLoss",
                        "GVFEngine",
                        "Hec22ThirdEditionLinkResults"));
                labels.Add(field.Label);
                fieldsCollection.Add(new FlexTableColumnDefinition(field, 
                    15, labels[labels.Count - 1]));

                field = (
                    this.DomainDataSet.FieldManager.ResultField(
                        "Hec22ThirdEditionNodeResults_BenchingEnergyLoss",
                        "GVFEngine",
                        "Hec22ThirdEditionNodeResults"));
                labels.Add(field.Label);
                fieldsCollection.Add(new FlexTableColumnDefinition(field, 
                    15, labels[labels.Count - 1]));

                field = (
                    this.DomainDataSet.FieldManager.ResultField(
                        "Hec22ThirdEditionNodeResults_TotalAdditionalStructureEnergyLosses",
                        "GVFEngine",
                        "Hec22ThirdEditionNodeResults"));
                labels.Add(field.Label);
                fieldsCollection.Add(new FlexTableColumnDefinition(field, 
                    15, labels[labels.Count - 1]));

                field = (
                    this.DomainDataSet.FieldManager.ResultField(
                        "Hec22ThirdEditionNodeResults_EntranceLoss",
                        "GVFEngine",
                        "Hec22ThirdEditionNodeResults"));
                labels.Add(field.Label);
                fieldsCollection.Add(new FlexTableColumnDefinition(field, 
                    15, labels[labels.Count - 1]));

                field = (
                    this.DomainDataSet.FieldManager.ResultField(
                        "Hec22ThirdEditionNodeResults_TotalStructureEnergyLosses",
                        "GVFEngine",
                        "Hec22ThirdEditionNodeResults"));
                labels.Add(field.Label);
                fieldsCollection.Add(new FlexTableColumnDefinition(field, 
                    15, labels[labels.Count - 1]));

                //Hec22_HydraulicGradeLineIn
                field = (
                    this.DomainDataSet.FieldManager.ResultField(
                        "GVFHec22PipeResults_DownStructRendatiaIn",
                        "GVFEngine",
                        "GVFHec22PipeResults"));
                labels.Add(TextManager.Current["Hec22_HydraulicGradeLineIn"]);
                fieldsCollection.Add(new FlexTableColumnDefinition(field, 
                    15, labels[labels.Count - 1]));

                //Hec22_EnergyGradeLineIn
                field = (
                    this.DomainDataSet.FieldManager.ResultField(
                        "GVFHec22PipeResults_DownStructEglIn",
                        "GVFEngine",
                        "GVFHec22PipeResults"));
                labels.Add(TextManager.Current["Hec22_EnergyGradeLineIn"]);
                fieldsCollection.Add(new FlexTableColumnDefinition(field, 
                    15, labels[labels.Count - 1]));

                // The finished list replaces the table's selected columns in one call. Its 23
                // columns are the same, in the same order, as the list GetAvailableFields returns
                // for table type 0, so a new table starts with every column offered for that type.
                flexTableElement.SetSelectedFields(fieldsCollection);

                #endregion
            }
            else
            {
                // Any element that is not a table only receives a name, built from the untitled
                // folder text key, and no columns are set.
                IEditLabeled editLabeled;
                editLabeled = element;
                editLabeled.Label = CalcNextUntitledName(
                    TextManager.Current["hfm.FlexTableManagerNexUntitledFolderName"]);
            }
        }

        protected override ElementListManagerElementBase
            NewElementListManagerElement(FlexTableManagerCache.FlexTableElementRow row)
        {
            // Unlike NewElement, this method writes no rows into the cache. It wraps the given
            // stored row, then sets the table type from the DomainElementTypeID of that row's
            // first definition row, which NewElement writes for every new table.
            ElementListManagerElementBase element;
            // 0 is passed as the headloss table type here, as in NewElement.
            element = new HeadlossHec22ThirdEditionFlexTableManagerElement(0,
                this.DomainDataSet, this, row, null);

            ((FlexTableManagerElement)element).SetTableType(
                row.GetFlexTableDefinitionRows()[0].DomainElementTypeID);

            // As in NewElement, the returned element has no parent element.
            return element;
        }
    }
}
