/*
 * Gives the DXF layer settings their link sizes. It reads the derived unified-rise result of one
 * element type for the active scenario. Values come back in the display unit the project sets for
 * that field's number format.
 */
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.File.Export.DXF
{
    public class StormSewerProductDXFLayerSettingsLoader : Syrofen.Drawing.Control.Support.DXF.DXFLayerSettingsLoaderBase
    {
        public StormSewerProductDXFLayerSettingsLoader(IDomainProject project)
            : base(project)
        { }        
        protected override IHmIDToDoubleDictionary GetLinkSizes(int elementTypeID)
        {
            IDomainElementManager sewerSystemElementManager = base.DomainDataSet.DomainElementManager(elementTypeID);
            IUnitizedField linkRiseField = sewerSystemElementManager.ResultField("DerivedPhysicalLinkResults_UnifiedRise", "GravityDerivedEngine", "DerivedPhysicalLinkResults") as IUnitizedField;
            // The working unit is set before GetValues is called. Because of this, the returned
            // rises are in the project's display unit for this field type and not in storage
            // units.
            linkRiseField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(base.Project.NumericPresentationManager[(linkRiseField as IDomainField).FieldType.NumericFormatterName].DisplayUnit);
            HmIDCollection pipeIDs = new HmIDCollection();
            // The ID collection passed to GetValues holds the elementTypeID argument.
            pipeIDs.Add(elementTypeID);

            // The result field is read as non-time-variant and scoped to the active scenario. The
            // returned dictionary is cast to an ID-to-double map.
            return (IHmIDToDoubleDictionary)(linkRiseField as IResultNonTimeVariantField).GetValues(pipeIDs, base.DomainDataSet.ScenarioManager.ActiveScenarioID);
        }
    }
}
