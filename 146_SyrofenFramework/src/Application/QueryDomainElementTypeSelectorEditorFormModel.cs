namespace Syrofen.Framework.Application
{
    #region Using Directives

    using Syrofen.Framework.EditorModel;
    using Syrofen.Support.Support;

    #endregion

    /// <summary>
    /// <para>
    /// The Syrofen.Framework.Application.QueryDomainElementTypeSelectorEditorFormModel models the
    /// form that edits the <see cref="Syrofen.Framework.Support.DomainElementAvailability"/>
    /// specification of Query.
    /// </para>
    /// </summary>
    /// <remarks>
    /// <para>
    /// Syrofen.Framework.Application.QueryDomainElementTypeSelectorEditorFormModel implements the
    /// <see cref="SyrofenFormModel"/> interface. Framework components use implementations of SyrofenFormModel
    /// to serve as mediators between clients and their operating system specific implementation of a
    /// multiple document interface implementation. For examples, see <see cref="QueryBuilderFormModel"/>.
    /// </para>
    /// </remarks>
    public class QueryDomainElementTypeSelectorEditorFormModel : SyrofenFormModel
    {
        #region Class Members

        /// <summary>
        /// The query being edited; it is handed to the editor model when that model is first
        /// created.
        /// </summary>
        private Syrofen.Framework.Manager.DomainQueryElement m_elementQuery;

        /// <summary>
        /// Created lazily by the QueryDomainElementTypeSelectorEditorModel property, so it stays
        /// null until the form asks for it.
        /// </summary>
        private Syrofen.Framework.EditorModel.QueryDomainElementTypeSelectorEditorModel m_editorModelQueryDomainElementType;

        /// <summary>
        /// Element type IDs that limit the choices offered; stored as given, with no copy or null
        /// check.
        /// </summary>
        private Syrofen.Support.Support.HmIDCollection m_domainElementTypeIDs;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="QueryDomainElementTypeSelectorEditorFormModel"/> class.
        /// </summary>
        /// <param name="aapplicationModel">Interface to some standard application services.</param>
        /// <param name="aelementQuery">Query Element.</param>
        /// <param name="elementTypeIDs"><see cref="Syrofen.Support.Support.HmID"/> tags for
        /// <see cref="Syrofen.Domain.DomainElementType"/>'s that will
        /// limit the choices in this editor.</param>
        public QueryDomainElementTypeSelectorEditorFormModel(IApplicationModel aapplicationModel, Syrofen.Framework.Manager.DomainQueryElement aelementQuery, Syrofen.Support.Support.HmIDCollection elementTypeIDs)
            : base("QueryDomainElementTypeSelectorEditorFormModel", aapplicationModel)
        {
            m_elementQuery = aelementQuery;
            m_domainElementTypeIDs = elementTypeIDs;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The Syrofen.Framework.Application.SyrofenFormModel Ok event handler.
        /// </summary>
        public override void Ok()
        {
            // The editor model exists only if the property was read, so an unopened editor has
            // nothing to commit.
            if (m_editorModelQueryDomainElementType != null)
            {
                // Commits before base.Ok so the query element already holds the new types when the
                // base handler runs.
                m_editorModelQueryDomainElementType.Commit();
            }

            base.Ok();
        }

        /// <summary>
        /// The Syrofen.Framework.Application.SyrofenFormModel Cancel event handler.
        /// </summary>
        public override void Cancel()
        {
            // Same null guard as Ok; a form that never built the editor cancels without touching
            // the query element.
            if (m_editorModelQueryDomainElementType != null)
            {
                m_editorModelQueryDomainElementType.CancelEdit();
            }

            base.Cancel();
        }

        /// <summary>
        /// The System.IDisposable interface method.
        /// </summary>
        public override void Dispose()
        {
            // Disposes only an editor model this form created through the lazy property.
            if (m_editorModelQueryDomainElementType != null)
            {
                m_editorModelQueryDomainElementType.Dispose();
            }

            base.Dispose();
        }

        #endregion

        #region Properties

        /// <summary>
        /// <para>
        /// The Syrofen.Framework.EditorModel.QueryDomainElementTypeSelectorEditorModel
        /// that handles editing the select domain element type specifications of
        /// the Syrofen.Framework.Manager.DomainQueryElement.
        /// </para>
        /// </summary>
        /// <value>The query domain element type selector editor.</value>
        public QueryDomainElementTypeSelectorEditorModel QueryDomainElementTypeSelectorEditorModel
        {
            get
            {
                if (m_editorModelQueryDomainElementType == null)
                {
                    // Built on first access from the constructor arguments; later changes to those
                    // fields would not reach an existing editor.
                    m_editorModelQueryDomainElementType = new QueryDomainElementTypeSelectorEditorModel(QueryElement, DomainElementTypeIDs);
                }

                return m_editorModelQueryDomainElementType;
            }
        }

        /// <summary>
        /// The Syrofen.Framework.Manager.DomainQueryElement passed to this instance in the constructor.
        /// </summary>
        /// <value>The query element.</value>
        private Syrofen.Framework.Manager.DomainQueryElement QueryElement
        {
            get
            {
                return m_elementQuery;
            }
        }

        /// <summary>
        /// <para>
        /// <see cref="Syrofen.Support.Support.HmID"/> tags for
        /// <see cref="Syrofen.Domain.DomainElementType"/>'s that will
        /// limit the choices in the
        /// <see cref="Syrofen.Framework.EditorModel.QueryDomainElementTypeSelectorEditorModel"/>.
        /// </para>
        /// </summary>
        /// <value>ID collection of domain element types.</value>
        private Syrofen.Support.Support.HmIDCollection DomainElementTypeIDs
        {
            get
            {
                return m_domainElementTypeIDs;
            }
        }

        #endregion
    }
}
