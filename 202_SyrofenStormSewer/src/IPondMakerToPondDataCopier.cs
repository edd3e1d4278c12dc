/*
 * Copies pond maker settings onto pond and pond outlet elements, lists the copied field names, and
 * can revert the changes.
 */
namespace Syrofen.StormSewer
{
    public interface IPondMakerToPondDataCopier
    {
        void CopyPondAndPondOutletConfigurationToDomainElements(int pondId, int pondOutletId, int pondMakerId);
        void CopyPondConfigurationToPondElement(int pondId, int pondMakerId);
        string[] GetFieldNamesToCopy();
        void RevertChanges();
    }
}
