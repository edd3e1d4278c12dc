using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Drawing.Domain;
using System;
using System.Collections;
using Syrofen.Framework.Support;

namespace Syrofen.Drawing.Control.Adapting
{
    /// <summary>
    /// Implements the IField interface and returns the associated geodatabase of a project
    /// </summary>
    public class GraphicalProjectAssociatedGeodatabaseField : IField, IAttributeDefinition
    {
        /// <summary>
        /// A read-only field that describes each project's linked geodatabase. All setters ignore
        /// their values.
        /// </summary>
        IProjectManager m_managerProject = null;

        #region properties
        /// <summary>
        /// Gets the ProjectManager
        /// </summary>
        private IProjectManager ProjectManager
        {
            get
            {
                return m_managerProject;
            }
        }

        #endregion
        #region Constructors


        /// <summary>Initializes a new instance of the GraphicalProjectAssociatedGeodatabaseField Class.</summary>
        /// <param name="amanagerProject">The ProjectManager.</param>
        public GraphicalProjectAssociatedGeodatabaseField(IProjectManager amanagerProject)
        {
            m_managerProject = amanagerProject;
        }
        #endregion


        #region IField Members

        /// <summary>
        /// Gets the associated geodatabase of the project.
        /// </summary>
        /// <param name="id">Hm Id.</param>
        /// <returns>The connection string, or a text for an SDE connection or an unknown geodatabase.</returns>
        public object GetValue(int id)
        {
            IGraphicalProject graphicalProject;
            // Projects[id] treats id as an index into the project list. A project without drawing
            // options shows the unknown text.
            if (((IGraphicalProject)ProjectManager.Projects[id]).DrawingOptions == null)
            {
                return TextManager.Current["associatedGeodatabaseUnknown"];
            }

            else
            {
                graphicalProject = (IGraphicalProject)ProjectManager.Projects[id];
                // ArcSde workspaces show fixed text, not the connection string.
                if (graphicalProject.DrawingOptions.WorkspaceType == (int)EnumGdbWorkspaceType.ArcSde)
                {
                    return TextManager.Current["sdeconnection"];
                }
                else
                {
                    return ((IGraphicalProject)ProjectManager.Projects[id]).DrawingOptions.ConnectionString;
                }
            }


        }

        /// <summary>
        /// Not Implemented
        /// </summary>
        /// <returns>Always returns null</returns>
        public IDictionary GetValues(HmIDCollection ids)
        {
            // Bulk reads return null, so callers must read values one id at a time through
            // GetValue.
            return null;
        }

        /// <summary>
        /// Not Implemented
        /// </summary>
        /// <returns>Always returns null</returns>
        public IDictionary GetValues()
        {
            return null;
        }

        /// <summary>
        /// Always returns 1
        /// </summary>
        public int Id
        {
            // A fixed id, so it can collide with other fields that also use 1.
            get { return  1;}
        }

        /// <summary>
        /// Always returns string.Empty
        /// </summary>
        public string Notes
        {
            get { return string.Empty; }
            set {  }
        }

        /// <summary>
        /// Gets the Name.
        /// </summary>
        public string Name
        {
            get { return TextManager.Current["geodatabase"]; }
        }

        /// <summary>
        /// Always returns FieldDataType.String
        /// </summary>
        public FieldDataType FieldDataType
        {
            get { return FieldDataType.String; }
        }

        /// <summary>
        /// Gets the Label.
        /// </summary>
        public string Label
        {
            get { return TextManager.Current["geodatabase"]; }
            set { }
        }

        /// <summary>
        /// Gets the standard fields category
        /// </summary>
        public string Category
        {
          get { return TextManager.Current["StandardFieldsCategory"]; }
          set { }
        }
        #endregion

        #region IAttributeDefinition Members

        /// <summary>
        /// Gets the default value.
        /// </summary>
        public object DefaultValue
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets the Type of the field.
        /// </summary>
        public Type Type
        {
            get { return typeof(string); }
        }

        /// <summary>
        /// Always returns string.Empty
        /// </summary>
        public string TypeCategory
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Always returns Unit.None
        /// </summary>
        public Unit StorageUnit
        {
            get { return Unit.None; }
        }

        /// <summary>
        /// Always returns null
        /// </summary>
        public IChoiceValidater Validater
        {
            get { return null; }
        }

        #endregion
    }
}
