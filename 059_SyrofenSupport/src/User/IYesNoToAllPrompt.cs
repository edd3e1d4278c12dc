/*
 * Sets up and shows a prompt whose answer may apply to one item or to all, or cancel.
 */
namespace Syrofen.Support.User
{
    public enum DialogYesNoToAllResult  
    { 
        Yes,    
        YesToAll,  
        No,   
        NoToAll,  
        Cancel }

    public interface IYesNoToAllPrompt
    {
        string Title { set; }
        string Message { set; }
        DialogYesNoToAllResult DefaultButton { set; }
        DialogYesNoToAllResult ShowMessage();
    }
}
