/*
 * Exposes the help file and lesson file strings and the help window layout.
 */
namespace Syrofen.Framework.Application
{
    public interface IApplicationHelpInformation
    {
        string HelpFile { get; }

        HelpWindowType HelpWindowType { get; }

        string LessonFile { get; }
    }
}
