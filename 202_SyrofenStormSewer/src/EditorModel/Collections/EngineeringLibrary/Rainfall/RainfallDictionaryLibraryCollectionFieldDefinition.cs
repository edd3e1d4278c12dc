using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;

namespace Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.Rainfall
{
    /// <summary>
    /// Field definition for a rainfall dictionary collection. It keeps the time-field dictionary so
    /// it can hand it to each table editor model it creates.
    /// </summary>
    public class RainfallDictionaryLibraryCollectionFieldDefinition : CollectionDomainFieldDefinition
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RainfallDictionaryLibraryCollectionFieldDefinition"/> class.
        /// </summary>
        /// <param name="acollectionEditorModelName">Name of the acollection editor model.</param>
        /// <param name="acollectionEditorType">Type of the collection editor.</param>
        /// <param name="aeditormodel">The aeditormodel.</param>
        /// <param name="anpm">The anpm.</param>
        /// <param name="anattribute">The anattribute.</param>
        /// <param name="aname">The name.</param>
        /// <param name="ahashtableFields">Set of Fields </param>
        public RainfallDictionaryLibraryCollectionFieldDefinition(string acollectionEditorModelName, Type acollectionEditorType, IElementEditorModel aeditormodel, NumericPresentationManager anpm, IField anattribute, string aname, System.Collections.IDictionary ahashtableFields)
            : base(acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, anattribute, aname)
        {
            m_hashtableFields = ahashtableFields;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RainfallDictionaryLibraryCollectionFieldDefinition"/> class.
        /// </summary>
        /// <param name="acollectionEditorModelName">Name of the acollection editor model.</param>
        /// <param name="acollectionEditorType">Type of the collection editor.</param>
        /// <param name="aeditormodel">The aeditormodel.</param>
        /// <param name="anpm">The anpm.</param>
        /// <param name="anattribute">The anattribute.</param>
        /// <param name="ahashtableFields">Set of Fields </param>
        public RainfallDictionaryLibraryCollectionFieldDefinition(string acollectionEditorModelName, Type acollectionEditorType, IElementEditorModel aeditormodel, NumericPresentationManager anpm, IField anattribute, System.Collections.IDictionary ahashtableFields)
            : base(acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, anattribute)
        {
            m_hashtableFields = ahashtableFields;
        }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// Creates the new table edit model.
        /// </summary>
        /// <param name="acollection">The acollection.</param>
        protected override Syrofen.Framework.Adapting.ITableEditorModel NewTableEditorModelFor(object acollection)
        {
            // The editor model must be a RainfallDictionaryEngineeringLibraryElementEditorModel,
            // or the cast throws. The time fields must contain the StartTime, IncrementTime,
            // StartDimTime and DimIncrement keys that the table reads.
            return new DimensionlessRainfallDictionaryCollectionTableEditorModel((Syrofen.Domain.ICollectionFieldListManager)acollection, CollectionEditorModelName, NumericPresentationManager, TimeFields, (Syrofen.StormSewer.EditorModel.EngineeringLibrary.Rainfall.RainfallDictionaryEngineeringLibraryElementEditorModel)EditorModel);
        }
        #endregion Methods

        #region Properties
        
        /// <summary>
        /// Gets the time fields.
        /// </summary>
        /// <value>The time fields.</value>
        private IDictionary TimeFields
        {
            get
            {
                return m_hashtableFields;
            }
        }
        #endregion Properties

        #region Member Variables
        private IDictionary m_hashtableFields;
        #endregion Member Variables
    }
}
