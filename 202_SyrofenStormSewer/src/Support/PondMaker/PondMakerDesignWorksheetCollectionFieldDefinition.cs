/*
 * Builds the table editor model behind a pond maker worksheet collection field, choosing between a
 * design worksheet model and a routing worksheet model. The constructor stores the project, pond
 * maker id and collection editor type. NewTableEditorModelFor overrides the base class hook: it
 * casts the collection to ICollectionFieldListManager, creates the model and keeps it in
 * m_TableEditorModel. TableEditorModel only returns that kept model, so it is null until
 * NewTableEditorModelFor has run.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.StormSewer.EditorModel.Collections.PondMaker;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewer.Support.PondMaker
{
    /// <summary>
    /// Summary description for PondMakerDesignWorksheetCollectionFieldDefinition.
    /// </summary>
    public class PondMakerDesignWorksheetCollectionFieldDefinition<TTableEditorModel> : CollectionDomainFieldDefinition
        where TTableEditorModel : class, ITableEditorModel
	{
		#region constructor
		public PondMakerDesignWorksheetCollectionFieldDefinition(
			string acollectionEditorModelName, int pondMakerId, Type acollectionEditorType, IElementEditorModel aeditormodel, NumericPresentationManager anpm, IField acollectionField, string aname, object aobjectDefaultValue, IDomainProject project) : 
			base(acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, acollectionField, aname, aobjectDefaultValue)
		{
			m_DomainProject = project;
			m_PondMakerId	= pondMakerId;
            m_CollectionEditorModelType = acollectionEditorType;
		}
		#endregion

		#region methods
        // new virtual functions
        protected override ITableEditorModel NewTableEditorModelFor(object acollection)
        {
            // Only an exact match with the design worksheet type picks the design model; any other
            // type, including null, gets the routing model.
            if (typeof(PondMakerDesignWorksheetCollectionTableEditorModel) == m_CollectionEditorModelType)
            {
                m_TableEditorModel = new PondMakerDesignWorksheetCollectionTableEditorModel((ICollectionFieldListManager)acollection, m_PondMakerId, Name, NumericPresentationManager, m_DomainProject);
            }
            else
            {
                m_TableEditorModel = new PondMakerRoutingWorksheetCollectionTableEditorModel((ICollectionFieldListManager)acollection, m_PondMakerId, Name, NumericPresentationManager, m_DomainProject);
            }

            // Each call replaces the kept model, so TableEditorModel always reflects the most
            // recent collection.
            return m_TableEditorModel;
        }

		protected override void CacheEditValueOld(int aid) 
		{
			// Adds nothing to the base behaviour; it only forwards the id.
			base.CacheEditValueOld(aid);
		}
		#endregion
		
		#region Properties
		/// <summary>
		/// Write-only, and it affects only models created after it is set; a model already built
		/// keeps the id it was given.
		/// </summary>
		public int PondMakerId { set { m_PondMakerId = value; } }
        /// <summary>
        /// A direct cast: it throws InvalidCastException when the kept model is not a
        /// TTableEditorModel, for example when the routing model was built for a design-typed
        /// field.
        /// </summary>
        public TTableEditorModel TableEditorModel { get { return (TTableEditorModel)m_TableEditorModel; } }
		#endregion
		
		#region member variables
        private ITableEditorModel m_TableEditorModel;
        private IDomainProject m_DomainProject;
        private int m_PondMakerId;
        private Type m_CollectionEditorModelType;

		#endregion

	}
}
