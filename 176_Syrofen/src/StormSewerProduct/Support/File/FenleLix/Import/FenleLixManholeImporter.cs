/*
 * Imports a manhole node by adding its shape, size and injected inflow on top of the shared node
 * import done by the generic base importer. SetElementData runs the base step first, then writes
 * the shape, then the dimensions that match that shape, and then calls SetFlow. SetFlow adds a
 * single fixed-load inflow row to the element's dry-load inflow list, but only when the injected
 * inflow is positive.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.FenleLix.Domain.Bentley2;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.Support.File.FenleLix.Import
{
    public class FenleLixManholeImporter : FenleLixNodeImporter<FenleLixManhole>
    {
        #region Public Methods

        public FenleLixManholeImporter(IDomainDataSet dataSet, 
                                        IProgressIndicator progressIndicator,
                                        FenleLixImportValidationManager validatorManager)
           : base(dataSet, progressIndicator, validatorManager)
        {
        }

        protected override void SetElementData()
        {
            base.SetElementData();

           // The shape is stored as its integer enum value in the physical alternative, so the
           // domain's structure type and the import enum share numbering.
           SetValue("GravityStructureType", AlternativeType.PhysicalAlternative, (int)CurrentElement.Shape);

           // Shapes other than Circular and Box set no dimension fields.
           switch (CurrentElement.Shape)
           {
              case FenleLixStructureShapeType.Circular:
                  // Dimensions are given with a millimetre unit index.
                  SetValue("CircularStructureType_Diameter", AlternativeType.PhysicalAlternative, UnitConversionManager.UnitIndex.Millimeters, CurrentElement.Diameter);
                  break;

              case FenleLixStructureShapeType.Box:
                  SetValue("BoxStructureType_Length", AlternativeType.PhysicalAlternative, UnitConversionManager.UnitIndex.Millimeters, CurrentElement.Length);
                  SetValue("BoxStructureType_Width", AlternativeType.PhysicalAlternative, UnitConversionManager.UnitIndex.Millimeters, CurrentElement.Width);
                  break;
           }

           SetFlow();
        }

        private void SetFlow()
        {
           // A zero or negative inflow adds no row.
           if (CurrentElement.InjectedInflow > 0)
           {
              IEditField inflowCollection = GetDomainElementField("InflowList", AlternativeType.DryLoadAlternative);

              // The element's inflow list manager is fetched, edited and then written back at the
              // end of this method.
              ICollectionFieldListManager inflowManager = (ICollectionFieldListManager)inflowCollection.GetValue(CurrentElement.ID);

              IUnitizedField flowField = (IUnitizedField)inflowManager.Field("FixedLoadType_FixedLoad");

              // The flow is read in litres per second, so the imported value is taken to be in
              // that unit.
              flowField.WorkingUnitIndex = UnitConversionManager.UnitIndex.LitersPerSecond;

              IEditField inflowType = (IEditField)inflowManager.Field("InflowType");

              // Add returns the index of the new row, and both fields below are written at that
              // index.
              int rowIndex = inflowManager.Add();

              inflowType.SetValue(rowIndex, (int)global::InflowTypeEnum.FixedLoadType);
              ((IEditField)flowField).SetValue(rowIndex, CurrentElement.InjectedInflow);

              // Stores the edited list, with its added row, back on the element's inflow field.
              inflowCollection.SetValue(CurrentElement.ID, inflowManager);
           }
        }
        #endregion

        #region Private Methods

        #endregion

        #region Properties

        protected override DomainElementType DomType
        {
            get { return DomainElementType.ManholeElementManager; }
        }

        #endregion
    }
}
