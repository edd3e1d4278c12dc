/*
 * Serves as the shared base for rainfall dictionary curve tables. It stores the time-field
 * dictionary and the owning dictionary editor model passed in, and each instance owns one
 * real-time field and one synthetic-time field for derived tables to bind columns and graphs to.
 * Users may edit rows but not add or remove them, and sorting is off. ChangeIncrement does nothing
 * here, and derived tables override it to rebuild rows for a new time step.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.StormSewer.EditorModel.Collections;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.StormSewer.EditorModel.EngineeringLibrary.Rainfall;

namespace Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.Rainfall
{
    public abstract class RainfallDictionaryCollectionTableEditorModelBase : StormSewerCollectionElementTableEditorModelBase
    {
		#region Fields
        private RainfallDictionaryEngineeringLibraryElementEditorModel m_editormodelRainfallDictionary;
        private bool m_boolIsInitialized;
        private IDictionary m_dictionaryTimeFields;
        /// <summary>
        /// Field initializers run before any base constructor, so both time fields exist even when
        /// a base constructor calls overridden members. The properties return these same instances,
        /// so a start and step set on them persist across calls.
        /// </summary>
        TimeField m_fieldTime = new TimeField();
        SyntheticTimeField m_fieldSyntheticTime = new SyntheticTimeField();
		#endregion Fields

		#region Constructors
        public RainfallDictionaryCollectionTableEditorModelBase(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, IDictionary adictionaryTimeFields, RainfallDictionaryEngineeringLibraryElementEditorModel aeditormodelRainfallDictionary)
            : base(aicflm, stringName, anpm)
        {
            m_dictionaryTimeFields = adictionaryTimeFields;
            m_editormodelRainfallDictionary = aeditormodelRainfallDictionary;
            // This flag becomes true only after the base constructor has returned, so a derived
            // initializer reached from inside that constructor sees false.
            IsInitialized = true;
        }
		#endregion Constructors

		#region Methods
        /// <summary>
        /// Does nothing by default, so only derived tables that override it respond to a new start,
        /// increment and end.
        /// </summary>
        public virtual void ChangeIncrement(double adoubleStart, double adoubleIncrement, double adoubleEnd, double adoublePreviousStart, double adoublePreviousIncrement, double adoublePreviousEnd)
        {
        }
		#endregion Methods

		#region Properties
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
        }

        public SyntheticTimeField SyntheticTimeField
        {
            get
            {
                return m_fieldSyntheticTime;
            }
        }

        public override bool SupportsSorting
        {
            get
            {
                return false;
            }
        }
		#endregion Properties

		#region Protected Properties
        protected RainfallDictionaryEngineeringLibraryElementEditorModel RainfallDictionaryEditorModel
        {
            get
            {
                return m_editormodelRainfallDictionary;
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

        protected IDictionary TimeFields
        {
            get
            {
                return m_dictionaryTimeFields;
            }
        }
		#endregion Protected Properties
    }
}
