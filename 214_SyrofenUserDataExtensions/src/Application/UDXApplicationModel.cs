/*
 * Application model for a user data extension session. A constructor registers the instance as the
 * session application model, and the exit code stays 1 until CloseUDX sets another value. The
 * argument-array constructor also takes a dataset, a numeric presentation manager and positional
 * settings. The application description and a copied numeric presentation manager are both built
 * lazily on first access. InstantiateProject hands the dataset and that copy to a new UDXProject.
 * Close prompts, editor, report and formatter factories return null, and allow-edit change events
 * are ignored.
 */
namespace Syrofen.UserDataExtensions.Application
{
	#region Imports

    using System;
    using System.IO;
	using System.Reflection;

	using Syrofen.Domain;
	using Syrofen.Framework.Application;
    using Syrofen.Framework.Manager;
    using Syrofen.ProjectWiseFacade;
	using Syrofen.Support.Library;
    using Syrofen.Support.Storage; // Note Syrofen.Support.Storage not Syrofen.Framework.Save because there is no StorageWriteContext

    #endregion

    #region UDXApplicationModel Definition

    public class UDXApplicationModel : DomainApplicationModel                
	{
        #region Fields

		private IApplicationDescription m_applicationDescription = null;
		
		private IDomainDataSet m_dataset = null;

        private NumericPresentationManager m_npm = null;
        private NumericPresentationManager m_udxnpm = null;

		private UDXModeType m_typeUDXMode;

		private string m_stringFilename;
		private string m_stringDisplayFilename = null;
		
		private string m_stringLogFilePath = null;

		#endregion

		#region Constructors

		/// <summary>
		/// Whatever instance was the session model before is replaced. The manager created here is
		/// overwritten when the four-argument constructor chains through this one.
		/// </summary>
		public UDXApplicationModel(object[] args) : base(args)
		{
			PreInitializedSyrofenFormModel.SessionApplicationModel = null;
			PreInitializedSyrofenFormModel.SessionApplicationModel = this;
            m_npm = new NumericPresentationManager();

			SetExitCode(1);
		}

		/// <summary>
		/// args[0] and args[1] are required, and a shorter array throws on indexing. Optional
		/// entries are applied only when present: [2] help file, [3] directory name, [4] shipping
		/// version, [5] log path. For example, a four-element array sets the help file and the
		/// directory name but no version or log path. Each entry is cast to string.
		/// </summary>
		public UDXApplicationModel(object[] args, IDomainDataSet adataset, NumericPresentationManager anpm) : this(args)
		{
			m_dataset = adataset;
            m_npm = anpm;

			m_typeUDXMode = UDXModeType.InApp;
			
			m_stringFilename = (string)args[0];
			m_stringDisplayFilename = (string)args[1];

			// Reading Description here builds the UDXApplicationDescription on first access, so
			// the cast finds the type that InitializeApplicationDescription creates.
			if (2 < args.Length)
			{
				((UDXApplicationDescription)Description).SetHelpFilename((string)args[2]);
			}
			
			if (3 < args.Length)
			{
				((UDXApplicationDescription)Description).SetApplicationDirectoryName((string)args[3]);
			} 
			
			if (4 < args.Length)
			{
				((ApplicationDescriptionBase)Description).ShippingVersion = (string)args[4];
			}

			if (5 < args.Length)
			{
				m_stringLogFilePath = (string)args[5];
			}
		}

		#endregion

        /// <summary>
        /// Closing is signalled only through the exit code stored by SetExitCode.
        /// </summary>
        public void CloseUDX(int aintExitCode) {
            SetExitCode(aintExitCode); // This is a very "round-about" way of closing the application.
        }
		
		public override IProjectCloseQuestionHandler CreateProjectWiseClosePrompt()
		{
			return null;
		}

		public override IEditorModelFactory EditorModelFactory
		{
			get { return null; }
		}
		
		public override IReportFormModelFactory ReportFormModelFactory
		{
			get { return null; }
		}

		public override IApplicationDescription Description
		{
			get
			{
				if (m_applicationDescription == null)
				{
					InitializeApplicationDescription();
				}
				return m_applicationDescription;
			}
		}

		public UDXModeType UDXModeType
		{
			get { return m_typeUDXMode; }
		}

		public string Filename
		{
			get { return m_stringFilename; }
		}

