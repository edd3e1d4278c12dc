/*
 * Records status messages at plain, info, error and warning levels, each by id and text and
 * returning a StatusMessageItem, and counts named statistics.
 */
namespace Syrofen.Support.User
{
    public interface IStatusManager
    {   
		// Messages
		StatusMessageItem	AddMessage     (int anid, string amessage);
		StatusMessageItem	AddInfoMessage (int anid, string amessage);
		StatusMessageItem	AddErrorMessage(int anid, string amessage);
		StatusMessageItem	AddWarningMessage(int anid, string amessage);

		// Statistics
        void IncrementStatistics(string alabel);
        void IncrementStatistics(string alabel, int incrementAmount);
    }
}
