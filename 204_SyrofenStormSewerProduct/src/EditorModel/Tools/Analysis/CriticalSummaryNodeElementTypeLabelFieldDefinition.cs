/*
 * Supplies a computed, read-only column value. For a row, it reads the node ID through another
 * field. If that ID is positive and present in the domain data set, it returns the localized
 * standard name of the ID's element type; otherwise it returns an empty string. Writes to this
 * column are ignored.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.Support.Tools.Analysis;
using SupportTextManager = Syrofen.Support.Support.TextManager;
using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.EditorModel.Tools.Analysis {
    public class CriticalSummaryNodeElementTypeLabelFieldDefinition : DomainFieldDefinition {

        public CriticalSummaryNodeElementTypeLabelFieldDefinition(IElementEditorModel aeditormodel, IField anattribute,
            string aname, object adefaultValue, IField nodeIDField, IDomainDataSet domainDataSet)
            : base(aeditormodel, anattribute, aname, adefaultValue) {
            NodeIDField = nodeIDField;
            DomainDataSet = domainDataSet;
        }

        protected override object GetAttributeValue(int aposition) {
            // The unboxing cast requires the NodeID field to hold an int for this row.
            int nodeID = (int)NodeIDField.GetValue(aposition);
            // Zero or negative IDs, and IDs no longer in the data set, short-circuit to an empty
            // label before any type lookup.
            if (nodeID > 0 && DomainDataSet.Exists(nodeID)) {
                int elementTypeID = DomainDataSet.DomainElementTypeID(nodeID);
                return SupportTextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(elementTypeID)];
            } else {
                return string.Empty;
            }
        }

        /// <summary>
        /// Empty body: values written to this column are discarded.
        /// </summary>
        protected override void SetAttributeValue(int aposition, object avalue) {
        }

        private IField NodeIDField { get; set; }
        private IDomainDataSet DomainDataSet { get; set; }
    }
}
