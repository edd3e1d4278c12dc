using System.Windows;

namespace Syrofen.Framework.UI.Integration
{
    /// <summary>
    /// A common interface for all custom ribbon elements. 
    /// </summary>
    /// <example>
    /// <code language="CS">
    ///         public bool IsVisible
    ///         {
    ///             get { return Visibility == Visibility.Visible; }
    ///             set
    ///             {
    ///                 Visibility = value ? Visibility.Visible : Visibility.Collapsed;
    ///             }
    ///         }
    /// </code>
    /// </example>
    public interface IRibbonUIElement
    {
        /// <summary>
        /// Implementations map this to WPF Visibility, as in the example above. There, false
        /// collapses the element rather than hiding it.
        /// </summary>
        bool IsVisible { get; set; }
        bool SeparatorAfter { get; set; }
        /// <summary>
        /// The name is what gets set. The command itself is resolved through
        /// RibbonUICommandFactory, which the container sets.
        /// </summary>
        string AssociatedCommandName { get; set; }
        IRibbonUICommand AssociatedCommand { get; }

        /// <summary>
        /// Provides concepts such as UI element to UI event to
        /// UI command resolution. Is set by the container that
        /// encapsulates an instance of a <see cref="IRibbonUIElement"/>.
        /// </summary>
        IRibbonUICommandFactory RibbonUICommandFactory { set; }

        // Contains the first visual element after all the visibility conditions
        // and children collections have been accommodated. 
        UIElement AssociatedUIElement { get; set; }
    }   // IRibbonUIElement
}   // Syrofen.Framework.UI.Integration
