/*
 * StorageMap for pond elements. It supplies the pond volume-function coefficient, constant and
 * exponent labels and also adds invert elevation and max depth, so its physical alternator carries
 * five field maps.
 */
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.ConnectToConnectSP1
{
    public class PondMap : StorageMap
    {
        #region Construction
        public PondMap( IDomainDataSetType dataSetType, IProgressIndicator progressIndicator )
            : base( dataSetType, progressIndicator, DomainElementType.PondElementManager ) { }
        #endregion

        #region Methods
        protected override void ApplyFieldsToAlternator( DynamicAlternator alternator )
        {
            // The base adds coefficient, constant and exponent first, and these two follow.
            // PondMakerUpdater deletes the same five labels from support element type 121; here
            // they belong to the pond domain element.
            base.ApplyFieldsToAlternator( alternator );
            alternator.AddFieldMap( "VolumeFunctionType_PondInvertElevation" );
            alternator.AddFieldMap( "VolumeFunctionType_PondMaxDepth" );
        }
        #endregion

        #region Accessors
        protected override string CoefficientFieldLabel
        {
            get { return "VolumeFunctionType_PondCoeff"; }
        }

        protected override string ConstantFieldLabel
        {
            get { return "VolumeFunctionType_PondConstant"; }
        }

        protected override string ExponentFieldLabel
        {
            get { return "VolumeFunctionType_PondExponent"; }
        }
        #endregion
    }
}
