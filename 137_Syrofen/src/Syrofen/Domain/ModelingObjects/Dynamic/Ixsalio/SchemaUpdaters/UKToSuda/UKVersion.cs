/*
 * UK versions for the schema update: SS2 is 0 and SS3 is 1.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.UKToSuda
{
    public enum UKVersion
    {
        SS2,
        SS3
    }
}
