/*
 * Copies catchment drying-time data into one target field on the hydrologic alternative, choosing
 * the source by each element's loss method. RunPreUpdate reads the "LossMethodType" alternative
 * field and builds one DryingTimeFieldMap from "ScsCnType_DryingTime" and one from
 * "GenericHortonType_RecoveryConstant". It hands both maps that field, then calls the base
 * RunPreUpdate. InitializeAlternators puts both maps on a single hydrologic-to-hydrologic
 * DynamicAlternator labelled "Catchment Hydrologic". The catchment type is used as both source and
 * target element type.
 */
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.ConnectToConnectSP1
{
    public class CatchmentMap : DomainElementMap
    {
        #region Constructor
        public CatchmentMap( IDomainDataSetType dataSetType, IProgressIndicator progressIndicator )
            : base( (int)IxsalioDomainElementType.CatchmentElementManager,
                    (int)IxsalioDomainElementType.CatchmentElementManager, dataSetType, progressIndicator )
        {
        }
        #endregion

        #region Methods
        protected override void InitializeAlternators()
        {
            DynamicAlternator catchAlt = new DynamicAlternator( DataSet,
                            (int)AlternativeType.HydrologicAlternative,
                            (int)AlternativeType.HydrologicAlternative,
                            ProgressIndicator, "Catchment Hydrologic" );
            // Both maps write "LossMethodType_DryingTime". Each yields a real value only where the
            // element's loss method matches its own and NaN elsewhere, so an element gets at most
            // one of the two values.
            catchAlt.AddFieldMap( SCSDryingTimeFieldMap );
            catchAlt.AddFieldMap( HortonDryingTimeFieldMap );
            Alternators.Add( catchAlt );
        }

        public override void RunPreUpdate( IDomainDataSet dataSet )
        {
            IAlternativeField infilMethodField = (IAlternativeField)
                    dataSet.FieldManager.AlternativeField( "LossMethodType",
                    (int)AlternativeType.HydrologicAlternative,
                    (int)DomainElementType.CatchmentElementManager, 0 );
            // These maps are created here and nowhere else, and InitializeAlternators adds them as
            // they stand. They are therefore built before the base RunPreUpdate is called.
            SCSDryingTimeFieldMap = new DryingTimeFieldMap( "ScsCnType_DryingTime",
                                                            LossMethodTypeEnum.ScsCnType );
            HortonDryingTimeFieldMap = new DryingTimeFieldMap( "GenericHortonType_RecoveryConstant",
                                                                LossMethodTypeEnum.GenericHortonType ); 
            // Both maps share one field object, and each switches that field's active alternative
            // while processing values.
            SCSDryingTimeFieldMap.ApplyLossMethodField( infilMethodField );
            HortonDryingTimeFieldMap.ApplyLossMethodField( infilMethodField );
            base.RunPreUpdate( dataSet );
        }

        /// <summary>
        /// No plain field maps or renamers are needed; all copying goes through the alternator.
        /// </summary>
        protected override void InitializeFieldMaps()
        {
        }

        protected override void InitializeFieldRenamers()
        {
        }
        #endregion

        #region Accessors
        private DryingTimeFieldMap SCSDryingTimeFieldMap
        { get; set; }

        private DryingTimeFieldMap HortonDryingTimeFieldMap
        { get; set; }

        #endregion
    }
}
