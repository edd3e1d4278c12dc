/*
 * Adds linking the project to a CONNECT project by Guid and name, removing that link, and reading
 * back the linked Guid and name. It also has a flag named for associating on open.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Application
{
    public interface IDomainProject4 : IDomainProject3
    {
        void AssociateProject(Guid projectGUID, string projectName);
        void DisassociateProject();
        bool HasCONNECTProject();
        Guid GetCONNECTEDProjectGUID();
        string GetCONNECTEDProjectName();
        bool AssociateCONNECTProjectOnOpen { get; }
    }
}
