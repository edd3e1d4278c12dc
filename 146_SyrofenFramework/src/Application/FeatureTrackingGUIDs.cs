/*
 * Holds a flat catalogue of named System.Guid values, each parsed once from a literal string by
 * the Guid(string) constructor when the class's static fields are initialized. The class has no
 * methods, events or instance state, so other code just reads a field and passes or compares the
 * resulting Guid. Guid equality compares the 16-byte value, so two Guids built from the same
 * digits match even when one literal is uppercase, another lowercase and a third wrapped in
 * braces. Field names share prefixes such as File, Edit, Analysis, Components, View, Tools,
 * Report, Help, Licensing and ModelSize that group related entries, but the digits carry no
 * grouping or order. No call order is needed, because initialization of every field finishes
 * before any field is first read.
 */
using System;
using System.Linq;

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Every member is a static field with an initializer, and there is no static constructor, so
    /// C# lets the runtime run the initializers at any point before the first field read, in the
    /// order they are written. The class is not marked static, so new FeatureTrackingGUIDs()
    /// compiles, but the object has no state of its own. Static fields cannot be reached through an
    /// instance in C#, so every reader goes through the type name and sees the same values.
    /// </summary>
    public class FeatureTrackingGUIDs
    {
        //fields used for feature tracking (as required by Project Vista)
        public static Guid FileSaveSs = new Guid("08dcf662-26f9-48b5-986f-5fac5743bcce");
        /// <summary>
        /// Each initializer parses its string during type initialization. If any literal in the
        /// class were not a valid Guid, the constructor's FormatException would surface as a
        /// TypeInitializationException on the first read of any field, not only the bad one, and
        /// every later read in the process would fail the same way. A new entry therefore needs a
        /// literal that is checked before it is added.
        /// </summary>
        public static Guid FileImportLandXML = new Guid("0aa01f97-f02c-4bf2-bc79-fdc29e5f1fd1");
        /// <summary>
        /// Most lowercase literals in this File block ascend by their leading hex digits, but some
        /// do not, for example FileImportTELREMEX and FileExportFlexTables. No code in the class
        /// depends on field order beyond the order the initializers run, and no initializer reads
        /// another field. A new entry can go anywhere in the block without changing any other
        /// value.
        /// </summary>
        public static Guid FilePrintScaled = new Guid("0bf1b9da-47eb-49a4-9a3c-258ec0749376");
        /// <summary>
        /// These are plain static fields, not readonly or const. Guid is a struct and cannot be
        /// const in C#, and without readonly an assignment anywhere in the process replaces the
        /// value every later reader gets. The class itself writes each field only once, in its
        /// initializer.
        /// </summary>
        public static Guid FileSaveAll = new Guid("0db95155-dc0d-461a-b3a3-1624ca4567ed");
        public static Guid FileImportBWW = new Guid("10bde6ed-bbc2-4a07-a29c-f07fc67a47a2");
        /// <summary>
        /// Reading FileOpen, or any other field here, copies the 16-byte Guid struct to the caller.
        /// A caller that already holds the copy keeps the old value if the field is later
        /// reassigned, and a caller that reads the field again gets the new one.
        /// </summary>
        public static Guid FileOpen = new Guid("127edca9-d63d-48c4-93e1-a9edc36aede5");
        public static Guid FilePageSetup = new Guid("1f774d05-d16c-4e38-ba46-5c00eb71a489");
        public static Guid FileSaveAttachedAs = new Guid("20ab6895-fcd6-4f9b-9c5e-6efccc175d14");
        public static Guid FileImportResults = new Guid("2848ab72-5775-4e81-809a-3f5b7c6579c0");
        public static Guid FileUpdateServerCopy = new Guid("29c61508-4529-49f1-b869-b592fda24f8f");
        public static Guid FilePrintFitToPage = new Guid("3aafe4e9-9e8a-40de-9c0c-d5a3e4392ecd");
        public static Guid FileNewFromSeed = new Guid("3ff223e3-cd49-495a-872c-031cfb45ce4b");
        /// <summary>
        /// FileNew and FileNewFromSeed above are separate values despite the shared name stem. Guid
        /// equality compares all 16 bytes, so a check for one never matches the other, and code
        /// that treats the two alike has to name both fields.
        /// </summary>
        public static Guid FileNew = new Guid("4e601967-9d53-4ac9-ab7b-c69deb453a52");
        public static Guid FileExHAMMER7 = new Guid("55737d49-d261-4a56-8f57-c7042da5a24e");
        public static Guid FileExportInRoads = new Guid("59accb0b-d263-47ef-b269-1b6facf66121");
        public static Guid FileImportEPANET = new Guid("5a646b40-814f-4ab3-b74f-2742d4f703b5");
        public static Guid FileImportMXDrainage = new Guid("70570971-dfc6-4a26-9631-c657031e9703");
        public static Guid FileImportTELREMEX = new Guid("2319dc86-9b47-40c7-aa8b-72602e7f3e07");
        /// <summary>
        /// This literal is uppercase while its neighbours are lowercase. Guid parsing ignores the
        /// case of hex letters, so the value equals the one the same digits give in lowercase.
        /// Guid.ToString() writes every value back in lowercase, though, so a text comparison
        /// against an uppercase source literal needs a case-insensitive compare or a parse back to
        /// Guid.
        /// </summary>
        public static Guid FileImportSWR = new Guid("33386030-D5EE-45AE-9AB2-968C17C19E38");
        public static Guid FilePrintPreviewFitToPage = new Guid("76c0f228-05c8-4022-b4bd-ec76c322c345");
        public static Guid FileExportMXDrainage = new Guid("7fce69d9-48c8-40ba-8321-08ec0fa3a9bd");
        public static Guid FilePrintPreviewScaled = new Guid("7fee9d56-a415-4780-bf8a-a561e4d953e5");
        public static Guid FileExportFlexTables = new Guid("45e80d32-f1db-4b79-b4b1-237bd1b303c4");
        public static Guid FileExportPublishIModel = new Guid("83e92ce8-61b4-4eb7-8a53-c2a8a88b75de");
        /// <summary>
        /// FileExportPublishIModel and FileExportPublishMapIModel are two distinct values. Matching
        /// on the Guid tells the two entries apart even though their names differ only by the word
        /// Map.
        /// </summary>
        public static Guid FileExportPublishMapIModel = new Guid("EAE0767C-1D56-4B57-B4AD-760AFCCFD7FC");
        public static Guid FileSaveToSeed = new Guid("8eac21e8-6e20-4929-b943-ca442f6638dc");
        public static Guid FileExit = new Guid("9763d928-a76b-4e7f-985e-fb6d9329c3bb");
        /// <summary>
        /// FileSave sits apart from FileSaveAll, FileSaveSs, FileSaveAttachedAs, FileSaveToSeed and
        /// FileSaveSymbologyToDrawing, and each of these holds its own value. No prefix match on
        /// the Guid can gather the save family, so code that needs all of them must list each
        /// field.
        /// </summary>
        public static Guid FileSave = new Guid("a66bfd85-a4da-47d6-944d-5cea00aa40b0");
        public static Guid FileAddNewProject = new Guid("aa2c4f76-d4ad-4d8f-9d0d-2c66ca7bf9e0");
        public static Guid FileImportSWMM5 = new Guid("b5e12843-d0bf-403b-9a6b-3cc1471ffc4d");
        public static Guid FileImportDatabase = new Guid("b8fe79e2-2d70-4b15-b141-58850d2e4d6c");
        public static Guid FileProjectProperties = new Guid("bac09210-d320-45b4-86da-ddbed59bb439");
        /// <summary>
        /// FileClose and FileCloseSll hold different values, as do FileAttachNew and
        /// FileAttachExisting, so every one of these operations can be told apart by its Guid
        /// alone.
        /// </summary>
        public static Guid FileClose = new Guid("c0462a19-5c86-4a7f-81a0-1f3f56b4dc62");
        public static Guid FileAttachNew = new Guid("c31183eb-758f-421e-a496-fd5a84e2a2df");
        public static Guid FileAddExistingProject = new Guid("c8aecbd9-2e59-4e14-8093-2897f856ad7e");
        public static Guid FileSaveSymbologyToDrawing = new Guid("c93dbd69-138d-4b8a-8bd5-08b37bbf0f40");
        /// <summary>
        /// The import and export entries for the same format, such as FileImportEPANET here and its
        /// export partner, have unrelated digits. Nothing in the values links an import to its
        /// export, so code that handles both directions must reference both fields.
        /// </summary>
        public static Guid FileExportEPANET = new Guid("d1a6dbba-25ae-4511-8929-47f62ebacb3b");
        public static Guid FileCloseSll = new Guid("d893019e-c0c3-451f-9520-23998f89c109");
        public static Guid FileImportSubmodels = new Guid("def2ac94-52f2-4040-9da8-4c1e720e530c");
        public static Guid FileExportDXF = new Guid("df55bd20-191d-4160-9bac-80636d9dc7ab");
        public static Guid FileAttachExisting = new Guid("e993a655-9fa5-4a4c-a920-ebf3fbe91dfb");
        public static Guid FileExportSWMM5 = new Guid("f3761382-09b3-411a-a5b2-b873118f2bcf");
        public static Guid FileImportInRoads = new Guid("f9041e4f-b489-4722-aad9-a6a293ea8adc");
        public static Guid FileExportLandXML = new Guid("f911a584-97f1-4a60-9204-9d94b48e6e6f");
        /// <summary>
        /// FileExportSubmodels and FileImportSubmodels are another import/export pair whose Guids
        /// share no digits. The pairing exists only in the names.
        /// </summary>
        public static Guid FileExportSubmodels = new Guid("fbe2fb0b-2af8-486c-a02f-1a8381125ede");

        //5.6 uses a new GUID for at least one tool release for C/ADAPTs Microstation Plugins.
        public static Guid FileExportTELREMEX = new Guid("cfaceeea-00a1-4960-8c5f-2570e2a987e2");

        //4.1 FT GUIDs
        public static Guid FileImportFenlelix = new Guid("285a4b34-0255-43f2-8ed4-f21b8ce3c16d");
        /// <summary>
        /// FileImportFenlelix and FileExportFenlelix form an import/export pair like the ones
        /// above. Their values are distinct and unrelated, so neither can be derived from the
        /// other.
        /// </summary>
        public static Guid FileExportFenlelix = new Guid("75571ea3-df74-48ff-b51c-0287d3402812");

        //5.0 FT GUIDs
        public static Guid FileDetach = new Guid("3ec80fd5-0996-42b4-afdf-d3fbb65417d6");

        //5.1 FT GUIDs
        public static Guid FileSaveACAD = new Guid("a7d0de06-dd0f-4b2c-92dd-a18beb1cade2");

        //5.1 File GUIDs - these provide backward compatibility to the FT defined for the feature once it was moved to the background
        public static Guid PWChangeDataSource = new Guid("c28fee73-4173-4417-9966-9d23464a1f1f");

        //6.0 GUIDs
        public static Guid FilePWOpen = new Guid("2b70f33b-dbf2-423a-b58d-c9e6ff573aa6");

        //GUID set in 5.1, but missed in all prior releases
        public static Guid FileDesignSyncExport = new Guid("d1799805-e054-4026-b3fd-4515a88773e6");

        //10.0
        public static Guid FileRepositoryManagementCreateRepository = new Guid("0c4dbcf9-f5b3-4d66-a04e-28534683c4db");
        /// <summary>
        /// The create and update repository entries are separate values under a shared name stem.
        /// Matching one never covers the other.
        /// </summary>
        public static Guid FileRepositoryManagementUpdateRepository = new Guid("7ff3f7d2-49a9-4179-b128-06a94a7a8303");

        //10.0 change hisotry
        public static Guid FileChangeLog = new Guid("4008EF1E-F17A-4545-B260-CF1062311CF3");
        /// <summary>
        /// The change-tracking entries come in opposing pairs, enabled against disabled, the OnOpen
        /// variants, and lock against unlock, and each side has its own Guid. The class stores no
        /// flag saying which side of a pair currently applies; it only supplies the identifiers.
        /// </summary>
        public static Guid FileChangeTrackingEnabled = new Guid("69B67F23-9BE0-4AEF-B4B8-4C4C86A4F673");
        public static Guid FileChangeTrackingDisabled = new Guid("32C7110A-AA3A-4E4C-A491-D9C0E5DB45A4");
        /// <summary>
        /// The OnOpen variants are distinct from the plain enabled and disabled entries above. The
        /// same switch reached at open time therefore yields a different Guid than when it is set
        /// directly.
        /// </summary>
        public static Guid FileChangeTrackingEnabledOnOpen = new Guid("9DEA0E37-E4F6-48FE-B56A-6C35054D8CB1");
        public static Guid FileChangeTrackingDisabledOnOpen = new Guid("40BDC199-F015-4AC5-9203-400030119DE8");
        public static Guid FileChangeLogDefaultPrompt = new Guid("4DA3F4E2-7C3F-4253-9AF3-D8608AB48AE3");
        public static Guid FileChangeTrackingLock = new Guid("4EAEFD06-3613-4517-87E8-31CCAF0DB588");
        public static Guid FileChangeTrackingUnlock = new Guid("0356A820-7C25-499C-BCFF-CC1B4CADA2E2");
        /// <summary>
        /// FileChangeTrackingLogRead and FileChangeLog, along with FileChangeLogDefaultPrompt, are
        /// three separate values. Code that wants every change-log event has to name all three.
        /// </summary>
        public static Guid FileChangeTrackingLogRead = new Guid("0DA8CA1B-6ED9-4782-A86B-D3E3EA2D756E");

        //10.0 package files
        public static Guid FileSaveToPackageFile = new Guid("B1956D20-1762-4e83-8607-45AA05ECA122");
        /// <summary>
        /// The FileSaveToPackageFile_ entries share a name prefix with FileSaveToPackageFile but
        /// not its digits, so a check for the parent Guid never matches a sub-entry. Several of
        /// these literals also mix upper- and lowercase hex within one string, which parses to the
        /// same value as a single-case form.
        /// </summary>
        public static Guid FileSaveToPackageFile_LogFile = new Guid("1AA6DBB7-D5D2-4aaf-B867-AF2FD7113D41");
        public static Guid FileSaveToPackageFile_ResultFiles = new Guid("AE2ABA4C-F42A-4679-827F-525D09C794B1");
        public static Guid FileSaveToPackageFile_BackupFiles = new Guid("94A0F65E-6F9B-4aab-A5E9-AA917D4E1FDC");
        public static Guid FileSaveToPackageFile_BackgroundFiles = new Guid("477564B0-DF28-41c0-9AF8-04914D506DFD");
        /// <summary>
        /// The five package sub-entries, LogFile, ResultFiles, BackupFiles, BackgroundFiles and
        /// PlatformFiles, are independent values. The class does not group them in a collection, so
        /// a loop over the family has to list each field itself.
        /// </summary>
        public static Guid FileSaveToPackageFile_PlatformFiles = new Guid("263E6DC4-0013-4e78-AE36-06ED553D3358");


        //10.0 project directory access
        public static Guid FileOpenFileLocation = new Guid("C813C100-1F0B-4AE5-96A4-4EBC62A59263");
        /// <summary>
        /// The four FileOpen*Location and *Folder entries are separate from FileOpen. Matching
        /// FileOpen does not catch any of them, and each of them matches only itself.
        /// </summary>
        public static Guid FileOpenProgramDataLocation = new Guid("DA4B4487-9F45-42A6-8D86-2E43F2D79A57");
        public static Guid FileOpenUserSettingsFolder = new Guid("0C6D6E36-2945-43EC-8F6F-050C92EBC5AA");
        public static Guid FileOpenWorkingFolder = new Guid("0999A6B2-2BD8-4EF7-9D06-1C1AE25DEC53");



        //fields used for feature tracking (as required by Project Vista)
        public static Guid EditSelectAttChannel = new Guid("00cc40f4-6a85-4faa-88b0-598cbdbbbba3");
        /// <summary>
        /// Most Edit entries come in El and Att pairs for the same element kind, for instance
        /// EditSelectElPipe and EditSelectAttPipe, and the two sides of each pair hold different
        /// values. The pairing exists only in the names, so code that must treat both sides alike
        /// has to reference both fields.
        /// </summary>
        public static Guid EditSelectElPRV = new Guid("014cdbe7-7438-4853-b3fc-d33ee11807c6");
        public static Guid EditSelectElCrossSection = new Guid("03d31a2c-c423-4efd-8c8d-24336dfe5f89");
        public static Guid EditSelectAttPBV = new Guid("067f202d-e2ad-4812-a7b7-e2091a7ec60d");
        public static Guid EditSelectAttIsoValve = new Guid("0c9982ef-6a97-4c54-ad47-9784eaef989f");
        public static Guid EditSelectAttSurgeTank = new Guid("0ed4e2a7-be15-4148-b8cb-e7e3e77a020e");
        public static Guid EditSelectAttGPV = new Guid("0f585c56-d78a-4bf8-ba09-c8cee71f7ec5");
        public static Guid EditSelectElManhole = new Guid("11227cd5-2a73-4019-86ca-8cb9ffd64f68");
        public static Guid EditSelectAttPumpStation = new Guid("16f3f62e-cb4b-45f9-94e5-1151b4f693c9");
        public static Guid EditSelectElHydroTank = new Guid("19f0a514-999d-4283-83bb-141f1328aa65");
        public static Guid EditSelectElPump = new Guid("1b204c49-60ad-4f7b-8fed-4759ea39ff97");
        public static Guid EditSelectAttCB = new Guid("1d96e41a-2be9-4ea5-bfaf-5e82175bdcd6");
        public static Guid EditSelectElTransition = new Guid("208675cd-b912-4630-9f3a-050260fea125");
        public static Guid EditSelectElLIDC = new Guid("23371d11-d6e2-463a-8f22-73eb8b3ce6fc");
        public static Guid EditSelectAttAirValve = new Guid("259f756c-02d0-40a6-9ce5-98f78da2f41c");
        public static Guid EditSelectAttLIDC = new Guid("2aeacdcc-dee1-4715-b0d8-905b9d6e210b");
        public static Guid EditSelectAttRuptureDisk = new Guid("2aecc497-64c8-464a-9785-bc2ad7648554");
        /// <summary>
        /// Non-selection commands such as EditClearHighlight, EditDelete, EditUndo, EditRedo and
        /// EditInvertSelection share the Edit prefix with the select entries. The prefix alone
        /// therefore does not tell a selection Guid from another command's.
        /// </summary>
        public static Guid EditClearHighlight = new Guid("2cb4d296-a796-4930-9ee0-6862ad84506e");
        /// <summary>
        /// The two sides of a pair are not always spelled in step:
        /// EditSelectElValveLinearAreaChange pairs by kind with
        /// EditSelectAttValveWithLinearAreaChange. A text search for one name will not find its
        /// partner, and the values themselves are unrelated.
        /// </summary>
        public static Guid EditSelectElValveLinearAreaChange = new Guid("2f373841-6283-4e6c-819f-221a6b6394c7");
        public static Guid EditSelectAttConduit = new Guid("30670045-877c-46ef-b55b-6a087eaa786a");
        public static Guid EditSelectAttCrossSection = new Guid("31f7ad93-b6f8-40e9-b3bc-d3313e6005f8");
        public static Guid EditSelectAttGutter = new Guid("35cb3148-a1be-42b7-aab3-ae84b5f57a00");
        /// <summary>
        /// EditSelectAttLateral is uppercase in a mostly lowercase block. Its partner
        /// EditSelectElLateral is declared further down, so the two halves of a pair are not always
        /// adjacent in the source.
        /// </summary>
        public static Guid EditSelectAttLateral = new Guid("D775FB88-C0FE-4075-809E-232ED54DA3D1");
        public static Guid EditSelectAttHydrant = new Guid("3d96ed22-00ab-4b27-a427-067c87681c92");
        public static Guid EditSelectAttPressurePipe = new Guid("466913f5-b9e3-4f7c-841e-c6c7f6ad78dd");
        public static Guid EditSelectAttPondOutletStructure = new Guid("482bd493-01fe-495f-8f57-eb3fe9d9e9f7");
        /// <summary>
        /// EditDelete sits among the selection entries because the block is loosely ordered by
        /// value. Its position has no effect on its meaning or on any other field.
        /// </summary>
        public static Guid EditDelete = new Guid("49510129-dd11-4db2-8b6e-b496feaec860");
        public static Guid EditSelectElPBV = new Guid("4974b349-3df2-4f17-8232-d52b32c261a1");
        public static Guid EditSelectElTCV = new Guid("4c84448f-af2e-4925-a4ea-6c8257665870");
        public static Guid EditSelectElPJ = new Guid("4d5db003-730e-42b7-b850-6bd9d7bee8be");
        public static Guid EditSelectElAirValve = new Guid("4e13ed44-85a5-44fb-8dfe-3fa1820effc3");
        public static Guid EditSelectAttFCV = new Guid("53fcd9f9-90ac-45d3-b432-ef6e00f88d7b");
        public static Guid EditSelectElPeriodicHeadFlow = new Guid("54067fe7-ec21-49c9-a9c2-70b53a0ff8a5");
        public static Guid EditSelectElD2A = new Guid("5531fe07-46d0-43fe-92a7-7ff9dff8b973");
        public static Guid EditSelectElFCV = new Guid("592db69c-6d1a-470f-8290-a6e6afe77f6d");
        public static Guid EditSelectElSurgeValve = new Guid("5996f926-4d49-491a-863d-e29c023db619");
        public static Guid EditSelectElChannel = new Guid("5e3bb04e-23f8-474e-acfa-9f87be32df40");
        public static Guid EditSelectAttHydroTank = new Guid("6109f959-50b3-44fa-93bc-a06991bbe3e6");
        public static Guid EditSelectElSpotElev = new Guid("617a48d6-2a30-47c2-bdc0-73a1c7b5f521");
        public static Guid EditSelectElRuptureDisk = new Guid("62b81fd7-43f5-4e39-a26e-29ece982e10f");
        public static Guid EditSelectElOutfall = new Guid("72387243-1731-4832-af40-d6099fade70f");
        /// <summary>
        /// EditSelectElTap and EditSelectElPC are uppercase literals placed out of value order.
        /// Their Att partners appear further down, and each of the four holds its own value.
        /// </summary>
        public static Guid EditSelectElTap = new Guid("A11CEAFB-21D7-48D9-8DBC-FE2A4F7C9272");
        public static Guid EditSelectElPC = new Guid("EF1DB889-06C3-4E98-978A-7DB7F61402FF");
        public static Guid EditSelectElPondOutletStructure = new Guid("74cbe034-d496-4897-bca8-78bbf926fecd");
        public static Guid EditSelectElCatchment = new Guid("7597908c-1e2e-4a1d-8baa-ef845f048204");
        public static Guid EditSelectAttPSV = new Guid("7906271a-6bef-465f-99c9-50be828da724");
        public static Guid EditSelectElOrificeBetweenPipes = new Guid("7d066807-f8b3-481d-9578-fd1b35e2c533");
        public static Guid EditSelectAttCatchment = new Guid("7dc025b2-d7b0-44e8-95c1-3dd63a349b65");
        public static Guid EditSelectAttSurgeValve = new Guid("7ead41fa-823b-4ae6-bfcb-636836673197");
        public static Guid EditSelectAttPeriodicHeadFlow = new Guid("7f882425-096f-492c-9ea0-aa3529a094a3");
        public static Guid EditSelectElTank = new Guid("88f36cf9-5b21-426d-88d4-022acf046558");
        public static Guid EditSelectAttPJ = new Guid("89bd87d6-dd69-4111-805b-68c8b07cc3e3");
        public static Guid EditSelectAttTank = new Guid("89c4da35-6baf-4331-82f2-0f558f77907c");
        public static Guid EditSelectElTurbine = new Guid("9414d6aa-d9c8-4f28-ab66-f2e7e917dbd0");
        public static Guid EditSelectElConduit = new Guid("99687364-8d21-4d66-9ef5-f6ea5b7dc901");
        /// <summary>
        /// EditUndo here and EditRedo further down are independent values. Nothing in the class
        /// maps one to the other.
        /// </summary>
        public static Guid EditUndo = new Guid("9a567458-cab3-4f1a-83af-38104d153ae8");
        public static Guid EditSelectAttOrificeBetweenPipes = new Guid("9a92a58d-7eea-406d-a099-1d085c0bf567");
        public static Guid EditSelectElIsoValve = new Guid("9aafcbd3-8fc7-43a0-af0b-4e277557d364");
        public static Guid EditSelectElCV = new Guid("9ad2c9c9-7882-4960-98e0-bbec4f0edfbe");
        public static Guid EditSelectAttTCV = new Guid("9eb66f25-be8d-4e8b-9339-535a5c4aca40");
        public static Guid EditSelectAttPRV = new Guid("9f94f6bf-5fbc-468b-81e5-de9aa62175fd");
        public static Guid EditSelectElCB = new Guid("a1022a79-d9e2-41e7-b2fe-089e79d81ad1");
        public static Guid EditSelectAttManhole = new Guid("a3572b32-c43c-4913-8756-4869b8f7939d");
        public static Guid EditSelectAttOutfall = new Guid("a3e351cb-1aea-4d04-ac43-8bb219d1bbd3");
        /// <summary>
        /// EditSelectAttTap and EditSelectAttPC complete the pairs begun by the El entries above.
        /// As with every pair, the El and Att values differ in all significant digits.
        /// </summary>
        public static Guid EditSelectAttTap = new Guid("C64FB44C-B9F2-46B9-9DA8-4454B8AC70F1");
        public static Guid EditSelectAttPC = new Guid("7386A6FE-09A3-4D86-A1FF-41846FD7E797");
        public static Guid EditSelectAttCV = new Guid("a40cc4c3-c35b-4974-88cc-cead47ff568c");
        public static Guid EditSelectAttTransition = new Guid("a5ca81b6-2811-470e-9b63-b2efab17ea6c");
        /// <summary>
        /// EditClearSelection, EditSelectAll, EditInvertSelection and EditSelectByPolygon are
        /// whole-selection commands, not per-element entries. They have no El or Att partner.
        /// </summary>
        public static Guid EditClearSelection = new Guid("a84c64c1-99c3-461f-9a0f-1d800aa49085");
        public static Guid EditSelectAttTurbine = new Guid("acb0bcad-fe8d-40a1-80b1-078181ff84b9");
        public static Guid EditInvertSelection = new Guid("ae1144fb-d39f-4105-abc3-99396299757c");
        public static Guid EditSelectElPond = new Guid("af8259d7-646b-4eab-89a9-69d3dbc2b144");
        public static Guid EditSelectElVSPB = new Guid("b0d9d2ec-99e2-46ba-a850-03d1ebaad90e");
        public static Guid EditSelectElGPV = new Guid("b1232b63-c90d-4972-9eca-5cfb10820941");
        public static Guid EditSelectAttPond = new Guid("b3d4a1ba-9c3b-4e64-bf24-78abea52b239");
        public static Guid EditSelectElHydrant = new Guid("b6428941-a025-4b94-96b7-95ccf961564a");
        public static Guid EditSelectAttPump = new Guid("b8bb9ecf-2e33-46f5-b0ed-61459fc8edcb");
        public static Guid EditSelectAttWW = new Guid("bb4313d6-90e6-4017-ae90-c8c996199214");
        public static Guid EditSelectElPSV = new Guid("bb5f64c0-d272-46f0-a9bc-ab484e6d4749");
        public static Guid EditSelectAttPipe = new Guid("bfd9688b-0c44-488a-8bb3-5a4806e7db08");
        /// <summary>
        /// EditSelectAll is a different value from ElementSymbologySelectAll at the end of the
        /// class. A select-all from the Edit group and one from the symbology group can therefore
        /// be told apart by Guid alone.
        /// </summary>
        public static Guid EditSelectAll = new Guid("c432f0fb-0002-4b1a-b60e-3c3868848775");
        public static Guid EditSelectAttVSPB = new Guid("c45a13c4-f357-4f21-8ecd-919a9ba3654e");
        public static Guid EditRedo = new Guid("c77c3471-8609-4a33-897c-5e7187b26d7a");
        public static Guid EditSelectElGutter = new Guid("cbc0041f-6c8f-4d5f-80b0-d92a746479c4");
        public static Guid EditSelectElLateral = new Guid("4B203700-E719-4579-9914-BDB1A07B9358");
        /// <summary>
        /// EditFindElement belongs to the Edit prefix but is not a selection entry. It has no El or
        /// Att partner.
        /// </summary>
        public static Guid EditFindElement = new Guid("d0a15aa9-f1ec-4de1-981a-83dd606cae33");
        public static Guid EditSelectElPipe = new Guid("d6d5b13b-2c49-41ae-9c82-06e02614355d");
        public static Guid EditSelectElPressurePipe = new Guid("d7a596af-35ff-4ae0-aa14-a6f071c40222");
        public static Guid EditSelectAttReservoir = new Guid("d9513c16-fb55-467f-9cb2-cea40366ce11");
        public static Guid EditSelectElSurgeTank = new Guid("dbd0e36b-3582-48c5-b183-e6caa13d90fe");
        public static Guid EditSelectElWetWell = new Guid("dcf20ec2-0b25-4736-9628-bd546d6818a9");
        public static Guid EditSelectAttJunction = new Guid("df2185af-ef01-4f51-83d7-9c56a5d831b7");
        public static Guid EditSelectElJunction = new Guid("e3804526-27b4-43c2-a01c-ba532bac5a01");
        public static Guid EditSelectElReservoir = new Guid("e9ae81ca-952c-4dd1-853f-81dd6ec91f53");
        public static Guid EditSelectAttSpotElev = new Guid("ef05b9a9-b176-4ea6-91c4-b0c838f4af71");
        public static Guid EditSelectElPumpStation = new Guid("f4b43106-867b-417b-ae24-f5bd91b19d75");
        public static Guid EditSelectAttValveWithLinearAreaChange = new Guid("f622d134-acf9-482e-9573-f8c25bd36a47");
        public static Guid EditSelectAttD2A = new Guid("f8950bc8-e04f-4d6c-9068-e8809d12b2bf");
        public static Guid EditSelectByPolygon = new Guid("fb0a053e-fb08-4ae4-ac71-7c7d389163d8");

        //5.6
        public static Guid EditSelectAttCustomer = new Guid("35048374-4186-4faf-9081-3714637bfcb7");
        /// <summary>
        /// The Customer pair follows the same El and Att pattern as the block above, with two
        /// independent values.
        /// </summary>
        public static Guid EditSelectElCustomer = new Guid("1e7feb9c-e8b6-4c80-a825-650501845484");

        //5.7
        public static Guid EditSelectAttScadaElement = new Guid("1c9b0c06-ce7e-4c8d-9f0e-d9d960426260");
        /// <summary>
        /// The ScadaElement pair is written in the same El and Att form as the other pairs. It has
        /// its own two values, distinct from the SCADA entries in the Tools, Components and
        /// Analysis groups.
        /// </summary>
        public static Guid EditSelectElScadaElement = new Guid("1dc71906-73c3-449c-aa45-071024a0668a");

        //10.0
        public static Guid EditSelectAttHeadwall = new Guid("0E5DCF46-ACF6-4D4E-B737-8913A8A52460");
        /// <summary>
        /// The Headwall pair adds an El and Att entry for one more element kind. A matching
        /// ToolsLayoutHeadwall and ReportElTablesHeadwall appear in their own groups, each with a
        /// different Guid.
        /// </summary>
        public static Guid EditSelectElHeadwall = new Guid("4A7A377E-B693-43C3-BCCD-B8EC02D68BD8");




        //fields used for feature tracking (as required by Project Vista)
        public static Guid AnalysisStatistics = new Guid("0d2c515b-1b09-475d-9fca-323059f59558");
        /// <summary>
        /// AnalysisDTM is uppercase among lowercase literals and is placed out of value order.
        /// Neither fact affects its value or any other field.
        /// </summary>
        public static Guid AnalysisDTM = new Guid("CC6F1988-0644-41EB-97D9-5BB096C51040");
        public static Guid AnalysisFFResultsBrowser = new Guid("2088269d-50c6-4a46-8411-c6d934b2fde5");
        public static Guid AnalysisUserNotifications = new Guid("20e1f6d6-6ba2-438b-bcb5-391a75bb88ad");
        /// <summary>
        /// AnalysisScenarios and AnalysisAlternatives are distinct values. Other scenario-related
        /// entries, such as AnalysisScenarioEnergyCost and the CalcType family, are also separate,
        /// so no single Guid stands for every scenario feature.
        /// </summary>
        public static Guid AnalysisScenarios = new Guid("2517d63f-94e9-4a5b-a5c2-3ca8d2200ac2");
        public static Guid AnalysisAlternatives = new Guid("36c5589c-a364-43fa-b848-417c70f24a43");
        public static Guid AnalysisCombPumpCurves = new Guid("38e1ace8-bc91-4492-ae4d-29dba4b7c91a");
        public static Guid AnalysisFlushing = new Guid("3c7b78f2-0c90-4861-9a52-13c5e2ec9e6f");
        public static Guid AnalysisFlushingResultsBrowser = new Guid("3f083f99-584e-4efb-9422-033760bb634f");
        /// <summary>
        /// The three AnalysisDarwin entries, Calibrator, Designer and Scheduler, share a name stem
        /// but not digits. Code that wants the whole family must list each one.
        /// </summary>
        public static Guid AnalysisDarwinCalibrator = new Guid("4bf4d243-529a-4128-9222-a1df4306cf3c");
        public static Guid AnalysisSystemHeadCurves = new Guid("4ccac2b0-85db-453d-b689-612d1dda93e9");
        public static Guid AnalysisCalculationSummary = new Guid("4d2fb434-5c4d-427c-adb4-fa9a81c9da8b");
        public static Guid AnalysisDarwinDesigner = new Guid("508e3975-a52f-4ddb-ac48-deb1e90a5adc");
        /// <summary>
        /// AnalysisComputeHammer is one of several compute entries, alongside AnalysisCompute,
        /// AnalysisComputeHydraulic, AnalysisComputeHydrology, AnalysisComputeCenter,
        /// AnalysisComputeWaterObjects and AnalysisComputeSCADA. Every one holds its own value, so
        /// none of them stands in for the others.
        /// </summary>
        public static Guid AnalysisComputeHammer = new Guid("50d1c7f4-bc41-495a-a24a-127d04dfc89b");
        public static Guid AnalysisPressureZone = new Guid("51635121-7f3f-4369-8205-00ee41f30199");
        public static Guid AnalysisTotalizingFlowMeters = new Guid("6136b1d9-e554-4d3f-a629-e88b92944234");
        public static Guid AnalysisComputeCenter = new Guid("623d09c4-cfff-4aae-bc57-c4b655c500e0");
        public static Guid AnalysisTransientTimeStepOptions = new Guid("699f207b-b673-4668-aec4-52b321a9d9f1");
        public static Guid AnalysisPipeBreak = new Guid("72f4c59f-c32b-4702-b019-c3f4dbf169c7");
        public static Guid AnalysisPipeRenewalPlanner = new Guid("8d3c096b-2855-4ed5-a759-7daca6adfeaf");
        public static Guid AnalysisEnergyManagement = new Guid("91f1caab-d123-44e4-a039-4b2cc206ab40");
        public static Guid AnalysisWaterQualityBatchRun = new Guid("a1bcff97-e395-4fbc-a11a-34ee99ccda13");

        //5.6
        public static Guid AnalysisDistrictMeteredAreas = new Guid("98F862F7-E393-4939-A7C9-446FAC375C43");

        //end FT GUIDs
        public static Guid AnalysisValidate = new Guid("a4506037-18ac-44db-bf28-212ac7bbff79");
        /// <summary>
        /// The Analysis fields continue below the existing end marker with the same type,
        /// visibility and initializer style. The compiler treats them exactly like the fields above
        /// it.
        /// </summary>
        public static Guid AnalysisComputeHydrology = new Guid("ab5ec9fb-0b06-402b-9b21-7ab8e30e3a57");
        public static Guid AnalysisTimeBrowser = new Guid("ac5eb116-3495-4ba3-88f4-4e29b3043f69");
        public static Guid AnalysisHydrantFlowCurves = new Guid("b5137711-9c94-47be-b600-3f03f47a1134");
        /// <summary>
        /// AnalysisCompute and AnalysisComputeHydraulic on the next line are separate values.
        /// Matching the general compute entry does not catch the hydraulic one, nor the reverse.
        /// </summary>
        public static Guid AnalysisCompute = new Guid("b56685e3-387b-4555-916d-da6228676cc2");
        public static Guid AnalysisComputeHydraulic = new Guid("AFA8982C-17A1-4EE5-945E-238076BD7693");
        public static Guid AnalysisCriticality = new Guid("b5e2dd42-fdf4-414c-9e88-c7275411fde8");
        /// <summary>
        /// AnalysisCriticality and AnalysisCriticalityStudy hold different values, so the two names
        /// are not aliases for one Guid.
        /// </summary>
        public static Guid AnalysisCriticalityStudy = new Guid("B89E5A71-3D3F-41A8-81F0-C7A41A888080");
        public static Guid AnalysisDarwinScheduler = new Guid("d571ce69-5d0c-4718-a775-289e28dfd80c");
        /// <summary>
        /// The three Transient entries, CalcSummary, ResultsViewer and ThematicViewer, plus
        /// AnalysisTransientTimeStepOptions above, are separate values with no shared digits.
        /// </summary>
        public static Guid AnalysisTransientCalcSummary = new Guid("e0fcba3e-ed8a-46f8-8eb5-d754b00391d2");
        public static Guid AnalysisTransientResultsViewer = new Guid("e782aa9a-82e4-40fa-a2ee-459330b22eb6");
        public static Guid AnalysisScenarioEnergyCost = new Guid("ea0f44f1-d66a-4a94-9934-394e21d55b37");
        public static Guid AnalysisTransientThematicViewer = new Guid("f7b7ecaf-16e2-4bd6-8670-1f5a6cd64e88");
        public static Guid AnalysisPostCalcProcessor = new Guid("f7cce6dc-cd1e-4d97-9f9f-0bb7c0a08d1d");
        public static Guid AnalysisCalculationOptions = new Guid("f90d6e76-2f6f-4828-a969-2507117bd66e");
        public static Guid AnalysisComputeWaterObjects = new Guid("2B383DCD-29CC-4EBD-931B-CA7CC43CBE31");
        public static Guid AnalysisComputeSCADA = new Guid("DFACD560-7CA7-45FE-B112-DF6C01263B7E");
        public static Guid AnalysisCriticalStorm = new Guid("2B17804D-9B41-4245-99F0-2CE166E94337");
        public static Guid AnalysisSCADAOperations = new Guid("1E1B13AB-3A19-4130-BE3C-10A4B61A7248");
        /// <summary>
        /// The two AnalysisSCADA entries are distinct from AnalysisComputeSCADA and from the Scada
        /// and SCADA fields in later groups. Each SCADA-related name maps to exactly its own value.
        /// </summary>
        public static Guid AnalysisSCADAEmergencyResponse = new Guid("43BF5D1D-B439-4CDE-8D30-817046CCBDEE");

        //fields used for feature tracking (as required by Project Vista)
        public static Guid ComponentsExtremeFlows = new Guid("019ae9ca-e8ca-41ef-b0e9-fc48891ed7b2");
        /// <summary>
        /// ComponentsTimeSeriesFieldData opens a block of Components entries in loose value order.
        /// The order affects nothing but the sequence in which the initializers run.
        /// </summary>
        public static Guid ComponentsTimeSeriesFieldData = new Guid("03e8fec4-5afa-416b-9309-6a71ea848bb5");
        public static Guid ComponentsExtremeFlowSetups = new Guid("09bc35e2-8f9c-4f6d-a91a-91291f29fadd");
        public static Guid ComponentsUnitSanitaryLoads = new Guid("0ac548cd-fc4d-4e63-99a4-dbace4072766");
        public static Guid ComponentsSWMMUnitHydrographs = new Guid("16689bbd-6143-4b18-8972-11a1f43e4b4b");
        public static Guid ComponentsGPVHeadlossCurves = new Guid("16790792-3894-493b-8ffb-9dd9b80c425e");
        /// <summary>
        /// GPVHeadlossCurvePlot sits among the Components entries without that prefix and holds a
        /// different value from ComponentsGPVHeadlossCurves just above. It is reached only by its
        /// own name.
        /// </summary>
        public static Guid GPVHeadlossCurvePlot = new Guid("E9BF84BC-E93F-4C1F-AFCB-F205FF725D1B");
        public static Guid ComponentsDimensionlessUnitHydrographs = new Guid("1bd433ca-2855-4039-885d-bee1abd37321");
        public static Guid ComponentsRTKTables = new Guid("1da792bd-25a7-4f93-a995-2d46368015f4");
        public static Guid ComponentsWeirDepthCoefficientTable = new Guid("27ed0c8f-d296-489b-811a-833a2e0fd7c8");
        public static Guid ComponentsStormData = new Guid("2d435b72-297b-4b69-b03c-c52db0bc2425");
        /// <summary>
        /// The ComponentsSWMMExt entries share a name stem but unrelated values. Code that collects
        /// that family has to name each field, because no range or prefix of Guid digits identifies
        /// it.
        /// </summary>
        public static Guid ComponentsSWMMExtSnowPack = new Guid("31787b2c-438d-41cf-afa2-4588f2106e3d");
        public static Guid ComponentsSWMMExtPollutants = new Guid("39c3fbef-593c-4aea-9156-027e01bb566c");
        public static Guid ComponentsSWMMExtControlSets = new Guid("3ed886a0-d9de-48e2-933a-67601a0709e3");
        public static Guid ComponentsGlobalStormEvents = new Guid("3fa9adf3-e213-4894-9fc3-4671dec12a05");
        public static Guid ComponentsCompositeOutletStructures = new Guid("461aa273-970d-40a4-96cd-d59483fab6ea");
        public static Guid ComponentsPipeBreakGroups = new Guid("4b78060d-a231-4e62-a2cc-f8b55bd93e40");
        public static Guid ComponentsSWMMExtClimatology = new Guid("52c03ecd-79ca-421b-9dd0-6131be48c6b1");
        public static Guid ComponentsSWMMExtAquifers = new Guid("67d316cc-29b2-4504-9df4-97991887582d");
        public static Guid ComponentsSWMMExtPollutographs = new Guid("8e5c04dc-4857-49dd-b60d-994fc77fe0c8");
        public static Guid ComponentsConstituents = new Guid("971b1cf4-6628-4ade-8e3f-6b75c1b74fc7");
        public static Guid ComponentsZones = new Guid("9736d5ba-793c-4f78-85a3-c07ccf42a828");
        public static Guid ComponentsControls = new Guid("9d050765-2661-451a-8b5b-26cfb3b2255a");
        public static Guid ComponentsDefaultDesignConstraints = new Guid("9f9540d1-f451-47d7-ab7b-bb09730a4227");
        /// <summary>
        /// The catalog entries, ComponentsGutterCatalog, ComponentsInletCatalog and
        /// ComponentsConduitCatalog, are distinct values. Like the other families, they are grouped
        /// only by name.
        /// </summary>
        public static Guid ComponentsGutterCatalog = new Guid("a9d74f69-4fb7-4718-af53-0f3a1e80e666");
        public static Guid ComponentsPatterns = new Guid("acb75b4d-b4f1-4600-b7ea-f12052d3803b");
        public static Guid ComponentsConduitControlStructures = new Guid("b884070b-e196-4446-a22b-3daa4a816ce9");
        public static Guid ComponentsSWMMExtLandUses = new Guid("b8eae8d7-68ce-407f-9f3b-45588ba72414");
        /// <summary>
        /// ComponentsWeirSubmergenceTable and ComponentsWeirDepthCoefficientTable above are two
        /// weir-related entries with unrelated values. Neither implies the other.
        /// </summary>
        public static Guid ComponentsWeirSubmergenceTable = new Guid("c0e50158-99db-437b-89d3-54170b6ae7d3");
        public static Guid ComponentsValveCharacteristics = new Guid("dfa2606f-265a-46db-9f19-a7fe912bffea");
        public static Guid ComponentsInletCatalog = new Guid("e3f2174f-a030-47ff-9cfa-b1ca5507ca44");
        public static Guid ComponentsVortexValves = new Guid("e842f984-93a0-4d4b-a5bf-a7a6b73f6997");
        public static Guid ComponentsPressureDependentDemandFunctions = new Guid("eb108bb1-9cd8-4f20-9c27-720d7c76fb80");
        public static Guid ComponentsUnitDemands = new Guid("ec143589-1326-4013-9fda-d329f56e631c");
        public static Guid ComponentsConduitCatalog = new Guid("ee97a52f-c3c7-4b55-b5a0-3eda4de04a9e");
        public static Guid ComponentsAirFlowCurves = new Guid("f2e5ab0d-5d0d-42c7-86a5-83ebcfd1a8e9");
        public static Guid ComponentsMinorLossCoefficients = new Guid("f341a7e4-7628-4bda-91f8-b8fc735d5cfb");
        public static Guid ComponentsLIDControls = new Guid("f46294cb-6bc8-4f0b-b103-0cb861f94129");
        public static Guid ComponentsPumpDefinitions = new Guid("f51cecdd-93a8-404c-9319-2a1fbf5b38ae");
        public static Guid ComponentsFlowHeadlossCurves = new Guid("fbf895fc-3992-45c1-b66e-e992e698ae3a");
        public static Guid ComponentsPatternSetups = new Guid("ff1c86d5-1343-4879-9a1d-45a95d949eae");
        public static Guid ComponentsEngineeringLibraries = new Guid("ff634048-2e75-497f-aa9a-d54b7223b767");
        /// <summary>
        /// ComponentsMSXSetups and ComponentsAlerts have similar-looking literals but differ in
        /// several digits, so they are separate values. When copying a literal for a new entry,
        /// compare all 32 digits: a one-digit slip still parses and quietly yields a different
        /// valid Guid, or one that equals another field's.
        /// </summary>
        public static Guid ComponentsMSXSetups = new Guid("88b4b870-8c06-40d9-95d9-c02ed7e5fdb5");
        public static Guid ComponentsAlerts = new Guid("83b4ba60-9c06-40d9-9ad9-2c0de7e5fc5b");

        //5.7 added 4
        public static Guid ComponentsSCADASignals = new Guid("0BA8A9D1-3731-467C-937C-20870AB44F37");
        /// <summary>
        /// The four entries added here, ComponentsSCADASignals, ComponentsInletCoefficients,
        /// ComponentsStorageChambers and ComponentsDesignStandards, mix upper- and lowercase
        /// literals. Case does not change any value.
        /// </summary>
        public static Guid ComponentsInletCoefficients = new Guid("598C070C-D425-4555-A417-DABBDE7C6FB6");
        public static Guid ComponentsStorageChambers = new Guid("3AABAEF4-F329-4134-938E-5E1BE7E43798");
        public static Guid ComponentsDesignStandards = new Guid("1e918b46-d836-4f97-9399-94992685cd6f");

        /// <summary>
        /// ComponentsPerformanceStudy is declared after the Components block with no separating
        /// comment. It is an ordinary static field like the rest.
        /// </summary>
        public static Guid ComponentsPerformanceStudy = new Guid("80796A1A-F48B-4FE7-A17A-FF3D5DB4B1BC");

        //fields used for feature tracking (as required by Project Vista)
        public static Guid ViewProperties = new Guid("10995727-b9ea-44e0-b382-2ba7ef653e13");
        /// <summary>
        /// ViewZoomNext and ViewZoomPrevious further down are separate values. Nothing in the class
        /// relates them as a forward and back pair.
        /// </summary>
        public static Guid ViewZoomNext = new Guid("132e0b7a-312f-4b79-a6f2-a6dfc2033242");
        public static Guid ViewZoomToSelection = new Guid("1b5f8549-fe4b-4593-a58a-30b14947bd90");
        public static Guid ViewRefreshDrawing = new Guid("2278f6b9-fd47-4136-b01a-189ee0cfe8a4");
        public static Guid ViewAerialView = new Guid("23f9308d-90db-4749-bb85-07596e94c4e1");
        public static Guid ViewTooltipCustomizations = new Guid("26749ae3-1346-42d1-9003-055024896e8b");
        public static Guid ViewPan = new Guid("2e7651b6-b692-45d5-9b46-6b335a617fa5");
        /// <summary>
        /// ViewTooltipCustomizations above and ViewPropertyGridCustomizations here are distinct
        /// customization entries. Each matches only itself.
        /// </summary>
        public static Guid ViewPropertyGridCustomizations = new Guid("3576a14c-a8df-48a2-8daf-3f1a4c495e1e");
        /// <summary>
        /// The ViewToolbars entries, Edit, Help, Layout, Scenarios, Components, Analysis, Select,
        /// Standard, Zoom, Tools, Compute, Reports and View, hold one value per toolbar. The class
        /// has no list of them, so a loop over toolbars must name each field.
        /// </summary>
        public static Guid ViewToolbarsEdit = new Guid("36497363-b2fd-4ca5-a62e-c1fff77065a3");
        public static Guid ViewZoomWindow = new Guid("36ba8a80-d7c9-431a-96ef-34ef301bf11b");
        public static Guid ViewProfiles = new Guid("4542b814-26cf-4a61-aa80-0ed6c369e9a8");
        public static Guid ViewProjectManager = new Guid("47380e9b-39ae-47aa-b696-0a8569ecdb32");
        public static Guid ViewQueries = new Guid("4f2e8572-438c-4bbd-860a-927d9607e50f");
        /// <summary>
        /// ExecuteQuery lacks the View prefix and holds a different value from ViewQueries on the
        /// line above. Opening the query view and running a query therefore stay distinguishable.
        /// </summary>
        public static Guid ExecuteQuery = new Guid("24A2E86A-C6AC-4ED4-89DB-1D5F9498BC08");
        public static Guid ViewToolbarsHelp = new Guid("51eb0ecc-02bd-4e51-b46f-f8e102672cf1");
        public static Guid ViewToolbarsLayout = new Guid("568206be-0e6a-4638-81a4-ab1f2e5000f9");
        public static Guid ViewZoomPrevious = new Guid("5fa83ec0-e701-4a44-9b00-04f3970d65cf");
        public static Guid ViewFlextables = new Guid("6526ce3a-339c-44a1-9d73-6df393f0b92b");

        /// <summary>
        /// ViewElementLevels stands alone between blank lines. It is an ordinary static field whose
        /// placement has no effect.
        /// </summary>
        public static Guid ViewElementLevels = new Guid("65ab657e-38d0-4a48-88d4-f9642d3447ae");

        public static Guid ViewGraphs = new Guid("715692bd-968d-4884-b592-af7158daab4a");
        public static Guid ViewToolbarsScenarios = new Guid("741a0e43-bba8-4b3b-916e-bb71dd8cb731");
        public static Guid ViewToolbarsComponents = new Guid("7765c301-dd0b-482c-8235-85c3b3b84f5a");
        public static Guid ViewZoomCenter = new Guid("82d07771-215e-48d4-9c57-f6d9ac4d1ade");
        public static Guid ViewToolbarsAnalysis = new Guid("880e556d-9a8e-4188-9a92-a3569312f0a3");
        /// <summary>
        /// ViewZoomIn, ViewZoomOut, ViewZoomWindow, ViewZoomCenter, ViewZoomExtents,
        /// ViewZoomRealtime and ViewZoomToSelection are all independent values, and the Drawing
        /// group below repeats these zoom names with yet other values.
        /// </summary>
        public static Guid ViewZoomIn = new Guid("916fca5d-a5b7-4438-8f82-c9c2c1bca56d");
        public static Guid ViewZoomRealtime = new Guid("93f5aee0-58e1-48c1-b14f-ea195260e822");
        public static Guid ViewSelectionSets = new Guid("a00002e6-6568-499f-83a1-6c9ffed39a59");
        public static Guid ViewContours = new Guid("a19e7603-c78d-4f4f-ae66-0e100c99fb96");
        public static Guid ViewResetWorkspace = new Guid("a6953800-5d97-4004-8188-35e58ebd427d");
        public static Guid ViewToolbarsSelect = new Guid("ae242f71-1737-4d74-8f01-a7e500d2da76");
        public static Guid ViewNetworkNavigator = new Guid("b21de37b-b932-48c7-9684-302997d877af");
        /// <summary>
        /// ViewElementSymbology is distinct from the ElementSymbology fields at the end of the
        /// class and from ToolsLayerSymbology. Each symbology-related name has its own Guid.
        /// </summary>
        public static Guid ViewElementSymbology = new Guid("bae3119e-f56c-4ca2-bed2-bccf71a6376e");
        public static Guid ViewBackgroundLayers = new Guid("cb6dc5da-b3f5-4719-ae3c-42031eb10ea9");
        public static Guid ViewToolbarsStandard = new Guid("d1f9cf35-132f-4feb-8fd8-5fed15ccd6d6");
        public static Guid ViewToolbarsZoom = new Guid("d91f7e51-3dbf-4b4f-a099-1d8f215f00da");
        public static Guid ViewZoomExtents = new Guid("da15942b-13fd-4852-acb0-55914acb0cd0");
        public static Guid ViewToolbarsTools = new Guid("dac40540-7e59-456e-8dbf-c803ae635396");
        public static Guid ViewPrototypes = new Guid("df4ea6fa-cff5-4f42-9901-1dafba196c27");
        public static Guid ViewToolbarsCompute = new Guid("e754968b-caeb-4574-bb50-666d58e69832");
        public static Guid ViewZoomOut = new Guid("e92b853c-fd72-4283-9a1b-1c847830dd80");
        public static Guid ViewToolbarsReports = new Guid("ee4bcacb-52ba-4352-9c02-2e61621d3f6d");
        public static Guid ViewNamedViews = new Guid("efaab364-db7f-4809-b54f-b34b917d7a59");
        public static Guid ViewToolbarsView = new Guid("efcc41e5-25ff-4833-9d50-e6a1f4d85cfe");
        public static Guid ViewViewAssoc = new Guid("2d224188-8585-4dbe-b920-b735f51241c4");
        public static Guid ViewProjectRendering = new Guid("fbabd4d6-9f7d-480c-a1f1-4bc730e593e5");

        //5.6
        public static Guid ViewRSSFeeds = new Guid("2930718d-9c18-4f81-b4cf-dd3ca0666afb");
        /// <summary>
        /// ViewQuickGraph and ViewGraphs are separate values, so a quick graph and the full graph
        /// view can be told apart.
        /// </summary>
        public static Guid ViewQuickGraph = new Guid("f1c797db-01b6-4fcf-801e-0bdf0add51b9");

        //fields used for feature tracking (as required by Project Vista)
        public static Guid LoadBackgroundLayer = new Guid("D0DDEBD9-1798-46F6-A082-11E09E77A08D");
        /// <summary>
        /// Both background-layer entries in this short block have their own values. Neither equals
        /// ViewBackgroundLayers in the View group.
        /// </summary>
        public static Guid BingBackgroundLayer = new Guid("86E60BC8-7DCC-4825-9180-0B5FF91BD29C");

        //5.7
        public static Guid DrawingSelect = new Guid("13743F6A-8831-47CB-9446-66F4084D2220");
        /// <summary>
        /// The Drawing entries reuse the names of View commands, such as Pan, ZoomIn and
        /// ZoomExtents, but carry different Guids. A DrawingZoomIn value therefore never equals
        /// ViewZoomIn, and code that must react to either has to check both fields.
        /// </summary>
        public static Guid DrawingPan = new Guid("73191D09-00C6-4A64-B1C8-F2C6302157E3");
        public static Guid DrawingZoomExtents = new Guid("988843FE-A88C-4D39-96B0-87E50D70426D");
        public static Guid DrawingZoomOut = new Guid("B8E69D94-BF92-47F7-AA96-1C836596159E");
        public static Guid DrawingZoomIn = new Guid("FE7EB257-FD7B-47E5-880F-5B5B6D78D592");
        public static Guid DrawingZoomRealtime = new Guid("40F49A75-0CBE-4ED2-B49A-91B51120A34E");
        public static Guid DrawingZoomCenter = new Guid("0397E2A7-9FAC-4DA8-8BAA-AFCA1CAD0CFE");
        public static Guid DrawingZoomPrevious = new Guid("174E1B56-5D55-4ED3-AFE2-EB2A2A1F07CB");
        public static Guid DrawingZoomNext = new Guid("AEE7BB1D-6370-4876-839D-9FF38F0AE119");
        public static Guid DrawingZoomToSelection = new Guid("CDE5F43C-237B-42E9-BE52-1AAEDFD4338F");
        /// <summary>
        /// RightClickPan and RightClickZoomRealtime are a third set of pan and zoom values,
        /// separate from both the View and the Drawing sets.
        /// </summary>
        public static Guid RightClickPan = new Guid("7E7D56D4-7534-4003-820A-898CFBEE2445");
        public static Guid RightClickZoomRealtime = new Guid("48EC60E4-8E0F-427F-80FD-B4049BFF9A40");

        //10.0
        public static Guid RibbonHome = new Guid("9DAB45ED-EE83-4ACA-A579-4FF7005B427C");
        /// <summary>
        /// The Ribbon entries are uppercase literals with one value per ribbon tab name.
        /// RibbonView, RibbonTools and RibbonAnalysis do not equal the like-named View, Tools or
        /// Analysis entries elsewhere.
        /// </summary>
        public static Guid RibbonLayout = new Guid("0782DE7D-9843-4E35-99A7-C8760F30D794");
        public static Guid RibbonAnalysis = new Guid("47FCF24C-5C5F-41FF-B6F6-785021CB5F1E");
        public static Guid RibbonComponents = new Guid("F348A135-D990-4ABB-8D6B-FF6B383A4500");
        public static Guid RibbonView = new Guid("8DFCFBF6-E5B6-4159-BE95-07A66C9C5C59");
        public static Guid RibbonTools = new Guid("5E570A5A-6F1D-4A3A-8A7F-E29BE36A05CA");
        public static Guid RibbonReport = new Guid("EA80AD6C-CA3A-47F5-BA30-38CFEB01102C");
        public static Guid RibbonBentleyCloudServices = new Guid("71206CD1-A8BD-4DCA-954B-95FF840B768B");
        public static Guid RibbonBackstage = new Guid("01F92C56-DB15-429D-9BEA-4E5D7BBB5DF8");
        public static Guid RibbonReview = new Guid("0F361E85-90B1-42F2-B08A-448CC4AC4298");
        public static Guid RibbonAdministration = new Guid("DED50B84-D798-4ECB-B82C-78977B885D97");

        /// <summary>
        /// Most ToolsLayout entries mirror an element kind that also has EditSelectEl,
        /// EditSelectAtt and ReportElTables entries. Each of those per-kind entries across the
        /// groups holds its own unrelated value, so the kind is shared only through the name.
        /// </summary>
        public static Guid ToolsLayoutPumpStation = new Guid("000ce03a-057e-4e10-8c18-adc8f3bf0a2c");
        public static Guid ToolsBatchMorph = new Guid("0509d69e-2dea-4ecc-b97e-f4bdd8926f13");
        public static Guid ToolsLayoutPipe = new Guid("064e7390-195c-4293-93a6-8aaca616329c");
        public static Guid ToolsLayoutPSV = new Guid("08c4dc75-d998-4660-bf9a-a34c1c0c4aba");
        public static Guid ToolsLayoutChannel = new Guid("0adc5852-cf7d-413d-b293-0beda369304d");
        /// <summary>
        /// ToolsModelbuilder is spelled with a lowercase b, unlike the ModelBuilder_ entries
        /// further down, and C# names are case-sensitive. The exact spelling must be used to reach
        /// this field.
        /// </summary>
        public static Guid ToolsModelbuilder = new Guid("0ee85e39-4e9a-4b94-9e19-a51a9c1f1190");
        public static Guid ToolsUDX = new Guid("0f0e92f5-f895-4558-b798-58d1494baf78");
        public static Guid ToolsLayoutHydroTank = new Guid("15808567-6cfc-4de2-937d-710646cc9e9b");
        public static Guid ToolsLayoutWetWell = new Guid("1d361bb7-ab14-41f0-b7f0-4218b1f834aa");
        public static Guid ToolsLayoutTransition = new Guid("1f0e56bc-48d1-4462-9bba-53d6fd862956");
        public static Guid ToolsLayoutAirValve = new Guid("20bd5844-f347-451b-93f3-44a2c622a2f7");
        public static Guid ToolsLayoutSurgeValve = new Guid("2a2c2732-f22d-4cef-8b21-c75d991d81cd");
        public static Guid ToolsLayoutPump = new Guid("3207b114-3482-46e7-ab01-58954cc61d22");
        public static Guid ToolsLayoutPondOutletStructure = new Guid("34677948-7566-44e1-be32-44b9b7623475");
        public static Guid ToolsLayoutReservoir = new Guid("362d6ae5-8f6e-4e0c-8d4c-409cd0436f93");
        public static Guid ToolsLayoutSelect = new Guid("38009f26-5996-40f8-82ae-7aee3d03970a");
        public static Guid ToolsWaveSpeedCalculator = new Guid("39400f37-f5cb-423a-9ec7-e74dd4639f8e");
        public static Guid ToolsThiessenPolygon = new Guid("3acdcc7c-fc87-4e01-98ef-cdfb7ac6beb9");
        public static Guid ToolsLoadBuilder = new Guid("3bd94bef-c309-4303-95dd-349d792a75c0");
        /// <summary>
        /// LoadBuilderRun lacks the Tools prefix and differs from ToolsLoadBuilder on the line
        /// above. Opening the tool and running it can therefore be told apart.
        /// </summary>
        public static Guid LoadBuilderRun = new Guid("270F8203-AEB0-42E4-B36A-D7A8FBA0163A");
        public static Guid ToolsLayoutTurbine = new Guid("3d3d429f-4fdb-43a3-b3ab-ee88fa41120d");
        public static Guid ToolsLayoutLIDControl = new Guid("3dd6cb4e-6bf9-45f5-9c98-8cd22a1056f8");
        public static Guid ToolsActiveTopologySelection = new Guid("40acecae-3fc0-4fac-b9df-a74d32af0370");
        public static Guid ToolsLayoutPBV = new Guid("426e70e9-d841-45b1-bf6d-cbbfee66ccfd");
        public static Guid ToolsLayoutJunction = new Guid("4545ae93-cb78-4e95-befc-99029cff3b74");
        public static Guid ToolsLayoutSurgeTank = new Guid("4a299d78-3164-4db4-bab9-d77a405c7691");
        public static Guid ToolsSkelebratorSkeletonizer = new Guid("4e500540-c3cb-442a-8251-8dc1c777f4a6");
        /// <summary>
        /// ToolsSkeletonizerRun and ToolsSkeletonizerSingleProcess below are separate from
        /// ToolsSkelebratorSkeletonizer above. Each of the three names has its own value.
        /// </summary>
        public static Guid ToolsSkeletonizerRun = new Guid("F5C207D9-FC95-4654-81D4-0CD037D78C08");
        public static Guid ToolsSkeletonizerSingleProcess = new Guid("BDDEFF8E-20D7-45E4-985B-EB028A6823CF");
        public static Guid ToolsLayoutTank = new Guid("4ec8ddae-e7fc-498d-876a-c22c87d8f792");
        public static Guid ToolsLayoutGPV = new Guid("597971db-be62-4326-aca1-7bcd7372a0a3");
        public static Guid ToolsLayoutPressurePipe = new Guid("599ae84c-b7a9-4e1e-95cc-34cffa10ec6c");
        public static Guid ToolsLayoutSpotElev = new Guid("5b8fb37d-48f3-4b84-981c-10490ec195c7");
        public static Guid ToolsCopyResultsToProjectDirectory = new Guid("5bd30e6f-6f3b-4979-a5d8-1aa2b1162ded");
        public static Guid ToolsLayoutLine = new Guid("5d2de301-f133-4655-bae6-d34e72f21662");
        public static Guid ToolsLayoutText = new Guid("61044e9b-9416-4194-b8de-6b3ad0e077e0");
        public static Guid ToolsLayoutRuptureDisk = new Guid("637c51ac-2cf2-4289-9d83-93a10f555963");
        public static Guid ToolsLayoutValveWithLinearAreaChange = new Guid("64e28401-ee67-44ef-93e2-aaf68a00c225");
        public static Guid ToolsUnitDemandControlCenter = new Guid("659c82ea-a989-4468-bdea-ccfa39419573");
        /// <summary>
        /// ToolsCompactDatabase and ToolsUpdateDatabaseCache are distinct database-maintenance
        /// entries. Neither matches the other.
        /// </summary>
        public static Guid ToolsCompactDatabase = new Guid("690bac27-c030-4897-a782-7807be6cff3a");
        /// <summary>
        /// ToolsDemandControlCenter and ToolsUnitDemandControlCenter above are two control-center
        /// entries with different values. So are ToolsInflowControlCenter and
        /// ToolsSanitaryLoadControlCenter further down.
        /// </summary>
        public static Guid ToolsDemandControlCenter = new Guid("69357a8c-c83b-4292-a0fc-11f800378562");
        public static Guid ToolsLayoutCatchment = new Guid("698e6ed6-d5f2-4e3d-b655-38f169277ed1");
        public static Guid ToolsLayoutPressureJunction = new Guid("786931f8-3ee0-41c2-9191-73e9b67abb9d");
        public static Guid ToolsLayoutPond = new Guid("7882365d-2f3b-4085-af95-72a30a8eba92");
        public static Guid ToolsLayerSymbology = new Guid("7b939a12-8a1f-4dc9-95fb-dc2d0e9a14c5");
        public static Guid ToolsUpdateDatabaseCache = new Guid("7bc30521-14f4-4dba-8c99-84d6b0db2445");
        public static Guid ToolsHyperlinks = new Guid("7f0e8251-74ed-4ac0-a0f0-dc1c243f7afa");
        public static Guid ToolsLayoutDischarge2Atmosphere = new Guid("8649d628-e5db-4372-8f6f-fa74839cce2e");
        public static Guid ToolsLayoutCrossSection = new Guid("8ae33d03-0f11-4fd7-8db3-787a2ec7f0d6");
        public static Guid ToolsLayoutManhole = new Guid("8b8775d1-8187-4dc8-8a91-ddeb0e70563e");
        public static Guid ToolsElementPropertyInferencing = new Guid("a09377e2-e96c-481a-a633-dd7839510665");
        public static Guid ToolsLayoutOrificeBetweenPipes = new Guid("aa10fb4e-ae1d-4519-99c2-b89ec4e46982");
        public static Guid ToolsBatchPipeSplit = new Guid("aad7e456-3d70-4602-be6c-756cb2f6a4d4");
        /// <summary>
        /// ToolsBranchLabeling is an uppercase literal in a lowercase run. Case changes neither its
        /// value nor its equality with a lowercase copy of the same digits.
        /// </summary>
        public static Guid ToolsBranchLabeling = new Guid("F6AA5A77-255C-488C-B797-9E5C123560E0");

        //5.6
        public static Guid ToolsSubnetworkViewer = new Guid("85E4AD81-82CD-4EC9-AEEE-9A83EEE337FD");

        /// <summary>
        /// ToolsLayoutOutfall resumes the lowercase ToolsLayout run after the entry between blank
        /// lines. Placement has no effect on any value.
        /// </summary>
        public static Guid ToolsLayoutOutfall = new Guid("ab6ffeba-4d7d-4ed4-8808-804c873cda58");
        public static Guid ToolsLayoutTap = new Guid("AF94E058-0DC7-4DDC-83E5-FAD8F448428B");
        public static Guid ToolsLayoutPC = new Guid("6FECA39B-A293-499E-A9DA-1068E023EAED");
        public static Guid ToolsLayoutCheckValve = new Guid("b0ff3e86-52db-4b81-984b-cf730838a957");
        public static Guid ToolsLayoutIsoValve = new Guid("b36ddba0-a63b-4c16-91a4-a17c01b4cd65");
        public static Guid ToolsLayoutCatchBasin = new Guid("b4a03b38-79aa-4f0f-b06c-a6887d9146fe");
        public static Guid ToolsScenarioComparison = new Guid("b553875d-4ad7-46e7-ba6e-a1d3b6c18963");
        public static Guid ToolsCopyInitialConditions = new Guid("b8812765-876d-4672-b796-005605e550e6");
        public static Guid ToolsUpdateResultsFromProjectDirectory = new Guid("bc0752bd-1834-47d0-8d70-ee458d14303e");
        public static Guid ToolsLayoutPeriodicHeadFlow = new Guid("c0eebb19-3539-48cb-9ea1-94e2084faa09");
        public static Guid ToolsLayoutVSPB = new Guid("c28ce822-5af9-43dc-b376-595c67776315");
        public static Guid ToolsAssignIsoValvesToPipes = new Guid("c398447b-d50e-4ecb-be8a-4364f67d4e6f");
        /// <summary>
        /// This literal is wrapped in braces. Guid(string) accepts the braced form and yields the
        /// same value as the bare 32 digits with hyphens. Guid.ToString() writes it without braces,
        /// so text written from this field will not match the braced source literal.
        /// </summary>
        public static Guid ToolsAssignTapsToLinks = new Guid("{E99336AE-7505-4380-9ABD-58A45849ABF7}");
        public static Guid ToolsCustomizeExternalTools = new Guid("c9690e05-a33e-4548-98b0-4520697060e0");
        /// <summary>
        /// ToolsExecuteExternalTool and ToolsCustomizeExternalTools on the line above are separate
        /// values. Running an external tool and editing the list of tools stay distinguishable.
        /// </summary>
        public static Guid ToolsExecuteExternalTool = new Guid("222D5BFE-C404-48B4-B75C-C9A095F90524");
        public static Guid ToolsLayoutHydrant = new Guid("d1542237-bb38-4f1c-aeea-5434b709cadd");
        public static Guid ToolsLayoutTCV = new Guid("d178754f-f932-46d6-a4ad-8d1fb67ab7cf");
        public static Guid ToolsInflowControlCenter = new Guid("d26446b0-9c85-404c-9ed9-7bcef08898a9");
        public static Guid ToolsSanitaryLoadControlCenter = new Guid("dbd82fc3-868d-4c1f-a47d-940be01d8c31");
        public static Guid ToolsLayoutConduit = new Guid("dc1995c9-5357-4feb-9ae0-cc45248c7e43");
        public static Guid ToolsOptions = new Guid("dc605403-63b0-4a37-a328-27303d3f108a");
        /// <summary>
        /// The ToolsOptions*Tab entries are separate from ToolsOptions on the line above. No value
        /// here ties a tab to the options entry, so each tab is matched only by its own field.
        /// </summary>
        public static Guid ToolsOptionsGlobalTab = new Guid("F519E58A-3D16-49C3-8343-0F9DB188EE92");
        public static Guid ToolsOptionsHydraulicModelTab = new Guid("A3742B27-2FE8-4503-AEE2-23E9D5EC172D");
        public static Guid ToolsOptionsDrawingTab = new Guid("ED88BB0C-ABA9-4174-90E8-E2DA07C88CEE");
        public static Guid ToolsOptionsUnitsTab = new Guid("06D1EFD6-BC04-4AB3-9CC3-90D309F84515");
        public static Guid ToolsOptionsLabelingTab = new Guid("B8F183FF-4009-497A-828A-382445EF12D2");
        public static Guid ToolsOptionsProjectWiseTab = new Guid("D57FCF0D-5F10-446E-A066-0501928C0625");
        public static Guid ToolsOptionsEngineTab = new Guid("6FF0BE5E-9B02-49EC-BCA9-A009DE282C23");

        public static Guid ToolsLayoutPRV = new Guid("dcb39e2b-08f5-4ecd-bb57-065618e2d02e");
        public static Guid ToolsLayoutGutter = new Guid("ee48516c-bc2f-4064-9264-0e4f05a1664c");

        //5.6
        public static Guid ToolsLayoutLateral = new Guid("3379DCA9-5DCA-4398-998B-EAE205E1DC79");

        public static Guid ToolsTrex = new Guid("efee57be-804f-4422-96b9-96915b888cb2");
        /// <summary>
        /// ToolsTrexExtractElevations holds a different value from ToolsTrex above. The tool itself
        /// and its extract step can be told apart.
        /// </summary>
        public static Guid ToolsTrexExtractElevations = new Guid("8620CFB2-4BA2-4E3B-A05F-C52FB8FBBD05");
        public static Guid ToolsLayoutFCV = new Guid("f32da5f3-30e2-4569-b641-03802fc8a224");
        public static Guid ToolsLayoutBorder = new Guid("f5f31cbf-7ea3-4091-8d21-7bce7948954b");
        public static Guid ToolsSyncronizeDrawing = new Guid("f67702b7-6f72-4f30-bd74-9d6c195b90e5");
        public static Guid ToolsHydraulicReviewer = new Guid("f8c641d5-3612-4309-9b69-659ad3bcb2e2");
        /// <summary>
        /// The seven ToolsContourLabel entries, End, GEnd, Interior, GInterior, CS, Delete and
        /// DeleteAll, are independent values. Code that handles every contour label command must
        /// list all seven.
        /// </summary>
        public static Guid ToolsContourLabelEnd = new Guid("2189d1a6-6e2f-402d-ba84-78b057dcdfa4");
        public static Guid ToolsContourLabelGEnd = new Guid("3b34bfe5-05ba-47b7-bc70-598d74781e5e");
        public static Guid ToolsContourLabelInterior = new Guid("5f71287d-e50d-472b-a012-4b7e2a79b764");
        public static Guid ToolsContourLabelGInterior = new Guid("bc5ba3cc-39a3-4e53-9070-31b768440fd5");
        public static Guid ToolsContourLabelCS = new Guid("cd1747f2-ae04-40aa-89e1-e36664ddc951");
        public static Guid ToolsContourLabelDelete = new Guid("26fa2b77-c6a3-4468-a94a-5cc77874b9ad");
        public static Guid ToolsContourLabelDeleteAll = new Guid("2b401dcd-7077-49f9-8043-0b8bc09cef9f");
        /// <summary>
        /// ToolsConduitDescription ends the lowercase Tools run. The later Tools entries follow in
        /// smaller blocks with the same field form.
        /// </summary>
        public static Guid ToolsConduitDescription = new Guid("f470ac93-a99b-499b-bbca-ddf273928066");

        //5.6
        public static Guid ToolsLayoutCustomer = new Guid("0a8608c4-c7c9-416e-8c6f-10c87568c8d9");

        //5.7
        public static Guid ToolsLayoutScadaElement = new Guid("b299df64-0652-49aa-881e-249a4e2d83b4");

        //10.0
        public static Guid ToolsLayoutHeadwall = new Guid("B20A8E79-C894-4A81-ACD6-5A925E789FBD");

        public static Guid ToolsSCADASimulator = new Guid("9101E786-63B5-4183-9072-68C435DBB8DE");
        /// <summary>
        /// ToolsSCADASimulator above and ToolsPondMaker are ordinary entries declared without a
        /// group comment, with values independent of their neighbours.
        /// </summary>
        public static Guid ToolsPondMaker = new Guid("88668F0A-2922-49C8-BBED-976A5E1386E2");

        public static Guid ToolsCriticalStormScenarioWizard = new Guid("CDD3A218-A2CB-4F08-A020-DA9A4729DBF7");

        //fields to track GIS-ID features
        public static Guid ToolsGISIDTable = new Guid("1EA4E8F2-57B5-4EF4-A7EF-F53B8F90CA11");
        /// <summary>
        /// ToolsGISIDTable and ToolsDeletedGISIDTable are distinct, so the live table and the
        /// deleted-entries table have separate identifiers.
        /// </summary>
        public static Guid ToolsDeletedGISIDTable = new Guid("442EB876-1CC4-49C5-B8F6-22CCFDD6E9DA");

        //fields to track 2D Model features
        public static Guid ToolsMeshGenerationOptions = new Guid("E7BFC5E6-AC6C-416D-A90F-34A7BEB50322");
        /// <summary>
        /// The five mesh-related literals, from ToolsMeshGenerationOptions through
        /// ToolsMesh2DColorCodingOptions, share most of their digits and differ by one or two
        /// characters each, yet they are five distinct values. Editing any one of them must change
        /// exactly the intended character, because a near-miss still parses and may equal a
        /// neighbour's value.
        /// </summary>
        public static Guid ToolsMesh2DRoughnessZones = new Guid("E7BFC6E6-AC6C-416D-A90F-34A7BEB50322");
        public static Guid ToolsBreaklines = new Guid("E7BFC5E6-AC6C-416D-A90F-34A7BDB50322");
        public static Guid ToolsLink1D2DConnections = new Guid("E3BFC6E6-AC6C-416D-A90F-34A7BEB50322");
        public static Guid ToolsMesh2DColorCodingOptions = new Guid("E3BFC6E6-AC6C-416D-A90F-34A7CEB50322");

        //fields used for feature tracking (as required by Project Vista)
        public static Guid ReportElTablesAirValve = new Guid("065a6797-e92e-4f63-8c94-6168cd2ed577");
        /// <summary>
        /// Report names include forms such as ReportTranisentAnalysisOutputLog and
        /// ReportTransientAnalysisDetailedReport. Callers must use each name exactly as written,
        /// since C# resolves fields by their exact spelling.
        /// </summary>
        public static Guid ReportTranisentAnalysisOutputLog = new Guid("06c33d38-64d0-47d1-8d73-9b4ed0e8b8f3");
        /// <summary>
        /// The ReportHeadlossReports entries come in Summary and Detailed pairs for several
        /// methods. Every one of them holds its own value, so a summary never matches its detailed
        /// partner.
        /// </summary>
        public static Guid ReportElTablesHEC22TableA = new Guid("0ab25c24-605d-4f53-bf4d-42887bc3c458");
        public static Guid ReportElTablesJunction = new Guid("0b12260f-29d3-41f5-9004-fa5540384ecb");
        public static Guid ReportElTablesTurbine = new Guid("0f814d8b-9efe-48ed-a608-ef1ac408fd5d");
        public static Guid ReportReportOptions = new Guid("15c65ace-2485-4c45-934e-c9722cb64584");
        /// <summary>
        /// ReportConduitPressurePipeInventory, ReportConduitInventory, ReportPressurePipeInventory
        /// and ReportProjectInventory are four separate inventory entries. Each matches only
        /// itself.
        /// </summary>
        public static Guid ReportConduitPressurePipeInventory = new Guid("1ba7689a-74bd-45d7-bf5a-681d2f7fde4a");
        public static Guid ReportElTablesValveWithLinearAreaChange = new Guid("1d7f7e04-c05e-4c28-99dc-8ec49631aca6");
        public static Guid ReportElTablesCatchment = new Guid("281a0ee2-b1d2-4c03-8f34-13d96ca5017c");
        public static Guid ReportElTablesGutter = new Guid("37f1e2d4-bc1c-454a-bdea-4e04e9147eb5");

        //5.6
        public static Guid ReportElTablesLateral = new Guid("19EA68C9-70F2-437D-A45C-0B85C90832D9");

        /// <summary>
        /// ReportElTablesRuptureDisk resumes the ReportElTables run after ReportElTablesLateral
        /// above. The ReportElTables entries line up by name with the EditSelectEl and ToolsLayout
        /// entries for the same kinds but share no digits with them.
        /// </summary>
        public static Guid ReportElTablesRuptureDisk = new Guid("3a98143e-9920-4d24-9e61-96e8b51c5c45");
        public static Guid ReportElTablesFlushingAreaReport = new Guid("3e7ce26c-5abc-4786-ae70-a0647e05b1bb");
        public static Guid ReportElTablesGPV = new Guid("42429906-677b-4b05-b9cf-eec3a3134e1e");
        public static Guid ReportElTablesConduit = new Guid("5127d604-287b-4c69-bd54-e1cc73fbac8c");
        public static Guid ReportElTablesPond = new Guid("52fe9d6f-a6ca-4f13-b65d-f4d69f29d900");
        public static Guid ReportHeadlossReportsHEC22SecondSummary = new Guid("5de3f039-e08a-4888-91e6-b543d1d26a19");
        public static Guid ReportConduitInventory = new Guid("610f1250-d673-4668-8ea0-b92f7996d2fd");
        public static Guid ReportElementDetails = new Guid("61932dd8-a16d-42e8-b5a5-4fe8f2746fa1");
        public static Guid ReportHeadlossReportsHEC22SecondDetailed = new Guid("66b88b27-4a84-494a-b7c9-665e47061e5b");
        public static Guid ReportHeadlossReportsAASHTOSummary = new Guid("6b5d7425-1b4c-445c-a000-c476d53fc0df");
        public static Guid ReportElTablesCheckValve = new Guid("7225556e-b7a8-4804-8140-3569aeb49ebc");
        public static Guid ReportElTablesPRV = new Guid("79cbdbf0-4537-4073-8b31-dea839682011");
        public static Guid ReportElTablesReservoir = new Guid("7b613012-5fe3-4375-84d9-76afe89defc6");
        public static Guid ReportProjectInventory = new Guid("7d525936-a74a-400b-a2d4-5bb956377cd2");
        public static Guid ReportTransientAnalysisDetailedReport = new Guid("8041aeef-c8a8-40d4-aa1d-380f9ebb8d75");
        public static Guid ReportElTablesSpotElev = new Guid("81b71ca3-8635-462c-8432-0e2f87f60f96");
        public static Guid ReportElTablesPumpStation = new Guid("8548dd4a-f7e3-42e1-b3ca-134feecdfbb1");
        public static Guid ReportElTablesOrificeBetweenPipes = new Guid("86569102-1129-474f-a330-c962b784de39");
        public static Guid ReportVapourAirPocketsReport = new Guid("8881a8fb-267a-4052-87c8-b5ae2a26c5d9");
        public static Guid ReportHeadlossReportsAASHTODetailed = new Guid("8bbaa9ab-81ba-4f9d-b1c0-6572232af27c");
        public static Guid ReportElTablesPipe = new Guid("8d6f0a0a-734f-460e-a41f-21f92907f6e2");
        public static Guid ReportElTablesSurgeValve = new Guid("8f89ac3e-9d50-46a6-9a95-a60cdeb4588d");
        public static Guid ReportElTablesPondOutletStructure = new Guid("955b72c2-ce5d-4f67-a8a4-23ce6edd5260");
        public static Guid ReportElTablesSurgeTank = new Guid("95746deb-ce79-473c-a145-ecd6cc35fcf4");
        /// <summary>
        /// ReportElTablesDOTReport, ReportElTablesFireFlowReport, ReportElTablesFlushingAreaReport
        /// and ReportElTablesCombinedPipeNodeReport carry the ElTables prefix but name reports
        /// rather than element kinds. They have no Edit or Tools counterparts.
        /// </summary>
        public static Guid ReportElTablesDOTReport = new Guid("97e62e1c-411e-41d7-8e5b-39f26f6947e2");
        public static Guid ReportElTablesCrossSection = new Guid("97ff7ef0-3f00-431f-9fcc-8ffb3e820875");
        public static Guid ReportElTablesPump = new Guid("9bd1e443-2727-4b6f-b523-c1ad0f43bfdd");
        public static Guid ReportReportPageSetup = new Guid("a63af8c5-13b4-47c2-925a-3598340f9032");
        public static Guid ReportElTablesFireFlowReport = new Guid("a6965517-e4b3-4fa8-aa43-2acce2e67e6d");
        public static Guid ReportExtremePressuresHeadsReport = new Guid("a8f8db2e-da64-45e1-874c-9bbbdeb83480");
        public static Guid ReportElTablesIsoValve = new Guid("ac1fd731-dc2c-4173-9bc0-8fb4cda24338");
        public static Guid ReportElTablesCatchBasin = new Guid("ad4fe5a2-e8e0-4980-bf63-df87908cffcc");
        public static Guid ReportElTablesPressurePipe = new Guid("b3a4a12d-2fea-45a0-aced-2a0fb4e561c5");
        public static Guid ReportElTablesFCV = new Guid("b3c36440-30fd-42e6-97c2-02df4f3e406d");
        public static Guid ReportElTablesOutfall = new Guid("bcfaabc6-817f-4edf-adc2-0286c18fe9bc");
        /// <summary>
        /// ReportElTablesTap and ReportElTablesPC are uppercase literals amid lowercase ones. Their
        /// values are independent of the Tap and PC entries in the Edit and Tools groups.
        /// </summary>
        public static Guid ReportElTablesTap = new Guid("85B29CDB-AC4D-449E-BC58-978F32AD8C45");
        public static Guid ReportElTablesPC = new Guid("6A354668-4865-4952-9C9F-CA77DCD88D2D");
        public static Guid ReportPressurePipeInventory = new Guid("c222359c-c3d1-4ac0-ba44-2913b4ccdb76");
        public static Guid ReportElTablesLIDControl = new Guid("c286a297-3381-476d-8d13-9a62d36d05bd");
        public static Guid ReportElTablesTransition = new Guid("c37a8135-d4e0-463b-87d3-1d3a617e5f69");
        public static Guid ReportElTablesPSV = new Guid("c756f227-331d-440c-af39-0434d4b4d603");
        public static Guid ReportElTablesPeriodicHeadFlow = new Guid("caadaeb8-fb83-4649-a593-9a9a03118622");
        public static Guid ReportElTablesManhole = new Guid("caf0d755-f640-4717-80eb-2182c3de7f31");
        public static Guid ReportElTablesCombinedPipeNodeReport = new Guid("cc145afd-6f3d-4fa6-a8f0-e978090eaaf4");
        public static Guid ReportElTablesVSPB = new Guid("cd03d73a-a217-4dea-81d6-ed295fc56380");
        public static Guid ReportHeadlossReportsHEC22ThirdEditionSummary = new Guid("cddddadb-6d35-4d72-b37b-f5686b1962db");
        public static Guid ReportElTablesPBV = new Guid("d07d8ebb-168d-4ee6-813f-c92218cdd1b4");
        public static Guid ReportElTablesChannel = new Guid("d2d96c45-20eb-421a-9f00-c2c14751588c");
        public static Guid ReportElTablesWetWell = new Guid("d79faadc-b718-4ea1-a02a-65c2c0c18d3e");
        public static Guid ReportElTablesTCV = new Guid("e35a9165-2638-40d0-8d70-64a9b3a5f558");
        public static Guid ReportElTablesNetworkElementsTable = new Guid("e655d23b-5978-4c1d-8fda-334a06036001");
        public static Guid ReportElTablesHydroTank = new Guid("e769bb73-370a-4ce8-95a9-3daac6ea9cec");
        public static Guid ReportElTablesHydrant = new Guid("e8000c33-83dd-414f-bff6-8053712339dc");
        public static Guid ReportElTablesTank = new Guid("ed2db5af-98b8-465a-9ac8-9bb1029f043b");
        public static Guid ReportElTablesD2A = new Guid("efce5f00-67a1-4250-8264-8ee877b08a24");
        public static Guid ReportHeadlossReportsHEC22ThirdEditionDetailed = new Guid("f1c1c50a-4c15-4dff-bfa0-cf899d513230");
        public static Guid ReportScenarioSummary = new Guid("f48b0651-4c6d-41e0-a47c-94f5ff9350bf");
        public static Guid ReportElTablesPressureJunction = new Guid("f68458ed-74a6-4691-89c8-772079ca26a8");
        /// <summary>
        /// ReportElTablesCustomer ends the lowercase ReportElTables run. The ScadaElement and
        /// Headwall report entries follow in their own short blocks with the same field form.
        /// </summary>
        public static Guid ReportElTablesCustomer = new Guid("fe8257e5-1cc0-4b2a-9ff8-0a872aacf161");

        //5.7
        public static Guid ReportElTablesScadaElement = new Guid("81001ee6-f96f-40ef-be18-74d37fd526a5");

        //10.0'
        public static Guid ReportElTablesHeadwall = new Guid("CE891BFF-C94B-460B-957F-D6B0F0386D8F");

        //5.6
        public static Guid XMLGeneratedReport = new Guid("88C4E613-8E1B-4A8C-A716-B75FCB587C47");

        //fields used for feature tracking (as required by Project Vista)
        public static Guid HelpBentleyCommunities = new Guid("220fe105-e855-4939-bb7d-6e0e366ed059");
        /// <summary>
        /// The Help entries are plain identifiers. Nothing here holds the destination of any help
        /// action; the class only supplies the Guid for each name.
        /// </summary>
        public static Guid HelpQuickStartLessons = new Guid("451ae496-8dd5-4244-a4e8-e6c5c8592fed");
        public static Guid HelpWelcomeDialog = new Guid("5ce7b69c-e2fa-4891-afe5-014a31633715");
        public static Guid HelpHelp = new Guid("851058fc-913d-4700-9243-33146c68dd70");
        public static Guid HelpBentleySELECTSupport = new Guid("a3bde0f4-4545-4603-a151-638862f48085");
        public static Guid HelpBentleyProfessionalServices = new Guid("c2e34d22-6ea6-4562-bf76-73efccdbce95");
        public static Guid HelpCheckUpdates = new Guid("c3565d14-316b-4011-8acb-a8c4b7932d5e");
        public static Guid HelpBentleycom = new Guid("c7fe943a-67d3-4852-afcb-f9cbc2051375");
        public static Guid HelpHelpAbout = new Guid("e9a4ec9c-e5a1-4911-b14b-b7c08de4d2a4");
        public static Guid HelpBentleyInstituteTraining = new Guid("fa945cfa-c5b5-41bc-b90f-7da6333e2a01");

        /// <summary>
        /// HelpLicenseManagement stands apart from the lowercase Help run and is written in
        /// uppercase. Its value is independent of every Licensing field below.
        /// </summary>
        public static Guid HelpLicenseManagement = new Guid("03BCB87C-4C44-4F93-9248-90DF4DFC22F2");

        //fields used for feature tracking (as required by Project Vista)
        public static Guid LangaugeMartian = new Guid("86406B2F-0FAB-4d86-B4AA-970D182B0207");

        /// <summary>
        /// There is one field per language name, spelled with the prefix Langauge as written. No
        /// method here maps a culture or language code to a field, so choosing among them means
        /// naming the field directly.
        /// </summary>
        public static Guid LangaugeEnglish = new Guid("AF57C2E5-2A3B-499b-A265-E9D6D084DA2D");
        public static Guid LangaugeGerman = new Guid("FB52FF7C-FE26-4570-83CF-734CEDCDF15C");
        public static Guid LangaugeSimpChinese = new Guid("C52E9554-6515-4e73-B28A-38D2362E3238");
        public static Guid LangaugeTradChinese = new Guid("016FE085-D786-4ff8-B402-CAB5B0C20C02");
        public static Guid LangaugeJapanese = new Guid("245C1D26-8C08-4d99-B506-39FB9A76E4DA");
        public static Guid LangaugeKorean = new Guid("C9083D1B-6C55-4df1-9FE0-861313642A2A");
        public static Guid LangaugeFrench = new Guid("4D572F31-31D1-4f52-8201-BCB06D231E59");
        public static Guid LangaugeSwedish = new Guid("A48763BA-517F-4dce-B775-EC6681C59086");
        public static Guid LangaugeCzech = new Guid("8B4E0B80-9B89-47c1-8E47-CC7EBFD27747");
        public static Guid LangaugeSpanish = new Guid("5BC65D16-F50A-4cd0-B8BC-745C532E97CC");
        public static Guid LangaugeFinnish = new Guid("E329CBDC-8FAC-475c-987C-432ADF3EDB1C");
        public static Guid LangaugeItalian = new Guid("F964321D-2C27-4d6c-97D6-32395D80BD8C");
        public static Guid LangaugePolish = new Guid("813F11DC-1101-4f87-A249-EFF4FEAA0E86");
        public static Guid LangaugeRussian = new Guid("F92F8074-439D-4d76-A433-424401048B1A");
        public static Guid LangaugeTurkish = new Guid("2B7915C7-F80D-4e89-B651-8EAD68D0DCB0");

        //new for 9.6
        public static Guid LangaugeBrazilianPortuguese = new Guid("91359599-53F8-4f0d-A4CA-E1CDB0239F46");

        /// <summary>
        /// LangaugeEuropeanPortuguese and LangaugeBrazilianPortuguese above are two separate
        /// values, so the two Portuguese variants never compare equal.
        /// </summary>
        public static Guid LangaugeEuropeanPortuguese = new Guid("140BDDF4-5ABB-4c46-A69D-DCA98E135398");
        public static Guid LangaugeHungarian = new Guid("6D4D116B-4740-4c41-85F1-A11918CC0074");
        public static Guid LangaugeDutchTheNetherlands = new Guid("E7FD7317-B93D-41b6-BCC0-89375EF2B42A");

        //fields used for feature tracking (as required by Project Vista)
        public static Guid LicensingMicrostationPlatform = new Guid("31104225-2dff-4a37-96ed-98b63711666d");

        /// <summary>
        /// The four platform entries in this group each hold their own value. The class does not
        /// record which platform is current.
        /// </summary>
        public static Guid LicensingAutoCADPlatform = new Guid("3e1162bd-b4da-4f60-872b-07bf1987001d");
        public static Guid LicensingArcGISPlatform = new Guid("af4963f1-1686-48af-99f4-12c829dd16ca");
        public static Guid LicensingStandAlonePlatform = new Guid("9e428292-cef9-4bbb-a809-ba0dc6034ebb");
        /// <summary>
        /// The Links tiers run 10, 25, 50, 100, 250, 500, 1000, 2000, 5000, 10000 and Unlimited. No
        /// method picks a tier from a count, so any mapping from a model's size to one of these
        /// fields has to be written outside this class.
        /// </summary>
        public static Guid Licensing10Links = new Guid("614d2447-5a23-4c96-b8b3-a04c61d819ba");
        public static Guid Licensing25Links = new Guid("708501e9-f5ed-4c17-b48c-756b6607cf12");
        public static Guid Licensing50Links = new Guid("26edb6ef-c127-4cb6-80be-be1c69cd0d00");
        public static Guid Licensing100Links = new Guid("8825953e-b4a9-4b64-b410-a9ce2001d826");
        public static Guid Licensing250Links = new Guid("02aab495-aab6-46b5-a0a9-e034bed28612");
        /// <summary>
        /// This name is written Licensing500links with a lowercase l, unlike its neighbours. C#
        /// names are case-sensitive, so references must match this spelling exactly.
        /// </summary>
        public static Guid Licensing500links = new Guid("bdc62715-e021-4f74-8cf7-3ccc66fd009d");
        public static Guid Licensing1000Links = new Guid("a64728c0-9805-451b-9bce-7836d9fb46e5");
        public static Guid Licensing2000Links = new Guid("2babbcf1-7b29-4dc1-8052-c4051bbd07c0");
        public static Guid Licensing5000Links = new Guid("8cb640e8-0baf-4b84-b842-f15dd5d31d2c");
        public static Guid Licensing10000Links = new Guid("49b342d4-92e9-4c22-8330-4d6119abd6e4");
        public static Guid LicensingUnlimitedLinks = new Guid("23c025c1-4c65-419e-bdbf-df3ae6e30630");
        /// <summary>
        /// The Pipe tiers run 10, 25, 100, 250, 500, 1000, 2000, 5000, 10000 and Unlimited, with no
        /// 50 entry as in the Links tiers. Code that walks the tiers cannot assume the two sets
        /// line up one to one.
        /// </summary>
        public static Guid Licensing10Pipe = new Guid("8917081c-f913-4fc2-9741-ca68a783fb06");
        public static Guid Licensing25Pipe = new Guid("a146b4e7-cdd8-441f-97a0-49e5683701d2");
        public static Guid Licensing100Pipe = new Guid("44df0a67-36a3-4a5f-b21b-28836f96fcc5");
        public static Guid Licensing250Pipe = new Guid("7ca72bfc-d465-4eb3-a8e3-a7344da7539a");
        public static Guid Licensing500Pipe = new Guid("9ca77e99-e7a5-4329-b69f-d89a7cd752fc");
        public static Guid Licensing1000Pipe = new Guid("3571ed78-2a78-4298-bd3c-ef3b37b66da6");
        public static Guid Licensing2000Pipe = new Guid("e4507cab-8b0a-4564-b50a-34708b0f6043");
        public static Guid Licensing5000Pipe = new Guid("958c4fe6-837a-4a16-9156-1a766900d682");
        public static Guid Licensing10000Pipe = new Guid("a55f5f15-3246-47cd-a532-2861cf8ee299");
        public static Guid LicensingUnlimitedPipe = new Guid("8A0700B9-612C-4EAF-97C6-EE2D74AFF64B");
        /// <summary>
        /// The Inlets tiers are only 5, 10, 25 and Unlimited. Any count above 25 has no finite
        /// Inlets tier among these fields.
        /// </summary>
        public static Guid Licensing5Inlets = new Guid("7c67d9f4-2a5b-4f4a-90f4-cac279c789fe");
        public static Guid Licensing10Inlets = new Guid("7d9b77bb-ac5a-420b-8bbd-280dffa501c6");
        public static Guid Licensing25Inlets = new Guid("6f22e6e0-b24f-4e10-8ed0-8766ab845581");
        public static Guid LicensingUnlimitedInlets = new Guid("ac43280c-7061-4393-b073-65c67f032be1");

        //fields used for feature tracking (as required by Project Vista)
        public static Guid ModelSizeEmpty = new Guid("F7F60269-C7A3-40CC-A5BE-50FC66B9E562");

        /// <summary>
        /// The ModelSize Links tiers go further than the Licensing ones, through 50k, 100k, 250k
        /// and 500k, and ModelSizeEmpty above stands for its own case. As with licensing, nothing
        /// here derives a tier from a count.
        /// </summary>
        public static Guid ModelSize10Links = new Guid("1b7223d0-c582-438e-b694-f82dd581b2c7");
        public static Guid ModelSize25Links = new Guid("f3f7b06d-e30c-4c53-a12d-4e1c387e4bb6");
        public static Guid ModelSize50Links = new Guid("c4fdf822-6b26-4a53-8ee4-479a237e759e");
        public static Guid ModelSize100Links = new Guid("e237c7dc-8222-4397-a913-bbb38b093d68");
        public static Guid ModelSize250Links = new Guid("25663286-5661-4655-956c-06597e52378c");
        public static Guid ModelSize500Links = new Guid("03752f24-7dc9-47c9-b22f-3011e86fc8c8");
        public static Guid ModelSize1000Links = new Guid("6acbd001-0d99-4a33-b678-9cf8f30356a5");
        public static Guid ModelSize2000Links = new Guid("7aeaf8de-7eb8-4bcd-8441-bef2ddaaa339");
        public static Guid ModelSize5000Links = new Guid("52f79518-876b-48a6-b55e-370f67ba2805");
        public static Guid ModelSize10000Links = new Guid("44da2052-8347-465d-93c3-03fb04a6ff32");
        public static Guid ModelSize50kLinks = new Guid("67d409a0-742f-4373-b1eb-0f48231ece5b");
        public static Guid ModelSize100kLinks = new Guid("9102a1dd-e7ec-4be9-aa37-e1c1d99e0dd2");
        public static Guid ModelSize250kLinks = new Guid("a8458415-d390-4e44-9ae7-d0fde8c80546");
        public static Guid ModelSize500kLinks = new Guid("9b150780-1bcb-4641-950e-d9be6e9f3a71");
        public static Guid ModelSizeUnlimitedLinks = new Guid("26a778c8-7541-4f30-b90d-9d15bae184f5");
        /// <summary>
        /// The ModelSize Inlets tiers run 5, 10, 25, 100, 250, 500, 1000 and Unlimited, a longer
        /// set than the Licensing Inlets tiers. No 50 entry sits between 25 and 100.
        /// </summary>
        public static Guid ModelSize5Inlets = new Guid("4ef8c00a-263c-42d7-a2c5-67bec472fab7");
        public static Guid ModelSize10Inlets = new Guid("aad9f140-4e4e-4609-a186-4e0b8c1a92ad");
        public static Guid ModelSize25Inlets = new Guid("d52f779c-b4c9-42e6-832b-71ca4aa9ad27");
        public static Guid ModelSize100Inlets = new Guid("4c488a78-b43d-4b23-b980-293d1dd3f1e6");
        public static Guid ModelSize250Inlets = new Guid("3bf54938-0ee1-4910-920f-a31f14abfa9d");
        public static Guid ModelSize500Inlets = new Guid("17519ac7-e6bf-41aa-90fb-b22cad719adb");
        public static Guid ModelSize1000Inlets = new Guid("b52df53b-69b0-43b3-980b-2c76dd71a93e");
        public static Guid ModelSizeUnlimitedInlets = new Guid("98E4E7CA-76EB-419F-956D-E7DB02FC49E3");
        /// <summary>
        /// The ModelSize Pipe tiers run 10, 25, 100, 250, 500, 1000, 2000, 5000, 10000, 50k, 100k,
        /// 250k, 500k and Unlimited. The names switch from singular Pipe to plural Pipes at 50k,
        /// and no 50 tier exists, so references must follow each exact name.
        /// </summary>
        public static Guid ModelSize10Pipe = new Guid("837711a8-a82b-4ab7-9bc9-0de0a9f9ef86");
        public static Guid ModelSize25Pipe = new Guid("eca8b745-14d4-4c22-80bb-c38051928d23");
        public static Guid ModelSize100Pipe = new Guid("2a898a7c-a805-4a45-be82-0973d5c9ddd7");
        public static Guid ModelSize250Pipe = new Guid("10a3c461-38be-44b3-98cc-9d81dfb1590e");
        public static Guid ModelSize500Pipe = new Guid("defeb0db-4e79-48aa-aa53-5547f0d87202");
        public static Guid ModelSize1000Pipe = new Guid("9809cca2-ce23-4413-86b2-8b7423dd27fa");
        public static Guid ModelSize2000Pipe = new Guid("522a409a-d8f4-4d4c-9604-aca4a5533226");
        public static Guid ModelSize5000Pipe = new Guid("8420e14f-dd4a-47a5-bb07-3159a048a5b4");
        public static Guid ModelSize10000Pipe = new Guid("c7baf091-0823-43d1-83ad-02bb0a1693ea");
        public static Guid ModelSize50kPipes = new Guid("09be2564-8d4b-475b-ada1-230bed49af9f");
        public static Guid ModelSize100kPipes = new Guid("6c0841af-2265-4c2f-a1ac-e648e54771ba");
        public static Guid ModelSize250kPipes = new Guid("d2dc73bd-e428-4f6c-89e2-d6ca1ce60c0f");
        public static Guid ModelSize500kPipes = new Guid("10488e8e-7002-41c7-a87f-9572afd38eeb");
        public static Guid ModelSizeUnlimitedPipe = new Guid("97DC0E2A-F910-43DC-9F04-F62D6B35D120");
        /// <summary>
        /// The Signals tiers are 25, 100, 500, 1000 and Unlimited. They have no lower or
        /// intermediate entries beyond these.
        /// </summary>
        public static Guid ModelSize25Signals = new Guid("b9aed035-87dd-41df-bd9b-6c568d6603f6");
        public static Guid ModelSize100Signals = new Guid("e1d51182-120f-4462-bd78-1c093f25332b");
        public static Guid ModelSize500Signals = new Guid("8d718a6a-4f27-4986-913a-6e22d3972339");
        public static Guid ModelSize1000Signals = new Guid("cad44f51-90c8-44c2-87f2-e16e0be54d87");
        public static Guid ModelSizeUnlimitedSignals = new Guid("5cb93d85-57e1-435f-8abc-56a3b0a30923");
        /// <summary>
        /// ModelSizeMultipleScenario and ModelSizeSingleScenario are two distinct values recorded
        /// apart from the size tiers, so a model carries both a size entry and a scenario-count
        /// entry.
        /// </summary>
        public static Guid ModelSizeMultipleScenario = new Guid("b382d712-6cff-47e7-bb1c-9adde14ada04");
        public static Guid ModelSizeSingleScenario = new Guid("18b723a1-cd2c-4e8b-ac48-c8610533c3be");

        //only SWMM5 and DW engines are FT'ed
        public static Guid EngineGVFRat = new Guid("a281c39a-1ff2-45e0-8ab8-8d55c4737c40");

        /// <summary>
        /// The engine entries each hold a separate value. The class records no link between an
        /// engine entry and the Analysis or CalcType entries.
        /// </summary>
        public static Guid EngineGVFCon = new Guid("6a0f5086-6ea0-46c2-8727-fdba0ecea576");
        public static Guid EngineSWMM = new Guid("8e5f2d32-2349-49db-b22f-952fc6bc1582");
        public static Guid EngineDW = new Guid("f965b6db-7052-4564-8be1-f98dea443582");
        /// <summary>
        /// EngineSWMMwith2D differs from EngineSWMM two lines up in only two groups of digits, yet
        /// the two are distinct values. A careless copy of either literal risks equal or mistaken
        /// values that still parse.
        /// </summary>
        public static Guid EngineSWMMwith2D = new Guid("8e5f2d32-2339-49db-b22f-952fc6bc1572");

        //fields used for feature tracking (as required by Project Vista)
        public static Guid SymbDef = new Guid("0e073003-bccd-471f-aede-2747e8f8d2f3");

        //fields used for feature tracking (as required by Project Vista)
        public static Guid CustomerTable = new Guid("d39d30c6-d546-49e5-89a5-bc7f896eaf88");

        /// <summary>
        /// LogicalControlsImport and LogicalControlsExport form an import/export pair with
        /// unrelated digits. Each must be referenced on its own.
        /// </summary>
        public static Guid LogicalControlsImport = new Guid("5179a3ec-b111-41a4-8b92-fc0f6d8b2fef");
        public static Guid LogicalControlsExport = new Guid("74862247-e824-4b50-87da-4503a1686c4e");

        public static Guid ProfileShortestPath = new Guid("E7D6DABB-7229-4800-ADCC-4139DA081A75");
        /// <summary>
        /// AutoCreateProfiles differs from ProfileShortestPath on the line above in a few
        /// characters only; they remain two distinct values. Compare every digit when editing
        /// either literal.
        /// </summary>
        public static Guid AutoCreateProfiles = new Guid("E7D6DAAB-7229-4800-ACAC-4139DA081A75");
        public static Guid HydroTankPressureVolumeGraph = new Guid("D7583B3B-3085-4385-966A-332692813C1B");
        /// <summary>
        /// SelectAdjacentLinks is distinct from the EditSelect entries, so it is not covered by
        /// checks against that group.
        /// </summary>
        public static Guid SelectAdjacentLinks = new Guid("B3E64362-1D0A-43E5-B2A7-0D1D4FC0CD5A");

        //From HAMMER
        public static Guid EPSResultsTable = new Guid("5FC59EA9-837F-4E1B-BBC8-F106D9783158");
        //moved from GVF
        public static Guid PumpCurve = new Guid("09779AC4-D2D3-4E91-920F-A814E749E16F");

        /// <summary>
        /// VSPBPumpCurve and PumpCurve above are separate values. A pump curve opened for one and
        /// for the other can be told apart.
        /// </summary>
        public static Guid VSPBPumpCurve = new Guid("770F0446-F2DB-464F-9DD1-DBD0291549B2");

        //Moved from ADAPT-Civil Storm
        public static Guid CrossSection = new Guid("BC33F782-B1D9-45C6-92FC-DE30CA9808C5");

        /// <summary>
        /// EditGroup is written without the Edit prefix's usual select or command suffix and is
        /// independent of every EditSelect entry.
        /// </summary>
        public static Guid EditGroup = new Guid("ECE07F17-0C09-41C2-A43C-0D1F376511B5");
        public static Guid DataTable = new Guid("170056FC-E5AB-4ADC-A5FB-588115E85559");
        /// <summary>
        /// PondOutletStructureNodeEQT, ConduitAsCulvertEQT and ConduitAsCulvertOvertoppingWeirEQT
        /// share the EQT suffix but no digits. Each stands only for its own name.
        /// </summary>
        public static Guid PondOutletStructureNodeEQT = new Guid("435A2ECC-2750-43C8-BE7C-AF163823AED4");

        //End of feature tracking fields

        public static Guid ConduitAsCulvertEQT = new Guid("05A7DAE7-FE12-4FD2-B9C6-917A3A13F878");
        public static Guid ConduitAsCulvertOvertoppingWeirEQT = new Guid("9C31396D-456D-4A22-AC3D-13E58595C65F");
        public static Guid Hydrograph = new Guid("1C6A9C91-8AF0-491C-B503-9864E356E766");
        /// <summary>
        /// TraceUpstream and TraceDownstream are opposing entries with independent values. Neither
        /// is derived from the other.
        /// </summary>
        public static Guid TraceUpstream = new Guid("D8F09DF3-6150-438D-9F9E-4A3525519CC1");
        public static Guid TraceDownstream = new Guid("660C24E9-927A-4084-90A2-65F7231437FA");
        public static Guid ObservedData = new Guid("D8E6161F-143C-4BC7-8841-7EDA065EDB16");

        //HAMMER Sync In features
        public static Guid MergeNodesInCloseProximity = new Guid("83EB6A3C-74A3-4F89-ADF0-A705D1E88ECC");

        /// <summary>
        /// UpdateCatchmentsForInlets and UpdateGutterCrossSections are separate values from
        /// MergeNodesInCloseProximity and from each other.
        /// </summary>
        public static Guid UpdateCatchmentsForInlets = new Guid("DB4826EC-275D-4CE5-A10D-F82557A861DA");
        public static Guid UpdateGutterCrossSections = new Guid("83C84B78-507C-4452-8CE5-1BBD0E19E8C5");

        //added for new animation dialog in 10.1
        public static Guid RecordAnimation = new Guid("F721ABA3-9BB8-41DE-AD21-E0D82DFEC23C");
        /// <summary>
        /// VideoPlayer and RecordAnimation above are distinct, so playback and recording are told
        /// apart by Guid.
        /// </summary>
        public static Guid VideoPlayer = new Guid("46B0F843-D9D6-42E5-83CA-5AD378435E27");

        //gutter XS viewer, 10.1
        public static Guid GutterCrossSectionViewer = new Guid("D8816F00-02CD-465A-90DD-39DDF8ACE16D");
        /// <summary>
        /// The three GutterCrossSection_ entries, Rebuild, Navigate and Batch, are separate from
        /// GutterCrossSectionViewer above. Every one of the four names has its own value.
        /// </summary>
        public static Guid GutterCrossSection_Rebuild = new Guid("619F86AC-0844-4CA3-A06E-C5C450BE8EFB");
        public static Guid GutterCrossSection_Navigate = new Guid("54B17766-C508-4823-A54B-A7E8D4B49F6B");
        public static Guid GutterCrossSection_Batch = new Guid("666A3F11-D730-4321-A4F3-0339D073CDB8");

        /// <summary>
        /// ProfileExportToDXF and EngineeringProfileExportToDXF are two distinct export values, and
        /// ExportToShapeFile is a third. No export entry doubles for another.
        /// </summary>
        public static Guid ProfileExportToDXF = new Guid("A3A8FE0A-3C67-4F46-9B4F-8EB25FD28416");
        public static Guid EngineeringProfileExportToDXF = new Guid("D1488696-355B-41BA-AB5D-23C7C2224026");
        public static Guid ExportToShapeFile = new Guid("D42CC225-DE69-4E1E-891B-97D9FA925EE5");

        //5.7 - SCADA Connect FT GUIDs
        public static Guid ToolsSCADAConnect = new Guid("4565f02c-c501-4c77-a8a1-574d2649e592");

        /// <summary>
        /// ScadaInitialSettingsImport, ScadaCalibratorImport and ScadaLog are independent of
        /// ToolsSCADAConnect above, so the tool and its individual actions each have their own
        /// Guid.
        /// </summary>
        public static Guid ScadaInitialSettingsImport = new Guid("50664f12-a3af-4810-984f-28c02999387d");
        /// <summary>
        /// This literal uses the braced form, which Guid(string) accepts and parses to the same
        /// value as the bare digits. Guid.ToString() writes the value back without braces.
        /// </summary>
        public static Guid ScadaCalibratorImport = new Guid("{9b01e43b-09b2-44a7-947c-3f54f8798cb2}");
        public static Guid ScadaLog = new Guid("d1c02d6e-9ac3-4563-9ec2-11b95c91d592");

        //ResultsPublishing
        public static Guid ScadaResultsPublishing = new Guid("0daf6550-96c6-45bd-8bf5-44b12daf1d8f");

        /// <summary>
        /// ScadaAutoCompute and ScadaPublishingOnTimeStepChange are separate from
        /// ScadaResultsPublishing above. Each publishing-related name matches only itself.
        /// </summary>
        public static Guid ScadaAutoCompute = new Guid("d051ce48-27ba-4d55-a0d2-8c4b4c47e036");
        public static Guid ScadaPublishingOnTimeStepChange = new Guid("8fa03db6-e164-4b40-a9c5-1661bcb471d4");

        //HistoricalScadaOverrides
        public static Guid ScadaHistoricalOverridesImport = new Guid("74D05FE7-D8F7-4C71-8525-73BA31BC55D1");

        //ConnectClassic
        public static Guid ScadaConnectClassic_ConnectionManager = new Guid("79a61130-fcd3-4f82-b0ec-05ea548cd1db");

        /// <summary>
        /// The ScadaConnectClassic_ entries hold one value per classic action, from
        /// ConnectionManager through Options. None of them equals a ToolsSCADAConnect or Scada
        /// entry above.
        /// </summary>
        public static Guid ScadaConnectClassic_DataSourceManager = new Guid("6892412f-c095-412a-a2cd-d25e9f8665b4");
        public static Guid ScadaConnectClassic_LoadToCalibratorFieldDataset = new Guid("fea4b794-12eb-442b-9fdd-7fe95b90359d");
        public static Guid ScadaConnectClassic_LoadToInitialSettings = new Guid("48d19fc1-8352-4bcb-ba62-cf53d647b701");
        public static Guid ScadaConnectClassic_LoadToExtendedData = new Guid("3a1f1e37-8496-4801-8bf0-7ce87987fa98");
        public static Guid ScadaConnectClassic_LoadDemandBaseAverageValues = new Guid("c73afb24-dd1c-4eea-ab22-3b8e614bdfa0");
        public static Guid ScadaConnectClassic_DemandInversing = new Guid("15cc7e1b-a3da-4813-b379-f268eec87aec");
        public static Guid ScadaConnectClassic_ViewScadaData = new Guid("7bdd3afa-6c09-4285-af17-a267a47030bf");
        public static Guid ScadaConnectClassic_Options = new Guid("003a1aa4-a48d-4e54-a00b-081c76b9a4cb");

        //5.7 - Scenario Flags
        public static Guid CalcTypeAge = new Guid("e224d402-8553-421b-b15e-ed4ed0cac68f");

        /// <summary>
        /// The CalcType entries give one value per calculation type name, Age, Constituent,
        /// FireFlow, HydraulicsOnly, Trace and Flushing here, with MSX and SCADA analysis types
        /// below. The class does not say which apply to a given scenario.
        /// </summary>
        public static Guid CalcTypeConstituent = new Guid("ab82597b-f120-4e9c-8e0f-70a4e543abff");
        public static Guid CalcTypeFireFlow = new Guid("0cfb6fe5-014a-46af-a830-9a998993d7cf");
        public static Guid CalcTypeHydraulicsOnly = new Guid("24c61024-8474-4249-a234-0739c2924aae");
        public static Guid CalcTypeTrace = new Guid("d956eccf-8a7b-41ed-8c48-e8019cec0b7d");
        public static Guid CalcTypeFlushing = new Guid("d6e31a14-57a4-4899-8271-0228b0acae6c");

        //10.0
        public static Guid CalcTypeMSXAnalysis = new Guid("9c4cf93a-dd63-4fa4-809c-df7bd961385a");
        public static Guid CalcTypeSCADAAnalysis = new Guid("b3e99c21-f4f5-414a-af6b-82080c6299a9");

        //5.7
        public static Guid EpaNetEngine_FrictionMethod_DarcyWeisbach = new Guid("E593AE90-5DAC-4B2E-9CD9-858E8D11090B");
        /// <summary>
        /// The friction-method suffixes recur under three prefixes, EpaNetEngine_FrictionMethod_,
        /// GravityFrictionMethod_ and PressureFrictionMethod_, with different Guids in each. The
        /// prefix, not the suffix, decides which value applies, and Kutters appears only in the
        /// gravity and pressure sets.
        /// </summary>
        public static Guid EpaNetEngine_FrictionMethod_HazenWilliams = new Guid("E2524A80-CB0B-4459-AC9A-9267CFA2A604");
        public static Guid EpaNetEngine_FrictionMethod_Mannings = new Guid("508EB262-550B-4416-9138-074BDB8136B4");
        /// <summary>
        /// The four EpaNetEngine_EngineCompatibility_ entries are distinct values, one per
        /// compatibility name. EpaNetEngine_Duration is yet another value and not part of that set.
        /// </summary>
        public static Guid EpaNetEngine_EngineCompatibility_V8_SS2 = new Guid("C6ED9B42-D401-4DFC-81B7-5C3D18F62E4B");
        public static Guid EpaNetEngine_EngineCompatibility_V8_SS1 = new Guid("793616D3-11CD-463B-9B05-8377FD463655");
        public static Guid EpaNetEngine_EngineCompatibility_EP2_12 = new Guid("37AE3CE1-F8A0-48B4-B919-A7E4F6D0B402");
        public static Guid EpaNetEngine_EngineCompatibility_EP2_10 = new Guid("1FC441EA-EFAC-407A-B65F-6584B5649E46");
        public static Guid EpaNetEngine_Duration = new Guid("FF9250D3-06D4-449B-A912-886524F168F8");

        //5.7 - SWMM RunoffMethodType Enum
        public static Guid RunoffMethodType_NoRunoffMethod = new Guid("40CE4AC1-20F4-4DA7-8110-87D38CE42D86");

        /// <summary>
        /// Every RunoffMethodType_ name has its own value, including NoRunoffMethod, so even the
        /// absence of a runoff method has a Guid of its own rather than sharing one with another
        /// entry.
        /// </summary>
        public static Guid RunoffMethodType_UserDefinedHydrograph = new Guid("139AAB7A-75F9-4673-856D-59A3D1F1A401");
        public static Guid RunoffMethodType_RationalMethod = new Guid("8DB36CE7-64DD-4689-AD19-C4EB04B414D1");
        public static Guid RunoffMethodType_ModifiedRationalMethod = new Guid("5C2EB9EA-A13F-4D50-873C-9E607E1C7A1B");
        public static Guid RunoffMethodType_ModifiedRationalMethodUK = new Guid("8D08524C-DE0F-44C9-B8A0-6AC7CF9D2F58");
        public static Guid RunoffMethodType_EpaSwmmRunoffMethod = new Guid("3EC8951F-B15C-4CFB-B35D-B7BF061B522D");
        public static Guid RunoffMethodType_TimeAreaMethod = new Guid("F64F85BC-C172-44B0-98F1-99824F4E9DAB");
        public static Guid RunoffMethodType_ILSAXMethod = new Guid("D83917B5-1EAE-4378-80FF-2CB6F1AE6331");
        public static Guid RunoffMethodType_RTKUnitHydrographMethod = new Guid("50570FDD-18B9-461C-BBED-C0DB7E6327D9");
        public static Guid RunoffMethodType_ScsUnitHydrographMethod = new Guid("18F0B98B-425E-4A8C-89B2-18FAC23050C0");
        public static Guid RunoffMethodType_GenericUnitHydrograph = new Guid("4086EFDF-A1C6-4CAB-B32C-B88B21D23BA3");

        //5.7 - SWMM FrictionMethod for gravity links
        public static Guid GravityFrictionMethod_Mannings = new Guid("6CBC1CD9-F839-4ADC-8ED6-52610768EEFB");

        /// <summary>
        /// The gravity friction-method entries match the pressure ones below name for name,
        /// Mannings, DarcyWeisbach, HazenWilliams and Kutters, but no value is shared between the
        /// two sets.
        /// </summary>
        public static Guid GravityFrictionMethod_DarcyWeisbach = new Guid("9A7172D7-086D-4082-9AA8-E25420136D06");
        public static Guid GravityFrictionMethod_HazenWilliams = new Guid("2A310822-CB9F-48CC-ABE1-5307E4691F14");
        public static Guid GravityFrictionMethod_Kutters = new Guid("51AAE2C6-125B-4FA6-AC50-38E56F88CFA9");

        //5.7 - SWMM FrictionMethod for pressure links
        public static Guid PressureFrictionMethod_Mannings = new Guid("9004B931-ED7E-413E-BA6B-E4136363965C");

        /// <summary>
        /// The pressure friction-method entries are independent of both the gravity set above and
        /// the EpaNetEngine set. A value from one set never equals one from another.
        /// </summary>
        public static Guid PressureFrictionMethod_DarcyWeisbach = new Guid("175826E7-0CA9-418C-8DE5-D4F847BF1463");
        public static Guid PressureFrictionMethod_HazenWilliams = new Guid("B95D89EB-EF28-4C00-B7B0-A172317DEB15");
        public static Guid PressureFrictionMethod_Kutters = new Guid("EA795BCE-EF3B-4712-A4F0-8E7C9A7AE362");

        //5.7 map model scenario calculation
        public static Guid Duration_LessThanEqualToOneHour = new Guid("E215E08E-E1C1-419D-8560-6FEAFCDFFF61");

        /// <summary>
        /// The Duration_ names describe ranges from one hour to past one hundred years. No method
        /// here assigns a duration to a bucket, so whatever chooses among these fields must apply
        /// the ranges itself. Duration_LessThanEqualTOOneWeek has an uppercase O in TO, and
        /// references must match that spelling.
        /// </summary>
        public static Guid Duration_LessThanEqualToOneDay = new Guid("7A298432-35D2-42F8-8C20-2805BADD5AFC");
        public static Guid Duration_LessThanEqualTOOneWeek = new Guid("434BF17A-B145-4596-AD77-FA1EF9DFD0C6");
        public static Guid Duration_LessThanEqualToOneMonth = new Guid("23940512-AF01-4040-B47B-565C608C16F4");
        public static Guid Duration_GreaterThanOneMonth = new Guid("E88A7636-CBED-4821-A83B-DEFC0CDED7F2");
        public static Guid Duration_LessThanEqualToOneYear = new Guid("65B1E78C-64DF-4BAB-B4AD-86A1E751A348");
        public static Guid Duration_LessThanEqualToTenYears = new Guid("A2EF8BC4-F60A-4FAB-BCEC-A0EEDA5B37CE");
        public static Guid Duration_LessThanEqualToOneHundredYears = new Guid("0054403A-33A8-48D2-A47E-653AB3F68024");
        public static Guid Duration_GreaterThanOneHundredYears = new Guid("07C7D0B4-FEEC-4B74-8BFD-E70566F1309D");

        //5.7 ModelBuilder external database type
        public static Guid ModelBuilder_ExternalDatabaseType_ArcGISGeometricNetwork = new Guid("FAEEC861-5BC5-4A9C-ABFD-FCB5C7FC3157");

        /// <summary>
        /// Each ModelBuilder_ExternalDatabaseType_ entry has its own value, including separate
        /// entries for several format revisions of the same kind of source. The values do not
        /// encode the revision, so each revision is a separate field to reference.
        /// </summary>
        public static Guid ModelBuilder_ExternalDatabaseType_ArcGISGeodatabaseFeatures = new Guid("EE3B6271-11BB-4BE1-8A95-349730E29292");
        public static Guid ModelBuilder_ExternalDatabaseType_ArcGISGeodatabaseShapefiles = new Guid("CF59F605-D323-4D0B-9833-400FBE4D5FA3");
        public static Guid ModelBuilder_ExternalDatabaseType_OleDB = new Guid("EB2FF02A-18BD-4B8A-B8AD-ABECE541D47C");
        public static Guid ModelBuilder_ExternalDatabaseType_Oracle = new Guid("419A21B4-EB24-425F-AAF2-16392926D9E9");
        public static Guid ModelBuilder_ExternalDatabaseType_SQLServer = new Guid("9AA75DDA-817A-445B-9E56-FE7315480CD6");
        public static Guid ModelBuilder_ExternalDatabaseType_dBaseIII = new Guid("8E8852B1-E61D-4297-A489-C3FA5243C9C3");
        public static Guid ModelBuilder_ExternalDatabaseType_dBaseIV = new Guid("F8F1FBB5-E919-4DB2-90BD-110963A16146");
        public static Guid ModelBuilder_ExternalDatabaseType_dBase50 = new Guid("6F297A52-4D82-493D-98C3-1A3F7876E4CF");
        public static Guid ModelBuilder_ExternalDatabaseType_Excel30 = new Guid("84E45F71-DB78-4FEF-A25B-7D5666D1878B");
        public static Guid ModelBuilder_ExternalDatabaseType_Excel40 = new Guid("DAD44ECA-05F5-49E5-ACD6-19CA6C68DE27");
        public static Guid ModelBuilder_ExternalDatabaseType_Excel50 = new Guid("CDB89272-04CF-49DA-A6A8-90A3D5F84E7F");
        public static Guid ModelBuilder_ExternalDatabaseType_Excel80 = new Guid("00D0134F-85E9-4F3F-B837-B34EA4C56B14");
        public static Guid ModelBuilder_ExternalDatabaseType_HTMLExport = new Guid("F21A956F-FFB7-43EC-BEA7-38614144ED0B");
        public static Guid ModelBuilder_ExternalDatabaseType_HTMLImport = new Guid("1529A2EC-5363-4908-8041-D7C39BBF6C75");
        public static Guid ModelBuilder_ExternalDatabaseType_AccessJet2x = new Guid("CC2911F2-6F1E-4C1F-87B1-642BBC4574D1");
        public static Guid ModelBuilder_ExternalDatabaseType_AccessJet3x = new Guid("82A5AB8A-B7F5-4E78-8D24-743B33AD34B0");
        public static Guid ModelBuilder_ExternalDatabaseType_AccessJet4x = new Guid("F159376F-00A5-4397-9F78-E314BD23CCF6");
        public static Guid ModelBuilder_ExternalDatabaseType_ArcGISGeodatabaseCoverages = new Guid("936FE211-053B-409F-AB49-366F7C100440");
        public static Guid ModelBuilder_ExternalDatabaseType_AutoCAD = new Guid("18C02B5B-99C3-4D37-ABE4-A8788F3A86CC");
        public static Guid ModelBuilder_ExternalDatabaseType_Excel120 = new Guid("0EDBF07D-22B6-4359-BD51-54A0E4AE26DB");
        public static Guid ModelBuilder_ExternalDatabaseType_Access2007 = new Guid("A3C4BB17-5EC7-4DE8-89F3-6578814C71FE");
        public static Guid ModelBuilder_ExternalDatabaseType_BentleyMap = new Guid("13C2A61F-E238-4D42-8190-966FC6CEB474");

        //5.7 ModelBuilder commands
        public static Guid ModelBuilder_UsingGISID = new Guid("4344DB8F-9129-4DC1-9B0B-E1A1B60D5B7D");

        /// <summary>
        /// The ModelBuilder command options come in opposing pairs, UsingGISID and Not_UsingGISID,
        /// SyncIn and SyncOut, create nodes and DoNot create nodes, and so on, each side with its
        /// own Guid. The off state of an option thus has a value of its own.
        /// </summary>
        public static Guid ModelBuilder_Not_UsingGISID = new Guid("4A739824-7BB4-463B-9731-669D7FD648FC");
        public static Guid ModelBuilder_SyncIn = new Guid("D7438105-D359-4287-AA0E-097F401AD657");
        public static Guid ModelBuilder_SyncOut = new Guid("6B47DAD6-3993-4433-B5A2-6BFDE727BB0D");
        public static Guid ModelBuilder_CreateNodesIfNoneFoundAtEndPoint = new Guid("EF193455-CCD3-40ED-81D5-DA44A3A5C7DD");
        public static Guid ModelBuilder_DoNot_CreateNodesIfNoneFoundAtEndPoint = new Guid("A1EDEADC-8BD1-4E36-B5E9-8735CC5CC607");
        public static Guid ModelBuilder_EstablishConnectivitySpatially = new Guid("8BB89185-8740-47A7-B912-0BEDCB6C2FC7");
        /// <summary>
        /// This name is written ModelBuilder_DoNot__EstablishConnectivitySpatially with two
        /// underscores. C# resolves fields by exact name, so references must keep both.
        /// </summary>
        public static Guid ModelBuilder_DoNot__EstablishConnectivitySpatially = new Guid("9A15A023-51C3-418E-ACFB-D4991F37FB33");
        public static Guid ModelBuilder_SyncInToNewScenario = new Guid("65F51BA9-A142-49AD-9E4C-6E4C1D1A5FD7");
        public static Guid ModelBuilder_SyncInToExistingScenario = new Guid("00C89169-0A3D-4D62-87CD-D6EC4C44EC25");
        /// <summary>
        /// ModelBuilder_UseSnapshots has no negative partner among these options, unlike the paired
        /// entries above.
        /// </summary>
        public static Guid ModelBuilder_UseSnapshots = new Guid("06F8559E-A03E-4179-92C8-030AE9CCAA56");

        //5.7 SCADA Data Sources
        public static Guid SCADASignalDataSource_Citec = new Guid("836C77DD-9CCF-4951-8496-88F02B95E8EB");

        /// <summary>
        /// The SCADASignalDataSource_ entries give one value per data source name, Citec through
        /// the two OPC variants. The OPC historical and real-time entries are distinct from each
        /// other.
        /// </summary>
        public static Guid SCADASignalDataSource_Database = new Guid("B516C7A1-886A-4C59-A8E0-03DB7975E975");
        public static Guid SCADASignalDataSource_OPCHistorical = new Guid("16FFE0CC-E27F-4EC6-AA6B-E4E8F1FE8F65");
        public static Guid SCADASignalDataSource_OPCRealTime = new Guid("23CB0A9B-14E4-4D68-A87D-8B5ABAAE95FE");

        //5.7 Database SCADA Signals ODBC Drivers
        public static Guid SCADASignalDatabase_Excel30 = new Guid("190AD034-545C-42A5-BD8E-670FF0F9E479");

        /// <summary>
        /// Several SCADASignalDatabase_ names mirror ModelBuilder_ExternalDatabaseType_ names but
        /// hold different values. A database kind therefore has one Guid in each family, and the
        /// two must not be swapped.
        /// </summary>
        public static Guid SCADASignalDatabase_Excel40 = new Guid("81A27CD7-8D8A-4D4E-93B3-CE23B0A4520E");
        public static Guid SCADASignalDatabase_Excel50 = new Guid("16E482E5-216D-4594-B162-4F792E0B6143");
        public static Guid SCADASignalDatabase_Excel80 = new Guid("CFD9DB66-E7FA-4842-B966-666693E6436F");
        public static Guid SCADASignalDatabase_Excel120 = new Guid("BB1C09F9-9D2A-4258-99F3-B30336BA5430");
        public static Guid SCADASignalDatabase_Access20 = new Guid("231345C5-D807-43B1-8B03-2E861FB052C3");
        public static Guid SCADASignalDatabase_Access30 = new Guid("FC9E52B1-81AC-4A79-AF6D-6B889490527C");
        public static Guid SCADASignalDatabase_Access40 = new Guid("C7790DA1-4482-4675-9FCA-79DB4803FD1C");
        public static Guid SCADASignalDatabase_Access120 = new Guid("33A996C4-84CF-4789-AECA-E0E49FDFF148");
        public static Guid SCADASignalDatabase_ODBC = new Guid("9B37DB8F-66DF-4A20-AED5-4E17A1C21AAE");
        public static Guid SCADASignalDatabase_OleDB = new Guid("B9B725F6-6A54-42BB-A1FB-8D4F090483AA");
        public static Guid SCADASignalDatabase_SQLServer = new Guid("BBA47B49-2659-42C4-8863-4E1F9F017893");
        public static Guid SCADASignalDatabase_Oracle = new Guid("0D1A7BAC-2A6F-4959-90F3-5E200F7607BF");

        /// <summary>
        /// The four SewerOPS_ entries are independent values, one per name, unrelated to the Scada
        /// and SCADA entries above.
        /// </summary>
        public static Guid SewerOPS_ControlOverrides = new Guid("782AC274-E30F-4C7C-B245-56A03618B4C4");
        public static Guid SewerOPS_ForecastedRainfall = new Guid("A8C982C2-BEA2-40B6-BF4B-236559D408A8");
        public static Guid SewerOPS_AlertsProcessing = new Guid("8FC4764E-9789-4C81-9EBF-9EB59F134357");
        public static Guid SewerOPS_RDII = new Guid("AB9126B8-0A6F-4CC1-91F2-80F6553F1EB6");

        //10.0
        public static Guid InfoWaterConverter = new Guid("58d274fc-268b-4a81-b9b4-4f24ab07f396");

        /// <summary>
        /// PrintPreparation differs from FilePrintScaled, FilePrintFitToPage and the print preview
        /// entries in the File group. Each print-related name has its own value.
        /// </summary>
        public static Guid PrintPreparation = new Guid("a410865f-e038-425a-84d5-4dd9b71027d4");

        //Cloud Services
        public static Guid BentleyCloudServices_AssociateProject = new Guid("64482983-E3A3-4EF8-A0EF-354A115F8BEE");

        /// <summary>
        /// The cloud services entries, AssociateProject through ProjectOptions, hold one value
        /// each, and associate and disassociate are opposing entries with unrelated digits.
        /// </summary>
        public static Guid BentleyCloudServices_DisassociateProject = new Guid("826526D9-D3EE-4FBD-9E7F-C1CEBB5ABA00");
        public static Guid BentleyCloudServices_PersonalPortal = new Guid("76B5F211-846D-4D25-9D84-D4916A5EF187");
        public static Guid BentleyCloudServices_ProjectPortal = new Guid("BA9F3C6E-8603-42D3-8857-1563FA6562BB");
        public static Guid BentleyCloudServices_ProjectOptions = new Guid("391757A4-E118-47AC-AAD9-885AE6771987");

        //CONNECT
        public static Guid CONNECTAdvisor = new Guid("8016E6E4-8C18-4260-B88B-2B52F1882687");

        /// <summary>
        /// CONNECTExportHDF and CONNECTAdvisor above are separate values and share nothing with the
        /// File export entries.
        /// </summary>
        public static Guid CONNECTExportHDF = new Guid("F865A073-B122-4D71-893B-3FD3B758BDEC");

        //Features tracked for senior management
        //10.1
        public static Guid GeneralEditing = new Guid("E38E3C66-395A-4628-9212-47842C697B35");

        //10.1
        public static Guid SplitPipe = new Guid("E9F20980-D8B5-4079-BA6F-8050A37B9580");

        //10.1
        public static Guid PasteIntoFlexTable = new Guid("58E4A3E2-8684-43CC-8FC5-408BCAC41F84");

        //10.1
        public static Guid FlexTableGlobalEdit = new Guid("ACEC5409-11FE-4D63-BD19-AB577D2E64BF");

        //10.1, batch engines
        public static Guid ModelBuilderBatch = new Guid("18C888A9-D6AB-442F-B951-05C45EB58C64");

        //10.2 DMA
        public static Guid DMA_InitializeBoundaryStatus = new Guid("4FB097A4-EEED-4413-B9F7-60F0CCA3D8C1");

        public static Guid DMA_MergeAdjacentDMA = new Guid("8EC74915-111D-47FC-94BD-0CEC2D40E529");
        public static Guid DMA_SetPipeDMAStatusAssigned = new Guid("0F12241B-4052-42B9-8857-0F26623EABBF");
        public static Guid DMA_SetPIpeDMAStatusBoundaryCandidate = new Guid("CBB911A5-2415-40A4-813C-3EBEE5DAB88B");
        // The element symbology commands of the mapping part (173).
        public static Guid ElementSymbologyZoomToLayer = new Guid("969d1cf7-1b71-4adb-9e06-4ffb1d97426d");
        /// <summary>
        /// The four ElementSymbology entries, ZoomToLayer, SelectAll, SelectByAttribute and
        /// OpenFlexTable, are independent of ViewElementSymbology and of EditSelectAll. Each
        /// symbology command can therefore be told apart by Guid alone.
        /// </summary>
        public static Guid ElementSymbologySelectAll = new Guid("36e21a94-4bd4-477a-8b31-3f8fee6a2c64");
        public static Guid ElementSymbologySelectByAttribute = new Guid("71517bce-08de-4410-85cc-1f06f6dc5a97");
        /// <summary>
        /// ElementSymbologyOpenFlexTable is separate from ViewFlextables, so opening a table from
        /// symbology and opening the table view have different identifiers.
        /// </summary>
        public static Guid ElementSymbologyOpenFlexTable = new Guid("c3561321-b697-42d4-8f12-744e65d08351");
    }
}
