/*
 * Abstract base for tables that edit a storm event's rainfall rows against a generated time
 * column. It keeps the dictionary of time fields, the storm-event editor model whose current
 * element supplies their values, and a TimeField that subclasses fill in. Rows can be edited but
 * not added or removed directly. Subclasses rebuild the whole table through ChangeIncrement.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.StormSewer.EditorModel.Collections.StormEvents;


namespace Syrofen.StormSewer.EditorModel.Collections.StormEvents
{
    public abstract class StormEventCollectionTableEditorModelBase : StormSewerCollectionElementTableEditorModelBase
    {
        #region Class Member Declarations

        private IDictionary                             m_dictionaryTimeFields;
        /// <summary>
        /// Each instance gets a new TimeField. The setter lets it be swapped, and subclasses clear
        /// and refill it when the time step changes.
        /// </summary>
        private TimeField                               m_fieldTime = new TimeField();
        private StormSewerCollectionElementTableEditorModelBase          m_editormodelStormEvents;
        /// <summary>
        /// Stays false until the constructor body has stored both fields above. Subclasses test it
        /// before building field and column definitions that read those fields.
        /// </summary>
        private bool                                    m_boolIsInitialized;


        #endregion


        #region Constructors

        public StormEventCollectionTableEditorModelBase
        (
            ICollectionFieldListManager aicflm,
            string                      stringName,
            NumericPresentationManager  anpm,
            IDictionary                 adictionaryTimeFields,
            StormSewerCollectionElementTableEditorModelBase         aeditormodelStormEvents
        )
        : base( aicflm, stringName, anpm )
        {
            m_dictionaryTimeFields              = adictionaryTimeFields;
            m_editormodelStormEvents            = aeditormodelStormEvents;

            // Set only after the dictionary and the storm-event model are stored, so
            // initialization guarded by this flag never sees them unassigned.
            IsInitialized                       = true;
        }

        #endregion

        #region Properties

        public override bool AllowNew
        {
            // gets
            get { return false; }
        }

        /// <summary>
        /// Cells are editable, but the row count changes only when a subclass's ChangeIncrement
        /// rebuilds the rows.
        /// </summary>
        public override bool AllowEdit
        {
            // gets
            get { return true; }
        }

        public override bool AllowRemove
        {
            // gets
            get { return false; }
        }


        public TimeField TimeField
        {
            // gets or sets
            get { return m_fieldTime; }
            set { m_fieldTime = value; }
        }


        #endregion

        #region Protected Properties

        protected IDictionary TimeFields
        {
            // gets
            get { return m_dictionaryTimeFields; }
        }

        protected StormSewerCollectionElementTableEditorModelBase StormEventElementEditorModel
        {
            // gets
            get { return m_editormodelStormEvents; }
        }

        protected bool IsInitialized
        {
            // gets or sets
            get { return m_boolIsInitialized; }
            set { m_boolIsInitialized = value; }
        }

        #endregion

        /// <summary>
        /// Rebuilds every row for a new start, increment and end. The previous values let
        /// subclasses convert the existing data from the old time step.
        /// </summary>
        public abstract void ChangeIncrement( double adoubleStart, double adoubleIncrement, double adoubleEnd, double adoublePreviousStart, double adoublePreviousIncrement, double adoublePreviousEnd );
    }
}
