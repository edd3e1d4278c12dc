/*
 * Content disposition values, numbered 0 to 16; Inline is 0, so it is what an unset field holds.
 */
namespace Bentley.Collaboration.Core.Models.JingleModels
{
    public enum DispositionType
    {
        Inline = 0,
        Attachment = 1,
        FormData = 2,
        Signal = 3,
        Alert = 4,
        Icon = 5,
        Render = 6,
        RecipientListHistory = 7,
        Session = 8,
        SignedReceiptProtocol = 9,
        SignedReceiptMicalg = 10,
        Aib = 11,
        EarlySession = 12,
        RecipientList = 13,
        Notification = 14,
        ByReference = 15,
        InfoPackage = 16
    }
}
