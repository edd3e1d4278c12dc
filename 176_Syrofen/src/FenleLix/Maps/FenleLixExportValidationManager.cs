/*
 * Builds the validation manager for a FenleLix export. After the base ValidationManager is set up
 * for the given data set and scenario, it registers one validator for each message key the
 * conversion can report.
 */
using Syrofen.Support.User;
using Syrofen.FenleLix.Domain;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Library.DataLoaders;

namespace Syrofen.FenleLix.Maps
{
    public class FenleLixExportValidationManager : ValidationManager
    {
        public FenleLixExportValidationManager(IDomainDataSet dataSet, int scenarioID)
            : base(dataSet, scenarioID)
        {
            // Runs after the base constructor, so every validator is registered by the time
            // construction returns.
            InitializeValidators();
        }

        void InitializeValidators()
        {
            // Every entry is added at Warning level, including the conversion started and
            // completed keys, so none of these keys is registered at any other level.
            AddFieldValidator(new GenericValidator(MessageKeys.UnsupportedElementCollection, NotificationLevel.Warning, this));
            AddFieldValidator(new GenericValidator(MessageKeys.UnsupportedElementUnsupportedOption, NotificationLevel.Warning, this));
            AddFieldValidator(new GenericValidator(MessageKeys.UnsupportedElementConversionNotAvailable, NotificationLevel.Warning, this));
            AddFieldValidator(new GenericValidator(MessageKeys.UnsupportedOptionDelegatedToLateral, NotificationLevel.Warning, this));
            AddFieldValidator(new GenericValidator(MessageKeys.UnsupportedPollutantNotConverted, NotificationLevel.Warning, this));
            AddFieldValidator(new GenericValidator(MessageKeys.UnsupportedElementConversionFailed, NotificationLevel.Warning, this));
            AddFieldValidator(new GenericValidator(MessageKeys.UnsupportedDefaultElementOverFlowerNode, NotificationLevel.Warning, this));
            AddFieldValidator(new GenericValidator(MessageKeys.UnsupportedControlThreshold, NotificationLevel.Warning, this));
            AddFieldValidator(new GenericValidator(MessageKeys.UnsupportedCrownOutletType, NotificationLevel.Warning, this));
            // This is one of the two keys built with GenericOneParameterValidator, so its message
            // takes one parameter; UnsupportedElementGeneric is the other.
            AddFieldValidator(new GenericOneParameterValidator(MessageKeys.UnsupportedElementCondition, NotificationLevel.Warning, this));
            AddFieldValidator(new GenericValidator(MessageKeys.FileImportConversionStarted, NotificationLevel.Warning, this));
            AddFieldValidator(new GenericOneParameterValidator(MessageKeys.UnsupportedElementGeneric, NotificationLevel.Warning, this));
            AddFieldValidator(new GenericValidator(MessageKeys.FileImportConversionCompleted, NotificationLevel.Warning, this));
        }
    }
}
