using Microsoft.SharePoint.Client;
using SharePointPlugin.Properties;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SharePointPlugin
{
    /// <summary>
    /// Contains user interface to do login
    /// </summary>

    public class DisplayLoginForm : Form, IDisposable
    {
        static DisplayLoginForm _instance = null;

        /// <summary>
        /// Constructor of <see cref="DisplayLoginForm"/> class
        /// </summary>
        public DisplayLoginForm()
        {
            string icon = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // Plain concatenation adds no separators, so these resource strings must carry their
            // own backslashes.
            icon = icon + Properties.Resources.AdvisoryServicePath + Properties.Resources.AdvisoryServiceVersion + "\\Resources\\";
            string icoPath = Path.Combine(icon, "ConnectAdvisor.ico");
            // Throws if the icon file is missing, so construction fails.
            Icon = new Icon(icoPath);            
        }
        /// <summary>
        /// Gets a static instance for this singleton class
        /// </summary>
        /// <returns>created instance of the <see cref="DisplayLoginForm"/> class</returns>
        public static DisplayLoginForm GetInstance()
        {
            if (_instance == null)
            {
                _instance = new DisplayLoginForm();
            }
            return _instance;
        }

        /// <summary>
        /// checks if login window already open or not 
        /// </summary>
        /// <returns>true/false(bool)</returns>
        public static bool IsLoginWindowOpen()
        {
            // True once an instance exists, even if never shown.
            if(_instance != null)
            {
                return true;
            }
            else
            {
                return false;
            }
           
        }
        /// <summary>
        /// Releases the shared instance
        /// </summary>
        new public void Dispose()
        {
            if (_instance != null)
            {
                // Clears the shared reference, so the next GetInstance builds a new form.
                _instance = null;
            }
            base.Dispose();
        }
    }
}
