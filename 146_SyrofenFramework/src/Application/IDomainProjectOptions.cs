/*
 * Holds the per-project option values and persists them as attributes through the storage stream
 * interface. These values are the title block text, the date, the element identifier format, the
 * product filter and a custom result file location. ProjectOptionsBase owns the shared values.
 * DomainProjectOptions adds a scenario id, two compute flags and a linked pair of absolute and
 * relative paths to a FLOOD2D project, and GraphicalDomainProjectOptions only adds the graphical
 * marker interface. Write emits the base attributes before the derived ones, and Read consumes
 * them in the same order. Setting the custom location root or format rebuilds
 * CustomResultFileLocation, so after a read the location is derived from those two values rather
 * than taken as stored.
 */
using System;
using System.IO;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Library;

namespace Syrofen.Framework.Application 
{
    /// <summary>
    /// Marks the options of a project that holds a domain data set.
    /// </summary>
    public interface IDomainProjectOptions : IProjectOptions
    {
    }

    /// <summary>
    /// Shared options element, stored with id 2 and format version 1. The Title, Company, Engineer
    /// and Notes getters map an unset (null) value to an empty string, so callers never receive
    /// null from them.
    /// </summary>
    public class ProjectOptionsBase : IStorageElement, IProjectOptions 
    {
        /// <summary>
        /// DateTime.MinValue marks that no date has been set yet; the Date getter replaces it with
        /// the current time on first read.
        /// </summary>
        private DateTime m_date;
        private string m_stringTitle;
        private string m_stringCompany;
        private string m_stringEngineer;
        private string m_stringNotes;
        private ElementIdentifierFormat m_elementIdentifierFormat = ElementIdentifierFormat.LabelOnly;
        private bool m_IsCustomResultFileLocation;
        /// <summary>
        /// Derived value that is rebuilt from the root and format fields whenever either property
        /// is set, so a direct assignment is replaced by the next such set.
        /// </summary>
        private string m_CustomResultFileLocation = string.Empty;
        private string m_CustomResultFileLocationRoot = string.Empty;
        /// <summary>
        /// Must stay non-null, because OnCustomResultFileLocationFormatChange calls IndexOf on it,
        /// which throws on null.
        /// </summary>
        private string m_CustomResultFileLocationFormat = string.Empty;
        private ProductFilterFormat m_productFilterFormat;

        /// <summary>
        /// Because ResetDefaults is virtual, an override such as the one in DomainProjectOptions
        /// also runs here during construction, after the derived field initializers.
        /// </summary>
        public ProjectOptionsBase()
        {
            ResetDefaults();
        }

        /// <summary>
        /// Fallback values that Read uses when the root or format attribute is missing from the
        /// stored element.
        /// </summary>
        private string CustomResultFileLocationRootDefault => string.Empty;

        private string CustomResultFileLocationFormatDefault => string.Empty;


        public DateTime Date
        {
            get
            {
                // The first read after construction or ResetDefaults fixes the date to the current
                // local time, and later reads return that same value. Write reads it too, so
                // saving an unset date stamps the save time.
                if (m_date == DateTime.MinValue)
                    m_date = DateTime.Now;

                return m_date;
            }
            set => m_date = value;
        }

        public string Title
        {
            get
            {
                // A null title, which is the reset state, is reported as an empty string; Company,
                // Engineer and Notes follow the same pattern.
                if (m_stringTitle != null)
                    return m_stringTitle;

                return string.Empty;
            }
            set => m_stringTitle = value;
        }

        public string Company
        {
            get
            {
                if (m_stringCompany != null)
                    return m_stringCompany;

                return string.Empty;
            }
            set => m_stringCompany = value;
        }

        public string Engineer
        {
            get
            {
                if (m_stringEngineer != null)
                    return m_stringEngineer;

                return string.Empty;
            }
            set => m_stringEngineer = value;
        }

        public string Notes
        {
            get
            {
                if (m_stringNotes != null)
                    return m_stringNotes;

                return string.Empty;
            }
            set => m_stringNotes = value;
        }

        public ElementIdentifierFormat ElementIdentifierFormat
        {
            get => m_elementIdentifierFormat;
            set => m_elementIdentifierFormat = value;
        }

        public bool IsCustomResultFileLocation
        {
            get => m_IsCustomResultFileLocation;
            set => m_IsCustomResultFileLocation = value;
        }

        public string CustomResultFileLocation
        {
            get => m_CustomResultFileLocation;
            set => m_CustomResultFileLocation = value;
        }

