/*
 * One text column of the CustomerExtDElementManager grid. Each instance is bound to a column
 * index. It reads a row's value from the element at that position and takes its label from the
 * manager's field link names. It also describes itself as an attribute with string type, empty
 * default, no unit and no choice validation, and its label can't be set.
 */
namespace Syrofen.ModelBuilder
{
    using Syrofen.Framework.Manager;
    using Syrofen.Support.Units;
    using System;
    using Syrofen.Support.Library;
    using Syrofen.Framework.Support;
    using Syrofen.Support.Support;

    public class CustomerExtDListManagerField : ElementListManagerFieldBase, IAttributeDefinition
    {
        /// <summary>
        /// Column index; it matches a position in the manager's column field links.
        /// </summary>
        protected int m_index;
        protected CustomerExtDElementManager m_custmanager;

        public CustomerExtDListManagerField(IElementListManager manager, int index)
            : base(manager)
        {
            // The manager must be a CustomerExtDElementManager, or this cast throws
            // InvalidCastException.
            m_custmanager = (CustomerExtDElementManager)manager;
            m_index = index;
        }

        /// <summary>
        /// Position selects the row; the value comes from that element's string at this column.
        /// </summary>
        public override object GetValue(int position)
        {
            CustomerExtDElement element = (CustomerExtDElement)Manager.ElementAt( position );
            return element.GetStringAtColumn( m_index );   
        }

        #region IAttributeDefinition Implementation

        /// <summary>
        /// Same as Label, so two columns built from fields with the same name get the same name.
        /// </summary>
        public override string Name
        {
            get
            {
                return Label;
            }
        }

        public override string Label
        {
            get
            {
                return m_custmanager.GetLabelForField( m_index );
            }
            set
            {
                // Column labels come only from the manager's field links, so setting one throws.
                throw new InvalidOperationException( "Invalid Operation" );
            }
        }

        public override FieldDataType FieldDataType
        {
            get
            {
                return Syrofen.Support.Support.FieldDataType.Text;
            }
        }

        public object DefaultValue
        {
            get
            {
                return string.Empty;
            }
        }

        public Unit StorageUnit
        {
            get
            {
                return Unit.None;
            }
        }

        public Type Type
        {
            get
            {
                return typeof( string );
            }
        }

        public string TypeCategory
        {
            get
            {
                return string.Empty;
            }
        }

        public IChoiceValidater Validater
        {
            get
            {
                return ChoiceValidaterFactory.Current.None();
            }
        }

        #endregion
    }
}
