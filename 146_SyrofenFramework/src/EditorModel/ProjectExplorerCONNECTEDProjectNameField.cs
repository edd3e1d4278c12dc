/*
 * Project-explorer text column that gives, for a project ID, the name of the linked CONNECTED
 * project. GetValue returns that name only when every check passes in order: the project
 * implements IDomainProject4, it is open, the licensed feature set reports cloud services
 * available, it has a CONNECT project, and its CONNECTED project GUID is not empty. In every other
 * case it returns an empty string. The bulk GetValues overloads return null, so values are read
 * one ID at a time, and the Category, Label and Notes setters discard what they are given.
 */
using System;
using System.Collections;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;

namespace Syrofen.Framework.EditorModel
{
    public class ProjectExplorerCONNECTEDProjectNameField : IField, IAttributeDefinition
    {
        /// <summary>
        /// Set only by the constructor. It supplies the projects and, through ApplicationModel, the
        /// license data.
        /// </summary>
        private IProjectManager ProjectManager { get; set; }
        private ILicensedFeatureSet LicensedFeatureSet
        {
            get
            {
                // Read through the project manager on each access rather than cached, so each
                // GetValue sees the current feature set.
                return ProjectManager.ApplicationModel.LicensedFeatureSet;
            }
        }

        public ProjectExplorerCONNECTEDProjectNameField(IProjectManager projectManager)
        {
            ProjectManager = projectManager;
        }
        #region IField Members

        #region IAttributeDefinition Members
        public object GetValue(int id)
        {
            // The as-cast turns entries of other project types into the empty-string result rather
            // than an exception.
            IDomainProject4 domainProject = ProjectManager.Projects[id] as IDomainProject4;
            if (domainProject != null)
            {
                // A closed project returns early, before the license is consulted.
                if (!domainProject.IsOpen)
                {
                    return String.Empty;
                }
                if (!LicensedFeatureSet.IsBentleyCloudServicesAvailable())
                {
                    return String.Empty;
                }
                if (domainProject.HasCONNECTProject())
                {
                    // A CONNECT project whose GUID is Guid.Empty still yields an empty string.
                    if (domainProject.GetCONNECTEDProjectGUID() != Guid.Empty)
                    {
                        return domainProject.GetCONNECTEDProjectName();
					}
				}
			}
            return String.Empty;
        }
        public IDictionary GetValues(HmIDCollection ids)
        {
            return null;
        }
        public IDictionary GetValues()
        {
            return null;
        }
        #endregion IAttributeDefinition Members

        #region IBaseFieldDefinition Members

        public string Category
        {
            get { return TextManager.Current["StandardFieldsCategory"]; }
            set { }
        }

        public FieldDataType FieldDataType
        {
            get { return FieldDataType.Text; }
        }

        public int Id
        {
            // A fixed field ID of 8.
            get { return 8; }
        }

        public string Label
        {
            // The Name string doubles as the TextManager key, and the setter ignores assignments.
            get { return TextManager.Current[Name]; }
            set { }
        }

        public string Name
        {
            get { return "ProjectExplorerCONNECTEDProjectName"; }
        }

        public string Notes
        {
            get { return string.Empty; }
            set { }
        }

        #endregion IBaseFieldDefinition Members
        #region IFieldDefinition Members
        public object DefaultValue
        {
            get { return string.Empty; }
        }

        public Type Type
        {
            get { return typeof(String); }
        }

        public string TypeCategory
        {
            get { return string.Empty; }
        }

        #endregion IFieldDefinition Members
        #region INamedValuable Members

        public Unit StorageUnit
        {
            get { return Unit.None; }
        }

        #endregion INamedValuable Members
        #region INamedValueValidater Members

        public IChoiceValidater Validater
        {
            get { return null; }
        }

        #endregion INamedValueValidater Members

        #endregion IField Members
    }
}
