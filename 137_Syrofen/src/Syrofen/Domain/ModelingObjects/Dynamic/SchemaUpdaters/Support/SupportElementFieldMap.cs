/*
 * Points the generic field map at support element fields: both the source and the target field are
 * looked up by label and element type in the data set's field manager.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support
{
    public class SupportElementFieldMap : FieldMap
    {
        #region Constructors
        public SupportElementFieldMap(string sourceLabel, string label, int sourceElementType, int elementType)
            : base(sourceLabel, label, sourceElementType, elementType)
        {
        }
        #endregion
        
        #region Methods
        protected override IField GetSourceField(IDomainDataSet dataSet)
        {
            return dataSet.FieldManager.SupportElementField(SourceFieldLabel, SourceElementType);
        }
        protected override IEditField GetField(IDomainDataSet dataSet)
        {
            // The target must be editable; a field that is not an IEditField fails the cast.
            return (IEditField)dataSet.FieldManager.SupportElementField(FieldLabel, ElementType);
        }
        #endregion
    }
}
