/*
 * Carries a ribbon control's name together with its default command name before and after a
 * settings change, as a settable data object passed between caller and handler.
 */
namespace Syrofen.Framework.Support
{
    public class RibbonSettingsApplicationChangedData
    {
        public RibbonSettingsApplicationChangedData(string controlName, string previousDefaultCommandName,
            string newDefaultCommandName)
        {
            ControlName = controlName;
            PreviousDefaultCommandName = previousDefaultCommandName;
            NewDefaultCommandName = newDefaultCommandName;
        }

        public string ControlName { get; set; }

        public string PreviousDefaultCommandName { get; set; }

        public string NewDefaultCommandName { get; set; }
    }
}
