/*
 * Answers callbacks from the ProjectWise facade for one project, using the ProjectBase and
 * ProjectProperties given to the constructor. HandleFileReferences asks the user, through the
 * properties' question handler, whether the project's referenced files should be included, and
 * returns their full paths only on Yes. HandleMasterDocumentFileRename builds new sibling file
 * names from a new master name, and refuses if the extension would change.
 */
using System;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using System.Collections;
using Syrofen.Support.Library;
using System.IO;

namespace Syrofen.Framework.Application
{
	public class ProjectCallbackHandler : IClientProjectCallback
	{
		private ProjectBase m_projectbase;
		private ProjectProperties m_projectproperties;

		public ProjectCallbackHandler( ProjectBase aproject, ProjectProperties app )
		{
			m_projectbase = aproject;
			m_projectproperties = app;
		}

		public virtual Array HandleFileReferences()
		{
			// With no reference files or no question handler, no question is shown and null is
			// returned.
			if (Project.HasReferenceFiles && this.ProjectProperties.MessageQuestionHandler != null)
			{
				MessageHandlerResult answer = this.ProjectProperties.MessageQuestionHandler.ShowQuestion(
					TextManager.Current["hfa.HandleFileReferencesProjectWiseProjectReferencesExternalFiles"],
					Project.ProjectManager.ApplicationModel.Description.Label,
					false);

				// Any answer other than Yes falls through to null.
				if (answer == MessageHandlerResult.Yes)
				{
					return Project.ReferencedFileFullPaths;
				}
			}
			return null;
		}

		public virtual Array HandleMasterDocumentFileRename(string astringMasterDocumentPath, Array aarrayLocalSiblingDocumentPath, string astringNewMasterDocumentFileName)
		{
			string extensionOfStringNewMasterDocumentFileName = Path.GetExtension(astringNewMasterDocumentFileName).ToLowerInvariant();
			string extensionOfMasterDocumentPath = Path.GetExtension( astringMasterDocumentPath ).ToLowerInvariant();
			// Extensions are compared lower-cased, so renaming "A.DAT" to "b.dat" passes, while
			// "b.txt" is refused with a warning and null.
			if( extensionOfStringNewMasterDocumentFileName != extensionOfMasterDocumentPath )
			{
				if (this.ProjectProperties.MessageQuestionHandler != null)
				{
					this.ProjectProperties.MessageQuestionHandler.ShowWarning(
						TextManager.Current["hfa.warning.HandleMasterDocumentFileRenameProjectWiseApplicationModelDescriptionLabelLeadFileExtension",
						Project.ProjectManager.ApplicationModel.Description.Label, Project.LeadFileExtension]);
				}
				return null;
			}

			ArrayList arraylistSiblingPath = new ArrayList();
			// Each sibling's own extension is appended to the new master name as given: with new
			// name "b.dat" and sibling "a.log" the result is "b.dat.log".
			foreach( string stringLocalName in aarrayLocalSiblingDocumentPath )
			{
				arraylistSiblingPath.Add( astringNewMasterDocumentFileName + Path.GetExtension( stringLocalName ) );
			}
			return CollectionLibrary.ToStringArray( arraylistSiblingPath );
		}

		protected ProjectBase Project
		{
			get
			{
				return m_projectbase;
			}
		}

		protected ProjectProperties ProjectProperties
		{
			get
			{
				return m_projectproperties;
			}
		}
	}
}
