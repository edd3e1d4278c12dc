/*
 * Maps pressure pipe elements onto themselves through one physical-alternative alternator. It
 * converts the minor loss collection with NanjingIIMinorLossCollectionMap and maps
 * Physical_MinorLosses to both the composite and the calculated minor loss coefficient fields. No
 * renamers or plain field maps are added.
 */
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Domain;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.NanjingII
{
    public class NanjingIIPressurePipeMap : DomainElementMap
    {
        NanjingIIMinorLossCollectionMap _MinorLossCollectionMap;
        IxsalioDataSource _IxsalioDataSource;

        public NanjingIIPressurePipeMap(IDomainDataSetType dataSetType, Syrofen.Support.User.IProgressIndicator progressIndicator, IxsalioDataSource dataSource)
            : base((int)DomainElementType.PressurePipeElementManager, (int)DomainElementType.PressurePipeElementManager, dataSetType, progressIndicator)
        {
            _IxsalioDataSource = dataSource;
        }

        protected override void InitializeAlternators()
        {
            // Kept in a field because RunPostUpdate must hand the data set to this same instance.
            _MinorLossCollectionMap = new NanjingIIMinorLossCollectionMap("MinorLossCollection",
                                                                        "MinorLossCoefficientCollection");
   
            DynamicAlternator pressurPipPhysicalAlternator =
                new DynamicAlternator(DataSet, (int)AlternativeType.PhysicalAlternative,
                    (int)AlternativeType.PhysicalAlternative, ProgressIndicator, "Minor Loss Physical");

            pressurPipPhysicalAlternator.AddFieldMap(_MinorLossCollectionMap);
            pressurPipPhysicalAlternator.AddFieldMap("Physical_MinorLosses", "Physical_CompositeMinorLoss");
            pressurPipPhysicalAlternator.AddFieldMap("Physical_MinorLosses", "Physical_CalculatedMinorLossCoefficient");

            Alternators.Add(pressurPipPhysicalAlternator);
        }
        protected override void InitializeFieldRenamers()
        {
        }
        protected override void InitializeFieldMaps()
        {
            
        }
        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
            // The collection map gets the data set first because its SetCollection uses the
            // manager and fields resolved there; the data source leaves schema edit for the base
            // post-update and re-enters it afterwards.
            _MinorLossCollectionMap.SetDomainDataSet(dataSet);
            _IxsalioDataSource.EndSchemaEdit();
            base.RunPostUpdate(dataSet);
            _IxsalioDataSource.BeginSchemaEdit();
        }
    }
}