        public string CustomResultFileLocationRoot
        {
            get => m_CustomResultFileLocationRoot;
            set
            {
                m_CustomResultFileLocationRoot = value;
                // Setting the root reformats with the current format value; if the format is still
                // empty, the derived location becomes empty.
                OnCustomResultFileLocationFormatChange();
            }
        }

        public string CustomResultFileLocationFormat
        {
            get => m_CustomResultFileLocationFormat;
            set
            {
                m_CustomResultFileLocationFormat = value;
                // The location is recomputed on every set, so setting root and format in either
                // order leaves a location that matches both.
                OnCustomResultFileLocationFormatChange();
            }
        }

        public ProductFilterFormat ProductFilterFormat
        {
            get => m_productFilterFormat;
            set => m_productFilterFormat = value;
        }

        /// <summary>
        /// The display label is looked up from TextManager by key on each read.
        /// </summary>
        public string Label => TextManager.Current["projectProperties"];

        public int Id => 2;

        public virtual string Name
        {
            get
            {
                return "ProjectOptions";
            }
        }

        /// <summary>
        /// Version 1 is the layout Write produces. Read only parses attributes when the stored
        /// version is at least 1, so an element stored with version 0 leaves every value as it was.
        /// </summary>
        public virtual int Version => 1;

        public bool LazyRead => false;

        public void PostRead()
        {
        }

        public virtual void Read(IStorageReadStream astream, int aiVersion)
        {
            if (aiVersion >= 1)
            {
                // The stream must be an XmlStorageReadStream, or this cast throws
                // InvalidCastException. The cast reader supplies the calls below that take a
                // fallback value for a missing attribute.
                XmlStorageReadStream xmlreadstream = (XmlStorageReadStream)astream;
                Date = astream.ReadDateTimeAttribute("Date");
                Title = astream.ReadStringAttribute("Title");
                Company = astream.ReadStringAttribute("Company");
                Engineer = astream.ReadStringAttribute("Engineer");
                Notes = astream.ReadStringAttribute("Notes");
                ElementIdentifierFormat = (ElementIdentifierFormat)xmlreadstream.ReadIntAttribute("ElementIdentifierFormat", (int)ElementIdentifierFormat.LabelOnly);
                IsCustomResultFileLocation = xmlreadstream.ReadBooleanAttribute("IsCustomResultFileLocation", false);
                // The location read here is replaced by the next two setters, each of which
                // rebuilds it from root and format; with an empty stored format it ends up empty.
                CustomResultFileLocation = xmlreadstream.ReadStringAttribute("CustomResultFileLocation", string.Empty);
                CustomResultFileLocationRoot = xmlreadstream.ReadStringAttribute("CustomResultFileLocationRoot", CustomResultFileLocationRootDefault);
                CustomResultFileLocationFormat = xmlreadstream.ReadStringAttribute("CustomResultFileLocationFormat", CustomResultFileLocationFormatDefault);
                // The attribute name must match the one Write uses, character for character
                // ("ProdutFitlerFormat"); when the attribute is absent, the filter falls back to
                // ActiveSolver.
                ProductFilterFormat = (ProductFilterFormat)xmlreadstream.ReadIntAttribute("ProdutFitlerFormat", (int)ProductFilterFormat.ActiveSolver);
            }
        }

        /// <summary>
        /// Resets only the date, the four text values and the identifier format; the custom result
        /// location settings and the product filter keep their current values.
        /// </summary>
        public virtual void ResetDefaults()
        {
            m_date = DateTime.MinValue;
            m_stringTitle = null;
            m_stringCompany = null;
            m_stringEngineer = null;
            m_stringNotes = null;
            m_elementIdentifierFormat = ElementIdentifierFormat.LabelOnly;
        }

        public virtual void Write(IStorageWriteStream astream)
        {
            // These attribute names must stay identical to the ones in Read. Write uses the
            // getters, so null texts are written as empty strings and an unset date is written as
            // the current time.
            astream.WriteAttribute("Date", Date);
            astream.WriteAttribute("Title", Title);
            astream.WriteAttribute("Company", Company);
            astream.WriteAttribute("Engineer", Engineer);
            astream.WriteAttribute("Notes", Notes);
            astream.WriteAttribute("ElementIdentifierFormat", (int)ElementIdentifierFormat);
            astream.WriteAttribute("IsCustomResultFileLocation", IsCustomResultFileLocation);
            astream.WriteAttribute("CustomResultFileLocation", CustomResultFileLocation);
            astream.WriteAttribute("CustomResultFileLocationRoot", CustomResultFileLocationRoot);
            astream.WriteAttribute("CustomResultFileLocationFormat", CustomResultFileLocationFormat);
            astream.WriteAttribute("ProdutFitlerFormat", (int)ProductFilterFormat);
        }

