/*
 * Project-explorer text column that shows a project's full path. GetValue looks the ID up in the
 * project manager's Projects and returns that project's FullPath; both GetValues overloads return
 * null, so callers read one ID at a time. Label comes from TextManager keyed by Name and Category
 * is the localized "StandardFieldsCategory" text. The setters of Notes, Label and Category discard
 * assignments.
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
    public class ProjectExplorerFullPathField : IField, IAttributeDefinition
    {
        //Fields
        private IProjectManager m_managerProject;
        //Constructor
        public ProjectExplorerFullPathField(IProjectManager amanagerProject)
        {
            // Used for every lookup and never replaced after construction.
            m_managerProject = amanagerProject;
        }

        #region IField Members

        #region IAttributeDefinition Members
        public object GetValue(int id)
        {
            // A direct cast, so the entry at id must implement IProject or an InvalidCastException
            // is thrown. The path is returned as stored.
            return ((IProject)ProjectManager.Projects[id]).FullPath;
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
            // Also the TextManager key read by Label, so changing it changes which localized label
            // is shown.
            get { return "ProjectExplorerFullPathField"; }
        }

        #endregion IBaseFieldDefinition Members

        #region ILabeled Members

        public FieldDataType FieldDataType
        {
            get { return FieldDataType.Text; }
        }

        #endregion ILabeled Members

        #region ILabeled Members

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
            // Values are strings, in line with FieldDataType.Text.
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
