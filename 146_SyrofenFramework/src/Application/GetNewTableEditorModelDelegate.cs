/*
 * Declares a callback returning an IEditorModel for a domain element type ID.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Framework.Application
{
    public delegate IEditorModel GetNewTableEditorModelDelegate(int domainElementTypeId);
}
