/*
 * A project list manager whose field list adds an associated geodatabase field to the base fields.
 * That field uses the same project manager.
 */
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;

namespace Syrofen.Drawing.Control.Adapting
{
    /// <summary>Subclasses ProjectListManager and adds associated database files.</summary>
    public class GraphicalDomainProjectListManager : ProjectListManager
    {
        public GraphicalDomainProjectListManager(IProjectManager amanagerProject)
            : base(amanagerProject)
        {

        }
        #region IFieldProvider Members

        public override FieldCollection SupportedFields()
        {
            FieldCollection fields = base.SupportedFields();
            IField field;
            // Appended after the base fields, so its position in the collection comes after
            // theirs.
            field = new GraphicalProjectAssociatedGeodatabaseField(ProjectManager);
            fields.Add(field);

            return fields;

        }
        #endregion
    }
}
