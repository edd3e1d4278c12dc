/*
 * Base WPF user control for backstage pages. It holds the parent form and ribbon services given at
 * construction, views its inherited model as a backstage page model, raises a lazy-initialization
 * event on request, and builds a stack of buttons from the model's associated commands.
 * NewCommandButtons needs UserControlModel to be a RibbonBackstageUserControlModelBase before it
 * is called; otherwise the panel comes back empty.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Syrofen.Drawing.UI.Integration.Application;
using Syrofen.Drawing.UI.Integration.WPF.Controls;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.Drawing.UI.Integration.Controls
{
    public class WPFRibbonBackstageUserControlBase : WPFSyrofenUserControl
    {
        /// <summary>
        /// The event carries no data, and raising it when nobody has subscribed does nothing.
        /// </summary>
        public event EventHandler LazyInitializationRequested;

        /// <summary>
        /// Parameterless form leaves SyrofenParentForm and RibbonServices null; members that use
        /// them must handle that case.
        /// </summary>
        public WPFRibbonBackstageUserControlBase()
        {
        }

        /// <summary>
        /// The only place these two properties are set, because their setters are private, so they
        /// cannot be replaced afterwards.
        /// </summary>
        public WPFRibbonBackstageUserControlBase(IParentForm parentForm, IRibbonServices ribbonServices)
        {
            SyrofenParentForm = parentForm;
            RibbonServices = ribbonServices;
        }

        /// <summary>
        /// Derived controls call this to request deferred initialization. The null check keeps a
        /// raise with no subscribers from throwing.
        /// </summary>
        protected void OnLazyInitializationRequested()
        {
            if (LazyInitializationRequested != null)
            {
                LazyInitializationRequested(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// A page that shows its model's associated commands: a button for each, with the
        /// command's label, run by the button.
        /// </summary>
        protected System.Windows.Controls.StackPanel NewCommandButtons()
        {
            // Ten units of margin on every side of the panel. Each button below adds four above
            // and four below, so neighbouring buttons sit eight apart.
            System.Windows.Controls.StackPanel panel = new System.Windows.Controls.StackPanel { Margin = new System.Windows.Thickness(10) };
            if (RibbonBackstageUserControlModel != null)
            {
                foreach (IRibbonUICommand command in RibbonBackstageUserControlModel.AssociatedCommands)
                {
                    // Null entries come from the as-casts in AssociatedCommands when a command is
                    // not an IRibbonUICommand. They are skipped rather than shown as blank
                    // buttons.
                    if (command != null)
                    {
                        // The command itself runs the button, and the button's Tag holds the
                        // command's Name.
                        panel.Children.Add(new ImageButton { Text = command.GetCleanLabel(), Command = command, Tag = command.Name, Margin = new System.Windows.Thickness(0, 4, 0, 4) });
                    }
                }
            }
            return panel;
        }

        #region Protected Properties

        /// <summary>
        /// The as-cast gives null when UserControlModel is unset or of another type, so callers
        /// such as NewCommandButtons must check for null.
        /// </summary>
        protected RibbonBackstageUserControlModelBase RibbonBackstageUserControlModel
        {
            [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "This ain't no library. Push it.")]
            get { return UserControlModel as RibbonBackstageUserControlModelBase; }
        }

        protected IParentForm SyrofenParentForm { [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "This ain't no library. Push it.")] get;
            [SuppressMessage(
                "Microsoft.Design", "CA1049:TypesThatOwnNativeResourcesShouldBeDisposable",
                Justification = "If we do make a DataContext user control, then write to that - and not to this indirect reference, references to which are going to stack."
            )]
            [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "This ain't no library. Push it.")] [SuppressMessage("Microsoft.Usage", "CA2216:DisposableTypesShouldDeclareFinalizer")] private set; }
        protected IRibbonServices RibbonServices { [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "This ain't no library. Push it.")] get;
            [SuppressMessage(
                "Microsoft.Design", "CA1049:TypesThatOwnNativeResourcesShouldBeDisposable",
                Justification = "If we do make a DataContext user control, then write to that - and not to this indirect reference, references to which are going to stack."
            )]
            [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "This ain't no library. Push it.")] [SuppressMessage("Microsoft.Usage", "CA2216:DisposableTypesShouldDeclareFinalizer")] private set; }

        #endregion Protected Properties
    }
}
