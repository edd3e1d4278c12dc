/*
 * Maps pattern support elements onto the IdahoPattern element type using the OverrideElement
 * method. Its single field map turns the PatternType choice into the PatternFormat choice:
 * step-wise becomes Stepwise and continuous becomes Continuous.
 */
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters
{
    public class PatternMap : SupportElementMap
    {
        public PatternMap()
            : base((int)SupportElementType.PatternElementManager, (int)SupportElementType.IdahoPatternElementManager, MapMethod.OverrideElement){}

        protected override void InitializeFieldMaps()
        {
            FieldMaps.Add(GetFormatEnumFieldMap());
        }

        private FieldMap GetFormatEnumFieldMap()
        {
            SupportElementEnumFieldMap fieldMap = new SupportElementEnumFieldMap("PatternType", "PatternFormat",
                (int)SupportElementType.PatternElementManager,
                (int)SupportElementType.IdahoPatternElementManager);

            // Only these two source choices get a matching target choice.
            fieldMap.AddSourceChoiceToChoice((int)PatternTypeEnum.StepWiseType, (int)PatternFormatEnum.Stepwise);
            fieldMap.AddSourceChoiceToChoice((int)PatternTypeEnum.ContinuousType, (int)PatternFormatEnum.Continuous);

            return fieldMap;
        }
    }
}
