/*
 * Abstract base for storm-event collection field definitions that holds one value beyond
 * CollectionDomainFieldDefinition: a dictionary of rainfall-curve fields. Either constructor
 * stores it once, and subclasses can only read it. They pass it on to the table editor models they
 * create.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.EditorModel.Collections.StormEvents
{
    public abstract class StormEventCollectionFieldDefinitionBase : CollectionDomainFieldDefinition
    {
        #region Class Memeber Variables

        /// <summary>
        /// Set only in the constructors and never replaced; a null argument is stored as null.
        /// </summary>
        private IDictionary                     m_hashtableFields;


        #endregion

        #region Constructors

        public StormEventCollectionFieldDefinitionBase
        (
            string					    acollectionEditorModelName,
            Type						acollectionEditorType,
            IElementEditorModel			aeditormodel,
            NumericPresentationManager	anpm,
            IField						anattribute,
            string						aname,
            IDictionary                 ahashtableFields
            )
            : base( acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, anattribute, aname )
        {
            m_hashtableFields = ahashtableFields;
        }

		/// <summary>
		/// Same as the constructor above, except that no name is passed to the base.
		/// </summary>
		public StormEventCollectionFieldDefinitionBase
		(
			string					    acollectionEditorModelName,
			Type						acollectionEditorType,
			IElementEditorModel			aeditormodel,
			NumericPresentationManager	anpm,
			IField						anattribute,
            IDictionary                 ahashtableFields
		)
			: base( acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, anattribute )
		{
            m_hashtableFields = ahashtableFields;
		}

        #endregion


        #region Protected Properties

        /// <summary>
        /// The depth and intensity subclasses read this when they build their table editor models.
        /// </summary>
        protected IDictionary RainfallCurveFields
        {
            // gets
            get { return m_hashtableFields; }
        }
        #endregion
    }
}
