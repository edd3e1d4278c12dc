/*
 * Three help window layouts, TriPane, TopicOnly and Browser, valued 0 to 2.
 */
namespace Syrofen.Framework.Application
{
    public enum HelpWindowType
    {
        TriPane,
        TopicOnly, Browser
    }
}
