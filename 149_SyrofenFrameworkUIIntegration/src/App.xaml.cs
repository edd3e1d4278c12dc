using System.Collections.Generic;
using System.Windows;

namespace Syrofen.Framework.UI.Integration
{
    /// <remarks>
    /// Interaction logic for App.xaml
    /// </remarks>
    public partial class App : System.Windows.Application
    {
        /// <summary>
        /// Loads the resources declared in App.xaml. WPF allows only one Application per AppDomain,
        /// so a second instance throws.
        /// </summary>
        public App()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Ensures our custom implicit styles are loaded for external containers. 
        /// </summary>
        public static void EnsureApplicationResources()
        {
            // If our Application-derived object isn't instantiated yet, we know our styles are not loaded...
            if (System.Windows.Application.Current == null)
            {
                // ...So simply creating one is enough. It will automatically load our Resource Dictionary.
                App app = new App();

                // This also keeps the app "alive" until it is shut down explicitly.
                app.ShutdownMode = ShutdownMode.OnExplicitShutdown;
            }
        }
    }
}
