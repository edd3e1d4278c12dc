/*
 * Keeps one process-wide, cached flex table manager per table file and gives it to callers,
 * loading it from XML storage on first request. Three static hashtables share a per-file key: the
 * storage manager that reads and writes the file, the manager object built from it, and whether
 * the user may write the file. The public accessors take a lock with a double check and run a
 * loader. The loader copies a common settings file into the user settings folder when needed,
 * reads it, can merge in factory tables, and caches the result. Later calls reuse the cached
 * object after rebinding it to the given domain data set, and Commit or CommitSingle write
 * registered storage managers back to disk.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.User;

namespace Syrofen.Framework.Manager
{
    public class SharedFlexTableManager
    {
        /// <summary>
        /// Guards every loader so two threads cannot build managers for the same key at once; the
        /// dictionaries themselves are also read outside it.
        /// </summary>
        static object syncRoot = new Object();
        /// <summary>
        /// Storage manager for each loaded file, keyed the same way as the manager cache; Commit
        /// walks this dictionary, so only files registered here are ever written back.
        /// </summary>
        static IDictionary storageManagerDic = new Hashtable();
        /// <summary>
        /// Cached manager per key: the bare file name for shared, predefined and attribute tables,
        /// and the full local path for the my-tables root and full-path tables.
        /// </summary>
        static IDictionary sharedFlexTableManagerDic = new Hashtable();
        /// <summary>
        /// Boxed bool per key, true when the user was authorized to write the file at load time;
        /// Commit and CommitSingle write nothing for a key whose value is missing or false.
        /// </summary>
        static IDictionary writeAccessPermission = new Hashtable();

        static string s_sharedFlexTableFileName = "FlexTables.xml";
        static string s_myFlexTableFileName = "MyFlexTables.xml";
        /// <summary>
        /// Full local paths collected by the public accessors; entries are added at most once each
        /// and are not removed anywhere here.
        /// </summary>
        static List<string> s_restrictedFlexTables = new List<string>();
        static string s_predefinedFlexTableFileName = "PredefinedFlexTables.xml";
        static string s_attributeFlexTableFileName = "AttributeFlexTables.xml";

        /// <summary>
        /// Created lazily by the first loader from that caller's product and version, then reused
        /// by every later Commit for all files.
        /// </summary>
        static IStorageWriteContext m_storageWriteContext;

        /// <summary>
        /// Returns the shared manager for the main table file after noting its full local path in
        /// RestrictedFlexTables; the Contains test keeps that list free of duplicates, and
        /// isPredefined is false, so no factory merge takes place.
        /// </summary>
        public static FlexTableManager Current(
            IApplicationModel applicationModel,
            IDomainDataSet domainDataSet)
        {
            // Restricted users; description: The person who installed the program, or the administrator who has the highest privilege 
            // compared to all those who can run the program, should control the premissions to access the Program Data folder 
            // (C:\ProgramData) if he doesn't want users to modify the flextable.xml.
            var fileName = Path.Combine(applicationModel.Description.LocalUserSettingsDirectory, SharedFlexTableFileName);
            if (!RestrictedFlexTables.Contains(fileName))
            {
                RestrictedFlexTables.Add(fileName);
            }
            return Current(applicationModel, domainDataSet, SharedFlexTableFileName, false);
        }

        /// <summary>
        /// Same as Current for the predefined table file, but loads with isPredefined true: a user
        /// copy without a common copy is removed, and an existing common copy is merged in as
        /// factory tables.
        /// </summary>
        public static FlexTableManager CurrentPredefined(
            IApplicationModel applicationModel,
            IDomainDataSet domainDataSet)
        {
            var fileName = Path.Combine(applicationModel.Description.LocalUserSettingsDirectory, PredefinedFlexTableFileName);
            if (!RestrictedFlexTables.Contains(fileName))
            {
                RestrictedFlexTables.Add(fileName);
            }
            return Current(applicationModel, domainDataSet, PredefinedFlexTableFileName, true);
        }

        /// <summary>
        /// Attribute-table counterpart of CurrentPredefined, loaded under the same predefined
        /// rules.
        /// </summary>
        public static FlexTableManager CurrentAttribute(
        IApplicationModel applicationModel,
        IDomainDataSet domainDataSet)
        {
            var fileName = Path.Combine(applicationModel.Description.LocalUserSettingsDirectory, AttributeFlexTableFileName);
            if (!RestrictedFlexTables.Contains(fileName))
            {
                RestrictedFlexTables.Add(fileName);
            }
            return Current(applicationModel, domainDataSet, AttributeFlexTableFileName, true);
        }

        /// <summary>
        /// Loads a my-tables entry by its local file location, which becomes the cache key, so two
        /// elements sharing one local path share one manager.
        /// </summary>
        public static FlexTableManager CurrentWithFullPath(
            IApplicationModel applicationModel,
            IDomainDataSet domainDataSet, FlexTableMyTablesElement element)
        {
            return Current(applicationModel, domainDataSet, element.LocalFileLocation, false, element);
        }

        /// <summary>
        /// Double-checked lookup: the unlocked test skips the lock once the key is cached, and the
        /// test inside the lock stops a thread that waited from loading the file a second time. The
        /// element selects the loader: null means a bare file name in the settings folders,
        /// otherwise a full local path.
        /// </summary>
        private static FlexTableManager Current(
            IApplicationModel applicationModel,
            IDomainDataSet domainDataSet, string tableFileNameOrFileName, bool isPredefined, FlexTableMyTablesElement element = null)
        {
            if (!sharedFlexTableManagerDic.Contains(tableFileNameOrFileName))
            {
                lock (syncRoot)
                {
                    if (!sharedFlexTableManagerDic.Contains(tableFileNameOrFileName))
                    {
                        if (element == null)
                        { 
                            LoadFlexTableFile(applicationModel, domainDataSet, tableFileNameOrFileName, isPredefined);
                        }
                        else
                        {
                            LoadFlexTableFileWithFullPath(applicationModel, domainDataSet, tableFileNameOrFileName, element);
                        }
                    }
                }
            }

            // A Hashtable yields null for a missing key, so the loader must have stored an entry
            // under this key; if the local file was absent nothing was cached and the call on the
            // next line cannot succeed.
            FlexTableManager flexTableManager = (FlexTableManager)sharedFlexTableManagerDic[tableFileNameOrFileName];
            // The cached instance is shared by all callers, so each call rebinds it to the
            // caller's domain data set and the most recent caller's data set is the one it holds.
            flexTableManager.SetDomainDataSet(domainDataSet);

            return flexTableManager;
        }
        
        /// <summary>
        /// 1, check the startup file; if it does not exist, check the local file
        /// 2, if local file - FlexTables, does not exist, copy two files - from start up to local path and create a cache from local file
        /// 3, if local file - FlexTables, exists, create a cache from local file
        /// 4, if predefined file is null, return
        /// 5, if predefined file is not null, merge from predefined into cache of the FlexTables
        /// 6, if predefined file is EMPTY, juest save the FlexTables to the local path
        /// 
        /// Step 4/5/6 are added for Predefined FlexTables. There will be 2 predefined FlexTables merged into one:
        /// A. Predefined FlexTables - added for T12. Predefined Library/Flex tables/FlexTables definitions with predefined labels, units, DM attributes
        /// B. Attribute FlexTables - added for T13 Fire flow reporting
        /// 
        /// When one of these two Predefined FlexTables is not included in ProgramData, new Blank one should be created in local folder.
        /// It is special use case for PowerPackCommandLine users.
        /// </summary>
        static void LoadFlexTableFile(IApplicationModel applicationModel, IDomainDataSet domainDataSet, string tableFileName, bool isPredefined)
        {
            // Example: for FlexTables.xml the common copy lies in the common application settings
            // folder and the working copy has the same name in the user settings folder.
            var commonFlexTableDirectory = applicationModel.Description.CommonApplicationSettingsDirectory;
            var commonFlexTableFile = Path.Combine(commonFlexTableDirectory, tableFileName);

            var localFlexTableDirectory = applicationModel.Description.LocalUserSettingsDirectory;
            var fileName = Path.Combine(localFlexTableDirectory, tableFileName);

            // The common copy seeds the user copy only when the user copy is missing; an existing
            // user copy is never overwritten, so user edits survive.
            if (File.Exists(commonFlexTableFile) && !File.Exists(fileName))
            {
                File.Copy(commonFlexTableFile, fileName);
                TraceLibrary.WriteLine(HmTraceLevel.Release, String.Format("Copy {0} to {1}", commonFlexTableFile, fileName));
            }
            else if (isPredefined && !File.Exists(commonFlexTableFile) && File.Exists(fileName))
            {
                // For predefined tables, a user copy with no common source is deleted, so the load
                // below starts from a freshly initialized file rather than stale tables.
                File.Delete(fileName);
            }

            // Registers the storage manager and write flag under the bare file name and creates
            // the user file if it is missing, before any manager is built.
            FlexTableManagerStorageElement fts = LoadSharedFlexTableManagerStorageElement(applicationModel, tableFileName);
            // Only the first load of any file sets the shared write context; later loads keep the
            // first caller's product and version.
            if (m_storageWriteContext == null)
                m_storageWriteContext = new StorageWriteContext(applicationModel.Description.HmiProduct, applicationModel.Description.Version, String.Empty);

            if (File.Exists(fileName))
            {
                // Editable only when the user may write the file and it is not read-only; the
                // cache and version are the ones just read from the user copy.
                sharedFlexTableManagerDic[tableFileName] = NewFlexTableManager(applicationModel, domainDataSet, fts.FlexTableManagerCache, isPredefined, FileLibrary.IsAuthorizedForWrite(fileName) && !FileLibrary.IsReadOnlySafely(fileName), fts.ProductVersionLastModified);
                // The factory merge happens only for predefined files whose common copy exists,
                // whether it was just copied or the user copy was already there.
                if (isPredefined && File.Exists(commonFlexTableFile))
                {
                    // Reads the common file through its own storage manager, which is never added
                    // to storageManagerDic, so Commit never writes the common file.
                    FlexTableManagerStorageElement factoryFlexTablesStorageElement = LoadFactoryFlexTableManagerStorageElement(applicationModel, commonFlexTableFile);
                    FlexTableManager factoryFlexTableManager = NewFlexTableManager
                          (applicationModel, domainDataSet, factoryFlexTablesStorageElement.FlexTableManagerCache, isPredefined: true, isEditable: FileLibrary.IsAuthorizedForWrite(commonFlexTableFile) && !FileLibrary.IsReadOnlySafely(commonFlexTableFile), version: factoryFlexTablesStorageElement.ProductVersionLastModified);
                        ((FlexTableManager)sharedFlexTableManagerDic[tableFileName]).ProcessTables(factoryFlexTableManager);
                        // ProcessTables folds the factory tables into the cached manager, and its
                        // resulting cache is pushed back into the storage element so the
                        // registered storage manager saves the merged tables.
                        fts.UpdateFlexTableManagerCache(((FlexTableManager)sharedFlexTableManagerDic[tableFileName]).FlexTableManagerCache);
                        // A new manager is built from the updated cache, replacing the one used
                        // for merging, and is then handed the factory manager for later use.
                        sharedFlexTableManagerDic[tableFileName] = NewFlexTableManager(applicationModel, domainDataSet, fts.FlexTableManagerCache, isPredefined,
                            FileLibrary.IsAuthorizedForWrite(fileName) && !FileLibrary.IsReadOnlySafely(fileName), fts.ProductVersionLastModified);
                        ((FlexTableManager)sharedFlexTableManagerDic[tableFileName]).SetFactoryFlexTableManager(factoryFlexTableManager);

                        // Writes every registered, writable file, not only this one, while the
                        // caller's lock is still held; a predefined manager with no tables is
                        // skipped by Commit.
                        Commit();
                }
            }
        }

        /// <summary>
        /// The predefined and editable flags and the version pass through unchanged to whichever
        /// type is chosen.
        /// </summary>
        private static FlexTableManager NewFlexTableManager(IApplicationModel applicationModel, IDomainDataSet domainDataSet, FlexTableManagerCache flexTableManagerCache, bool isPredefined, bool isEditable, Version version)
        {
            // SewerGEMS and the hydraulic calculator, whose tables list its worksheets (support
            // elements) through SupportElementCurrentAttribute, get the subclass that
            // SupportElementCurrent casts to.
            if (applicationModel.Description.HmiProduct == (int)Syrofen.Support.Support.HmiProductRelease.SewerGEMS
                || applicationModel.Description.HmiProduct == (int)Syrofen.Support.Support.HmiProductRelease.FlowMaster)
                return new SupportElementFlexTableManager(domainDataSet, flexTableManagerCache, isPredefined, isEditable, version);
            return new FlexTableManager(domainDataSet, flexTableManagerCache, isPredefined, isEditable, version);
        }
        /// <summary>
        /// Prepares a my-tables file at a full path: the source is refreshed through its proxy when
        /// it is missing on disk, the local copy is rebuilt from the element when absent, and the
        /// manager is cached under the local path. Unlike LoadFlexTableFile, it builds the base
        /// FlexTableManager whatever the product.
        /// </summary>
        static void LoadFlexTableFileWithFullPath(IApplicationModel applicationModel, IDomainDataSet domainDataSet, string localFileName, FlexTableMyTablesElement element)
        {
            if (!File.Exists(element.SourceFileLocation) && element.SourceFileLocationProxy != null)
            {
                element.SourceFileLocationProxy.EnsureFileIsUpToDate();
            }
            if (!File.Exists(localFileName))
            {
                element.SynchronizeFromMyTablesElement();
            }
            FlexTableManagerStorageElement fts = LoadFlexTableManagerStorageElementWithFullPath(applicationModel, localFileName);
            if (m_storageWriteContext == null)
                m_storageWriteContext = new StorageWriteContext(applicationModel.Description.HmiProduct, applicationModel.Description.Version, String.Empty);

            if (File.Exists(localFileName))
            {
                // Local editability alone does not make the manager editable; the source has to be
                // editable too.
                bool isEditable = FileLibrary.IsAuthorizedForWrite(localFileName) && !FileLibrary.IsReadOnlySafely(localFileName);
                bool isSourceEditable = false;
                // Source editability needs the source file on disk, a proxy, write authorization,
                // no read-only flag and a writable proxy; every other case leaves it false, so an
                // element without a proxy yields a read-only manager.
                if (File.Exists(element.SourceFileLocation) && element.SourceFileLocationProxy != null)
                {
                    isSourceEditable = FileLibrary.IsAuthorizedForWrite(element.SourceFileLocation) && !FileLibrary.IsReadOnlySafely(element.SourceFileLocation) && element.SourceFileLocationProxy.IsWritable;
                }
                else if (element.SourceFileLocationProxy is ProjectWiseFacade.ProjectWiseFileProxy)
                {
                    isSourceEditable = false;
                }

                // Cached under the full local path with isPredefined false, so Commit never skips
                // this file as an empty predefined one.
                sharedFlexTableManagerDic[localFileName] = new FlexTableManager(domainDataSet, fts.FlexTableManagerCache, false, isEditable && isSourceEditable, fts.ProductVersionLastModified);   
            }                          
        }

        /// <summary>
        /// Returns the single root manager for the my-tables list, keyed by its full path in the
        /// user settings folder and loaded under the same double-checked lock as Current.
        /// </summary>
        public static FlexTableMyTablesElementManager CurrentMyTablesRoot(
            IApplicationModel applicationModel,
            IDomainDataSet domainDataSet)
        {
            string fileName = Path.Combine(applicationModel.Description.LocalUserSettingsDirectory, SharedFlexTableManager.MyFlexTableFileName);
            if (!sharedFlexTableManagerDic.Contains(fileName))
            {
                lock (syncRoot)
                {
                    if (!sharedFlexTableManagerDic.Contains(fileName))
                    {
                        LoadMyFlexTableFile(applicationModel, fileName);
                    }
                }
            }

            FlexTableMyTablesElementManager flexTableMyTablesElementManager = (FlexTableMyTablesElementManager)sharedFlexTableManagerDic[fileName];
            flexTableMyTablesElementManager.SetDomainDataSet(domainDataSet);
            return flexTableMyTablesElementManager;
        }

        static void LoadMyFlexTableFile(IApplicationModel applicationModel, string tableFileName)
        {
            string commonFlexTableDirectory = applicationModel.Description.CommonApplicationSettingsDirectory;
            // Path.GetFileName strips the caller's full path, so the common copy is looked up by
            // its bare name in the common folder.
            string commonFlexTableFile = Path.Combine(commonFlexTableDirectory, Path.GetFileName(tableFileName));

            string localFlexTableDirectory = applicationModel.Description.LocalUserSettingsDirectory;
            // tableFileName is already rooted, so Path.Combine returns it unchanged and fileName
            // equals the key used by CurrentMyTablesRoot.
            string fileName = Path.Combine(localFlexTableDirectory, tableFileName);

            if (File.Exists(commonFlexTableFile) && !File.Exists(fileName))
            {
                File.Copy(commonFlexTableFile, fileName);
                TraceLibrary.WriteLine(HmTraceLevel.Release, String.Format("Copy {0} to {1}", commonFlexTableFile, fileName));
            }

            // Reads the list into the manager object itself and registers its storage manager
            // under the full path.
            FlexTableMyTablesElementManager flexTableMyTablesElementManager = LoadFlexTableMyTablesElementManager(applicationModel, fileName);
            if (m_storageWriteContext == null)
                m_storageWriteContext = new StorageWriteContext(applicationModel.Description.HmiProduct, applicationModel.Description.Version, String.Empty);

            // Caches the manager only when the file exists after loading; otherwise the caller's
            // lookup returns null.
            if (File.Exists(fileName))
            {
                sharedFlexTableManagerDic[fileName] = flexTableMyTablesElementManager;
            }
        }

        /// <summary>
        /// Similar to Current but returns type SupportElementFlexTableManager to get access to special methods not available in FlexTableManager such as TryAddFieldFromSupportElement
        /// </summary>
        public static SupportElementFlexTableManager SupportElementCurrent(
            IApplicationModel applicationModel,
            IDomainDataSet domainDataSet)
        {
            // Uses the same bare-name key as Current, so once loaded both accessors return one and
            // the same cached object, whichever ran first.
            return SupportElementCurrent(applicationModel, domainDataSet, SharedFlexTableFileName, false);
        }
        /// <summary>
        /// Similar to Current but returns type SupportElementFlexTableManager to get access to special methods not available in FlexTableManager such as TryAddFieldFromSupportElement
        /// </summary>
        public static SupportElementFlexTableManager SupportElementCurrentPredefined(
            IApplicationModel applicationModel,
            IDomainDataSet domainDataSet)
        {
            return SupportElementCurrent(applicationModel, domainDataSet, PredefinedFlexTableFileName, true);
        }

        public static SupportElementFlexTableManager SupportElementCurrentAttribute(
            IApplicationModel applicationModel,
            IDomainDataSet domainDataSet)
        {
            return SupportElementCurrent(applicationModel, domainDataSet, AttributeFlexTableFileName, true);
        }

        /// <summary>
        /// Loads exactly as Current does with no element and differs only in the type the cached
        /// object is cast to.
        /// </summary>
        private static SupportElementFlexTableManager SupportElementCurrent(
            IApplicationModel applicationModel,
            IDomainDataSet domainDataSet, string tableFileName, bool isPredefined)
        {
            if (!sharedFlexTableManagerDic.Contains(tableFileName))
            {
                lock (syncRoot)
                {
                    if (!sharedFlexTableManagerDic.Contains(tableFileName))
                    {
                        LoadFlexTableFile(applicationModel, domainDataSet, tableFileName, isPredefined);
                    }
                }
            }

            // This cast throws when the cached manager is a plain FlexTableManager, for example
            // when it was loaded for a product other than SewerGEMS or the hydraulic calculator.
            SupportElementFlexTableManager flexTableManager = (SupportElementFlexTableManager)sharedFlexTableManagerDic[tableFileName];
            flexTableManager.SetDomainDataSet(domainDataSet);
            return flexTableManager;
        }

        /// <summary>
        /// Walks every registered storage manager and writes it with the shared write context. A
        /// key is written only if its write flag is true, and a predefined manager with no tables
        /// is skipped so an empty file does not replace saved content. Exceptions are caught per
        /// file and traced, so one failing file does not stop the rest and nothing reaches the
        /// caller.
        /// </summary>
        public static void Commit()
        {
            IDictionaryEnumerator it = storageManagerDic.GetEnumerator();
            while (it.MoveNext())
            {            
                if (writeAccessPermission[it.Key] != null && (bool)writeAccessPermission[it.Key] == true)
                {
                    try
                    {
                        // A key with a storage manager but no cached manager gives null here,
                        // fails the type test and is still written.
                        object flexTableManager = sharedFlexTableManagerDic[it.Key];

                        if(flexTableManager is FlexTableManager && ((FlexTableManager)flexTableManager).IsPredefined && ((FlexTableManager)flexTableManager).Count == 0)
                            continue;

                        ((StorageManagerBase)it.Value).Write(StorageWriteContext);
                    }
                    catch
                    {
                        //we don't want to throw any error messages
                        TraceLibrary.WriteLine(HmTraceLevel.Release, "Unable to save FlexTableManager data - possibly due to insufficient rights.");
                    }

                }
            }
        }

        /// <summary>
        /// Single-key form of Commit with the same write-flag, empty-predefined and
        /// error-swallowing rules. The key must match how the file was registered: the bare name
        /// for shared files and the full path otherwise; an unknown key writes nothing because its
        /// flag is null.
        /// </summary>
        public static void CommitSingle(string key)
        {
            if (writeAccessPermission[key] != null && (bool)writeAccessPermission[key] == true)
            {
                try
                {
                    object flexTableManager = sharedFlexTableManagerDic[key];

                    if (flexTableManager is FlexTableManager && ((FlexTableManager)flexTableManager).IsPredefined && ((FlexTableManager)flexTableManager).Count == 0)
                        return;

                    ((StorageManagerBase)storageManagerDic[key]).Write(StorageWriteContext);

                }
                catch
                {
                    //we don't want to throw any error messages
                    TraceLibrary.WriteLine(HmTraceLevel.Release, "Unable to save FlexTableManager data - possibly due to insufficient rights.");
                }
            }
        }

        /// <summary>
        /// Changing a file-name property after a load makes later calls use a new key and load
        /// again; entries under the old name stay cached and are still committed.
        /// </summary>
        public static string SharedFlexTableFileName
        {
            get { return SharedFlexTableManager.s_sharedFlexTableFileName; }
            set { SharedFlexTableManager.s_sharedFlexTableFileName = value; }
        }

        /// <summary>
        /// The setter replaces the whole list; the accessors add to whichever list is current at
        /// the time.
        /// </summary>
        public static List<string> RestrictedFlexTables
        {
            get { return SharedFlexTableManager.s_restrictedFlexTables; }
            set { SharedFlexTableManager.s_restrictedFlexTables = value; }
        }

        public static string MyFlexTableFileName
        {
            get { return SharedFlexTableManager.s_myFlexTableFileName; }
            set { SharedFlexTableManager.s_myFlexTableFileName = value; }
        }

        public static string PredefinedFlexTableFileName
        {
            get { return SharedFlexTableManager.s_predefinedFlexTableFileName; }
            set { SharedFlexTableManager.s_predefinedFlexTableFileName = value; }
        }

        public static string AttributeFlexTableFileName
        {
            get { return SharedFlexTableManager.s_attributeFlexTableFileName; }
            set { SharedFlexTableManager.s_attributeFlexTableFileName = value; }
        }

        /// <summary>
        /// Copies a file into the user settings folder under a new GUID prefix, so Tables.xml
        /// becomes something like a GUID followed by -Tables.xml and repeated copies of the same
        /// name do not collide. Any failure is traced and null is returned, so callers must check
        /// for null.
        /// </summary>
        public static string CreateLocalCopy(IDomainApplicationModel applicationModel, string fileLocation)
        {
            try
            {
                string localFileDirectory = applicationModel.Description.LocalUserSettingsDirectory;
                string fileName = Path.Combine(localFileDirectory, String.Format("{0}-{1}", Guid.NewGuid(), Path.GetFileName(fileLocation)));

                File.Copy(fileLocation, fileName, true);
                return fileName;
            }
            catch(Exception ex)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Release, "FlexTableMyTablesElement", "CreateLocalCopy", ex);
                return null;
            }
        }

        /// <summary>
        /// This method was originally added for PowerPackCommandLine only. A dummy StorageManager was created from PowerPackCommandLine, so the relevant FlexTableManager should be removed by its Key. 
        /// </summary>
        /// <param name="key"></param>
        public static void RemoveFromDictionaries(string key)
        {
            // Dropping the key from all three dictionaries keeps Commit from writing that file and
            // makes the next accessor call load it afresh; Hashtable.Remove ignores keys it does
            // not hold.
            storageManagerDic.Remove(key);
            sharedFlexTableManagerDic.Remove(key);
            writeAccessPermission.Remove(key);
        }

        /// <summary>
        /// Reads the common factory file into a standalone element for merging, and its storage
        /// manager stays local to this method. The caller passes a full path, so Path.Combine
        /// returns it unchanged and the storage file opens that path directly.
        /// </summary>
        private static FlexTableManagerStorageElement LoadFactoryFlexTableManagerStorageElement(IApplicationModel applicationModel, string factoryFlexTableFilename)
        {
            string factoryFlexTableDirectory = applicationModel.Description.CommonApplicationSettingsDirectory;
            string factoryFlexTableFile = Path.Combine(factoryFlexTableDirectory, factoryFlexTableFilename);
            var flexTableManagerStorageElement = new FlexTableManagerStorageElement(8);
            var storageFile = new XmlStorageFileBase("SharedFlexTables", factoryFlexTableFilename);
            var storageManager = new StorageManagerBase(storageFile);
            storageManager.Register(flexTableManagerStorageElement);
            StorageManagerHelper.ReadStorageManager(storageManager, storageFile, flexTableManagerStorageElement, new StorageWriteContext(applicationModel.Description.HmiProduct, applicationModel.Description.Version, String.Empty), true, false);
            return flexTableManagerStorageElement;
        }
        /// <summary>
        /// Prepares the user copy of a shared table file and returns its contents; the storage
        /// manager is registered under the bare file name, matching the manager cache key, so
        /// Commit can save it later.
        /// </summary>
        private static FlexTableManagerStorageElement LoadSharedFlexTableManagerStorageElement(IApplicationModel applicationModel, string tableFileName)
        {
            string localFlexTableDirectory = applicationModel.Description.LocalUserSettingsDirectory;
            string fileName = Path.Combine(localFlexTableDirectory, tableFileName);

            FlexTableManagerStorageElement tmpSharedFlexTableManagerStorageElement = new FlexTableManagerStorageElement(8);

            XmlStorageFileBase storageFile = new XmlStorageFileBase("SharedFlexTables", fileName);
            StorageManagerBase storageManager = new StorageManagerBase(storageFile);
            storageManagerDic[tableFileName] = storageManager;

            // If the file does not exist, initialize new storage file
            if (!File.Exists(fileName))
            {
                StorageManagerHelper.SaveStorageManager(storageManager, storageFile, new StorageWriteContext(applicationModel.Description.HmiProduct, applicationModel.Description.Version, String.Empty));
            }

            FileLibrary.SetReadWriteSafely(fileName);

            StorageManagerHelper.ReadStorageManager(storageManager, storageFile, tmpSharedFlexTableManagerStorageElement, new StorageWriteContext(applicationModel.Description.HmiProduct, applicationModel.Description.Version, String.Empty));
            // Only write authorization sets this flag; the read-only test used for the editable
            // flag plays no part here.
            writeAccessPermission[tableFileName] = FileLibrary.IsAuthorizedForWrite(fileName);
            return tmpSharedFlexTableManagerStorageElement;
        }

        /// <summary>
        /// Same steps as LoadSharedFlexTableManagerStorageElement, but the file is opened and
        /// registered by the full path passed in.
        /// </summary>
        private static FlexTableManagerStorageElement LoadFlexTableManagerStorageElementWithFullPath(IApplicationModel applicationModel, string fileName)
        {
            FlexTableManagerStorageElement tmpSharedFlexTableManagerStorageElement = new FlexTableManagerStorageElement(8);
            XmlStorageFileBase storageFile = new XmlStorageFileBase("SharedFlexTables", fileName);
            StorageManagerBase storageManager = new StorageManagerBase(storageFile);
            storageManagerDic[fileName] = storageManager;

            // If the file does not exist, initialize new storage file
            if (!System.IO.File.Exists(fileName))
            {
                StorageManagerHelper.SaveStorageManager(storageManager, storageFile, new StorageWriteContext(applicationModel.Description.HmiProduct, applicationModel.Description.Version, String.Empty));
            }

            FileLibrary.SetReadWriteSafely(fileName);
            
            StorageManagerHelper.ReadStorageManager(storageManager, storageFile, tmpSharedFlexTableManagerStorageElement, new StorageWriteContext(applicationModel.Description.HmiProduct, applicationModel.Description.Version, String.Empty));
            writeAccessPermission[fileName] = FileLibrary.IsAuthorizedForWrite(fileName);
            return tmpSharedFlexTableManagerStorageElement;
        }
        /// <summary>
        /// Writes an empty flex table element to the given path; nothing is registered in the
        /// dictionaries, so this file is neither cached nor committed by this class.
        /// </summary>
        public static void WriteBlankFlexTableManagerStorageElementWithFullPath(IApplicationModel applicationModel, string fileName)
        {
            FlexTableManagerStorageElement tmpSharedFlexTableManagerStorageElement = new FlexTableManagerStorageElement(8);
            XmlStorageFileBase storageFile = new XmlStorageFileBase("SharedFlexTables", fileName);
            StorageManagerBase storageManager = new StorageManagerBase(storageFile);
            storageManager.Register(tmpSharedFlexTableManagerStorageElement);          
            StorageManagerHelper.SaveStorageManager(storageManager, storageFile, new StorageWriteContext(applicationModel.Description.HmiProduct, applicationModel.Description.Version, String.Empty));           
        }
        /// <summary>
        /// Here the my-tables manager itself is the element read from the file. Its editable flag
        /// is computed before the file may be created, while the write flag below is computed
        /// afterwards.
        /// </summary>
        private static FlexTableMyTablesElementManager LoadFlexTableMyTablesElementManager(IApplicationModel applicationModel, string fileName)
        {
            FlexTableMyTablesElementManager tmpSharedFlexTableManagerStorageElement = new FlexTableMyTablesElementManager(FileLibrary.IsAuthorizedForWrite(fileName) && !FileLibrary.IsReadOnlySafely(fileName));
            XmlStorageFileBase storageFile = new XmlStorageFileBase("MyFlexTables", fileName);
            StorageManagerBase storageManager = new StorageManagerBase(storageFile);
            storageManagerDic[fileName] = storageManager;

            // If the file does not exist, initialize new storage file
            if (!File.Exists(fileName))
            {
                StorageManagerHelper.SaveStorageManager(storageManager, storageFile, new StorageWriteContext(applicationModel.Description.HmiProduct, applicationModel.Description.Version, String.Empty));
            }

            FileLibrary.SetReadWriteSafely(fileName);

            StorageManagerHelper.ReadStorageManager(storageManager, storageFile, tmpSharedFlexTableManagerStorageElement, new StorageWriteContext(applicationModel.Description.HmiProduct, applicationModel.Description.Version, String.Empty));

            writeAccessPermission[fileName] = FileLibrary.IsAuthorizedForWrite(fileName);
            return tmpSharedFlexTableManagerStorageElement;
        }
        /// <summary>
        /// Null until the first loader runs; Commit and CommitSingle pass whatever value is set at
        /// that moment.
        /// </summary>
        static IStorageWriteContext StorageWriteContext
        {
            get
            {
                return m_storageWriteContext;
            }
        }
    }
}
