using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Security.Policy;
using System.Security.Permissions;
using System.Security;

namespace Bentley.EngineeringContent.Utility.UI
{
    /// <summary>
    /// A subclass of FileNameEditor that supports user-customizable properties used to configure
    /// a OpenFileDialog.
    /// </summary>
    public class CustomizableFileNameEditor: FileNameEditor
    {
        /// <summary>
        /// Protected so a subclass can change the dialog settings before the dialog is opened.
        /// </summary>
        protected string m_title;
        protected string m_filters;
        protected bool m_checkExists;
        
        /// <summary>
        /// Constructor that initializes all properties to their default values.
        /// </summary>
        public CustomizableFileNameEditor()
	    {
            m_title = "Open File";
            m_filters = "All files|*.*";
            m_checkExists = true;
        }

        /// <summary>
        /// Constructor that allows the caller to set the dialog's properties.
        /// </summary>
        /// <param name="title">The dialog's title text, i.e. OpenFileDialog.Title</param>
        /// <param name="filters">The file filter, i.e. OpenFileDialog.Filter</param>
        /// <param name="checkExists">Whether or not to check for existence of chosen file before allowing. 
        /// i.e. OpenFileDialog.CheckFileExists</param>
        public CustomizableFileNameEditor(string title, string filters, bool checkExists)
        {
            m_title = title;
            m_filters = filters;
            m_checkExists = checkExists;
        }

        protected override void InitializeDialog(OpenFileDialog openFileDialog)
        {
            // The base call runs first so the title, filter and existence check set below override
            // whatever defaults it applies.
            base.InitializeDialog(openFileDialog);
            openFileDialog.Title = m_title;
            // The filter is "Description|pattern" pairs separated by '|'. An odd count of parts
            // makes OpenFileDialog.Filter throw ArgumentException.
            openFileDialog.Filter = m_filters;
            openFileDialog.CheckFileExists = m_checkExists;
        }

    }
}
