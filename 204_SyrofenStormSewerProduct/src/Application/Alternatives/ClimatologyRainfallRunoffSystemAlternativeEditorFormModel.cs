/*
 * Backs the climatology editor form for one rainfall alternative, handing out a lazily created
 * editor model and three collection form models built on its field definitions. Each child model
 * is made on first access and cached, all of them share the one editor model, and Dispose releases
 * whatever was created. CheckFileType classifies an external climate file from its path and stores
 * the result in ClimateFileType. ShouldDisplayClimateFileUnit then reads that stored type.
 */
using Syrofen.Domain.StormSewer.Library.ClimateFile;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.XtraReports.Application;
using Syrofen.StormSewerProduct.Support.Application;
using Syrofen.Domain.StormSewer;
using Syrofen.StormSewerProduct.EditorModel.Alternatives;

namespace Syrofen.StormSewerProduct.Application.Alternatives
{
    public class ClimatologyRainfallRunoffSystemAlternativeEditorFormModel : SyrofenFormModel 
    {
        private ClimatologyRainfallRunoffSystemAlternativeEditorModel m_editmodelClimatology;
        private GenericCollectionEditorFormModel m_temperatureCollectionFormModel;
        private GenericCollectionEditorFormModel m_evaporationCollectionformmodel;
        private GenericCollectionEditorFormModel m_monthlyAdjustmentsCollectionFormModel;
        /// <summary>
        /// ID of the alternative the editor model is created for; fixed at construction.
        /// </summary>
        private int m_RainfallAlternativeIdToEdit;

        #region Constructor

        public ClimatologyRainfallRunoffSystemAlternativeEditorFormModel(IApplicationModel aapplicationmodel, int rainfallAlternativeId )
            : base( "ClimatologyRainfallRunoffSystemAlternativeEditorFormModel", aapplicationmodel )
        {
            m_RainfallAlternativeIdToEdit = rainfallAlternativeId;
		}

		#endregion

		#region Public Methods
		public override void Dispose()
        {
            // Each child is disposed only if it was created and is then cleared, so a second
            // Dispose does not release it again. base.Dispose runs last.
            if (m_editmodelClimatology != null) m_editmodelClimatology.Dispose();
            m_editmodelClimatology = null;

            if (m_temperatureCollectionFormModel != null) m_temperatureCollectionFormModel.Dispose();
            m_temperatureCollectionFormModel = null;

            if (m_evaporationCollectionformmodel != null) m_evaporationCollectionformmodel.Dispose();
            m_evaporationCollectionformmodel = null;

            if (m_monthlyAdjustmentsCollectionFormModel != null) m_monthlyAdjustmentsCollectionFormModel.Dispose();
            m_monthlyAdjustmentsCollectionFormModel = null;

            base.Dispose();
        }
		#endregion

		#region Public Properties

		public ClimatologyRainfallRunoffSystemAlternativeEditorModel ClimatologyEditorModel
        {
            get
            {
                // Requires DomainApplicationModel to be a StormSewerProductApplicationModel whose
                // factory is a StormSewerProductEditorModelFactory, or the casts throw.
                if (m_editmodelClimatology == null) 
                    m_editmodelClimatology = ((StormSewerProductEditorModelFactory)((StormSewerProductApplicationModel)DomainApplicationModel).EditorModelFactory).NewClimatologyRainfallRunoffSystemAlternativeEditorModel(m_RainfallAlternativeIdToEdit);
                return m_editmodelClimatology;
            }
        }

        public GenericCollectionEditorFormModel TemperatureCollectionFormModel
        {
            get
            {
                // Takes two definitions; each as cast yields null for a definition that is not a
                // CollectionDomainFieldDefinition.
                if ( null == m_temperatureCollectionFormModel )
                    m_temperatureCollectionFormModel = new GenericCollectionEditorFormModel(
                        "TemperatureTimeSeries", ClimatologyEditorModel,
                        ClimatologyEditorModel.FieldDefinitionNamed("TemperatureTimeSeries") as CollectionDomainFieldDefinition,
                        ClimatologyEditorModel.FieldDefinitionNamed("TemperatureTimeSeries2") as CollectionDomainFieldDefinition );
                return m_temperatureCollectionFormModel;
            }
        }

        public GenericCollectionEditorFormModel MonthlyAdjustmentsCollectionFormModel
        {
            get
            {
                // Both definition slots receive the same MontlyClimateAdjustments definition,
                // unlike the other two collections.
                if ( null == m_monthlyAdjustmentsCollectionFormModel )
                    m_monthlyAdjustmentsCollectionFormModel = new GenericCollectionEditorFormModel(
                        "MonthlyAdjustments", ClimatologyEditorModel,
                        ClimatologyEditorModel.FieldDefinitionNamed("MontlyClimateAdjustments") as CollectionDomainFieldDefinition,
                        ClimatologyEditorModel.FieldDefinitionNamed("MontlyClimateAdjustments") as CollectionDomainFieldDefinition );
                return m_monthlyAdjustmentsCollectionFormModel;
            }
        }

        public GenericCollectionEditorFormModel EvaporationCollectionFormModel
        {
            get
            {
                if ( null == m_evaporationCollectionformmodel )
                    m_evaporationCollectionformmodel = new GenericCollectionEditorFormModel(
                        "TimeEvaporationCurve", ClimatologyEditorModel,
                        ClimatologyEditorModel.FieldDefinitionNamed("TimeEvaporationCurve") as CollectionDomainFieldDefinition,
                        ClimatologyEditorModel.FieldDefinitionNamed("TimeEvaporationCurve2") as CollectionDomainFieldDefinition );

                return m_evaporationCollectionformmodel;
            }
        }


        #endregion

        #region Public Methods

        public void CheckFileType()
        {
            // The unboxing cast needs the bound value to be a TemperatureType.
            var value = (TemperatureType)ClimatologyEditorModel.BindingFieldDefinitionNamed( "TemperatureDataType" ).Value;

            // Other temperature types leave ClimateFileType untouched.
            if ( value == TemperatureType.ExternalClimateFile )
            {
                string climateFile = (string)ClimatologyEditorModel.BindingFieldDefinitionNamed( "RainfallRunoff_ClimateFile" ).Value;

                // File.Exists returns false for a null, empty or missing path, so those cases are
                // stored as UserCreated. An existing file counts as EpaSwmm5 only when
                // IsEpaSwmmClimateFile accepts it.
                if ( System.IO.File.Exists( climateFile ) && EpaSwmmClimateFile.IsEpaSwmmClimateFile( climateFile ) )
                {
                    // Stored as an int, which ShouldDisplayClimateFileUnit casts back to
                    // ClimateFileType.
                    ClimatologyEditorModel.BindingFieldDefinitionNamed( "ClimateFileType" ).Value = (int)ClimateFileType.EpaSwmm5;
                    
                }
                else
                {
                    ClimatologyEditorModel.BindingFieldDefinitionNamed( "ClimateFileType" ).Value = (int)ClimateFileType.UserCreated;
                }
            }
        }

        public bool ShouldDisplayClimateFileUnit()
        {
            // Reflects whatever CheckFileType last stored, so after the file path changes the
            // answer is current only once CheckFileType has run again.
            var fileType = (ClimateFileType) ClimatologyEditorModel.BindingFieldDefinitionNamed( "ClimateFileType" ).Value;
            return (fileType == ClimateFileType.EpaSwmm5);
        }

		#endregion

	}
}
