using System;
using Syrofen.Support.Support;

namespace Syrofen.Framework.UI.Integration
{
    /// <summary> The base class for all headless UI commands. A headless UI command is not 
    /// associated with a specific UI element such as a button or check box. Consumers who 
    /// need to associate a headless UI command with an UI element can use the appropriate 
    /// RibbonUICommand. </summary>
    internal abstract class HeadlessUICommandBase : IRibbonUICommand
    {
        #region Fields

        /// <summary>
        /// Null until HotKey is first read, then holds whatever NewHotKey returned.
        /// </summary>
        RibbonHotKey m_ribbonHotKey;

        #endregion

        #region Constructors

        /// <summary> The main constructor. </summary>
        internal HeadlessUICommandBase()
        {
            SatisfyWhinyCompilerRegardingCanExecuteChanged();
            m_ribbonHotKey = null;
        }

        #endregion

        #region IRibbonUICommand Implementation
        #region IRibbonUICommand Properties
          #region IRibbonUICommand Name - Per Interface INamable
            /// <summary>
            /// A headless command has no name, label, graphics or tooltip text, so every text
            /// member here returns an empty string.
            /// </summary>
            public string Name { get { return string.Empty; } }
          #endregion

          #region IRibbonUICommand Label - Per Interface ILabeled
            public string Label
            {
                get
                {
                    return string.Empty;
                }
            }
          #endregion

          #region IRibbonUICommand HotKey - Per Interface IRibbonUICommand
            public RibbonHotKey HotKey
            {
                get
                {
                    // NewHotKey runs on the first read and its result is cached, so later reads
                    // return the same object. If NewHotKey returns null it is called again on the
                    // next read.
                    if(m_ribbonHotKey == null) { m_ribbonHotKey = NewHotKey(); }
                    return m_ribbonHotKey;
                }
            }
          #endregion

          #region IRibbonUICommand GraphicResourceKey - Per Interface IRibbonUICommand
            public string GraphicResourceKey
            {
                get
                {
                    return string.Empty;
                }
            }
          #endregion

          #region IRibbonUICommand LargeGraphicResourceKey - - Per Interface IRibbonUICommand
            public string LargeGraphicResourceKey
            {
                get
                {
                    return string.Empty;
                }
            }
          #endregion

          #region IRibbonUICommand ToolTipTitle - Per Interface IRibbonUICommand
            public string ToolTipTitle { get { return string.Empty; } }
          #endregion

          #region IRibbonUICommand ToolTipDescription - Per Interface IRibbonUICommand

            public string ToolTipDescription { get { return string.Empty; } }
          #endregion

          #region IRibbonUICommand UseHotKeyInToolTip - Per Interface IRibbonUICommand

            public bool UseHotKeyInToolTip
            {
                get
                {
                    return false;
                }

                // Assignments are ignored, so the getter always returns false.
                set
                {
                }
            }
          #endregion
        #endregion

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Always true, and CanExecuteChanged is never raised, so the command stays enabled for its
        /// whole lifetime.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Subclasses supply the action the hot key triggers.
        /// </summary>
        public abstract void Execute(object parameter);
        public string GetCleanLabel()
        {
            return string.Empty;
        }


        public string GetCleanToolTipDescription()
        {
            return string.Empty;
        }

        public string GetCleanToolTipTitle()
        {
            return string.Empty;
        }

        #endregion

        /// <summary>
        /// Creates a new command hot key.
        /// </summary>
        protected abstract RibbonHotKey NewHotKey();


        /// <summary>
        /// This code does nothing. It only exists to keep the compiler from warning about
        /// the CanExecuteChanged event never being used.
        /// </summary>
        private void SatisfyWhinyCompilerRegardingCanExecuteChanged()
        {
            if(CanExecuteChanged != null) { CanExecuteChanged = null; }
        }
    }
}