        private string Scramble(string password)
        {
            return password;
        }

        private string Unscramble(string password)
        {
            return password;
        }

        // This switches passed in strings of Root Path Token,
        // Project File Name Token, and Project File Directory Token
        // to string format placeholders, so they can be correctly
        // substituted later in custom result file location generation.
        private void OnCustomResultFileLocationFormatChange()
        {

            // The loops work on a copy, so the stored format keeps the user's tokens and only the
            // derived location receives the placeholders.
            string locFormatString = m_CustomResultFileLocationFormat;

            int rootTokenIndex = 0;
            int projectDirectoryTokenIndex = 0;
            int projectNameTokenIndex = 0;

            // Each pass replaces one occurrence and the loop stops when IndexOf returns -1, so
            // every occurrence of the token is replaced; the index starts at 0 only so the loop is
            // entered.
            while (rootTokenIndex > -1)
            {
                rootTokenIndex = locFormatString.IndexOf(ReportOptionsDynamicVariableTokens.RootPath);
                if (rootTokenIndex > -1)
                {
                    locFormatString = locFormatString.Remove(rootTokenIndex, ReportOptionsDynamicVariableTokens.RootPath.Length);
                    locFormatString = locFormatString.Insert(rootTokenIndex, "{0}");
                }
            }

            while (projectDirectoryTokenIndex > -1)
            {
                projectDirectoryTokenIndex = locFormatString.IndexOf(ReportOptionsDynamicVariableTokens.ProjDirectory);
                if (projectDirectoryTokenIndex > -1)
                {
                    locFormatString = locFormatString.Remove(projectDirectoryTokenIndex, ReportOptionsDynamicVariableTokens.ProjDirectory.Length);
                    locFormatString = locFormatString.Insert(projectDirectoryTokenIndex, "{1}");
                }
            }

            while (projectNameTokenIndex > -1)
            {
                projectNameTokenIndex = locFormatString.IndexOf(ReportOptionsDynamicVariableTokens.ProjFileName);
                if (projectNameTokenIndex > -1)
                {
                    locFormatString = locFormatString.Remove(projectNameTokenIndex, ReportOptionsDynamicVariableTokens.ProjFileName.Length);
                    locFormatString = locFormatString.Insert(projectNameTokenIndex, "{2}");
                }
            }

            // Only {0} is filled with the real root. {1} and {2} are filled with the directory and
            // file name tokens themselves, so those tokens remain in the text for later
            // substitution. Example: the RootPath token followed by "\Out\" and the ProjFileName
            // token, with root "D:\R", gives "D:\R\Out\" plus the unchanged ProjFileName token.
            // Any other brace in the format is also parsed by string.Format, and an unmatched one
            // throws FormatException.
            CustomResultFileLocation = string.Format(locFormatString, m_CustomResultFileLocationRoot, ReportOptionsDynamicVariableTokens.ProjDirectory, ReportOptionsDynamicVariableTokens.ProjFileName);

        }
    }

    /// <summary>
    /// Adds an active scenario id, the hydrology and transient initial condition flags, and the
    /// FLOOD2D project reference. That reference is kept as an absolute path and as a path resolved
    /// against the process's current directory.
    /// </summary>
    public class DomainProjectOptions : ProjectOptionsBase, IDomainProjectOptions
    {
        /// <summary>
        /// -1 is the initial value, the reset value and the fallback when the attribute is missing.
        /// </summary>
        private int m_intActiveScenarioId = -1;
        private bool m_boolComputeHydrology = true;
        private bool m_boolComputeTransientInitialConditions = true;
        private string m_FLOOD2DProjectPath = string.Empty;      // Absolute path
        private string m_FLOOD2DProjectRelPath = string.Empty;   // Path relative to project path

        public int ActiveScenarioId {
            get => m_intActiveScenarioId;
            set => m_intActiveScenarioId = value;
        }

        public bool ComputeHydrology {
            get => m_boolComputeHydrology;
            set => m_boolComputeHydrology = value;
        }

        public bool ComputeTransientInitialConditions {
            get => m_boolComputeTransientInitialConditions;
            set => m_boolComputeTransientInitialConditions = value;
        }

