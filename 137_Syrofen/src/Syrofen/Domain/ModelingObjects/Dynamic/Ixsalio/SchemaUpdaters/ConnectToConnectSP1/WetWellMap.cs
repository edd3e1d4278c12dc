/*
 * StorageMap for wet-well elements that supplies the tank-section coefficient, constant and
 * exponent labels. It keeps the base ApplyFieldsToAlternator, so its physical alternator carries
 * just these three field maps.
 */
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.ConnectToConnectSP1
{
    public class WetWellMap : StorageMap
    {
        #region Construction
        public WetWellMap( IDomainDataSetType dataSetType, IProgressIndicator progressIndicator )
            : base( dataSetType, progressIndicator, DomainElementType.WetWellElementManager ) { }
        #endregion

        #region Accessors
        /// <summary>
        /// These tank-section labels replace the "VolumeFunctionType_Pond" labels that PondMap
        /// uses.
        /// </summary>
        protected override string CoefficientFieldLabel
        {
            get { return "VolumeFunctionTankSectionType_Coefficient"; }
        }

        protected override string ConstantFieldLabel
        {
            get { return "VolumeFunctionTankSectionType_Constant"; }
        }

        protected override string ExponentFieldLabel
        {
            get { return "VolumeFunctionTankSectionType_Exponent"; }
        }
        #endregion
    }
}
