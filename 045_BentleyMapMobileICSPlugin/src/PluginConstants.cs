using System.Text;
using System.Reflection;
using System.Resources;

namespace Bentley.Map.Mobile.ICS.Plugin
{
  /// <summary>
  /// Static shared values; abstract with a protected constructor so it is never instantiated
  /// directly.
  /// </summary>
  public abstract class PluginConstants
  {
    protected PluginConstants()
    {
    }
    // The local assembly resources file not be accessible when 
    // calling GetString from within Plugin.SetProperties so we have to do it ourselves
    public static ResourceManager Resources = new ResourceManager("Bentley.Map.Mobile.ICS.Plugin.Resource1", Assembly.GetAssembly(typeof(PluginConstants)));

    /// <summary>
    /// Looked up once at type initialization; a missing resource key yields null here.
    /// </summary>
    public static readonly string PluginName = Resources.GetString("PluginName");
    public static readonly string PluginDescription = Resources.GetString("PluginDescription");
    /// <summary>
    /// Parsed into a Guid by Configurator and DocumentProcessorPlugin, so it must stay a valid GUID
    /// string.
    /// </summary>
    public static readonly string PluginGuid = "01EB0AEA-023C-44C4-ACC4-110696AB2376";

    //For logging, the namespace is the name of the dll so logs can be filtered by that instead of the generic "Plugin"
    public static readonly string LoggingNameSpace = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
    
  }
}
