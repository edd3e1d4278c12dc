/*
 * Settings file named "ProjectWiseIntegrationLocalOptions" at a given path. NewStorageElement
 * ignores its arguments and returns a new, empty ProjectWiseIntegrationLocalOptions, which is then
 * filled from the file.
 */
using Syrofen.Support.Storage;
using Syrofen.Framework.Support;


namespace Syrofen.Framework.Support
{
    public class ProjectWiseIntegrationLocalOptionsSettingsFile : SimpleSettingsFile
    {
        public ProjectWiseIntegrationLocalOptionsSettingsFile(string astringFullPath)
            : base("ProjectWiseIntegrationLocalOptions", astringFullPath)
        {
            
        }

        protected override IStorageElement NewStorageElement(object[] aarrayArg)
        {
            return new ProjectWiseIntegrationLocalOptions();
        }
    }
}
