using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.Application
{
    /// <summary>
    /// The storm-sewer product's own message codes (the gravity compute action names its
    /// notification's key through MessageKeys): each is the code of the MessageKeys member
    /// of the same name, so the key reads back under that name.
    /// </summary>
    public enum StormSewerProductMessageKeys
    {
        DesignerEngineTractiveInSewerUserNotificationWarning = MessageKeys.DesignerEngineTractiveInSewerUserNotificationWarning
    }
}
