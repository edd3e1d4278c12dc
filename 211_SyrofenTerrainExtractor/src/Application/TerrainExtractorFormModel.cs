using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;


using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Support.Wizard;
using Syrofen.Mapping.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.TerrainExtractor.Components;
using Syrofen.TerrainExtractor.Forms;
using Syrofen.TerrainExtractor.Support;
using Syrofen.TerrainExtractor.Support.Microstation;

namespace Syrofen.TerrainExtractor.Application
{
	/// <summary>
	/// Control Model class for the entire 2-page T-Rex Wizard.
	/// </summary>
	public class TerrainExtractorFormModel : SyrofenWizardFormModel
	{
		// Fields (12)

		private IWizardPageControl m_WizardPage1;
		private IWizardPageControl m_WizardPage2;
		private LayerSelectionControlModel m_LayerSelectionControlModel;
		private TRexResultsControlModel m_TRexResultsControlModel;
		protected LayerSelectionData m_LayerSelectionData;
		private TRexResultsData m_TRexResultsData;
		protected IFeatureManager m_FeatureManager;
		protected ITRexSpatialClient m_TRexClient;
		private string m_ElevationFieldName;
		private int m_ElevationAlternative;

        /// <summary>
        /// These are loaded from the calling assembly's directory for ArcGIS and AutoCAD, and for
        /// any platform other than MicroStation on a 32-bit process.
        /// </summary>
        private string[] listOfBentleyAssemblies = { "Bentley.Civil.DTM.3.0.dll", "Bentley.Civil.LandXml.3.0.dll" };

        // Rdlink 3.0 assemblies.
        private readonly string[] m_rdLinkAssemblies = { "CivPWise.3.0.dll", "CivUti.3.0.dll", "CNAPI.3.0.dll", "dtmlink.3.0.dll", "DTMLink.CivDtm.3.0.dll", "I18Util.3.0.dll" };

		// Constructors (1)

		/// <summary>
		/// Initializes a new instance of the <see cref="TerrainExtractorFormModel"/> class.
		/// </summary>
		/// <param name="applicationmodel">The <see cref="IApplicationModel"/>.</param>
		/// <param name="featureManager">The feature manager.</param>
		/// <param name="client">A <see cref="ITRexSpatialClient"/>.</param>
		/// <param name="elevationFieldName">Name of the elevation field.</param>
		/// <param name="elevationAlternative">The elevation alternative.</param>
		public TerrainExtractorFormModel(IApplicationModel applicationmodel, IFeatureManager featureManager, ITRexSpatialClient client,
			string elevationFieldName, int elevationAlternative) :
			base("TerrainExtractorFormModel", applicationmodel)
		{
			m_LayerSelectionData = new LayerSelectionData();
			m_TRexResultsData = new TRexResultsData();
			m_FeatureManager = featureManager;
			m_TRexClient = client;
			m_ElevationFieldName = elevationFieldName;
			m_ElevationAlternative = elevationAlternative;
		}

		// Properties (6)

		/// <summary>
		/// Gets the wizard page 1.
		/// </summary>
		/// <value>The wizard page1.</value>
		public IWizardPageControl WizardPage1
		{
			get
			{
				// Each page and its control model are created once, on first access, and reused.
				if (m_WizardPage1 == null)
				{
					m_WizardPage1 = new LayerSelectionPage();
					((SyrofenUserControl)m_WizardPage1).LoadUserControl(LayerSelectionControlModel);
				}
				return m_WizardPage1;
			}
		}

		/// <summary>
		/// Gets the wizard page 2.
		/// </summary>
		/// <value>The wizard page2.</value>
		public IWizardPageControl WizardPage2
		{
			get
			{
				if (m_WizardPage2 == null)
				{
					m_WizardPage2 = new TRexResultsPage();
					((SyrofenUserControl)m_WizardPage2).LoadUserControl(TRexResultsControlModel);
				}
				return m_WizardPage2;
			}
		}

		private LayerSelectionControlModel LayerSelectionControlModel
		{
			get
			{
				if (m_LayerSelectionControlModel == null)
				{
					m_LayerSelectionControlModel = NewLayerSelectionControlModel();
				}
				return m_LayerSelectionControlModel;
			}
		}

		private TRexResultsControlModel TRexResultsControlModel
		{
			get
			{
				if (m_TRexResultsControlModel == null)
				{
					m_TRexResultsControlModel = new TRexResultsControlModel(ApplicationModel,
						m_TRexResultsData, m_ElevationFieldName, m_ElevationAlternative);
				}
				return m_TRexResultsControlModel;
			}
		}

