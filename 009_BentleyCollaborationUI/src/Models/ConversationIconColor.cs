/*
 * Two colours for conversation icons; Green is 0, so an unset colour reads as Green.
 */
using Bentley.Collaboration.UI.EventModels;

namespace Bentley.Collaboration.UI.Models
{
    public enum ConversationIconColor
    {
        Green,
        Red
    }
}
