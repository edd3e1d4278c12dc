/*
 * Removes five field types from support element type 121 of the data set type during RunPreUpdate;
 * RunPostUpdate does nothing. The removed fields are the "VolumeFunctionType_" invert elevation,
 * max depth, coefficient, exponent and constant fields. This updater is constructed with two
 * schema versions.
 */
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.ConnectToConnectSP1
{
    public class PondMakerUpdater : SchemaUpdaterBase
    {
        /// <summary>
        /// Support element type ID whose field types are deleted; only RemovePondMakerFields uses
        /// it.
        /// </summary>
        private const int PondMakerSupportElementTypeID = 121;

        #region Construction
        public PondMakerUpdater( IDomainDataSetType dataSetType, IProgressIndicator progressIndicator )
            : base( new SchemaVersion( 8, 11, 4, 53 ),
                    new SchemaVersion( 10, 0, 1, 18 ),
                    dataSetType, progressIndicator )
        { }

        #endregion

        #region Methods
        public override void RunPostUpdate( IDomainDataSet dataSet )
        { }

        public override void RunPreUpdate( IDomainDataSet dataSet )
        {
            // All deletion happens in the pre step, which leaves nothing for the post step.
            RemovePondMakerFields();
        }

        private void RemovePondMakerFields()
        {
            var pondMakerType = DataSetType.SupportElementType( PondMakerSupportElementTypeID );
            RemoveFieldFromPondMaker( pondMakerType, "VolumeFunctionType_PondInvertElevation");
            RemoveFieldFromPondMaker( pondMakerType, "VolumeFunctionType_PondMaxDepth" );
            RemoveFieldFromPondMaker( pondMakerType, "VolumeFunctionType_PondCoeff" );
            RemoveFieldFromPondMaker( pondMakerType, "VolumeFunctionType_PondExponent" );
            RemoveFieldFromPondMaker( pondMakerType, "VolumeFunctionType_PondConstant" );
        }

        private void RemoveFieldFromPondMaker( ISupportElementType pondMakerType, string fieldName )
        {
            // Looks the field type up by name and deletes it by its Id; each of the five names
            // gets one call.
            var field = pondMakerType.FieldType( fieldName );
            pondMakerType.DeleteFieldType( field.Id );
        }

        #endregion
    }
}
