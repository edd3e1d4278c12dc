/*
 * Decides for each source element whether to add it, and may change targetElementID through the
 * reference.
 */
using System.Collections;

namespace Syrofen.Domain.DataExchange
{
    public interface IShouldAddTrigger
    {
        bool ShouldAdd(string managerType, IDictionary managerAttributes, int sourceElementID, 
            ref int targetElementID);
    }
}
