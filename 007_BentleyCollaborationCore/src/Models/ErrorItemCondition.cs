/*
 * Stanza error conditions named after the XMPP stanza errors, numbered 0 to 23; with no unknown
 * member, an unset field reads as BadRequest.
 */
namespace Bentley.Collaboration.Core.Models
{
    public enum ErrorItemCondition
    {
        BadRequest = 0,
        Conflict = 1,
        FeatureNotImplemented = 2,
        Forbidden = 3,
        Gone = 4,
        InternalServerError = 5,
        ItemNotFound = 6,
        JidMalformed = 7,
        NotAcceptable = 8,
        NotAllowed = 9,
        NotAuthorized = 10,
        NotModified = 11,
        PaymentRequired = 12,
        RecipientUnavailable = 13,
        Redirect = 14,
        RegistrationRequired = 15,
        RemoteServerNotFound = 16,
        RemoteServerTimeout = 17,
        ResourceConstraint = 18,
        ServiceUnavailable = 19,
        SubscriptionRequired = 20,
        UndefinedCondition = 21,
        UnexpectedRequest = 22,
        /// <summary>
        /// Numbered last at 23, breaking the alphabetical order the other members follow.
        /// </summary>
        PolicyViolation = 23
    }
}
