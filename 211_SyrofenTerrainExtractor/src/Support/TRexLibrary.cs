using System;
using Syrofen.Framework.Application;
using Syrofen.Framework.Interactions;
using Syrofen.Support.Support;
using Syrofen.Support.Supporting;
using Syrofen.TerrainExtractor.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Support;
using System.Security.Permissions;
using System.Security;
using Syrofen.Framework.Explorer;
using Syrofen.Domain;
using Syrofen.Support.Manager.Search;

namespace Syrofen.TerrainExtractor.Support
{
    public sealed class TRexLibrary
    {
        /// <summary>
        /// Throws for any shape type not listed here, so new enum members must be added to this
        /// switch.
        /// </summary>
        public static bool IsValidNodeShapeType(DomainElementShapeType shapetype)
        {
            switch (shapetype)
            {
                case DomainElementShapeType.Box:
                case DomainElementShapeType.Custom:
                case DomainElementShapeType.ThreeSidedBox:
                    return true;
                case DomainElementShapeType.OutfallEndwall:
                case DomainElementShapeType.ProjectingCapOrSideTapped:
                    return false;
            }

            throw new InvalidOperationException("Unrecognized DomainElementShapeType");
        }
    }
}
