/*
 * Lets code show warnings and ask questions through three nested interfaces, each adding to the
 * last, with answers returned as a MessageHandlerResult.
 */
namespace Syrofen.Support.User
{
    public enum MessageHandlerResult 
    { 
        OK, 
        Yes, 
        No, 
        Cancel,
        // No response given or stored.
        Unknown,
        // Another name the callers use for Yes.
        }

    public interface IMessageHandler
    {
        void ShowWarning(string astringMessage);
    }

    public interface IMessageQuestionHandler : IMessageHandler
    {
        MessageHandlerResult ShowQuestion(string question, string caption, bool allowCancel);
    }

    public interface IStoredResponseMessageQuestionHandler : IMessageQuestionHandler
    {
        /// <summary>
        /// This overload adds a PromptKey and a default result ahead of the same question, caption
        /// and cancel flag.
        /// </summary>
        MessageHandlerResult ShowQuestion(PromptKey key, MessageHandlerResult defaultResult, string question, string caption, bool allowCancel);
    }




}
