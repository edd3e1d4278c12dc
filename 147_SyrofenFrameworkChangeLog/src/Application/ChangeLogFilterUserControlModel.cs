/*
 * Backs the control that edits one change log filter. It keeps the filter, builds that filter's
 * editor model once in the constructor and disposes it along with itself. It also hands the log
 * table delegate on to the unique values control model it creates on request.
 */
using System.Data;

using Syrofen.Framework.Application;
using Syrofen.Framework.ChangeLog.EditorModel;
using Syrofen.Framework.ChangeLog.Manager;
using Syrofen.Framework.ChangeLog.Support;
using Syrofen.Support.User;



namespace Syrofen.Framework.ChangeLog.Application
{
    public class ChangeLogFilterUserControlModel : SyrofenUserControlModel
    {
        #region Constructors

        public ChangeLogFilterUserControlModel( IApplicationModel applicationModel, IChangeLogFilterElement filter, ChangeLogDataTableDelegate changeLogDataTableDelegate )
            : base( "ChangeLogFilterUserControlModel", applicationModel )
        {
            Filter = filter;

            ChangeLogDataTableDelegate = changeLogDataTableDelegate;

            ChangeLogFilterEditorModel = Filter.NewChangeLogFilterEditorModel();
        }

        #endregion

        /// <summary>
        /// Releases the editor model created in the constructor before the base disposal runs.
        /// </summary>
        public override void Dispose()
        {
            if( ChangeLogFilterEditorModel != null )
            {
                ChangeLogFilterEditorModel.Dispose();
            }
            ChangeLogFilterEditorModel = null;

            base.Dispose();
        }

        /// <summary>
        /// The as-cast yields null when this filter's editor model does not implement
        /// IChangeLogUniqueValuesEditorModel, and that null is passed on to the new control model.
        /// </summary>
        public ChangeLogUniqueValuesControlModel NewChangeLogUniqueValuesControlModel()
        {
            IChangeLogUniqueValuesEditorModel uniqueValues = ChangeLogFilterEditorModel as IChangeLogUniqueValuesEditorModel;
            return new ChangeLogUniqueValuesControlModel( ApplicationModel, ChangeLogDataTableDelegate, uniqueValues );
        }

        public ChangeLogFilterEditorModelBase ChangeLogFilterEditorModel
        {
            get;
            private set;
        }

        /// <summary>
        /// Reads the filter's flag on each access, so it follows later changes to the filter.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return Filter.Enabled;
            }
        }

        private ChangeLogDataTableDelegate ChangeLogDataTableDelegate
        {
            get;
            set;
        }

        private DataTable ChangeLogDataTable
        {
            get
            {
                return ChangeLogDataTableDelegate();
            }
        }

        private ChangeLogFormModel ChangeLogFormModel
        {
            get;
            set;
        }

        private IChangeLogFilterElement Filter
        {
            get;
            set;
        }

    }
}
