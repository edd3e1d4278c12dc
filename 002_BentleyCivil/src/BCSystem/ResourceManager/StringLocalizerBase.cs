/*
 * Base for string localizers: a derived class names a resource base and assembly, and lookups go
 * through a TextResource, so a missing key comes back as "<- key ->".
 */
using System.Text;
using System.Resources;
using System.Reflection;
using Bentley.Civil;
namespace Bentley.Civil.BCSystem.ResourceManager
{
    public class StringLocalizerBase : IStringLocalizer
    {
        private TextResource m_textResource;

        protected StringLocalizerBase(string baseName, Assembly assembly)
        {
            System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager(baseName, assembly);
            m_textResource = new TextResource(resourceManager);
        }
        public string GetLocalizedString(string resourceString)
        {
            return m_textResource.GetString(resourceString);
        }
    }
}
