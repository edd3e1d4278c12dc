// The members of IModelServices that its constructors and Publish/StoreECInstance call. Making and
// publishing a design file is the host's work, which is not here (see Native/Module1.StandIn.cs): no
// file is made or published, and the log says so. Pointing the EC framework at the schema folders is
// the part's own and is written in full.
using System;
using System.Collections.Generic;

namespace Bentley.IModelToolkit.DgnUtilities
{
    public partial class IModelServices
    {
        /// <summary>
        /// Starts a new design file at the path (from the seed file when one is given): the key-ins that
        /// set the publishing up are sent, and the host would make the file and its model.
        /// </summary>
        private unsafe void CreateDgnFile(string fileNamePath, string customSeedFilePath, int type, bool publishReferences)
        {
            ResetFields();
            LoadPrerequisiteMdlApps();
            SetPrerequistedConditions(publishReferences);
            mDgnName = fileNamePath;
            Module1.SaysNoHost("the design file '" + fileNamePath + "' is not created.");
            SetActiveModel();
        }

        /// <summary>The model of the open design file becomes the active one: none without a file.</summary>
        private unsafe void SetActiveModel()
        {
            mActiveModelRefP = null == mDgnFileP ? null : Module1.fh();
        }

        /// <summary>
        /// Publishes the design file as an i-model (a package with the given settings, none for a plain
        /// publish) and answers its path; nothing is published here.
        /// </summary>
        public string CreatePackage(string[] packageSettings, string dgnName)
        {
            Module1.SaysNoHost("'" + dgnName + "' is not published.");
            return null;
        }

        /// <summary>Saves the open design file (the host's work): nothing is saved here.</summary>
        public void SaveChanges()
        {
            Module1.SaysNoHost("'" + mDgnName + "' is not saved.");
        }

        /// <summary>Publishes the open design file as a package with the given settings (passed to the host).</summary>
        public string CreatePackage(string[] packageSettings)
        {
            return CreatePackage(packageSettings, mDgnName);
        }

        /// <summary>Writes the relationship instance into the open design file (the host's work): none is written here.</summary>
        public bool AddECRelationship(Bentley.ECObjects.Instance.IECRelationshipInstance relationshipInstance)
        {
            Module1.SaysNoHost("the relationship '" + relationshipInstance.InstanceId + "' is not written to '" + mDgnName + "'.");
            return false;
        }

        /// <summary>
        /// Puts the folders of the located schema files in front of the EC framework's schema paths
        /// (MS_ECFRAMEWORK_SCHEMAS and ECSCHEMA_PATH), keeping the paths found first so Close can put
        /// them back.
        /// </summary>
        private void SetECSchemaXMLPaths()
        {
            if (string.IsNullOrEmpty(mExistingEnvString))
            {
                mExistingEnvString = Environment.GetEnvironmentVariable("MS_ECFRAMEWORK_SCHEMAS") ?? string.Empty;
            }
            if (string.IsNullOrEmpty(mExistingSchemaPath))
            {
                mExistingSchemaPath = Environment.GetEnvironmentVariable("ECSCHEMA_PATH") ?? string.Empty;
            }
            string folders = string.Join(";", new List<string>(mXmlList.Keys).ToArray());
            Environment.SetEnvironmentVariable("MS_ECFRAMEWORK_SCHEMAS", mExistingEnvString.Length == 0 ? folders : folders + ";" + mExistingEnvString);
            Environment.SetEnvironmentVariable("ECSCHEMA_PATH", mExistingSchemaPath.Length == 0 ? folders : folders + ";" + mExistingSchemaPath);
        }
    }
}