		/// <summary>
		/// Without an explicit display name, this falls back to the current project's file name, or
		/// to an empty string when no project is open. For example, a FullPath of dir/plant.prj
		/// gives plant.prj.
		/// </summary>
		public string DisplayFilename
		{
			get 
			{
				if (m_stringDisplayFilename == null)
				{
					if (ProjectManager.CurrentProject == null)
					{
						return "";
					}
					return Path.GetFileName(ProjectManager.CurrentProject.FullPath);
				}
				return m_stringDisplayFilename; 
			}

		}

		/// <summary>
		/// The copy is taken once. Later changes to the active manager are not reflected in this
		/// copy.
		/// </summary>
		public NumericPresentationManager UDXNumericPresentationManager
		{
			get 
			{
				if (m_udxnpm == null)
				{
					m_udxnpm = ReadNumericPresentationManager();
				}
				return m_udxnpm;
			}
		}

		public override bool SupportsVariousDrawingStyles
		{
			get { return false; }
		}

		public override bool SupportsMultipleViewIndependence
		{
			get { return false; }
		}

		/// <summary>
		/// The version comes from the executing assembly, and the build number is read from that
		/// assembly's file location.
		/// </summary>
		protected void InitializeApplicationDescription()
		{
            Assembly ai = Assembly.GetExecutingAssembly();

            m_applicationDescription = new UDXApplicationDescription(ai.GetName().Version,
                                                                            ApplicationLibrary.GetBuildNumber(ai.Location, false),
                                                                            "2005");
        }
		
		/// <summary> NumericFormatter is a string format to # of decimals conversion.</summary> 
		protected override System.Collections.Hashtable NewNumericFormatterMap()
		{
			return null;
		}

		#region My Application Start strategy

        /// <summary>
        /// Override the default behaviour of the Framework, InstantiateProject().
	    /// </summary>
		/// <returns>Returns a UDXProject.</returns>
        public override IProject InstantiateProject() {
            // m_dataset is null when only the first constructor ran. This call triggers the
            // temp-file copy of the numeric presentation manager if it has not happened yet.
            return new UDXProject(ProjectManagerBase, m_dataset, UDXNumericPresentationManager);
        }

		protected override ReportSectionFactoryBase NewReportSectionFactory()
		{
			return null;
		}

		/// <summary>
		/// A log path given in args[5] overrides the base location.
		/// </summary>
		protected override string LogFilePath 
		{
			get 
			{
				if (m_stringLogFilePath == null)
				{
					return base.LogFilePath;
				}
				return m_stringLogFilePath; 
			}
		}

		#endregion

		#region NumericPresentationManager

		/// <summary> 
		/// Copies the active numeric presentation manager through a temporary file.
		/// </summary> 
		/// <returns>Returns a <b>NumericPresentationManager</b>.</returns> 
		private NumericPresentationManager ReadNumericPresentationManager()
		{
			// If SaveAs fails, this empty manager is returned unchanged.
			NumericPresentationManager npm = new NumericPresentationManager();

			// The fixed name is deleted before saving so that a stale file is never loaded, and
			// deleted again afterwards so that nothing is left in the temporary directory.
			string npmfile = Path.Combine(Description.LocalUserTemporaryDirectory, "formulanpm.xml");

			if (File.Exists(npmfile))
			{
				File.Delete(npmfile);
			}

			if (ActiveNumericPresentationManager.SaveAs(npmfile, new StorageWriteContext(Description.HmiProduct, new Version(1, 0, 0 ,0), string.Empty)))
			{
				npm.LoadFrom(npmfile);
			}

			if (File.Exists(npmfile))
			{
				File.Delete(npmfile);
			}
			return npm;
		}

		/// <summary>
		/// Refers to the manager passed to the constructor, or otherwise to the one created in the
		/// base constructor.
		/// </summary>
		private NumericPresentationManager ActiveNumericPresentationManager { get { return m_npm; } }
		
		#endregion
		
		/// <summary>
		/// Both handlers are empty, so changes to allow-edit settings have no effect here.
		/// </summary>
		protected override void GlobalUserOptions_AllowEditChanged(object sender, EventArgs e)
		{
		}

		protected override void ProjectManager_ProjectAllowEditChanged(object aobject, ProjectEventArgs apea)
		{
		}
	}

	#endregion
}
