/*
 * Writes a mesh options object into an in-memory XML element through the storage write stream. It
 * then reads that text back into a new object through the read stream and checks that five mesh
 * and link settings survive the round trip.
 */
using System.IO;
using System.Xml;
using Syrofen.StormSewerProduct.Support.Network;
using Syrofen.Support.Storage;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // The two-dimensional mesh and link settings as the project file stores them: what Write puts in
    // the element, Read brings back.
    public class MeshGenerationOptionsTests
    {
        [Fact]
        public void StoredMeshAndLinkSettingsAreReadBack()
        {
            MeshGenerationOptions options = new MeshGenerationOptions(null);
            options.MeshType = 1;
            options.MeshResolutionFt = 25.0;
            options.GlobalManningsN = 0.035;
            options.DistBetweenLinks = 40.0;
            options.WeirCoeff = 2.6;

            StringWriter text = new StringWriter();
            // Disposing the XmlWriter flushes its output into the StringWriter, so the text is
            // read only after this using block ends.
            using (XmlWriter writer = XmlWriter.Create(text))
            {
                // Write fills the content of an element that the caller opens and closes, so the
                // test supplies the surrounding element.
                writer.WriteStartElement("MeshGenerationOptions");
                options.Write(new XmlStorageWriteStream(null, writer));
                writer.WriteEndElement();
            }

            MeshGenerationOptions reloaded = new MeshGenerationOptions(null);
            using (XmlReader reader = XmlReader.Create(new StringReader(text.ToString())))
            {
                // MoveToContent skips the XML declaration and leaves the reader on the
                // MeshGenerationOptions element, where Read starts.
                reader.MoveToContent();
                // The reloaded object's own Version is passed in as the version of the stored
                // data.
                reloaded.Read(new XmlStorageReadStream(null, reader), reloaded.Version);
            }

            Assert.Equal(1, reloaded.MeshType);
            Assert.Equal(25.0, reloaded.MeshResolutionFt);
            Assert.Equal(0.035, reloaded.GlobalManningsN);
            Assert.Equal(40.0, reloaded.DistBetweenLinks);
            Assert.Equal(2.6, reloaded.WeirCoeff);
        }
    }
}
