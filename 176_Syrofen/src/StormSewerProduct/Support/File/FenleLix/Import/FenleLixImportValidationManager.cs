/*
 * Validation manager for this import, tied to one data set and scenario. It registers
 * warning-level validators for three import message keys and then applies lists of message keys to
 * individual elements.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Framework.Application;
using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.Support.File.FenleLix.Import
{
    public class FenleLixImportValidationManager : ValidationManager
    {
                public FenleLixImportValidationManager(IDomainDataSet dataSet, int scenarioID) : base(dataSet, scenarioID)
                {
                    InitializeValidators();
                }

        private void InitializeValidators()
        {
            this.AddFieldValidator(new GenericValidator(MessageKeys.FenleLixImportState_Invalid, NotificationLevel.Warning, this));
            this.AddFieldValidator(new GenericValidator(MessageKeys.FenleLixImportUserID_Missing, NotificationLevel.Warning, this));
            this.AddFieldValidator(new GenericValidator(MessageKeys.FenleLixImportStartTime_Missing, NotificationLevel.Warning, this));
        }

        /// <summary>
        /// Applies each key to the given element, passing an empty string as the last argument. An
        /// empty sequence applies nothing.
        /// </summary>
        public void ApplyMessages(IEnumerable<MessageKeys> messages, Int32 elementID, Int32 elementType)
        {
            foreach (var message in messages)
            {
                this.ApplyMessage(message, elementID, elementType, "");
            }
        }
    }
}
