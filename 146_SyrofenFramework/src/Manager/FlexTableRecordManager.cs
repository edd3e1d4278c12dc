/*
 * Delegates that return the domain data set and the numeric presentation manager when invoked.
 */
namespace Syrofen.Framework.Manager
{
    public delegate Syrofen.Domain.IDomainDataSet GetDomainDataSetDelegate();

    public delegate NumericPresentationManager GetNPMDelegate();
}
