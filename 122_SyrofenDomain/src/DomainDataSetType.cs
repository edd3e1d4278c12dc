namespace Syrofen.Domain
{
    /// <summary>
    /// Ids of the domain data sets every data source holds; the standard data set is the first.
    /// </summary>
    public enum DomainDataSetType
    {
        Standard = 1
    }
}
