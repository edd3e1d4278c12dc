/*
 * Backs an engineering-library explorer control. It holds the tree editor model and the library
 * event channel, builds property-grid editor models for libraries and their references, and wraps
 * ProjectWise operations for picking, saving, checking out and opening library files. Library
 * sources are parsed into document specifications, and the specification type decides between
 * ProjectWise and local-file handling. ProjectWise exceptions raised during check-out and open are
 * traced and shown as warning boxes instead of being rethrown. Dispose releases the tree model
 * before the base.
 */
using System;
using System.Windows.Forms;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Application
{
	public class EngineeringLibraryExplorerControlModel : Syrofen.Framework.Application.SyrofenUserControlModel, Syrofen.Support.User.IMessageHandler
	{
		private EngineeringLibraryExplorerTreeEditorModel m_treeEditorModel;
		private Syrofen.Framework.Support.SupportElementEventChannel m_engineeringLibrariesEventChannel;

		public EngineeringLibraryExplorerControlModel(EngineeringLibraryExplorerTreeEditorModel treeEditorModel, Syrofen.Framework.Application.IApplicationModel application, Syrofen.Framework.Support.SupportElementEventChannel engineeringLibrariesEventChannel) : base("EngineeringLibraryExplorerControlModel", application)
		{
			m_treeEditorModel = treeEditorModel;
			m_engineeringLibrariesEventChannel = engineeringLibrariesEventChannel;
		}

		public EngineeringLibraryExplorerTreeEditorModel TreeEditorModel
		{
			get 
			{
				return m_treeEditorModel;
			}
		}

		public Syrofen.Framework.Application.IDomainApplicationModel AppModel
		{
			get 
			{
				// Throws InvalidCastException if the application model does not implement
				// IDomainApplicationModel.
				return (Syrofen.Framework.Application.IDomainApplicationModel)ApplicationModel;
			}
		}

		private Syrofen.Framework.Support.DomainElementEventChannel EventChannel
		{
			get 
			{
				// Casts to the concrete DomainApplicationModel to reach its domain element
				// channel.
				return ((Syrofen.Framework.Application.DomainApplicationModel)ApplicationModel).DomainElementEventChannel;
			}
		}

		public override void Dispose()
		{
			if (m_treeEditorModel != null)
			{
				// Nulling the field after disposal makes a second Dispose call skip the tree
				// model.
				m_treeEditorModel.Dispose();
				m_treeEditorModel = null;
			}
			base.Dispose();
		}

        public virtual Framework.Adapting.IElementEditorModel NewElementEditorModel(Syrofen.Domain.IEngineeringLibrary library)
        {
            // Library editors get a fresh UndoManager and the modeling element channel, whereas
            // the reference editors below share the project's undo manager and the library
            // channel.
            return new EngineeringLibraryPropertyGridEditorModel(0, 0, library, CurrentNumericPresentationManager, base.DomainApplicationModel.ModelingElementEventChannel, new Syrofen.Framework.Support.UndoManager(1), base.DomainApplicationModel.ProjectManager.CurrentProject as Framework.Application.IDomainProject);
        }

        public virtual Framework.Adapting.IElementEditorModel NewElementEditorModel(Syrofen.Domain.IEngineeringReference aReference, bool isPropertiesReadOnly)
		{ 
			// Dispatches on the library type name, so "CnLibrary" yields a curve-number editor.
			// Any unmatched name returns null, which callers must handle.
			switch (aReference.EngineeringLibrary.EngineeringLibraryTypeName)
			{
				case "MaterialLibrary":				
					return new Syrofen.Framework.Windows.Forms.Adapting.MaterialReferencePropertyEditorModel("Material Reference", 3, aReference.EngineeringLibrary, AppModel.ProjectManager.CurrentProject.NumericPresentationManager, EngineeringLibrariesEventChannel, AppModel.ProjectManager.CurrentProject.UndoManager, AppModel.ProjectManager.CurrentProject as Syrofen.Framework.Application.IDomainProject, aReference.Id, isPropertiesReadOnly);						
				case "CnLibrary":							
					return new Syrofen.Framework.Windows.Forms.Adapting.CurveNumberReferencePropertyGridEditorModel(3, aReference.EngineeringLibrary, AppModel.ProjectManager.CurrentProject.NumericPresentationManager, EngineeringLibrariesEventChannel, AppModel.ProjectManager.CurrentProject.UndoManager, AppModel.ProjectManager.CurrentProject as Syrofen.Framework.Application.IDomainProject, aReference.Id, isPropertiesReadOnly);                    
                case "MinorLossDictionary":                    
					return new Syrofen.Framework.Windows.Forms.Adapting.MinorLossReferencePropertyEditorModel("MinorLoss Reference", 3, aReference.EngineeringLibrary, AppModel.ProjectManager.CurrentProject.NumericPresentationManager, EngineeringLibrariesEventChannel, AppModel.ProjectManager.CurrentProject.UndoManager, AppModel.ProjectManager.CurrentProject as Syrofen.Framework.Application.IDomainProject, aReference.Id, isPropertiesReadOnly);					
				default:
					return null;
			}
		}

        public Syrofen.ProjectWiseFacade.SyrofenFileSpecification GetExistingProjectWiseFile(string fileFilter)
        {
            // When ProjectWise is unavailable, an information box is shown and null is returned.
            // Null is also returned when the user picks nothing.
            if (ProjectWiseAwareProjectManager.IsProjectWiseAvailable)
            {
                Syrofen.ProjectWiseFacade.Document document = ProjectWiseAwareProjectManager.ProjectWiseCheckOutInteractiveNonProjectFile(false, fileFilter);
                // An empty document GUID means no document was selected.
                if (document.DocumentGuid != Guid.Empty)
                {
                    return new Syrofen.ProjectWiseFacade.SyrofenFileSpecification(document);
                }
            }
            else
            {
                Syrofen.Framework.Windows.Forms.Library.MessageBoxLibrary.ShowProjectWiseInformation(null, ApplicationDescription.Label);
            }

            return null;
        }

        public Syrofen.ProjectWiseFacade.SyrofenFileSpecification ProjectWiseFileSaveAs(string source)
        {
            if (ProjectWiseAwareProjectManager.IsProjectWiseAvailable)
            {
                // Unlike the pick method above, this checks for a null document rather than an
                // empty GUID.
                Syrofen.ProjectWiseFacade.Document document = ProjectWiseAwareProjectManager.ProjectWiseCreateInteractiveNonProjectFile(source, true);
                if (document != null)
                {
                    return new Syrofen.ProjectWiseFacade.SyrofenFileSpecification(document);
                }
            }
            else
            {
                Syrofen.Framework.Windows.Forms.Library.MessageBoxLibrary.ShowProjectWiseInformation(null, ApplicationDescription.Label);
            }

            return null;
        }

        /// <summary>
        /// Returns true only when the source parses to a ProjectWise specification, the source is
        /// available, the document exists, and check-out does not throw. Local-file libraries and
        /// unparsable sources return false without any message.
        /// </summary>
        public bool CheckOutLibrary(Syrofen.Domain.IEngineeringLibrary library)
        {
            IDocumentSpecification ds = SyrofenDocumentSpecificationFactory.CreateAndDeserialize(library.Source);
            if (ds != null && library.IsSourceAvailable())
            {
                ProjectWiseDocumentSpecification pds = ds as ProjectWiseDocumentSpecification;
                if (pds != null)
                {
                    try
                    {
                        // The existence check comes first so a missing document produces a warning
                        // that names it, rather than a failure during check-out.
                        if (!ProjectWiseAwareProjectManager.ProjectWiseExists(pds.DataSourceName, pds.Folder, pds.DocumentName))
                        {
                            ShowWarning(TextManager.Current["EngineeringLibraryExplorer_FileDoesnotExists", ds.ToString()]);
                            return false;
                        }

                        ProjectWiseAwareProjectManager.ProjectWiseCheckOutNonProjectFile(pds);
                        return true;
                    }
                    catch (Syrofen.ProjectWiseFacade.ProjectWiseException pwException)
                    {
                        Syrofen.Support.Library.TraceLibrary.WriteLine(Syrofen.Support.Library.HmTraceLevel.Release, this, System.Reflection.MethodInfo.GetCurrentMethod().Name, pwException);                        
                        ShowWarning(pwException.FriendlyMessage);
                        return false;
                    }
                }
            }

            return false;            
        }

        /// <summary>
        /// Only ForceCheckIfAvailable can produce false. Libraries whose source is already
        /// available, non-ProjectWise libraries, unparsable sources, and calls where ProjectWise
        /// threw all reach the final return true.
        /// </summary>
        public bool OpenProjectwiseLibrary(Syrofen.Domain.IEngineeringLibrary library)
		{
            IDocumentSpecification ds = SyrofenDocumentSpecificationFactory.CreateAndDeserialize(library.Source);
            // Nothing is attempted when the source is already available.
            if (ds != null && !library.IsSourceAvailable())
            {
                if (ds is ProjectWiseDocumentSpecification)
                {
                    try
                    {
                        return library.ForceCheckIfAvailable();                        
                    }
                    catch (Syrofen.ProjectWiseFacade.ProjectWiseException pwException)
                    {
                        Syrofen.Support.Library.TraceLibrary.WriteLine(Syrofen.Support.Library.HmTraceLevel.Release, this, System.Reflection.MethodInfo.GetCurrentMethod().Name, pwException);
                        ShowWarning(pwException.FriendlyMessage);                        
                    }
                }
            }

            return true;
		}

		public string DetermineLocalFileName(Syrofen.Domain.IEngineeringLibrary library)
		{
            // Uses the parser that also accepts plain file names, unlike the other methods.
            string source = library.Source;
			string LocalFileName = null;

            IDocumentSpecification ds = SyrofenDocumentSpecificationFactory.CreateAndDeserializeSupportingFilenames(source);
            if (ds is ProjectWiseDocumentSpecification)
            {
                ProjectWiseDocumentSpecification pwDocSpec = (ProjectWiseDocumentSpecification)ds;
                if (!library.IsSourceAvailable())
                {
                    // An unavailable ProjectWise source yields an empty string rather than null.
                    return string.Empty;
                }
                // Asks the project manager for a local copy of the ProjectWise document and
                // returns its path.
                LocalFileName = ProjectWiseAwareProjectManager.EnsureLocalFile(pwDocSpec);                                
            }
            else
            {
                // Any specification that is not a ProjectWise one is treated as a local file, and
                // its FileName is returned directly.
                LocalFileName = ((LocalFileDocumentSpecification)ds).FileName;
            }

			return LocalFileName;
		}

        public void ShowWarning(string astringMessage)
        {
	        // Modal warning box with an OK button only, captioned with the localized library
	        // manager text.
	        System.Windows.Forms.MessageBox.Show(astringMessage, TextManager.Current["EngineeringLibraryManager"],
		        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
        }

        protected Syrofen.Framework.Support.SupportElementEventChannel EngineeringLibrariesEventChannel
		{
			get
			{
				return m_engineeringLibrariesEventChannel;
			}
		}

        protected Syrofen.Framework.Application.IProjectWiseAwareProjectManager ProjectWiseAwareProjectManager
        {
            get
            {
                // Casts on each access, so the current project manager must implement
                // IProjectWiseAwareProjectManager or every ProjectWise method here throws.
                return (Syrofen.Framework.Application.IProjectWiseAwareProjectManager)base.DomainApplicationModel.ProjectManager;
            }
        }
	}
}
