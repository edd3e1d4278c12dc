/*
 * Project-explorer text column that labels a project by its file name. GetValue takes the
 * project's FullPath from the project manager and strips the directory and the last extension with
 * Path.GetFileNameWithoutExtension; the bulk GetValues overloads return null. As in the other
 * project-explorer fields, Name is the TextManager key for Label, Category is localized, and
 * setters discard assignments.
 */
using System;
using System.Collections;
using System.IO;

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
    public class ProjectExplorerLabelField : IField, IAttributeDefinition
    {
        //Fields
        private IProjectManager m_managerProject;
        //Constructor
        public ProjectExplorerLabelField(IProjectManager amanagerProject)
        {
            m_managerProject = amanagerProject;
        }

        #region IField Members

        #region IAttributeDefinition Members
        public object GetValue(int id)
        {
            // Example: a FullPath of "Models/Plant.v2.dat" gives "Plant.v2", since only the last
            // extension is removed, and a null FullPath gives null. The direct cast requires the
            // entry at id to implement IProject.
            return Path.GetFileNameWithoutExtension(((IProject)ProjectManager.Projects[id]).FullPath);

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

        public int Id
        {
            // A constant field ID of 1.
            get { return 1; }
        }

        public string Notes
        {
            get { return string.Empty; }
            set { }
        }

        public string Name
        {
            // Also the TextManager key that Label looks up.
            get { return "ProjectExplorerLabelField"; }
        }

        #endregion IBaseFieldDefinition Members

        #region ILabeled Members

        public FieldDataType FieldDataType
        {
            get { return FieldDataType.Text; }
        }

        public string Label
        {
            get { return TextManager.Current[Name]; }
            set { }
        }

        public string Category
        {
            get { return TextManager.Current["StandardFieldsCategory"]; }
            set { }
        }

        #endregion ILabeled Members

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

        #region Properties
        //Properties
        private IProjectManager ProjectManager
        {
            get { return m_managerProject; }
        }

        #endregion Properties
    }
}
