/*
 * Shared base for the pond volume loaders. On top of HHDomainElementLoaderBase it adds
 * LoadInfiltration, which fills a pond's infiltration settings. It chooses between two data
 * layouts depending on which field types the data set declares. If the InfiltrationAndInflow
 * alternative defines InfiltrationMethod, that alternative is used. Otherwise, if the Physical
 * alternative defines PondInfiltrationMethod, that one is used. If neither exists, the
 * infiltration object is left as it was.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.Volumes
{
    public abstract class VolumeDataLoaderBase : HHDomainElementLoaderBase
    {
        #region Constructors

        public VolumeDataLoaderBase(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput,
            IDataLoaderCache dataLoaderCache)
            : base(ownerId, id, domainDataSet, engineInput, dataLoaderCache) { }

        #endregion

        #region Methods

        /// <summary>
        /// Each derived loader calls this after filling its table, passing its own volume as the
        /// IPondInfiltration to fill.
        /// </summary>
        protected virtual void LoadInfiltration(int id, IPondInfiltration infiltration)
        {
            if (DomainDataSet.DomainDataSetType().AlternativeType(AlternativeTypes.InfiltrationAndInflow).FieldTypeExists("InfiltrationMethod"))
            {
                // In this layout the stored method value is cast straight to
                // InfiltrationMethodEnum, with no remapping.
                infiltration.InfiltrationMethod = (InfiltrationMethodEnum)
                    GetDomainElementValue(ModelTypes.Pond, AlternativeTypes.InfiltrationAndInflow,
                    "InfiltrationMethod", id);

                // Each rate is read in a fixed working unit: constant infiltration in cfs, average
                // infiltration in inches per hour, the head-depth rate in cfs, and the exponent
                // unitless.
                infiltration.ConstantInfiltration = GetDomainElementDoubleValue(ModelTypes.Pond, AlternativeTypes.InfiltrationAndInflow,
                    "ConstantType_FlowRate", id, UnitConversionManager.UnitIndex.CubicFeetPerSecond);

                infiltration.AverageInfiltration = GetDomainElementDoubleValue(ModelTypes.Pond, AlternativeTypes.InfiltrationAndInflow,
                    "AverageInfiltrationType_AverageRate", id, UnitConversionManager.UnitIndex.InchesPerHour);

                infiltration.InfiltrationRate = GetDomainElementDoubleValue(ModelTypes.Pond, AlternativeTypes.InfiltrationAndInflow,
                    "InfiltrationHeadDepthType_InfiltrationRate", id, UnitConversionManager.UnitIndex.CubicFeetPerSecond);

                infiltration.KExponent = GetDomainElementDoubleValue(ModelTypes.Pond, AlternativeTypes.InfiltrationAndInflow,
                    "InfiltrationHeadDepthType_Exponent", id, UnitConversionManager.UnitIndex.UnitlessUnit);
                
            }
            else if (this.DomainDataSet.DomainDataSetType().AlternativeType("Physical").FieldTypeExists("PondInfiltrationMethod"))
            {
                var method = InfiltrationMethodEnum.None;
                // Stored integers map as follows: 0 to Constant, 1 to Average, and 2 or any other
                // value to None. A stored 5, for example, falls through the default case and
                // leaves None.
                switch ((int)GetDomainElementValue(ModelTypes.Pond, AlternativeTypes.Physical, "PondInfiltrationMethod", ID))
                {
                    case 0:
                        method = InfiltrationMethodEnum.Constant;
                        break;
                    case 1:
                        method = InfiltrationMethodEnum.Average;
                        break;
                    case 2:
                        method = InfiltrationMethodEnum.None;
                        break;
                    default:
                        break;
                }

                

                infiltration.InfiltrationMethod = method;
                // In this layout only the constant and average values are set. InfiltrationRate
                // and KExponent are not touched.
                infiltration.ConstantInfiltration = GetDomainElementDoubleValue(ModelTypes.Pond, AlternativeTypes.Physical,
                    "ConstantFlowType_Flow", ID, Syrofen.Support.Units.UnitConversionManager.UnitIndex.CubicFeetPerSecond);
                infiltration.AverageInfiltration = GetDomainElementDoubleValue(ModelTypes.Pond, AlternativeTypes.Physical,
                    "AverageInfiltrationType_AverageInfiltration", ID, Syrofen.Support.Units.UnitConversionManager.UnitIndex.InchesPerHour);
                
            }

            
        }

        #endregion
    }
}
