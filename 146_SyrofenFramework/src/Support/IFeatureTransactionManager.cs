/*
 * Brackets feature updates on a project between Begin and End, where End can also refresh;
 * IsUpdateFeaturesActive reports whether updating is active.
 */
using Syrofen.Framework.Application;
using System;

namespace Syrofen.Framework.Support
{
    public interface IFeatureTransactionManager
    {
        Boolean IsUpdateFeaturesActive();
        void BeginUpdateFeatures(IDomainProject project);
        void EndUpdateFeatures(IDomainProject project, Boolean refresh);
    }
}
