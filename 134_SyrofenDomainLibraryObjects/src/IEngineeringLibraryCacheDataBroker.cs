/*
 * Declares get and set pairs, each keyed by a library Guid, for its label, source, notes and
 * additional info.
 */
using System;

namespace Syrofen.Domain.LibraryObjects
{
    public interface IEngineeringLibraryCacheDataBroker
    {
        string GetLabel(Guid guid);
        void SetLabel(Guid guid, string label);
        string GetSource(Guid guid);
        void SetSource(Guid guid, string source);
        string GetNotes(Guid guid);
        void SetNotes(Guid guid, string notes);
        string GetAdditionalInfo(Guid guid);
        void SetAdditionalInfo(Guid guid, string addinfo);
    }
}
