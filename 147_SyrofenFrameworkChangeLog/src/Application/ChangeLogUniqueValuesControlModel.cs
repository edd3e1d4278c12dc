/*
 * Backs the control that shows the distinct values of one change log filter column. It reads the
 * log table through a delegate and takes the column, condition and sort settings from the unique
 * values element of the editor model it was given. From these it builds the list view model and a
 * value table that a background worker fills. RequiresRefresh passes straight through to that
 * element.
 */
using System.Data;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.ChangeLog.EditorModel;
using Syrofen.Framework.ChangeLog.Manager;
using Syrofen.Framework.ChangeLog.Support;
using Syrofen.Support.User;

using System.ComponentModel;


namespace Syrofen.Framework.ChangeLog.Application
{
    public class ChangeLogUniqueValuesControlModel : SyrofenUserControlModel
    {
        #region Constructors

        public ChangeLogUniqueValuesControlModel( IApplicationModel applicationModel, ChangeLogDataTableDelegate changeLogDataTableDelegate, 
            IChangeLogUniqueValuesEditorModel changeLogUniqueValueEditorModel )
            : base( "ChangeLogUniqueValuesControlModel", applicationModel )
        {
            ChangeLogDataTableDelegate = changeLogDataTableDelegate;

            ChangeLogUniqueValuesEditorModel = changeLogUniqueValueEditorModel;
        }

        #endregion

        public IListViewEditorModel NewUniqueValuesListViewModel()
        {
            return ChangeLogUniqueValuesEditorModel.NewUniqueValuesListViewModel();
        }

        /// <summary>
        /// Reads the table and element settings at call time. GetAllAvailableUniqueValues is passed
        /// as it stands now, so it must be set before this call to take effect.
        /// </summary>
        public UniqueValuesTableBase NewUniqueValuesTable( BackgroundWorker backgroundWorker )
        {
            return new SinglePassUniqueValuesTable( backgroundWorker
                , ChangeLogDataTable
                , ChangeLogUniqueValuesElement.ColumnName
                , ChangeLogUniqueValuesElement.UniqueValuesWhereClause
                , ChangeLogUniqueValuesElement.UniqueValueColumnName
                , ChangeLogUniqueValuesElement.SortColumn
                , GetAllAvailableUniqueValues
                );
        }

        public IChangeLogUniqueValuesEditorModel ChangeLogUniqueValuesEditorModel
        {
            get;
            private set;
        }

        public bool RequiresRefresh
        {
            get
            {
                return ChangeLogUniqueValuesElement.RequiresRefresh;
            }
            set
            {
                ChangeLogUniqueValuesElement.RequiresRefresh = value;
            }
        }

        /// <summary>
        /// Calls the delegate each time, so it returns the owner's current table.
        /// </summary>
        public DataTable ChangeLogDataTable
        {
            get
            {
                return ChangeLogDataTableDelegate();
            }
        }

        /// <summary>
        /// Read through the editor model on every access rather than stored.
        /// </summary>
        public IChangeLogUniqueValuesElement ChangeLogUniqueValuesElement
        {
            get
            {
                return ChangeLogUniqueValuesEditorModel.ChangeLogUniqueValuesElement;
            }
        }
        
        public bool GetAllAvailableUniqueValues
        {
            get;
            set;
        }

        public bool GetUniqueValues
        {
            get;
            set;
        }

        private ChangeLogDataTableDelegate ChangeLogDataTableDelegate
        {
            get;
            set;
        }
    }
}
