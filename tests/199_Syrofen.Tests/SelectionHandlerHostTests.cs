using System;
using System.Runtime.InteropServices;
using AcadInterop;
using Syrofen.ComInterfaces;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.ComInterfaces.Tests
{
    /// <summary>
    /// A short example playing the host's part with 199's selection handler: the product has handed its
    /// extended multiple select to the component's feature manager; the native select object makes the
    /// handler, binds it to the component and to itself and wires its events (as Module1 does); the host
    /// then picks two elements and ends the selection.
    /// </summary>
    public class SelectionHandlerHostTests
    {
        [Fact]
        public unsafe void ElementsPickedInTheHostReachTheProductsSelectionAndItsEndReachesTheHost()
        {
            const int conduitType = 69;
            CSyrofenComponent* component = (CSyrofenComponent*)Marshal.AllocHGlobal(sizeof(CSyrofenComponent));
            CMultiSelectExBase* native = (CMultiSelectExBase*)Marshal.AllocHGlobal(sizeof(CMultiSelectExBase));
            *component = default(CSyrofenComponent);
            *native = default(CMultiSelectExBase);
            try
            {
                HmIDCollection validTypes = new HmIDCollection(1);
                validTypes.Add(conduitType);
                StandardMultiSelectEx productSelection = new StandardMultiSelectEx(null, new HmIDCollection(0), validTypes);
                SyrofenComFeatureManager featureManager = new SyrofenComFeatureManager();
                featureManager.multipleSelectEx = productSelection;
                component->FeatureManager = featureManager;

                MultiSelectExHandler handler = new MultiSelectExHandler();
                MultiSelectExHandler.SetValueByComponent(component);
                MultiSelectExHandler.SetReferenceByComponent(native);
                handler.InitializeEvents();

                handler.AddElement(conduitType, 12);
                handler.AddElement(conduitType, 15);
                handler.EndSelection();

                HmIDCollection picked = handler.CurrentSelectionEx(conduitType);
                Assert.Equal(new[] { 12, 15 }, new[] { picked[0], picked[1] });
                Assert.True(native->Ended);
                Assert.False(native->Cancelled);
                Assert.True(handler.doneSent);

                int[] types, ids;
                Assert.Equal(2, featureManager.GetSelectedElementIdentifiers(null, out types, out ids));
                Assert.Equal(new[] { conduitType, conduitType }, types);
                handler.UnInitializeEvents();
            }
            finally
            {
                component->FeatureManager = null;
                MultiSelectExHandler.SetValueByComponent(null);
                MultiSelectExHandler.SetReferenceByComponent(null);
                Marshal.FreeHGlobal((IntPtr)native);
                Marshal.FreeHGlobal((IntPtr)component);
            }
        }
    }
}
