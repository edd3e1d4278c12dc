/*
 * Round-trips ribbon customization managers through an XML settings file in a fresh temporary
 * folder. Save registers each manager with a storage manager over the file and writes it. Load
 * first caches each manager's defaults, then reads the file back into the managers it is given.
 * Two tests edit the written XML text between the save and the load so that the stored drop-down
 * list cannot be read back, and they check that the cached defaults stay in place. The last test
 * calls the internal list synchronizing routine through reflection, using plain named items.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Syrofen.Framework.UI.Integration;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Framework.UI.Integration.Tests
{
    public class RibbonSettingsTests : IDisposable
    {
        /// <summary>
        /// Each test gets its own folder, because xUnit builds a new instance of the class for
        /// every test, so tests never share a settings file.
        /// </summary>
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "ribbon-" + Guid.NewGuid().ToString("N"));

        public RibbonSettingsTests()
        {
            Directory.CreateDirectory(m_folder);
        }

        public void Dispose()
        {
            // Runs after each test; the recursive delete also removes the settings file written
            // inside the folder.
            Directory.Delete(m_folder, true);
        }

        /// <summary>
        /// Save and Load pass this same context object to the storage helper.
        /// </summary>
        private static readonly IStorageWriteContext Context = new StorageWriteContext(1, new Version(10, 0, 0, 0), string.Empty);

        private string SettingsPath
        {
            get { return Path.Combine(m_folder, "Syrofen.Framework.UI.Integration.RibbonSettings.xml"); }
        }

        // As TelerikWPFRibbonBuilder.SaveRibbonSettings: the managers written to the user's settings file.
        private void Save(params IStorageElement[] elements)
        {
            // A new file object is made over the same path on each call, so the file on disk is
            // the only thing Save and Load share.
            IStorageFile file = new XmlStorageFileBase("RibbonSettings", SettingsPath);
            IStorageManager manager = new StorageManagerBase(file);
            foreach (IStorageElement element in elements)
            {
                // Only registered managers are written by the save below, in the order they were
                // passed.
                manager.Register(element);
            }
            StorageManagerHelper.SaveStorageManager(manager, file, Context);
        }

        // As TelerikWPFRibbonBuilder.LoadRibbonSettings: defaults cached, then the file read.
        private void Load(params IStorageElement[] elements)
        {
            // Defaults are cached before the read, and the last two tests rely on those defaults
            // when the stored list fails to read back; the cast throws for any element that is not
            // a RibbonCustomizationManagerBase.
            foreach (IStorageElement element in elements)
            {
                ((RibbonCustomizationManagerBase)element).CacheDefaultElements();
            }
            IStorageFile file = new XmlStorageFileBase("RibbonSettings", SettingsPath);
            StorageManagerHelper.ReadStorageManager(new StorageManagerBase(file), file, new List<IStorageElement>(elements), Context, true);
        }

        [Fact]
        public void QuickAccessToolBarPositionAndDropDownDefaultsAreSavedAndReadBack()
        {
            RibbonGlobalUserSettingsManager global = new RibbonGlobalUserSettingsManager();
            global.AddRibbonDefaultSettings(false, true);
            DropDownToggleSettingsManager toggles = new DropDownToggleSettingsManager();
            ((RibbonGlobalUserSettingsElement)global.ElementAt(0)).IsQuickAccessToolBarAboveRibbon = false;
            ((RibbonGlobalUserSettingsElement)global.ElementAt(0)).IsRibbonMinimized = true;
            toggles.AddDropDownToggleButton("ZoomButton", "ZoomWindow");
            Save(global, toggles);

            // Set up like the saved managers but with no toggle button added and neither flag
            // changed, so the asserts below check what Load took from the file.
            RibbonGlobalUserSettingsManager readGlobal = new RibbonGlobalUserSettingsManager();
            readGlobal.AddRibbonDefaultSettings(false, true);
            DropDownToggleSettingsManager readToggles = new DropDownToggleSettingsManager();
            Load(readGlobal, readToggles);

            RibbonGlobalUserSettingsElement settings = (RibbonGlobalUserSettingsElement)readGlobal.ElementAt(0);
            Assert.False(settings.IsQuickAccessToolBarAboveRibbon);
            Assert.True(settings.IsRibbonMinimized);
            // readToggles started empty and one button was saved, so a count of one means the
            // button came from the file.
            Assert.Equal(1, readToggles.Count);
            Assert.Equal("ZoomWindow", ((DropDownToggleSettingsElement)readToggles.ElementAt(0)).DefaultCommandName);
        }
    
        [Fact]
        public void AStoredListThatDoesNotReadBackGivesTheDefaults()
        {
            DropDownToggleSettingsManager saved = new DropDownToggleSettingsManager();
            saved.AddDropDownToggleButton("ZoomButton", "ZoomWindow");
            Save(saved);
            // The count is raised from 1 to 2 while the file still holds only one button entry, so
            // the stored list does not match its own count.
            File.WriteAllText(SettingsPath, File.ReadAllText(SettingsPath).Replace("CountOfDropDownToggleButtons=\"1\"", "CountOfDropDownToggleButtons=\"2\""));
            DropDownToggleSettingsManager toggles = new DropDownToggleSettingsManager();
            // The default command differs from the saved ZoomWindow, which lets the asserts tell
            // the default apart from the stored entry.
            toggles.AddDropDownToggleButton("ZoomButton", "ZoomIn");

            Load(toggles);

            // Still one button carrying its default command: the stored entry was not taken in.
            Assert.Equal(1, toggles.Count);
            Assert.Equal("ZoomIn", ((DropDownToggleSettingsElement)toggles.ElementAt(0)).DefaultCommandName);
        }

        [Fact]
        public void AStoredListOfTheOlderFormatGivesTheDefaults()
        {
            DropDownToggleSettingsManager saved = new DropDownToggleSettingsManager();
            saved.AddDropDownToggleButton("ZoomButton", "ZoomWindow");
            saved.AddDropDownToggleButton("PanButton", "PanLeft");
            Save(saved);
            // The older format holds the buttons with no manager node and no count around them.
            string text = File.ReadAllText(SettingsPath).Replace("<DropDownToggleSettings CountOfDropDownToggleButtons=\"2\">", string.Empty);
            // Removes the first closing tag of the manager node, leaving the two button entries
            // with nothing around them.
            File.WriteAllText(SettingsPath, text.Remove(text.IndexOf("</DropDownToggleSettings>"), "</DropDownToggleSettings>".Length));
            DropDownToggleSettingsManager toggles = new DropDownToggleSettingsManager();
            // One default against two stored buttons, so a list that did read back would show a
            // count of two.
            toggles.AddDropDownToggleButton("ZoomButton", "ZoomIn");

            Load(toggles);

            Assert.Equal(1, toggles.Count);
            Assert.Equal("ZoomIn", ((DropDownToggleSettingsElement)toggles.ElementAt(0)).DefaultCommandName);
        }

        /// <summary>
        /// A minimal INamable that holds only a name, for the list synchronizing test.
        /// </summary>
        private sealed class Named : INamable
        {
            public Named(string name) { Name = name; }
            public string Name { get; private set; }
        }

        [Fact]
        public void SavedQuickAccessButtonsAreMatchedToTheDefaultsByName()
        {
            // What QATButtonManager.PostRead does with the buttons it read (RibbonUIButton holds a WPF
            // element, so the list is of plain named items here).
            INamable fileNew = new Named("FileNew"), fileOpen = new Named("FileOpen"), fileSave = new Named("FileSave");
            // The saved order is FileSave, then a name that has no default, then FileNew.
            INamable savedSave = new Named("FileSave"), savedGone = new Named("FileImportOld"), savedNew = new Named("FileNew");
            IList<INamable> defaults = new List<INamable> { fileNew, fileOpen, fileSave };
            // The saved list goes in as the second argument, so the changes the method makes to it
            // in place can be read back from the arguments array.
            object[] arguments = { defaults, new List<INamable> { savedSave, savedGone, savedNew } };

            typeof(RibbonUIButton).Assembly.GetType("Syrofen.Framework.UI.Integration.SupportLibrary")
                .GetMethod("SynchronizeNamedLists", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, arguments);

            // Traced result: the saved list ends up in the defaults' order (FileNew, FileOpen,
            // FileSave). The name with no default is gone. FileOpen, which was never saved, comes
            // in as the default object itself. The names that matched keep the saved objects.
            Assert.Equal(new[] { savedNew, fileOpen, savedSave }, (IList<INamable>)arguments[1]);
        }
    }
}
