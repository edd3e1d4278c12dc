/*
 * Declares check-out for a library: take it, test whether held, refresh.
 */
namespace Syrofen.Domain.LibraryObjects
{
    public interface IProjectWiseEngineeringLibrary
    {
        bool CheckOut();
        bool IsCheckedOut();
        void Refresh();
    }
}
