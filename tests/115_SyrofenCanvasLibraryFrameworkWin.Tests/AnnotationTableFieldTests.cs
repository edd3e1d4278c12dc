/*
 * Round-trips one predefined annotation table field through an XML storage file. One manager
 * writes a field with a row height factor of 1.5 into a fresh temporary folder. A second manager
 * then loads its predefined fields from that folder, which it reaches only through a mocked
 * application description.
 */
using System;
using System.IO;
using Moq;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain;
using Syrofen.Framework.Application;
using Syrofen.Support.Storage;
using Xunit;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Tests
{
    public class AnnotationTableFieldTests
    {
        /// <summary>
        /// The user's predefined annotation table fields, saved with a field whose row is one and
        /// a half rows high, are loaded again with that height.
        /// </summary>
        [Fact]
        public void LoadsTheSavedFieldsWithAFractionalRowHeight()
        {
            // A folder unique to each run, so a file left by an earlier run cannot be the one the
            // second manager reads.
            string folder = Path.Combine(Path.GetTempPath(), "fields115-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                CanvasAnnotationTableFieldElementManager saved = new CanvasAnnotationTableFieldElementManager();
                CanvasAnnotationTableFieldElement field = new CanvasAnnotationTableFieldElement(() => null);
                field.FieldName = "Invert";
                field.Label = "Invert";
                field.RowHeightFactor = 1.5;
                saved.Elements().Add(field);
                // The file gets the name the loader is expected to look for in the user settings
                // folder.
                IStorageManager storage = new StorageManagerBase(new XmlStorageFileBase(saved.Name, Path.Combine(folder, "PredefinedAnnotationTableFields.xml")));
                storage.Register(saved);
                storage.Write(new StorageWriteContext(0, new Version(1, 0, 0, 0), string.Empty));
                // Storage is closed before the load, so the second manager reads a finished file.
                storage.Close();

                Mock<IApplicationDescription> description = new Mock<IApplicationDescription>();
                // LoadPredefinedFields finds the file only through LocalUserSettingsDirectory,
                // which is pointed here at the temporary folder.
                description.Setup(d => d.LocalUserSettingsDirectory).Returns(folder);
                CanvasAnnotationTableFieldElementManager loaded = new CanvasAnnotationTableFieldElementManager();
                loaded.LoadPredefinedFields(description.Object);

                Assert.Equal(1, loaded.Count);
                // Asserting 1.5, rather than a rounded 1 or 2, shows that the fractional factor
                // survived both the write and the read.
                Assert.Equal(1.5, ((ICanvasAnnotationTableFieldElement)loaded.Elements()[0]).RowHeightFactor);
            }
            finally
            {
                // Deleted recursively, with the XML file inside, whether the asserts passed or
                // not.
                Directory.Delete(folder, true);
            }
        }
    }
}
