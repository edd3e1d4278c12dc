using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;

namespace Syrofen.Framework.UI.Integration
{
    /// <summary> An abstract class that defines a group of related ribbon commands with a 
    /// custom backstage uesr control. </summary>
    public abstract class RibbonBackstageUICommandBase : RibbonUICommand, IRibbonBackstageUICommand
    {
        /// <summary>
        /// Null until BackstageUserControl is first read.
        /// </summary>
        private UserControl m_backstageUserControl;

      #region Public Constructors
        /// <summary>
        /// Use this constructor to set the default hot key.
        /// </summary>
        public RibbonBackstageUICommandBase(ICommand command, string name, string labelKey, 
            string toolTipTitleKey, string toolTipDescriptionKey, string graphicResourceKey) 
            : base(command, name, labelKey, toolTipTitleKey, toolTipDescriptionKey, graphicResourceKey) 
        {
        }

        /// <summary>
        /// Use this constructor to set the default hot key.
        /// </summary>
        public RibbonBackstageUICommandBase(ICommand command, string name, string labelKey, 
            string toolTipTitleKey, string toolTipDescriptionKey, string graphicResourceKey, string largeGraphicResourceKey) 
            :base(command, name, labelKey, toolTipTitleKey, toolTipDescriptionKey, graphicResourceKey, largeGraphicResourceKey) 
        {
        }

        /// <summary>
        /// Use this constructor to set the default hot key.
        /// </summary>
        public RibbonBackstageUICommandBase(ICommand command, string name, string labelKey, 
            string toolTipTitleKey, string toolTipDescriptionKey, string graphicResourceKey, string largeGraphicResourceKey, RibbonHotKey hotKey) 
            : base(command, name, labelKey, toolTipTitleKey, toolTipDescriptionKey, graphicResourceKey, largeGraphicResourceKey, hotKey)
        {
        }
      #endregion

        /// <summary> See interface for description. </summary>
        public UserControl GetBackstageUserControl() 
        {
            // Reading the property builds and configures the control on the first call. Later
            // calls return that same instance.
            return BackstageUserControl;
        }

        /// <summary> See interface for description. </summary>
        public abstract IList<IRibbonUICommand> BackstageUserControlCommands { get; }

        /// <summary>
        /// Creates a new backstage user control.
        /// </summary>
        protected abstract UserControl NewBackstageUserControl(); 

        /// <summary>
        /// Configure the backstage user control.
        /// </summary>
        protected abstract void ConfigureBackstageUserControl();

        /// <summary> Lazy initializes the backstage user control. </summary>
        protected UserControl BackstageUserControl 
        {
            get
            {
                if(m_backstageUserControl == null)
                {
                    // The field is assigned before ConfigureBackstageUserControl runs, so
                    // configuration can read BackstageUserControl without creating a second
                    // control. If NewBackstageUserControl returns null, both methods run again on
                    // the next read.
                    m_backstageUserControl = NewBackstageUserControl();
                    ConfigureBackstageUserControl();
                }

                return m_backstageUserControl;
            }
        }
    }
}
