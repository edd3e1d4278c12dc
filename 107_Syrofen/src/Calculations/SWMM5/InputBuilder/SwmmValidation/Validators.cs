/*
 * Defines the base class for SWMM input validators and the argument object they check.
 * Validator.Validate stores the arguments, checks their exact type and runs the subclass's
 * IsValidImpl. On failure it asks SwmmValidatorLibrary whether this element/field/key was already
 * reported before adding the subclass's GetNotification result to the library's list.
 * ApplyUserNotificationWithoutValidating skips the test and the once-only check and always adds a
 * notice. ValidatorGeneric and its one-parameter variant always pass, so they report only when
 * applied directly.
 */
using System;
using Syrofen.Framework.Support;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Calculations.SWMM5.InputBuilder;

namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation
{
    /// <summary>
    /// Each instance keeps the arguments of its latest call in _ValidatorArgs, so a second Validate
    /// on the same instance overwrites what the first stored.
    /// </summary>
    public abstract class Validator : ValidaterBase
    {
        public Validator(MessageKeys messageKey, NotificationLevel level)
        {
            _MessageKey = messageKey;
            _NotificationLevel = level;
        }

        /// <summary>
        /// The flag is copied onto every notice this validator builds as
        /// ExcludeFromDuplicateProcessing; the two-argument constructor leaves it false.
        /// </summary>
        public Validator(MessageKeys messageKey, NotificationLevel level, bool excludeFromDuplicateProcess)
            : this(messageKey, level)
        {
            _ExcludeFromDuplicateProcess = excludeFromDuplicateProcess;
        }

        bool _ExcludeFromDuplicateProcess;

        NotificationLevel _NotificationLevel;

        MessageKeys _MessageKey;

        /// <summary>
        /// Arguments of the most recent Validate or ApplyUserNotificationWithoutValidating call.
        /// GetNotification implementations read them, so they must be set before GetNotification
        /// runs.
        /// </summary>
        protected ValidatorArgs _ValidatorArgs;

        /// <summary>
        /// Passed as the source string of every notice built here.
        /// </summary>
        string _SourceKey = "SwmmValidationSource";

        protected abstract bool IsValidImpl();

        protected abstract IUserNotification GetNotification();

        public MessageKeys MessageKey
        {
            get { return _MessageKey; }
        }

        public NotificationLevel NotificationLevel
        {
            get { return _NotificationLevel; }
        }

        /// <summary>
        /// Builds a notice with one parameter: the given string is looked up through
        /// TextManager.Current and paired with Unit.None and the "none" formatter. The key, level,
        /// scenario ID and exclusion flag come from this validator and the library.
        /// </summary>
        protected IUserNotification NewUserNotificationWithSingleParameter(int elementType, int elementID, string parameter)
        {
            var userNotif = NewUserNotification(elementType,                          
                                                _NotificationLevel,                                                                 
                                                _MessageKey.ToString(),
                                                _SourceKey,
                                                elementID,
                                                "",
                                                SwmmValidatorLibrary.Instance.ActiveScenarioID,
                                                new object[] { TextManager.Current[parameter] },
                                                new Unit[] { Unit.None },
                                                new string[] { "none" });

            userNotif.ExcludeFromDuplicateProcessing = _ExcludeFromDuplicateProcess;

            return userNotif;
        }

        /// <summary>
        /// Builds value, unit and formatter arrays of equal length, one entry per parameter, in the
        /// parameters' order.
        /// </summary>
        protected IUserNotification NewUserNotificationWithMultipleParameters(int elementType, int elementID, params string[] parameters)
        {
            var userNotif = NewUserNotification(elementType,
                                                _NotificationLevel,
                                                _MessageKey.ToString(),
                                                _SourceKey,
                                                elementID,
                                                "",
                                                SwmmValidatorLibrary.Instance.ActiveScenarioID,
                                                ConvertParameters(parameters),
                                                GetUnitParameters(parameters.Length),
                                                GetFormatterParameters(parameters.Length));

            userNotif.ExcludeFromDuplicateProcessing = _ExcludeFromDuplicateProcess;

            return userNotif;
        }

        /// <summary>
        /// Passes each parameter through TextManager.Current's indexer, keeping the order; two
        /// parameters give a two-element array.
        /// </summary>
        private object[] ConvertParameters(string[] parameters)
        {
            var count = parameters.Length;
            var outParams = new object[count];

            for (int i = 0; i < count; i++)
            {
                outParams[i] = TextManager.Current[parameters[i]];
            }

            return outParams;
        }

        /// <summary>
        /// Yields one Unit.None per parameter, so three parameters give three entries, matching
        /// ConvertParameters.
        /// </summary>
        private Unit[] GetUnitParameters(int count)
        {
            var units = new Unit[count];

            for (int i = 0; i < count; i++)
            {
                units[i] = Unit.None;
            }

            return units;
        }

        /// <summary>
        /// Yields one "none" formatter per parameter, again matching the value array's length.
        /// </summary>
        private string[] GetFormatterParameters(int count)
        {
            var formatterParameters = new string[count];

            for (int i = 0; i < count; i++)
            {
                formatterParameters[i] = "none";
            }

            return formatterParameters;
        }

        /// <summary>
        /// Uses the NewUserNotification overload without parameter, unit or formatter arrays.
        /// </summary>
        protected IUserNotification NewUserNotificationWithNoParameters(int elementType, int elementID)
        {
            var userNotif = NewUserNotification(elementType,
                                                _NotificationLevel,
                                                _MessageKey.ToString(),
                                                _SourceKey,
                                                elementID,
                                                "",
                                                SwmmValidatorLibrary.Instance.ActiveScenarioID);
            
            userNotif.ExcludeFromDuplicateProcessing = _ExcludeFromDuplicateProcess;

            return userNotif;
        }

        /// <summary>
        /// Validates the arguments of the last call again.
        /// </summary>
        public override void Validate()
        {
            // Needs an earlier call: with no stored arguments, AssertValidatorArgsType calls
            // GetType on null and throws NullReferenceException.
            Validate(ValidatorArgs);
        }

        public bool Validate(int elementID, int elementType, object value, string fieldName)
        {
            ValidatorArgs args = new ValidatorArgs(fieldName, elementID, elementType, value);

            return Validate(args);
        }

        /// <summary>
        /// Order matters: the arguments are stored before IsValidImpl and GetNotification read
        /// them.
        /// </summary>
        public virtual bool Validate(ValidatorArgs args)
        {
            _ValidatorArgs = args;

            // Throws ArgumentException unless the argument object's runtime type is exactly
            // ValidArgsType. A subclass of ValidatorArgs fails unless the validator overrides
            // ValidArgsType.
            AssertValidatorArgsType();

            IsValid = IsValidImpl();
            
            // With no library initialized the result is still returned, but nothing is reported.
            // NotificationExists runs only for failures, so a passing check never marks its triple
            // as seen.
            if (IsValid == false && SwmmValidatorLibrary.Instance != null 
                && SwmmValidatorLibrary.Instance.NotificationExists(
                    args.ElementID, args.SourceField, MessageKey) == false)
            {
                SwmmValidatorLibrary.Instance.AddNotification(GetNotification());
            }

            return IsValid;
        }

        /// <summary>
        /// Builds arguments with an empty source field and no test value; the message parameters
        /// become the notice's parameters.
        /// </summary>
        public virtual void ApplyUserNotificationWithoutValidating(int elementID, int elementType, params string[] messageParams)
        {
            ValidatorArgs args = new ValidatorArgs("", elementID, elementType, null, messageParams);

            ApplyUserNotificationWithoutValidating(args);
        }

        /// <summary>
        /// No IsValidImpl, no type check and no once-only filtering: each call adds a notice, and
        /// the library must be initialized.
        /// </summary>
        public void ApplyUserNotificationWithoutValidating(ValidatorArgs args)
        {
            _ValidatorArgs = args;
            
            SwmmValidatorLibrary.Instance.AddNotification(GetNotification());
        }

        protected void AssertValidatorArgsType()
        {
            bool typeMatched = _ValidatorArgs.GetType() == ValidArgsType;
            if (typeMatched == false)
            {
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// Subclasses with their own argument type override this so that AssertValidatorArgsType
        /// accepts it.
        /// </summary>
        protected virtual Type ValidArgsType
        {
            get
            {
                return typeof(ValidatorArgs);
            }
        }

        protected ValidatorArgs ValidatorArgs
        {
            get { return _ValidatorArgs; }
        }
    }

    /// <summary>
    /// Holds the field name, element ID, element type, test value and message parameters of one
    /// check; no member changes them after construction.
    /// </summary>
    public class ValidatorArgs
    {
        // The adapters that only notify (ApplyUserNotificationWithoutValidating) give no test value.
        public ValidatorArgs(string sourceField, int elementID, int elementType)
            : this(sourceField, elementID, elementType, null)
        {
        }

        /// <summary>
        /// With no extra arguments, C# params supplies an empty array, so MessageParameters is
        /// empty rather than null for the three-argument constructor and for Validate.
        /// </summary>
        public ValidatorArgs(string sourceField, int elementID, int elementType, object testValue, params string[] messageParams)
        {
            _SourceField = sourceField;
            _TestValue = testValue;
            _ElementID = elementID;
            _ElementType = elementType;
            _MessageParameters = messageParams;
        }

        string[] _MessageParameters;

        object _TestValue;

        string _SourceField;

        int _ElementID;

        int _ElementType;

        public string SourceField
        {
            get { return _SourceField; }
        }

        public object TestValue
        {
            get { return _TestValue; }
        }

        public int ElementID
        {
            get { return _ElementID; }
        }

        public int ElementType
        {
            get { return _ElementType; }
        }

        public string[] MessageParameters
        {
            get { return _MessageParameters; }
        }
    }

    /// <summary>
    /// Because IsValidImpl passes, Validate never reports for this class; the notice comes only
    /// through ApplyUserNotificationWithoutValidating. The constructor's third argument goes to the
    /// base's duplicate-exclusion flag.
    /// </summary>
    public class ValidatorGeneric : Validator
    {
        public ValidatorGeneric(MessageKeys key, NotificationLevel level, bool allowDuplicates)
            : base(key, level, allowDuplicates)
        { }

        protected override bool IsValidImpl()
        {
            return true;
        }

        protected override IUserNotification GetNotification()
        {
            // Chooses the helper by parameter count: two message parameters give a two-parameter
            // notice, and none gives a notice without parameter arrays.
            if (_ValidatorArgs.MessageParameters.Length > 0)
            {
                return NewUserNotificationWithMultipleParameters(
                    _ValidatorArgs.ElementType,
                    _ValidatorArgs.ElementID,
                    _ValidatorArgs.MessageParameters);
            }
            else
            {
                return NewUserNotificationWithNoParameters(
                    _ValidatorArgs.ElementType,
                    _ValidatorArgs.ElementID);
            }
        }
    }

    public class ValidatorGenericWithOneParameter : ValidatorGeneric
    {
        public ValidatorGenericWithOneParameter(MessageKeys key, NotificationLevel level, bool allowDuplicates)
            : base(key, level, allowDuplicates)
        { }

        protected override bool IsValidImpl()
        {
            return true;
        }

        /// <summary>
        /// Uses SourceField, not MessageParameters, as the one parameter, so callers put the text
        /// key for it in the arguments' sourceField.
        /// </summary>
        protected override IUserNotification GetNotification()
        {
            return NewUserNotificationWithSingleParameter(_ValidatorArgs.ElementType, _ValidatorArgs.ElementID, _ValidatorArgs.SourceField);
        }
    }
}
