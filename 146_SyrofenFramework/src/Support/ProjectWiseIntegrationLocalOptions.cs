/*
 * Holds per-machine ProjectWise settings: an install directory kept separately for 32-bit and
 * 64-bit processes, and a captive-environment flag. The settings are stored as XML attributes
 * through the storage element interface. InstantiateCurrentOptions picks the settings file,
 * preferring the per-user copy and falling back to the common application settings directory. A
 * settings file object then builds an instance and reads it from that file. PWDir chooses between
 * the two directory fields by the bitness of the running process, so one file can serve both kinds
 * of process.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Syrofen.Framework.Application;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using ExcludeFromCodeCoverageAttribute = System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute;

namespace Syrofen.Framework.Support
{
	/// <summary>
    /// This is a class to cache options for ProjectWise integration, but specifically for a 
    /// machine or non-Project-Aware user (whereas the ProjectWiseIntegrationOptions class deals with
    /// setting options for the model itself, to be shared across machines.
    /// </summary>
    public class ProjectWiseIntegrationLocalOptions : IStorageElement
    {
        private const string PWDIR_TAG = "PWDIR";
        private const string PWDIR64_TAG = "PWDIR64";
        /// <summary>
        /// Null is the fallback, so a missing directory attribute reads as null rather than as an
        /// empty string.
        /// </summary>
        private const string DefaultPWDir = null;
        private const string USECAPTIVEENVIRONMENT_TAG = "UseCaptiveEnvironment";
        private const bool DefaultCaptiveEnvironment = false;


        private string m_pwdir;
        private string m_pwdir64;
        private bool m_useCaptiveEnvironment;

        public ProjectWiseIntegrationLocalOptions()
        {

        }

        /// <summary>
        /// Returns the object the settings file instantiates, cast to this type. The cast throws if
        /// that object is of another type.
        /// </summary>
        public static ProjectWiseIntegrationLocalOptions InstantiateCurrentOptions(IApplicationModel appmodel)
        {
            string stringFileName = GetProjectWiseLocalOptionsFileName(appmodel);
            ProjectWiseIntegrationLocalOptionsSettingsFile file = new ProjectWiseIntegrationLocalOptionsSettingsFile(stringFileName);
            return (ProjectWiseIntegrationLocalOptions) file.Instantiate(null);
        }







        public string PWDir
        {
            [ExcludeFromCodeCoverage]get
            {
                // The getter and the setter pick the same field for a given process. A directory
                // set in a 64-bit process is therefore read back only by 64-bit processes, and the
                // 32-bit value is left untouched.
                if (ProcessLibrary.IsRunningAs64Bit == false)
                {
                    return m_pwdir;
                }
                else
                {
                    return m_pwdir64;
                }
            }
            set
            {
                if (ProcessLibrary.IsRunningAs64Bit == true)
                {
                    m_pwdir64 = value;
                }
                else
                {
                    m_pwdir = value;
                }
            }
        }

        public bool UseCaptiveEnvironment
        {
            [ExcludeFromCodeCoverage]get
            {
                return m_useCaptiveEnvironment;
            }
            [ExcludeFromCodeCoverage]set
            {
                m_useCaptiveEnvironment = value;
            }
        }

        #region INamable Members

        /// <summary>
        /// The fixed Id and Version identify this element to the storage layer. Read receives the
        /// version but does not use it.
        /// </summary>
        public int Id { [ExcludeFromCodeCoverage]get { return 1; } }

        public bool LazyRead { [ExcludeFromCodeCoverage]get { return false; } }

        public void PostRead()
        {
            return;
        }

        public int Version { [ExcludeFromCodeCoverage]get { return 1; } }
        public void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageXmlReadStream stream = (IStorageXmlReadStream) astream;
            // Each directory attribute is read independently. An absent attribute becomes
            // DefaultPWDir, which is null.
            m_pwdir = stream.ReadStringAttribute(PWDIR_TAG, DefaultPWDir);
            m_pwdir64 = stream.ReadStringAttribute(PWDIR64_TAG, DefaultPWDir);
            // A captive-environment attribute that does not parse as a boolean raises
            // FormatException. That exception is caught, so the flag falls back to false and the
            // rest of the read is kept.
            try
            {
                m_useCaptiveEnvironment = stream.ReadBooleanAttribute(USECAPTIVEENVIRONMENT_TAG, DefaultCaptiveEnvironment);

            }
            catch (FormatException)
            {
                m_useCaptiveEnvironment = DefaultCaptiveEnvironment;
            }

        }

        public void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream stream = (IStorageXmlWriteStream)astream;
            // Both directory fields are written regardless of bitness, so the value for the other
            // kind of process survives a save.
            stream.WriteAttribute(PWDIR_TAG, m_pwdir);
            stream.WriteAttribute(PWDIR64_TAG, m_pwdir64);
            stream.WriteAttribute(USECAPTIVEENVIRONMENT_TAG, m_useCaptiveEnvironment);
                   }

        #endregion

        #region IName Members

        public string Name { [ExcludeFromCodeCoverage]get { return "ProjectWiseIntegrationLocalOptions"; } }

        #endregion






        /// <summary>
        /// Returns the per-user path when that file exists. Otherwise it returns the common
        /// application settings path, without checking that this second file exists.
        /// </summary>
        private static string GetProjectWiseLocalOptionsFileName(IApplicationModel appmodel)
        {
            const string FILENAME = "ProjectWiseIntegrationLocalOptions.xml";
            string stringFileName = Path.Combine(appmodel.Description.LocalUserSettingsDirectory, FILENAME);
            if (!File.Exists(stringFileName))
            {
                stringFileName = Path.Combine(appmodel.Description.CommonApplicationSettingsDirectory, FILENAME);
            }
            return stringFileName;
        }


    }
}
