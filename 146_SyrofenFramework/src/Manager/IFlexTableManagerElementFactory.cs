/*
 * Declares a factory method that builds a flex table manager element from a domain data set, a
 * list manager, a cached element row, a parent element and an editable flag.
 */
using System.Diagnostics.CodeAnalysis;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
{


    public interface IFlexTableManagerElementFactory
    {
        FlexTableManagerElement NewFlexTableManagerElement(IDomainDataSet domainDataSet, IElementListManager manager, FlexTableManagerCache.FlexTableElementRow flexTableElementRow, IElementListManagerElement parentElement, bool isEditable);
    }
}
