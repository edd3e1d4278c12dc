using System;
using System.Runtime.InteropServices;
using AcadInterop;
using Syrofen.ComInterfaces;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.ComInterfaces.Tests
{
    /// <summary>
    /// The batch feature manager the product draws the host's objects with: within a transaction the
    /// features of an element type, their colors and an annotation set are kept together, and the end of
    /// the transaction hands them to the host's native batch manager.
    /// </summary>
    public class BatchFeatureManagerHostTests
    {
        [Fact]
        public unsafe void ABatchKeepsEachElementTypesFeaturesColorsAndAnnotationsUntilItsEndHandsThemToTheHost()
        {
            const int manholeType = 2;
            CSyrofenComponent* component = (CSyrofenComponent*)Marshal.AllocHGlobal(sizeof(CSyrofenComponent));
            ISyrofenBatchFeatureManager* host = (ISyrofenBatchFeatureManager*)Marshal.AllocHGlobal(sizeof(ISyrofenBatchFeatureManager));
            *component = default(CSyrofenComponent);
            *host = default(ISyrofenBatchFeatureManager);
            CSyrofenComComponentData.SetValueByComponent(component);
            try
            {
                SyrofenComBatchFeatureManager batch = new SyrofenComBatchFeatureManager();
                batch.ptBatchFeatureManager = host;

                batch.BeginTransaction(BatchFeatureTransactionType.ImportFromDatabase);
                batch.CreateNodeFeatures(null, 1, manholeType, 2, new[] { 7, 9 },
                    new[] { new GeometryPoint(0, 0), new GeometryPoint(10, 5) }, new[] { true, true });
                HmIDCollection colored = new HmIDCollection(1);
                colored.Add(9);
                batch.UpdateFeaturesColor(null, 1, 3, manholeType, colored, new[] { 0xFF0000 });
                batch.AddAnnotation(null, 40, manholeType, 1, new[] { 7 }, new[] { 3 }, new byte[] { 65, 66, 67 }, new GeometryPoint(1, 1), 2.0);
                // An element type with nothing drawn in this batch keeps no annotation.
                batch.AddAnnotation(null, 41, 99, 1, new[] { 1 }, new[] { 1 }, new byte[] { 65 }, new GeometryPoint(0, 0), 1.0);

                FeaturesDataBase manholes = (FeaturesDataBase)batch.m_CreateFeatures[manholeType];
                Assert.Equal(new[] { 9 }, manholes.m_colorIds);
                Assert.Equal(new[] { 0xFF0000 }, manholes.m_colors);
                Assert.Equal(40, ((AnnotationData)manholes.m_Annotations[40]).m_annotationDefinitionID);
                Assert.Equal(1, batch.m_CreateFeatures.Count);
                Assert.Equal(0, host->DrawnElementTypeCount);

                batch.EndTransaction(null);

                Assert.Equal(1, host->DrawnElementTypeCount);
                Assert.True(batch.m_wasSent);
                Assert.False(batch.m_isTransacting);
            }
            finally
            {
                CSyrofenComComponentData.SetValueByComponent(null);
                Marshal.FreeHGlobal((IntPtr)host);
                Marshal.FreeHGlobal((IntPtr)component);
            }
        }
    }
}
