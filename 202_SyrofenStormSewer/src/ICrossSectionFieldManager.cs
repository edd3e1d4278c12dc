/*
 * Hands out cross-section fields typed by the caller, with TReturnType limited to reference types
 * that implement IField. The overloads with an out NumericFormatter also return the field's
 * formatter. The collection forms take the list manager whose rows hold the field, as for station
 * and elevation columns.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer
{
    public interface ICrossSectionFieldManager
    {
        bool GetIsCrossSectionShapeSupported(CrossSectionShape crossSectionShape);
        TReturnType GetCrossSectionField<TReturnType>(CrossSectionFieldType crossSectionFieldType) where TReturnType : class, IField;
        TReturnType GetCrossSectionField<TReturnType>(CrossSectionFieldType crossSectionFieldType, out NumericFormatter numericFormatter) where TReturnType : class, IField;
        TReturnType GetCrossSectionCollectionField<TReturnType>(CrossSectionFieldType crossSectionFieldType, ICollectionFieldListManager collectionFieldListManager, out NumericFormatter numericFormatter) where TReturnType : class, IField;
        TReturnType GetCrossSectionCollectionField<TReturnType>(CrossSectionFieldType crossSectionFieldType, ICollectionFieldListManager collectionFieldListManager) where TReturnType : class, IField;
    }
}
