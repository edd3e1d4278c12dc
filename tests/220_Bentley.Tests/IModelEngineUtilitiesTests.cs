/*
 * Runs the engine's CreateIDgn in-process against a create plug-in that the extension registry
 * index finds under a random product name, with no IPC involved. The plug-in records in a static
 * flag that it was called, and the tests read that flag to see the engine reached it. Each test
 * instance makes its own temporary folder, points IMODEL_DIR at it and initializes the engine
 * logger before the test runs. Dispose undoes the registration and deletes the folder.
 */
using System;
using System.IO;
using Bentley.ExtensionDiscovery;
using Bentley.IModelToolkit.Api;
using Bentley.IModelToolkit.DgnApi;
using Bentley.IModelToolkit.Engine;
using Xunit;

namespace IModelEngineAddIn.Tests
{
    /// <summary>A create plug-in that the engine finds through the registry.</summary>
    [IModelCreateExtension]
    public class EngineTestCreatePlugin : IIModelCreate
    {
        /// <summary>
        /// Static, because the engine calls its own instance of the plug-in, not one the test
        /// holds; tests reset it to false first so that a true value comes from their own call.
        /// </summary>
        public static bool Called;

        /// <summary>
        /// The engine picks this plug-in when a test passes "ENGINETEST" as the identifier to
        /// CreateIDgn.
        /// </summary>
        public string GetIdentifier() { return "ENGINETEST"; }

        public bool Create(string fileNamePath, string schemaFullPath, int schemaMajorVersion, int schemaMinorVersion,
                           string productName, string productVersion, IExtendedData extendedData)
        {
            Called = true;
            // Reporting success here means any error the tests see comes from a step after the
            // plug-in.
            return true;
        }
    }

    /// <summary>
    /// Same collection name as EngineSideTests, so xUnit does not run these tests in parallel with
    /// that test over the shared flag.
    /// </summary>
    [Collection("The test create plug-in")]
    public class IModelEngineUtilitiesTests : IDisposable
    {
        /// <summary>
        /// A random file name such as "ab12cd34.xyz" becomes "Eab12cd34xyz", so each instance
        /// registers under its own product.
        /// </summary>
        private readonly string m_product = "E" + Path.GetRandomFileName().Replace(".", "");
        private readonly string m_location = typeof(EngineTestCreatePlugin).Assembly.Location;
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public IModelEngineUtilitiesTests()
        {
            Directory.CreateDirectory(m_dir);
            // The engine's install folder, which its logger reads its configuration from (none there).
            Environment.SetEnvironmentVariable("IMODEL_DIR", m_dir);
            // As IModelIpcMicrostationSide.Run does when the engine starts.
            Bentley.IModelToolkit.ApiDgnImp.IModelLogger.InitializeForEngineProcess();
        }

        public void Dispose()
        {
            // Matches the AddExtension call by product, version and assembly location.
            RegistryIndex.RemoveExtension(m_product, "1.0", m_location);
            Directory.Delete(m_dir, true);
        }

        [Fact]
        public void CreateIDgn_RunsThePlugin_AndAnswersThatNothingWasPublished()
        {
            RegistryIndex.AddExtension(m_product, "1.0", "1.0", "1.0", m_location);
            EngineTestCreatePlugin.Called = false;
            string idgnPath;

            string error = IModelEngineUtilities.CreateIDgn(Path.Combine(m_dir, "a.dgn"), Path.Combine(m_dir, "s.ecschema.xml"), 1, 0,
                m_product, "1.0", "ENGINETEST", new CreateExtendedData(), out idgnPath);

            Assert.True(EngineTestCreatePlugin.Called);
            // The host stand-in adds no provenance and publishes nothing; the engine answers the error.
            Assert.Equal("Adding the file provenance failed.", error);
            // On failure the engine gives back an empty path.
            Assert.Equal(string.Empty, idgnPath);
        }

        [Fact]
        public void CreateIDgn_WithoutIdentifier_AnswersTheError()
        {
            string idgnPath;

            // Both the schema path and the identifier are null, so the missing identifier is the
            // error the engine reports.
            string error = IModelEngineUtilities.CreateIDgn(Path.Combine(m_dir, "b.dgn"), null, 1, 0, m_product, "1.0", null,
                new CreateExtendedData(), out idgnPath);

            Assert.Contains("You must provide a plugin identifier.", error);
        }
    }
}