        /// <summary>
        /// A null field is reported here as an empty string; the relative path getter does the
        /// same.
        /// </summary>
        public string FLOOD2DProjectPath {
            get
            {
                if (m_FLOOD2DProjectPath != null)
                {
                    return m_FLOOD2DProjectPath;
                }

                return string.Empty;
            }
            set => m_FLOOD2DProjectPath = value;
        }

        public string FLOOD2DProjectRelPath {
            get
            {
                if (m_FLOOD2DProjectRelPath != null)
                {
                    return m_FLOOD2DProjectRelPath;
                }

                return string.Empty;
            }
            set => m_FLOOD2DProjectRelPath = value;
        }

        public override void Read(IStorageReadStream astream, int aiVersion)
        {
            // Base values are read before the derived ones, in the same order Write emits them.
            base.Read(astream, aiVersion);
            XmlStorageReadStream xmlreadstream = (XmlStorageReadStream)astream;

            m_intActiveScenarioId = xmlreadstream.ReadIntAttribute("ActiveScenarioID", -1);
            m_boolComputeHydrology = xmlreadstream.ReadBooleanAttribute("ComputeHydrology", true);
            m_boolComputeTransientInitialConditions = xmlreadstream.ReadBooleanAttribute("ComputeTransientInitialConditions", true);
            m_FLOOD2DProjectPath = xmlreadstream.ReadStringAttribute("FLOOD2DProjectPath");
            m_FLOOD2DProjectRelPath = xmlreadstream.ReadStringAttribute("FLOOD2DProjectRelPath");

            // fill in missing path strings, if necessary
            try
            {
                // A non-empty relative path wins: it is resolved against the current directory and
                // replaces the absolute path only if that file exists. Otherwise, an existing
                // absolute file yields a freshly derived relative path. If neither case applies,
                // both values stay as read. Any exception falls to the catch, which rebuilds the
                // relative path from the stored absolute path without checking that the file
                // exists.
                if ((m_FLOOD2DProjectRelPath != null) && (m_FLOOD2DProjectRelPath.Length > 0))
                {
                    // resolves to the file
                    string absPath = Path.GetFullPath(m_FLOOD2DProjectRelPath);
                    if (File.Exists(absPath))
                    {
                        m_FLOOD2DProjectPath = absPath;
                    }
                }
                else if ((m_FLOOD2DProjectPath != null) && (m_FLOOD2DProjectPath.Length > 0) && File.Exists(m_FLOOD2DProjectPath))
                {
                    // have an absolute path
                    m_FLOOD2DProjectRelPath = DirectoryLibrary.GetRelativePath(m_FLOOD2DProjectPath, System.IO.Directory.GetCurrentDirectory(), Path.DirectorySeparatorChar);
                }
            }
            catch
            {
                // shouldn't generally get here, but sometimes when files get removed, might as well not lose the reference
                m_FLOOD2DProjectRelPath = DirectoryLibrary.GetRelativePath(m_FLOOD2DProjectPath, System.IO.Directory.GetCurrentDirectory(), Path.DirectorySeparatorChar);
            }
        }

        /// <summary>
        /// As in the base reset, the FLOOD2D paths keep their current values.
        /// </summary>
        public override void ResetDefaults()
        {
            base.ResetDefaults();

            m_intActiveScenarioId = -1;
            m_boolComputeHydrology = true;
            m_boolComputeTransientInitialConditions = true;
        }

        public override void Write(IStorageWriteStream astream)
        {
            base.Write(astream);

            // The raw fields are written here, not the getters that map null to an empty string.
            astream.WriteAttribute("ActiveScenarioID", m_intActiveScenarioId);
            astream.WriteAttribute("ComputeHydrology", m_boolComputeHydrology);
            astream.WriteAttribute("ComputeTransientInitialConditions", m_boolComputeTransientInitialConditions);
            astream.WriteAttribute("FLOOD2DProjectPath", m_FLOOD2DProjectPath);
            astream.WriteAttribute("FLOOD2DProjectRelPath", m_FLOOD2DProjectRelPath);
        }
    }
    /// <summary>
    /// Adds only the IGraphicalProjectOptions marker; the three overrides delegate to
    /// DomainProjectOptions, so its storage layout and defaults are the same.
    /// </summary>
    public class GraphicalDomainProjectOptions : DomainProjectOptions, IGraphicalProjectOptions
    {

        public override void Read(IStorageReadStream astream, int aiVersion)
        {
            base.Read(astream, aiVersion);
        }


        public override void ResetDefaults()
        {
            base.ResetDefaults();
        }

        public override void Write(IStorageWriteStream astream)
        {
            base.Write(astream);
        }
    }
}
