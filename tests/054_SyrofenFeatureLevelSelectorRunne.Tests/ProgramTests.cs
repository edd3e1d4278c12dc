/*
 * Runs the runner's non-public Main by reflection and checks its exit code. A refused licence for
 * a named product ends with 1; with no product argument it ends with 0.
 */
using System.Reflection;
using Xunit;

namespace Syrofen.FeatureLevelSelectorRunner.Tests
{
    public class ProgramTests
    {
        private static int RunMain(params string[] args)
        {
            MethodInfo main = Assembly.Load("Syrofen.FeatureLevelSelectorRunner")
                .GetType("Syrofen.FeatureLevelSelectorRunner.Program")
                .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            return (int)main.Invoke(null, new object[] { args });
        }

        [Fact]
        public void AProductWhoseLicenseIsRefusedEndsWithOne()
        {
            Assert.Equal(1, RunMain("-p:StormCAD"));
        }

        [Fact]
        public void WithoutAProductTheRefusalStillEndsWithZero()
        {
            // In "-p:stormcad" the product name differs only in case, and it still ends with 0.
            Assert.Equal(0, RunMain());
            // A name that is no product, or in another case, is no product argument.
            Assert.Equal(0, RunMain("-p:stormcad"));
        }
    }
}
