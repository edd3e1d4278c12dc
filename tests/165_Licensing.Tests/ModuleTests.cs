/*
 * Reaches the licensing assembly's Module1 type by reflection and calls its static non-public
 * methods: LoadCLR through a delegate taking a char pointer, and the others through
 * MethodInfo.Invoke. The test checks that LoadCLR succeeds while the service runs and fails after
 * StopLicenseService.
 */
using System;
using System.Reflection;
using Syrofen.Licensing;
using Xunit;

namespace Syrofen.Licensing.Tests
{
    public class ModuleTests
    {
        private unsafe delegate bool LoadClr(char* appName);

        private static MethodInfo Method(string name)
        {
            return typeof(SyrofenLicensingModel).Assembly.GetType("Module1")
                .GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static);
        }

        [Fact]
        public unsafe void TheModelIsLoadedUntilTheServiceStops()
        {
            var loadClr = (LoadClr)Delegate.CreateDelegate(typeof(LoadClr), Method("LoadCLR"));
            // The fixed statement pins the string, so the pointer stays valid across both LoadCLR
            // calls.
            fixed (char* appName = "StormCAD")
            {
                Assert.True(loadClr(appName));
                Assert.True((bool)Method("StartLicenseService").Invoke(null, null));
                Method("StopLicenseService").Invoke(null, null);
                Assert.False(loadClr(appName));
            }
            // Every license query of the native module answers no.
            Assert.False((bool)Method("IsActivated").Invoke(null, new object[] { 0 }));
            Assert.True((bool)Method("get_IsLicenseExpired").Invoke(null, new object[] { 0 }));
        }
    }
}
