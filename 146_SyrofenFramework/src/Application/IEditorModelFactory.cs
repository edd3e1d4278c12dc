/*
 * Declares the factory contract that turns element type ids and element ids into editor models. It
 * produces table editor models for grid views, and report or property-grid editor models for
 * single elements. Several overloads come in pairs that differ only by a trailing IProject. Domain
 * and support elements get separate entry points, keyed by DomainElementType or
 * SupportElementType, or by their raw int ids.
 */
namespace Syrofen.Framework.Application
{
    public interface IEditorModelFactory
    {
        Syrofen.Framework.Adapting.ITableEditorModel GetTableEditorModel(int aintElementTypeId);
        Syrofen.Framework.Adapting.ITableEditorModel GetAlternativeTableEditorModel(int aintElementTypeID);
        /// <summary>
        /// Property-grid models are keyed by a typed domain element type plus an element id. The
        /// next overload adds the project to use.
        /// </summary>
        Syrofen.Framework.Adapting.IReportEditorModel PropertyGridEditorModelFor(Syrofen.Domain.DomainElementType atypeDomain, int aintId);
        Syrofen.Framework.Adapting.IReportEditorModel PropertyGridEditorModelFor(Syrofen.Domain.DomainElementType atypeDomain, int aintId, Syrofen.Framework.Application.IProject project);
        Syrofen.Framework.Adapting.IReportEditorModel PropertyGridEditorModelFor(Syrofen.Domain.SupportElementType atypeSupport, int aintId);

        /// <summary>
        /// Adapt with facade model.
        /// </summary>
        /// <returns>
        /// An <see cref="Syrofen.Framework.Adapting.IReportEditorModelEx"/> for the given id.
        /// </returns>
        Syrofen.Framework.Adapting.IReportEditorModelEx GetDomainReportEditorModelFor(int domainElementTypeId, int elementId);

        /// <summary>
        /// Adapt with facade model.
        /// </summary>
        /// <returns>
        /// An <see cref="Syrofen.Framework.Adapting.IReportEditorModelEx"/> for the given id.
        /// </returns>
        Syrofen.Framework.Adapting.IReportEditorModelEx GetDomainReportEditorModelFor(int domainElementTypeId, int elementId, Syrofen.Framework.Application.IProject project);

        /// <summary>
        /// Adapt with facade model.
        /// </summary>
        /// <returns>
        /// An <see cref="Syrofen.Framework.Adapting.IReportEditorModelEx"/> for the given id.
        /// </returns>
        Syrofen.Framework.Adapting.IReportEditorModelEx GetSupportReportEditorModelFor(int supportElementTypeId, int elementId);

        /// <summary>
        /// The same kind of table lookup as the int overload, but keyed by the typed
        /// DomainElementType instead of a raw id.
        /// </summary>
        Syrofen.Framework.Adapting.ITableEditorModel GetTableEditorModel(Syrofen.Domain.DomainElementType atypeDomain);
        /// <summary>
        /// Exposes the element manager behind a raw type id, so callers can reach it directly
        /// rather than through an editor model.
        /// </summary>
        Syrofen.Domain.IModelingElementManager GetManagerByType(int aintElementTypeId);
        /// <summary>
        /// The caller supplies the form title, a temporary table model, the element type id and the
        /// definition event channel. The factory builds the flex-table model from these and the
        /// FlexTableManagerElement.
        /// </summary>
        Syrofen.Framework.Adapting.ITableEditorModel NewFlexTableEditorModel(Syrofen.Framework.Manager.FlexTableManagerElement element, string formTitle, Syrofen.Framework.Adapting.ITableEditorModel tempEditorModel, int elementTypeID, Syrofen.Framework.Manager.FlexTableDefinitionEventChannel flexTableDefinitionEventChannel);
        /// <summary>
        /// Keyed by DockingManagerType rather than by element type. additionalParameters is an
        /// untyped params array, so the compiler does not check what is passed.
        /// </summary>
        Syrofen.Framework.Adapting.IPropertyGridEditorModel PropertyGridEditorModelFor(Syrofen.Framework.Application.DockingManagerType dockingManagerType, int id, params object[] additionalParameters);
    }
}
