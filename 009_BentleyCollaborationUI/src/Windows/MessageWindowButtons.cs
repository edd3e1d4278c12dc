/*
 * Button choices; Ok, Cancel and Close have underlying values 0, 1, 2.
 */
using Bentley.Collaboration.Logging;
using System.Windows;

namespace Bentley.Collaboration.UI.Windows
{   
    public enum MessageWindowButtons
    {
        Ok,
        Cancel,
        Close
    }
}
