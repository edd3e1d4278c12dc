// Stand-in for the MatriX XMPP SDK (Matrix.dll), which can't be had: the stanza type enums the
// collaboration core calls, numbered as its own models number them.
namespace Matrix.Xmpp
{
    public enum IqType
    {
        Get = 0,
        Set = 1,
        Result = 2,
        Error = 3
    }

    public enum MessageType
    {
        Normal = -1,
        Error = 0,
        Chat = 1,
        GroupChat = 2,
        Headline = 3
    }

    public enum PresenceType
    {
        Available = -1,
        Subscribe = 0,
        Subscribed = 1,
        Unsubscribe = 2,
        Unsubscribed = 3,
        Unavailable = 4,
        Invisible = 5,
        Visible = 6,
        Error = 7,
        Probe = 8
    }

    public enum Show
    {
        None = -1,
        Away = 0,
        Chat = 1,
        DoNotDisturb = 2,
        ExtendedAway = 3
    }

    public enum ErrorType
    {
        Cancel = 0,
        Continue = 1,
        Modify = 2,
        Auth = 3,
        Wait = 4
    }

    public enum ErrorCondition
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
        PolicyViolation = 23
    }
}
