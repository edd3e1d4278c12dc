/*
 * Resolves both the source and target of a field map as support element fields in the dataset's
 * field manager.
 */
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers
{
    public class SupportElementFieldMap : FieldMap
    {
        public SupportElementFieldMap(string sourceLabel, string label, int sourceElementType, int elementType) :
            base(sourceLabel,label,sourceElementType,elementType) { }

        protected override IField GetSourceField(IDomainDataSet dataSet)
        {
            return dataSet.FieldManager.SupportElementField(this.SourceFieldLabel, this.SourceElementType);
        }

        protected override IEditField GetField(IDomainDataSet dataSet)
        {
            // The cast uses as, so a target field that is not editable yields null here rather
            // than an exception.
            return dataSet.FieldManager.SupportElementField(this.FieldLabel, this.ElementType) as IEditField;
        }
    }

}
