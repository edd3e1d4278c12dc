/*
 * Collects notifications from field validators for one scenario and tracks whether any error has
 * been posted. Validators are registered one per message key, and Validate looks the validator up
 * by key and runs it. Failures come back to this class through AddNotification.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;

namespace Syrofen.Domain.StormSewer.Library.DataLoaders {
    public class ValidationManager {

        private int _ScenarioID;
        private IDomainDataSet _DataSet;

        /// <summary>
        /// Starts as true, turns false on the first Error-level notification, and only Reset sets
        /// it back to true.
        /// </summary>
        private bool _IsCurrentlyValid = true;

        private List<IUserNotification> _Notifications = new List<IUserNotification>();
        private IDictionary<MessageKeys, FieldValidator> _ValidatorMap = new Dictionary<MessageKeys, FieldValidator>();
        private string _NotificationSource = "SwmmValidationSource";

        public ValidationManager(IDomainDataSet dataSet, int scenarioID) {
            _ScenarioID = scenarioID;
            _DataSet = dataSet;
        }

        /// <summary>
        /// Returns the live list, so callers see later additions and can also change it.
        /// </summary>
        public List<IUserNotification> Notifications {
            get {
                return _Notifications;
            }
        }


        public void Reset() {
            _Notifications.Clear();
            _IsCurrentlyValid = true;
        }


        /// <summary>
        /// Dictionary.Add throws ArgumentException if a validator with the same message key is
        /// already registered.
        /// </summary>
        public void AddFieldValidator(FieldValidator validator) {
            _ValidatorMap.Add(validator.MessageKey, validator);
        }

        /// <summary>
        /// A key with no registered validator throws KeyNotFoundException.
        /// </summary>
        public bool Validate(MessageKeys keys, int elementID, int elementType, string fieldLabel, object val) {
            return _ValidatorMap[keys].Validate(elementID, elementType, fieldLabel, val);
        }

        public void ApplyMessage(MessageKeys key, int elementID, int elementType, string fieldLabel) {
            _ValidatorMap[key].AddNotification(elementID, elementType, fieldLabel);
        }

        /// <summary>
        /// Notifications at levels other than Error are stored but leave the validity flag
        /// unchanged.
        /// </summary>
        public void AddNotification(IUserNotification notification) {
            
            if (notification.Level == NotificationLevel.Error) {
                _IsCurrentlyValid = false;
            }
            _Notifications.Add(notification);
        }

        public string NotificationSource {

            get {
                return _NotificationSource;
            }

            set {
                _NotificationSource = value;
            }
        }

        public int ScenarioID {
            get { return _ScenarioID; }
        }

        public IDomainDataSet DataSet {
            get { return _DataSet; }
        }

        public bool IsCurrentlyValid {
            get {
                return _IsCurrentlyValid;
            }
        }


    } //class
} //namespace
