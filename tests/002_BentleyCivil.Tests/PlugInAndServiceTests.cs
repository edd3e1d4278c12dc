/*
 * Drives PlugInManager through TestLoader, which plays the host: it hands over every type of this
 * assembly and expands StormCAD as the active product, and the manager keeps only the classes
 * whose attribute fits that product. Initialize takes its loader once, and the second call in the
 * test throws. ServiceManager is checked with a loader that is also its own service and counts how
 * often it is loaded.
 */
using System;
using System.Linq;
using Bentley.Civil.BCSystem;
using Xunit;

namespace Bentley.Civil.Tests
{
    /// <summary>
    /// With no ProductName, the plug-in matches whatever product is active.
    /// </summary>
    [CivilPlugIn]
    public class AnyProductPlugIn { }

    /// <summary>
    /// "OtherProduct" is not the active StormCAD, so the manager leaves this class out.
    /// </summary>
    [CivilPlugIn(ProductName = "OtherProduct")]
    public class OtherProductPlugIn { }

    // Plays the host: hands the manager this test assembly's types and the active product.
    internal class TestLoader : PlugInLoader
    {
        protected override Type[] LocatePlugInsInAssemblies(Type plugInAttribute)
        {
            return typeof(TestLoader).Assembly.GetTypes();
        }

        protected override string ExpandEmbeddedVariables(string inString)
        {
            // $(TestAssembly) becomes this assembly's name, which lets LoadPlugInClass be given
            // the variable and still find AnyProductPlugIn.
            return inString.Replace("$(Civil_Product_Active)", "StormCAD").Replace("$(TestAssembly)", typeof(TestLoader).Assembly.GetName().Name);
        }
    }

    /// <summary>
    /// Loads counts the LoadService calls, so the test can tell whether the manager caches the
    /// service.
    /// </summary>
    internal class CountingLoader : IServiceLoader<IStringLocalizer>, IStringLocalizer
    {
        public int Loads;
        public IStringLocalizer LoadService() { Loads++; return this; }
        public string GetLocalizedString(string resourceString) { return resourceString; }
    }

    public class PlugInAndServiceTests
    {
        [Fact]
        public void PlugInManagerFindsTheActiveProductsClassesByAttribute()
        {
            PlugInManager.Initialize(new TestLoader());
            PlugInManager manager = PlugInManager.Instance;

            object[] plugIns = manager.LoadPlugInClasses(typeof(CivilPlugInAttribute));
            Assert.Single(plugIns.OfType<AnyProductPlugIn>());
            Assert.Empty(plugIns.OfType<OtherProductPlugIn>());
            Assert.IsType<AnyProductPlugIn>(manager.LoadPlugInClass("$(TestAssembly)", typeof(CivilPlugInAttribute)));
            Assert.Throws<InvalidOperationException>(() => PlugInManager.Initialize(new TestLoader()));
        }

        [Fact]
        public void ServiceManagerLoadsARegisteredServiceOnce()
        {
            CountingLoader loader = new CountingLoader();
            ServiceManager.Instance.RegisterService<IStringLocalizer>(loader);

            Assert.Same(loader, ServiceManager.Instance.GetService<IStringLocalizer>());
            Assert.Same(loader, ServiceManager.Instance.GetService<IStringLocalizer>());
            // Two GetService calls but one load: the manager keeps the service from the first
            // load.
            Assert.Equal(1, loader.Loads);
            // A service type with no registered loader throws a plain Exception.
            Assert.Throws<Exception>(() => ServiceManager.Instance.GetService<ICloneable>());
        }
    }
}
