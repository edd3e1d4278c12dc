namespace SharePointPlugin.Properties
{
    /// <summary>The plug-in's strings (Resources.resx beside this file).</summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("SharePointPlugin.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static string YammerLoginWindowTitle { get { return ResourceManager.GetString("YammerLoginWindowTitle"); } }
        internal static string AdvisoryServicePath { get { return ResourceManager.GetString("AdvisoryServicePath"); } }
        internal static string AdvisoryServiceVersion { get { return ResourceManager.GetString("AdvisoryServiceVersion"); } }
    }
}