		private bool IfPlatformArcGISOrAutoCAD
		{
			get
			{
				// The feature manager's platform drives which prerequisite assemblies are loaded.
				return (m_FeatureManager.PlatformType == PlatformType.ArcGIS || m_FeatureManager.PlatformType == PlatformType.AutoCAD);
			}
		}

		private bool IsPlatformMicrostation
		{
			get
			{
				return (m_FeatureManager.PlatformType == PlatformType.Microstation);
			}
		}

		// Methods (4)

		// Public methods (1) 

		/// <summary>
		/// Note that when this is in a Form, and not a control, the load had to be explicitly called on this,
		/// since Form itself is not a control.  When it is a control, the explicit call is normally made.
		/// </summary>
		public void LoadAssemblies()
		{
		    // The RealDWG DLL directory is always set up first, even on paths that return early
		    // below.
		    RealDWGLibrary.InitializeRealDWGDllDirectory(ApplicationDescription.LicensePlatformType ==
		                                                 LicensingFacade.LicensePlatformType.Server, ApplicationDescription.PlatformVersion);



            // Under these scenarios, we do not need the help of the Bentley libraries in finding Bentley Data.
            bool is64BitOS = ProcessLibrary.IsRunningAs64Bit;
		    // A 64-bit process on a platform other than MicroStation, ArcGIS or AutoCAD needs no
		    // extra assemblies.
		    if (!IsPlatformMicrostation && !IfPlatformArcGISOrAutoCAD && is64BitOS)
			{
				return;
			}

		    string assemblyDirectory;

            // This code finds the pieces we need.
            Assembly executingAssembly = Assembly.GetCallingAssembly();
            // The base directory comes from the caller's assembly, not this one, so the DLLs must
            // sit next to the caller.
            string executingPath = executingAssembly.Location;
            assemblyDirectory = Path.GetDirectoryName(executingPath);

            if (IfPlatformArcGISOrAutoCAD || !is64BitOS)
            {
                // All of the other platforms will need these prerequisite libraries.
                if (!IsPlatformMicrostation)
                {
                    foreach (string assemblyName in listOfBentleyAssemblies)
                    {
                        ReflectionLibrary.LoadAssemblyIfNotAlreadyLoaded(assemblyDirectory + @"\" + assemblyName);
                    }
                }
            }


		    if (IsPlatformMicrostation)
		    {
                // The assemblies that support Bentley Data (DTM, etc.) will look in the Bentley config
                // for finding installed assemblies.  The names of these files will vary.  Thus, we
                // find this knowledge in code that is specific to the target platform.  Here is Microstation.
		        System.Version minimumMicrostationVersion1 = new System.Version(8, 11, 9, 0);
		        System.Version minimumMicrostationVersion2 = new System.Version(8, 21, 0, 0);
				System.Version microstationVersion = MicroStationRuntime.GetVersion();
				
				if (microstationVersion >= minimumMicrostationVersion1 && microstationVersion < minimumMicrostationVersion2)
				{
					foreach (string assemblyName in m_rdLinkAssemblies)
					{
						// These are loaded from the "SharedAssemblies" subfolder under the
						// caller's directory.
						ReflectionLibrary.LoadAssemblyIfNotAlreadyLoaded(Path.Combine(Path.Combine(assemblyDirectory, "SharedAssemblies"), assemblyName));
					}
				}
		    }
        }

		// Protected methods (2) 

		/// <summary>
		/// Creates a new data store select page control model to use with the form.
		/// </summary>
		/// <returns>The new data store select page control model.</returns>
		protected virtual LayerSelectionControlModel NewLayerSelectionControlModel()
		{
			return new LayerSelectionControlModel(ApplicationModel, m_LayerSelectionData, m_FeatureManager, m_TRexClient,
				ElevationResultsGotten);
		}

		/// <summary>
		/// Elevations the results gotten.
		/// </summary>
		/// <param name="results">The results.</param>
		protected void ElevationResultsGotten(IList results)
		{
			// This is the callback handed to page 1. It forwards the results to page 2's model and
			// creates that model if it does not exist yet.
			TRexResultsControlModel.SetElevationResults(results);
		}

		// Private methods (1) 

		private bool IsNotACAD2015()
		{
			return !ApplicationModel.Description.PlatformVersion.StartsWith("20.");
		}
	}
}
