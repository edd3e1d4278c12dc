/*
 * Holds what every curve-row validator needs to build its notification arguments. This is the
 * message key that picks the registered validator that reports, the collection name, the field
 * being checked, and the element ID and type. The constructor sets all of them and they are
 * read-only afterwards.
 */
using Syrofen.Support.User;

namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation
{
    public abstract class CurveRowValidatorBase
    {
        private int _ElementType;
        private int _ElementID;
        private string _CollectionField;
        /// <summary>
        /// Passed on as the collection label in the notification arguments.
        /// </summary>
        private string _CollectionName;
        private MessageKeys _MessageKey;

        public CurveRowValidatorBase(MessageKeys messageKey, string collectionName, string collectionField, int elementID, int elementType)
        {
            _MessageKey = messageKey;
            _ElementType = elementType;
            _ElementID = elementID;
            _CollectionField = collectionField;
            _CollectionName = collectionName;
        }

        public MessageKeys MessageKey
        {
            get
            {
                return _MessageKey;
            }
        }

        public int ElementID
        {
            get
            {
                return _ElementID;
            }
        }

        public int ElementType
        {
            get
            {
                return _ElementType;
            }
        }

        public string CollectionField
        {
            get
            {
                return _CollectionField;
            }
        }

        public string CollectionName
        {
            get
            {
                return _CollectionName;
            }
        }
    }
}
