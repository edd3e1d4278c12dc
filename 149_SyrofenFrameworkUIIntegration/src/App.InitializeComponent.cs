using System.Windows;

namespace Syrofen.Framework.UI.Integration
{
    // App.xaml is not compiled here (no markup compiler on Linux): this builds what it describes,
    // an application whose resource dictionary is empty.
    public partial class App
    {
        public void InitializeComponent()
        {
            Resources = new ResourceDictionary();
        }
    }
}
