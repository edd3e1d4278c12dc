/*
 * Lets update code localize existing labels and assign a data set's Guid.
 */
using System;

namespace Syrofen.Domain {
    public interface IDomainDataSetUpdatable
    {
        void LocalizeExistingLabels();

        void SetGuid(Guid guid);
    }
}
