using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters
{
    public class PatternMap : SupportElementMap
    {
        public PatternMap()
            : base((int)ModelingObjectsDynamicElementTypeEnum.PatternElementType, (int)ModelingObjectsDynamicElementTypeEnum.IdahoPattern, MapMethod.OverrideElement){}

        protected override void InitializeFieldMaps()
        {
            FieldMaps.Add(GetFormatEnumFieldMap());
        }

        private FieldMap GetFormatEnumFieldMap()
        {
            // Converts the old PatternType choices into the new PatternFormat field. Only the two
            // choices added below are mapped.
            SupportElementEnumFieldMap fieldMap = new SupportElementEnumFieldMap("PatternType", "PatternFormat",
                (int)ModelingObjectsDynamicElementTypeEnum.PatternElementType,
                (int)ModelingObjectsDynamicElementTypeEnum.IdahoPattern);

            fieldMap.AddSourceChoiceToChoice((int)PatternTypeEnum.BuiltinFixedExtendedInterval, (int)ChoicePatternType.Hourly);
            fieldMap.AddSourceChoiceToChoice((int)PatternTypeEnum.BuiltinVariableInterval, (int)ChoicePatternType.Variable);

            return fieldMap;
        }
    }
}
