using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using System.Windows.Forms;
using Syrofen.StormSewer.EditorModel.EngineeringLibrary.Rainfall;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.StormSewer.Library.StormEvents;

namespace Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.Rainfall
{
	/// <summary>
	/// This is the base class for all the Storm Event Library collection editors
	/// </summary>
    public abstract class StormEventLibraryCollectionTableEditorModelBase : StormSewerCollectionElementTableEditorModelBase
	{
		/// <summary>
		/// Start time and increment fields of the owning storm event, looked up by name in derived
		/// classes.
		/// </summary>
		private IDictionary m_dictionaryTimeFields = null;


		private StormEventEngineeringLibraryElementEditorModel m_editormodelStormEvents = null;


		/// <summary>
		/// The derived initializers do nothing while this is false. The base constructor sets it,
		/// and derived constructors set it again before building their fields.
		/// </summary>
		private bool m_boolIsInitialized = false;

		/// <summary>
		/// Synthetic time column, filled from the event's start and step rather than stored in the
		/// collection itself.
		/// </summary>
		private TimeField m_fieldTime = new TimeField();

        #region Constructors (1) 

        /// <summary>
        /// Creates the table editor model for the collection of a storm event.
        /// </summary>
        /// <param name="anpm"> The presentation manager used to format the displayed values. </param>
        /// <param name="adictionaryTimeFields"> The time fields of the storm event, by field name. </param>
        /// <param name="aeditormodelStormEvents"> The editor model of the storm event that owns the collection. </param>
		public StormEventLibraryCollectionTableEditorModelBase( ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, IDictionary adictionaryTimeFields, StormEventEngineeringLibraryElementEditorModel aeditormodelStormEvents ) : base( aicflm, stringName, anpm)
		{
			m_dictionaryTimeFields = adictionaryTimeFields;
			m_editormodelStormEvents = aeditormodelStormEvents;
			// Set here so that initializer calls made after this point actually build the field
			// and column definitions.
			IsInitialized = true;
		}

        #endregion Constructors 

        #region Properties (6) 

        /// <summary>
        /// Rows are produced only by ChangeIncrement from the event's start and step, so users
        /// cannot add or remove them directly.
        /// </summary>
        public override bool AllowNew
		{
			get
			{
				return false;
			}

		}
        public override bool AllowEdit
        {
            get
            {
                return true;
            }

        }
        public override bool AllowRemove
        {
            get
            {
                return false;
            }

        }

        public TimeField TimeField
		{
			get
			{
				return m_fieldTime;
			}
			set
			{
				m_fieldTime = value;
			}
		}
        public override bool SupportsSorting
        {
            get
            {
                return false;
            }

        }

        protected IDictionary TimeFields
		{
			get
			{
				return m_dictionaryTimeFields;
			}

		}

		protected StormEventEngineeringLibraryElementEditorModel StormEventElementEditorModel
		{
			get
			{
				return m_editormodelStormEvents;
			}
		}


		protected bool IsInitialized
		{
			get
			{
				return m_boolIsInitialized;
			}
			set
			{
				m_boolIsInitialized = value;
			}
		}

        #endregion Properties 

        #region Methods (1) 

        // Public Methods (1) 

        public abstract void ChangeIncrement( double adoubleStart, double adoubleIncrement, double adoubleEnd, double adoublePreviousStart, double adoublePreviousIncrement, double adoublePreviousEnd );

        #endregion Methods 

	}
}
