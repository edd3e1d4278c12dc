/*
 * Table editor model that shows the manager's elements as a read-only grid. Row labels come from
 * element labels. Column definitions are built in the constructor, one per manager column, from
 * the manager's column labels, so they reflect the ColCount at that time. A later GetDataFromTable
 * changes them only if InitializeColumnDefinitions runs again. Rows can't be added, but columns
 * and rows can be reordered, resized and sorted.
 */
namespace Syrofen.ModelBuilder
{
    using System.Collections;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Manager;
    using Syrofen.Support.Support;    

    public class CustomerExtDTableModel : CustomerExtDEditorModel, ITableEditorModel
    {
        private CustomerExtDElementManager m_manager;        

        protected IList m_columndefs = new ArrayList();

        public CustomerExtDTableModel( IElementListManager amanager, string aname, IDomainApplicationModel domainApplicationModel )
            :base (amanager, aname, domainApplicationModel)
        {
            // The manager must be a CustomerExtDElementManager, or this cast throws
            // InvalidCastException.
            m_manager = (CustomerExtDElementManager)amanager;
            InitializeColumnDefinitions();
        }

        /// <summary>
        /// The index is a row position in the manager's element list.
        /// </summary>
        public virtual string GetRowLabelAt( int aindex )
        {
            return m_manager.ElementAt( aindex ).Label;
        }

        public IList ColumnDefinitions
        {
            get
            {
                if ( m_columndefs == null )
                {
                    InitializeColumnDefinitions();
                }
                return m_columndefs;
            }
        }

        public bool SupportsColumnReordering
        {
            get
            {
                return true;
            }
        }

        public bool SupportsRowReordering
        {
            get
            {
                return true;
            }
        }

        public bool SupportsColumnWidthResizing
        {
            get
            {
                return true;
            }
        }

        public bool SupportsRowHeightResizing
        {
            get
            {
                return true;
            }
        }

        public bool SupportsSorting
        {
            get
            {
                return true;
            }
        }


        public bool SupportsColumnLabelEditing
        {
            get
            {
                return false;
            }
        }

      /// <summary>
      /// No new rows can be added through the table.
      /// </summary>
      public override bool AllowNew
      {
        get
        {
          return false;
        }
      }


      /// <summary>
      /// Width of the row header column, in characters.
      /// </summary>
      public int RowHeaderColumnWidthInCharacters
        {
            get
            {
                return 11;
            }
        }

        /// <summary>
        /// Clears any earlier definitions, then adds one column of width 20 per manager column,
        /// looked up by that column's label.
        /// </summary>
        protected virtual void InitializeColumnDefinitions()
        {
            m_columndefs.Clear();


            for ( int i = 0; i < m_manager.ColCount; i++ )
            {
                string columnlabel = m_manager.GetLabelForField( i );
                ColumnDefinition def;

                def = new ColumnDefinition( FieldDefinitionNamed( columnlabel ), 20 );               

                // Values come from the external tables, so cells can't be edited.
                def.ColumnReadOnly = true;
                m_columndefs.Add( def );
            }
        }
    }
}
