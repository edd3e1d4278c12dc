using System.IO;
using System.Linq;
using Syrofen.StormSewerProduct.Support.File.DGN;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // The DGN embedded model job: the product packs a model's .dgn files into one compressed byte
    // array (kept in the project) and expands them again when the embedded model is opened.
    public class DGNEmbeddedModelPackageTests
    {
        [Fact]
        public void PackedModelFilesExpandWithTheirBytesAndTheFirstModelIsNamed()
        {
            string work = Path.Combine(Path.GetTempPath(), "p204dgn_" + Path.GetRandomFileName());
            string target = Path.Combine(work, "out");
            Directory.CreateDirectory(target);
            try
            {
                string first = Path.Combine(work, "Sheet" + Path.GetRandomFileName().Replace(".", "") + ".dgn");
                string second = Path.Combine(work, "Plan" + Path.GetRandomFileName().Replace(".", "") + ".dgn");
                // Contents hold line feeds, which also end each entry header in the package.
                byte[] firstBytes = { 1, 10, 10, 2, 3, 10 };
                byte[] secondBytes = Enumerable.Range(0, 9000).Select(i => (byte)(i * 7)).ToArray();
                File.WriteAllBytes(first, firstBytes);
                File.WriteAllBytes(second, secondBytes);

                DGNGZipStream package = new DGNGZipStream();
                byte[] packed = package.CompressFiles(new[] { first, second });

                var names = package.GetModelNames(packed, target);
                Assert.Equal(new[] { Path.GetFileNameWithoutExtension(first) }, names);

                var expanded = package.ExpandData(packed, target);
                Assert.Equal(new[] { Path.Combine(target, Path.GetFileName(first)), Path.Combine(target, Path.GetFileName(second)) }, expanded);
                Assert.Equal(firstBytes, File.ReadAllBytes(expanded[0]));
                Assert.Equal(secondBytes, File.ReadAllBytes(expanded[1]));
            }
            finally
            {
                Directory.Delete(work, true);
            }
        }
    }
}
