/*
 * Base class for report sections. It holds each section's settings, cancellation flag, progress
 * event and the state it uses to turn field values into display text. Subclasses implement
 * generation and call the protected helpers: GetDisplayValue dispatches to the domain-based or
 * position-based formatter, and GetDisplayValueAt formats table columns, with each resolving
 * choice fields through one shared cache in ChoiceFields. SetActiveScenarioID and
 * RestoreActiveScenarioID are meant to bracket work that must run against the report generator's
 * scenario. GetControlWidth estimates a column width by measuring a sample string.
 */
namespace Syrofen.Framework.Windows.Forms.Reporting.Support
{
    #region Using Directives

#pragma warning disable 0105
    using System.Collections;
    using System.Drawing;
    using System.Globalization;
    using System.Reflection;

    using Syrofen.Domain;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.EditorModel;
    using Syrofen.Framework.Support;
    using Syrofen.Framework.Windows.Forms.Support;
    using Syrofen.Support.Support;

    #endregion

    ///<summary>Base class for all report sections.</summary>
    public abstract class ReportSectionBase : IReportSection
    {
        #region Private Fields

        /// <summary>The name of the section.</summary>
        private string m_stringName;

        /// <summary>The label of the section.</summary>
        private string m_stringLabel;

        /// <summary>The instance of the report generator hosting the section.</summary>
        private IReportGenerator m_reportGenerator;

        /// <summary>The list ( an IList ) of fields to include in the section.</summary>
        private IList m_listFieldDefinitions;

        /// <summary>The element ID.</summary>
        private int m_intElementId;

        /// <summary>Whether the section supports regeneration.</summary>
        private bool m_boolSupportsRegeneration;

        /// <summary>The type of section: Table, Properties, etc.</summary>
        private ReportSectionType m_reportSectionType;

        /// <summary>Whether to force a page break after this section.</summary>
        private bool m_boolAddPageBreak;

        /// <summary>Whether the section uses positions.</summary>
        private bool m_boolUsePosition;

        /// <summary>Whether the page layout should have a group header.</summary>
        private bool m_boolUseGroupHeader;

        /// <summary>Whether the section was canceled.</summary>
        private bool m_boolIsCancelled;

        /// <summary>Whether we should use the ElementID from the GroupSection rather than from the ReportSection.</summary>
        private bool m_boolUseGeneratorElementId;

        /// <summary>
        /// Whether to use bookmarks with this section.
        /// </summary>
        private bool m_boolUseBookmark;

        /// <summary>
        /// Whether to use custom bookmark in this section.
        /// </summary>
        private bool m_boolUseCustomBookmark;

        /// <summary>
        /// Bookmark label for custom bookmark use in this section.
        /// </summary>
        private string m_stringCustomBookmarkLabel = string.Empty;

        /// <summary>The domain dataset.</summary>
        private IDomainDataSet m_domainDataSet;

        /// <summary>The current active ScenarioID.</summary>
        private int m_intActiveScenarioID;

        /// <summary>Whether the form should indent.</summary>
        private bool m_boolIndented;
        /// <summary>
        /// Indent amount, stored next to the Indented flag; this class only stores it and exposes
        /// it through Indent.
        /// </summary>
        private int m_intIndent;

        /// <summary>Whether we should use the conservative column widths algorithm.</summary>
        private bool m_boolUseConservativeColumnWidths;

        /// <summary>
        /// Localized text returned for an empty reference, such as a null object reference or a
        /// null value in a multi-element choice column. It is looked up once per instance, when the
        /// instance is created.
        /// </summary>
        private readonly string NONESELECTED = TextManager.Current["hfwfda.NoneSelected"];
        /// <summary>
        /// Localized text returned when a choice lookup has no match, or when a cached choice field
        /// is given a null value.
        /// </summary>
        private readonly string NONE = TextManager.Current["noneWithBrackets"];

        #endregion

        #region Constructors

        /// <summary>Default constructor.</summary>
        public ReportSectionBase(string name, string label, IReportGenerator generator)
        {
            // Only the name, label and generator come from the constructor. Every other setting
            // keeps its field default (false, zero, null, or empty for the custom bookmark label)
            // until a caller sets it, except the group header.
            m_stringName = name;
            m_stringLabel = label;
            m_reportGenerator = generator;
            UseGroupHeader = true; //Group Header on by default.
        }

        #endregion

        #region Public Methods

        /// <summary>Generates the section.</summary>
        public abstract bool GenerateSection(params object[] args);

        ///<summary>Generates the section.</summary>
        public abstract bool RegenerateSection(params object[] args);

        ///<summary>Acts as a dispose when the user cancels the report.</summary>
        public virtual void Dispose()
        {
        }

        ///<summary>Cancels the report.</summary>
        public virtual void Cancel()
        {
            // Nothing in this class clears the flag, and the field is private, so once a section
            // instance is cancelled it stays cancelled; subclasses read it through IsCancelled.
            m_boolIsCancelled = true;
        }

        #endregion

        #region Public properties

        /// <summary>The name of the section.</summary>
        public string Name
        {
            get { return m_stringName; }
        }

        ///<summary>Gets the Label of the section</summary>
        public string Label
        {
            get { return m_stringLabel; }
            set { m_stringLabel = value; }
        }

        /// <summary>The instance of the report generator hosting the section.</summary>
        public IReportGenerator ReportGenerator
        {
            get { return m_reportGenerator; }
        }

        /// <summary>The list ( an IList ) of fields to include in the section.</summary>
        public IList FieldDefinitions
        {
            get
            {
                // The list is created on first access, so callers always get a list to add to and
                // never null.
                if ( m_listFieldDefinitions == null )
                {
                    m_listFieldDefinitions = new ArrayList();
                }
                return m_listFieldDefinitions;
            }
        }

        /// <summary>Whether the section supports regeneration.</summary>
        public bool SupportsRegeneration
        {
            get { return m_boolSupportsRegeneration; }
            set { m_boolSupportsRegeneration = value; }
        }

        /// <summary>The type of section: Table, Properties, etc.</summary>
        public ReportSectionType ReportSectionType
        {
            get { return m_reportSectionType; }
            set { m_reportSectionType = value; }
        }

        /// <summary>Whether to force a page break after this section.</summary>
        public bool AddPageBreak
        {
            get { return m_boolAddPageBreak; }
            set { m_boolAddPageBreak = value; }
        }

        /// <summary>Whether the section uses positions.</summary>
        public bool UsePosition
        {
            get { return m_boolUsePosition; }
            set { m_boolUsePosition = value; }
        }

        ///<summary>The object created by the section.</summary>
        public abstract object Section { get;}

        ///<summary>Whether the page layout should have a group header.</summary>
        public bool UseGroupHeader
        {
            get { return m_boolUseGroupHeader; }
            set { m_boolUseGroupHeader = value; }
        }

        ///<summary>Whether the section is valid.</summary>
        public abstract bool IsValid { get;}

        ///<summary>Whether the section was cancelled.</summary>
        public bool IsCancelled
        {
            get { return m_boolIsCancelled; }
        }

        /// <summary>
        ///  Whether we should use the ElementID from the GroupSection rather than from the ReportSection.
        /// </summary>
        public bool UseGeneratorElementId
        {
            get { return m_boolUseGeneratorElementId; }
            set { m_boolUseGeneratorElementId = value; }
        }

        /// <summary>
        /// Whether to use bookmarks with this section.
        /// </summary>
        public bool UseBookmark
        {
            get { return m_boolUseBookmark; }
            set { m_boolUseBookmark = value; }
        }

        /// <summary>
        /// Whether to use custom bookmark in this section.
        /// </summary>
        public bool UseCustomBookmark
        {
            get { return m_boolUseCustomBookmark; }
            set { m_boolUseCustomBookmark = value; }
        }

        /// <summary>
        /// Bookmark label for custom bookmark use in this section.
        /// </summary>
        public string CustomBookmarkLabel
        {
            get { return m_stringCustomBookmarkLabel; }
            set { m_stringCustomBookmarkLabel = value; }
        }

        /// <summary>Whether the form should indent.</summary>
        public bool Indented
        {
            get { return m_boolIndented; }
            set { m_boolIndented = value; }
        }

        /// <summary>
        /// Plain storage; no method in this class reads the value.
        /// </summary>
        public int Indent
        {
            get { return m_intIndent; }
            set { m_intIndent = value; }
        }

        /// <summary>Whether we should use the conservative column widths algorithm.</summary>
        public bool UseConservativeColumnWidths
        {
            get { return m_boolUseConservativeColumnWidths; }
            set { m_boolUseConservativeColumnWidths = value; }
        }

        /// <summary>
        /// SetTag and Tag are only stored here; no code in this class reads them.
        /// </summary>
        public bool SetTag { get; set; }

        public string Tag { get; set; }

        #endregion

        #region Public Events

        ///<summary>Notified when progress has been updated.</summary>
        public event ReportProgressUpdatedDelegate ReportProgressUpdated;

        #endregion

        #region Protected Methods

        ///<summary>Base Class method to fully reset the section's current internal state.</summary>
        protected virtual void ResetSection()
        {
        }

        ///<summary>Gets the display vlaue for a field.</summary>
        protected virtual object GetDisplayValue(IFieldDefinition fd, int id)
        {
            // Domain field definitions are formatted by id only outside table sections. Table
            // sections, and any field that is not a domain field, take the position-based path.
            if (!IsTableSection && fd is IDomainFieldDefinition)
            {
                return GetDomainDisplayValue((IDomainFieldDefinition)fd, id);
            }
            // Any field that reaches this line must implement IPositioningFieldDefinition, or the
            // cast throws InvalidCastException.
            return GetDisplayValue((IPositioningFieldDefinition)fd, id);
        }

        /// <summary>Gets the display value for a column at a specified position.</summary>
        protected object GetDisplayValueAt(ColumnDefinition cd, int position, IFieldDefinition countFD)
        {
            object value;
            // Each data type gets its own formatting. Several branches return early, which skips
            // the null, NaN and empty-string handling at the end. All other branches leave the
            // result in value for those final checks.
            switch (cd.FieldDataType)
            {
                case FieldDataType.Collection:
                    if (cd.FieldDefinition is ICollectionFieldDefinition)
                    {
                        // The count stays 0 when there is no count field and the definition is not
                        // a CollectionDomainFieldDefinition, so the text then reports zero
                        // elements.
                        int intCount = 0;

                        // if there is a Count Field Definition, use it to build this display value.
                        if (countFD != null)
                        {
                            // The count field is read at the same row position and unboxed
                            // straight to int, so its values must be boxed ints. For example, a
                            // value of 3 at position 5 makes row 5 show the collection text with
                            // "3".
                            intCount = (int)((IPositioningFieldDefinition)countFD).GetValueAt(position);
                        }

                        //otherwise, if the FieldDefinition is a CollectionDomainFieldDefinition, use that to get the intCount.
                        else if (countFD == null && cd.FieldDefinition is CollectionDomainFieldDefinition)
                        {
                            intCount = ((CollectionDomainFieldDefinition)cd.FieldDefinition).CollectionCountAt(position);
                        }

                        // The count is formatted with the invariant culture before it is passed as
                        // the parameter of the localized collection text.
                        return TextManager.Current["CollectionWithCountParameter", intCount.ToString(CultureInfo.InvariantCulture)];
                    }
                    else
                    {
                        value = cd.GetValueAt(position);
                    }
                    break;

                case FieldDataType.ObjectReference:
                    // A null reference returns the none-selected text at once, so it never reaches
                    // the blank-space handling below.
                    if (cd.GetValueAt(position) == null)
                    {
                        return NONESELECTED;
                    }
                    else if (cd.FieldDefinition is IChoiceFieldDefinition)
                    {
                        value = GetStringForValueAt(cd.GetValueAt(position), (IChoiceFieldDefinition)cd.FieldDefinition, position);
                    }
                    else
                    {
                        value = cd.GetValueAt(position);
                    }
                    break;

                case FieldDataType.Referenced:
                case FieldDataType.ObjectIDReferenceCollection:
                    // Multi-element choice columns can give back text that is already resolved.
                    // Strings pass through unchanged here, and only other values are looked up in
                    // the choices.
                    if (cd.FieldDefinition is IChoiceFieldDefinition && cd is MultiElementDomainColumnDefinition)
                    {
                        value = cd.GetValueAt(position);
                        if (value == null)
                        {
                            value = NONESELECTED;
                        }
                        else
                        {
                            if (!(value is string))
                            {
                                value = GetStringForValueAt(cd.GetValueAt(position), (IChoiceFieldDefinition)cd.FieldDefinition, position);
                            }
                        }
                    }
                    else if (cd.FieldDefinition is IChoiceFieldDefinition)
                    {
                        // A plain choice column is looked up even when its value is null.
                        // GetStringForValueAt then gives the no-match text instead of the
                        // none-selected text.
                        value = GetStringForValueAt(cd.GetValueAt(position), (IChoiceFieldDefinition)cd.FieldDefinition, position);
                    }
                    else if (cd.GetValueAt(position) == null)
                    {
                        // Only non-choice columns reach this null check, so for them a missing
                        // reference shows as none selected.
                        return NONESELECTED;
                    }
                    else
                    {
                        value = cd.GetValueAt(position);
                    }
                    break;

                case FieldDataType.DateTime:
                    // The raw value is unboxed as DateTime for the three known formats, so these
                    // columns must hold a DateTime at every position. The Date and Time formats
                    // follow the current culture's short date and long time patterns.
                    if (cd.FieldDefinition is IDateTimeFieldDefinition)
                    {
                        switch (((IDateTimeFieldDefinition)cd.FieldDefinition).Format)
                        {
                            case DateTimeFormat.Date:
                                value = ((System.DateTime)cd.GetValueAt(position)).ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                                break;

                            case DateTimeFormat.Time:
                                value = ((System.DateTime)cd.GetValueAt(position)).ToString(CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern);
                                break;

                            case DateTimeFormat.Custom:
                                // The custom format string comes from the field definition, so
                                // every row of the column uses the same pattern.
                                value = ((System.DateTime)cd.GetValueAt(position)).ToString(((IDateTimeFieldDefinition)cd.FieldDefinition).CustomFormat);
                                break;

                            default:
                                value = cd.GetValueAt(position);
                                break;
                        }
                    }

                    else
                    {
                        value = cd.GetValueAt(position);
                    }
                    break;

                case FieldDataType.Boolean:

                    // A bool, or text that parses as a bool, gives the localized "True" or
                    // "False". Other values, including null, go through the checks below.
                    value = cd.GetValueAt(position);
                    if (value is bool)
                    {
                        return TextManager.Current[(bool)value ? "True" : "False"];
                    }

                    bool dummy;
                    if (value != null && bool.TryParse(value.ToString(), out dummy))
                    {
                        return TextManager.Current[dummy ? "True" : "False"];
                    }

                    // A value that is neither a bool nor bool text stays as it is, and the shared
                    // checks below then turn null or empty text into a single space.
                    break;

                default:
                    // This branch differs from the Referenced case: here a non-empty string is
                    // looked up as a choice value too. An empty string is kept as it is and later
                    // becomes a single space.
                    if (cd.FieldDefinition is IChoiceFieldDefinition && cd is MultiElementDomainColumnDefinition)
                    {
                        value = cd.GetValueAt(position);
                        if (value == null)
                        {
                            value = NONESELECTED;
                        }
                        else
                        {
                            if (!(value is string))
                            {
                                value = GetStringForValueAt(cd.GetValueAt(position), (IChoiceFieldDefinition)cd.FieldDefinition, position);
                            }
                            else
                            {
                                if ((string)value != string.Empty)
                                {
                                    value = GetStringForValueAt(cd.GetValueAt(position), (IChoiceFieldDefinition)cd.FieldDefinition, position);
                                }
                            }
                        }
                    }

                    //column or collection column definition
                    else if (cd.FieldDefinition is IChoiceFieldDefinition)
                    {
                        // A plain choice column or collection column shows the display member of
                        // the matching choice, or the no-match text.
                        value = GetStringForValueAt(cd.GetValueAt(position), (IChoiceFieldDefinition)cd.FieldDefinition, position);
                    }
                    else if (cd.FieldDefinition is IColorFieldDefinition)
                    {
                        // The empty string is turned into a single space by the check near the end
                        // of this method.
                        value = string.Empty; //firefox printing makes areas with this string look bold
                    }
                    else
                    {
                        value = cd.GetValueAt(position);
                    }
                    break;
            }

            // A single space rather than an empty string is returned for missing values, so every
            // cell gets some content.
            if (value == null)
            {
                return " ";
            }

            if (value != null)
            {
                // A value whose text equals the invariant rendering of double.NaN ("NaN") is shown
                // as the localized no-data text instead.
                if (value.ToString() == double.NaN.ToString(CultureInfo.InvariantCulture))
                {
                    value = TextManager.Current["NoDataAvailable_ShortText"];
                }
            }

            // Values whose text is empty, such as the color column's empty string, are also
            // replaced by a single space.
            if (string.IsNullOrEmpty(value.ToString()))
            {
                value = " ";
            }

            // The result is returned as an object, so non-string values such as numbers reach the
            // caller unformatted.
            return value;
        }

        ///<summary>Gets the wdith of a Column, Row-header of Property Cell.</summary>
        ///<param name="measureStringDelegate">Measures a string in the font of the Control.</param>
        ///<param name="awidthInCharacters">The Column, Row-header, of property cell with.</param>
        ///<param name="afont">The font of the Control.</param>
        protected virtual float GetControlWidth(MeasureStringDelegate measureStringDelegate, int pixelWidth, int awidthInCharacters, Font afont)
        {
            // The width is found by measuring a sample string in the control's font, dividing by
            // its length to get an average character width, and multiplying that by the requested
            // number of characters. The pixelWidth argument is not used here.
            string roughSampleString = string.Empty;

            if (!UseConservativeColumnWidths)
            {
                // In the normal mode the sample is a row of 'w' characters. For example, if 10 of
                // them measure 120 wide, each counts as 12, and 10 characters give a width of 120.
                roughSampleString = new string('w', awidthInCharacters);
            }
            else
            {
                // In the conservative mode the sample is a localized string with a mix of
                // characters, so the average comes from that mix. For example, if it held 60
                // characters and measured 300 wide, each would count as 5.
                roughSampleString = TextManager.Current["AllCharactersMeasurementSampler"];
            }

            SizeF sizef = measureStringDelegate(roughSampleString, afont);
            // Dividing by the sample length gives the average width of one character in this font.
            float x = sizef.Width / roughSampleString.Length;
            float b = awidthInCharacters * x;
            if (UseConservativeColumnWidths)
            {
                // The conservative result gets a fixed 8 units of padding. Continuing the example
                // of 5 per character, 12 characters give 60 + 8 = 68.
                b = b + 8.0f;
            }
            return b;
        }

        /// <summary>Returns a display value for the given IDomainFieldDefinition.</summary>
        protected object GetDomainDisplayValue(IDomainFieldDefinition fd,
                                               int id)
        {
            // When positions are in use, the domain field is formatted as a positioning field,
            // with id used as the index, so it must also implement IPositioningFieldDefinition.
            if (UsePosition)
            {
                return GetDisplayValue((IPositioningFieldDefinition)fd, id);
            }

            object value;
            // Unlike the table path, any data type not listed below returns a single space at
            // once. Choice lookups here go through GetStringForValue, which can ask a domain field
            // for its choices by id.
            switch (fd.FieldDataType)
            {
                case FieldDataType.Collection:
                    // A collection returns its raw value here, not the collection-with-count text
                    // that the table path builds.
                    value = fd.GetValue(id);
                    break;

                // Here false also becomes localized text, as in the position-based table path.
                case FieldDataType.Boolean:
                    value = fd.GetValue(id);
                    // A bool becomes the localized True or False text. Any other value, including
                    // null, goes to the final checks as it is.
                    if (value != null && value is bool)
                    {
                        value = TextManager.Current[(bool)value == true ?
                                                    "True" : "False"];
                    }
                    break;

                case FieldDataType.DateTime:
                    if (fd is IDateTimeFieldDefinition)
                    {
                        switch (((IDateTimeFieldDefinition)fd).Format)
                        {
                            case DateTimeFormat.Date:
                                value = ((System.DateTime)fd.GetValue(id)).ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                                break;

                            case DateTimeFormat.Time:
                                value = ((System.DateTime)fd.GetValue(id)).ToString(CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern);
                                break;

                            case DateTimeFormat.Custom:
                                value = ((System.DateTime)fd.GetValue(id)).ToString(((IDateTimeFieldDefinition)fd).CustomFormat);
                                break;
                            default:
                                value = fd.GetValue(id);
                                break;
                        }
                    }
                    else
                    {
                        value = fd.GetValue(id);
                    }
                    break;

                case FieldDataType.ObjectReference:
                case FieldDataType.Referenced:
                case FieldDataType.ObjectIDReferenceCollection:
                    // All three reference kinds share one rule here: a null value returns the
                    // none-selected text before any choice lookup.
                    if (fd.GetValue(id) == null)
                    {
                        return NONESELECTED;
                    }
                    else if (fd is IChoiceFieldDefinition)
                    {
                        value = GetStringForValue(fd.GetValue(id), (IChoiceFieldDefinition)fd, id);
                    }
                    else
                    {
                        value = fd.GetValue(id);
                    }
                    break;

                case FieldDataType.Integer:
                case FieldDataType.LongText:
                    // Integer and long text fields can be choice fields, so their stored value is
                    // mapped to the matching choice's display text.
                    if (fd is IChoiceFieldDefinition)
                    {
                        value = GetStringForValue(fd.GetValue(id), (IChoiceFieldDefinition)fd, id);
                    }
                    else
                    {
                        value = fd.GetValue(id);
                    }
                    break;

                case FieldDataType.Real:
                    value = fd.GetValue(id);
                    break;
                // Data types without a case here, such as color, show as a single space.
                default:
                    return " ";
            }

            // This path has no empty-string check, so an empty string value is returned as it is,
            // unlike in GetDisplayValueAt.
            if (value == null)
            {
                return " ";
            }

            if (value != null)
            {
                if (value.ToString() == double.NaN.ToString(CultureInfo.InvariantCulture))
                {
                    value = TextManager.Current["NoDataAvailable_ShortText"];
                }
            }

            // Non-string values are returned unformatted, so numbers keep their type for the
            // caller.
            return value;
        }

        /// <summary>Returns a display value for the given IPositioningFieldDefinition.</summary>
        protected object GetDisplayValue(IPositioningFieldDefinition pfd,
                                         int aintIndex)
        {
            // This is the position-based formatter, used for table sections and whenever
            // UsePosition is set. Unlike the other two formatters, it always returns a string.
            object value;
            switch (pfd.FieldDataType)
            {
                case FieldDataType.Collection:
                    if (pfd is ICollectionFieldDefinition)
                    {
                        // No count is read on this path, so the collection text always reports
                        // zero elements.
                        int intCount = 0;
                        // creat a string of the form Collection (x elements) to show the number of children.

                        return TextManager.Current["CollectionWithCountParameter", intCount.ToString(CultureInfo.InvariantCulture)];
                    }
                    else
                    {
                        value = pfd.GetValueAt(aintIndex);
                    }
                    break;

                case FieldDataType.ObjectReference:
                    if (pfd.GetValueAt(aintIndex) == null)
                    {
                        return NONESELECTED;
                    }
                    else if (pfd is IChoiceFieldDefinition)
                    {
                        value = GetStringForValueAt(pfd.GetValueAt(aintIndex), (IChoiceFieldDefinition)pfd, aintIndex);
                    }
                    else
                    {
                        value = pfd.GetValueAt(aintIndex);
                    }
                    break;

                case FieldDataType.Referenced:
                case FieldDataType.ObjectIDReferenceCollection:
                    // Choice fields are looked up before the null check, so for them a null value
                    // gives the no-match text instead of the none-selected text.
                    if (pfd is IChoiceFieldDefinition)
                    {
                        value = GetStringForValueAt(pfd.GetValueAt(aintIndex), (IChoiceFieldDefinition)pfd, aintIndex);
                    }
                    else if (pfd.GetValueAt(aintIndex) == null)
                    {
                        return NONESELECTED;
                    }
                    else
                    {
                        value = pfd.GetValueAt(aintIndex);
                    }
                    break;

                case FieldDataType.DateTime:
                    if (pfd is IDateTimeFieldDefinition)
                    {
                        switch (((IDateTimeFieldDefinition)pfd).Format)
                        {
                            case DateTimeFormat.Date:
                                value = ((System.DateTime)pfd.GetValueAt(aintIndex)).ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                                break;

                            case DateTimeFormat.Time:
                                value = ((System.DateTime)pfd.GetValueAt(aintIndex)).ToString(CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern);
                                break;

                            case DateTimeFormat.Custom:
                                value = ((System.DateTime)pfd.GetValueAt(aintIndex)).ToString(((IDateTimeFieldDefinition)pfd).CustomFormat);
                                break;
                            default:
                                value = pfd.GetValueAt(aintIndex);
                                break;
                        }
                    } //end if
                    else
                    {
                        value = pfd.GetValueAt(aintIndex);
                    }
                    break;

                default:
                    if (pfd is IChoiceFieldDefinition)
                    {
                        value = GetStringForValueAt(pfd.GetValueAt(aintIndex), (IChoiceFieldDefinition)pfd, aintIndex);
                    }
                    else
                    {
                        value = pfd.GetValueAt(aintIndex);
                    }
                    break;
            }

            // A null value becomes a single space. An empty string is not blanked here and comes
            // back as an empty string.
            if (value == null)
            {
                return " ";
            }

            if (value != null)
            {
                if (value.ToString() == double.NaN.ToString(CultureInfo.InvariantCulture))
                {
                    value = TextManager.Current["NoDataAvailable_ShortText"];
                }
            }

            // The result is converted to text, so numbers come back in the current culture's
            // default format.
            return value.ToString();
        }

        ///<summary>
        /// Fires the ProgressUpdated event.
        /// </summary>
        protected void OnReportProgressUpdated(ReportProgressEventArgs e)
        {
            // The null check skips the call when no handler is subscribed.
            if (ReportProgressUpdated != null)
            {
                ReportProgressUpdated(e);
            }
        }

        protected void OnReportProgressUpdated(string progressDescription, int percentComplete)
        {
            if (ReportProgressUpdated != null)
            {
                ReportProgressUpdated(new ReportProgressEventArgs(progressDescription, percentComplete));
            }
        }

        protected void OnReportProgressUpdated(int percentComplete)
        {
            if (ReportProgressUpdated != null)
            {
                // This overload uses the section's Label as the progress description, so a
                // progress message names the section without the caller passing text.
                ReportProgressUpdated(new ReportProgressEventArgs(Label, percentComplete));
            }
        }

        ///<summary>
        /// Fires the event to notify external observers that the report progress has been updated. Empty event for unknown number of steps.
        /// </summary>
        private void OnReportProgressUpdated2()
        {
            if (ReportProgressUpdated != null)
            {
                ReportProgressUpdated(null);
            }
        }

        /// <summary>Sets the Active Scenario ID to the Report ScenarioID.</summary>
        protected void SetActiveScenarioID()
        {
            // The report runs against the generator's scenario. Whatever scenario is active now is
            // saved in m_intActiveScenarioID so that RestoreActiveScenarioID can put it back
            // afterwards.
            if (DomainDataSet != null)
            {
                // The switch happens only for a positive id that exists in the data set. Otherwise
                // the saved id is left unchanged.
                if (ReportGenerator.ScenarioId > 0 &&
                    DomainDataSet.Exists(ReportGenerator.ScenarioId))
                {
                    if (DomainDataSet.ModelingElementType(ReportGenerator.ScenarioId)
                        == ModelingElementType.Scenario)
                    {
                        // The save must happen before the switch. Calling this twice without a
                        // restore in between would save the report's own scenario and lose the
                        // original one.
                        m_intActiveScenarioID = DomainDataSet.ScenarioManager.ActiveScenarioID;
                        DomainDataSet.ScenarioManager.ActiveScenarioID = ReportGenerator.ScenarioId;
                    }
                    else
                    {
                        // The id names an element that is not a scenario, so nothing is switched,
                        // and the zero makes the later restore do nothing.
                        m_intActiveScenarioID = 0;
                    }
                }
            }
            else
            {
                // Without a data set there is no scenario to switch, so the saved id is cleared.
                m_intActiveScenarioID = 0;
            }
        }

        /// <summary>Sets the Active Scenario ID back to its origional value.</summary>
        protected void RestoreActiveScenarioID()
        {
            // The saved scenario is made active again only if it is positive and still exists.
            if (DomainDataSet != null)
            {
                if (ActiveScenarioID > 0 &&
                    DomainDataSet.Exists(ActiveScenarioID))
                {
                    DomainDataSet.ScenarioManager.ActiveScenarioID = ActiveScenarioID;
                }
            }
            // The saved id is cleared every time, so a second restore call does nothing.
            m_intActiveScenarioID = 0;
        }

        #endregion

        #region Protected Properties

        /// <summary>
        /// Element id of the section; this class only stores it for subclasses.
        /// </summary>
        protected int ElementId
        {
            get { return m_intElementId; }
            set { m_intElementId = value; }
        }

        /// <summary>IDictionary of IChoiceFieldDefinition to a Hashtable of value and display text.</summary>
        IDictionary m_choiceFields;

        /// <summary>IDictionary of IChoiceFieldDefinition to a Hashtable of value and display text.</summary>
        protected IDictionary ChoiceFields
        {
            get
            {
                // The cache maps each choice field definition to a Hashtable that links a stored
                // value to its display text. It is created on first use, and this class only ever
                // adds to it.
                if ( m_choiceFields == null )
                {
                    m_choiceFields = new Hashtable();
                }
                return m_choiceFields;
            }
        }

        protected bool IsTableSection
        {
            // This property decides which path GetDisplayValue takes and how GetStringForValue
            // fetches its choices.
            get { return (ReportSectionType == ReportSectionType.Table); }
        }

        protected IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
            set { m_domainDataSet = value; }
        }

        /// <summary>ScenarioID the Report should use.</summary>
        protected int ActiveScenarioID
        {
            get { return m_intActiveScenarioID; }
        }

        #endregion

        #region Private Methods

        ///<summary>Gets the display value from the ChoiceFieldDefinition at that position.</summary>
        private string GetStringForValue(object value, IChoiceFieldDefinition aicfd, int aintPosition)
        {
            IList choices;
            // The cache is keyed by field definition and value only, not by position. Once a value
            // has been resolved for a field, the same value at any other position or id gets the
            // cached text.
            if (ChoiceFields.Contains(aicfd))
            {
                Hashtable choiceField = (Hashtable)ChoiceFields[aicfd];
                // For a field that is already cached, a null value returns the no-match text
                // without a search. An uncached value goes on to a full search of the choices.
                if (value != null)
                {
                    if (choiceField.ContainsKey(value))
                    {
                        return choiceField[value].ToString();
                    }
                }
                else
                {
                    // A null value for an uncached field is still searched below. It returns the
                    // no-match text unless a choice's value member equals null.
                    return NONE;
                }
            }

            choices = new ArrayList();
            // Outside table sections a domain choice field gives its choices for the given id.
            // Every other case asks for the choices at that position.
            if (!IsTableSection && aicfd is ChoiceDomainFieldDefinition)
            {
                choices = ((ChoiceDomainFieldDefinition)aicfd).GetChoices(aintPosition);
            }
            else
            {
                choices = aicfd.GetChoicesAt(aintPosition);
            }

            // The choices are scanned in order, and the first one whose value member equals the
            // stored value wins.
            foreach (object o in choices)
            {
                // The member is read by name through reflection, as either a property getter or a
                // parameterless method, so the field definition's ChoiceValueMember must name one
                // of these on each choice object.
                object valueObject = o.GetType().InvokeMember(
                    aicfd.ChoiceValueMember,
                    BindingFlags.InvokeMethod | BindingFlags.GetProperty,
                    null,
                    o,
                    new object[0],
                    CultureInfo.InvariantCulture);

                // Equals is called on the choice's value, so the types must match. For example, a
                // boxed int 2 matches a choice value of int 2 but not a long 2.
                if (valueObject.Equals(value))
                {
                    object choiceString = o.GetType().InvokeMember(
                        aicfd.ChoiceDisplayMember,
                        BindingFlags.InvokeMethod | BindingFlags.GetProperty,
                        null,
                        o,
                        new object[0],
                        CultureInfo.InvariantCulture);

                    // The per-field table is created on the first successful match. For example,
                    // if value 2 matches a choice whose display member is "Medium", then 2 →
                    // "Medium" is stored and returned.
                    if (!ChoiceFields.Contains(aicfd))
                    {
                        ChoiceFields.Add(aicfd, new Hashtable());
                    }
                    Hashtable choiceField = (Hashtable)ChoiceFields[aicfd];
                    // The ContainsKey check stops a second Add of the same value from throwing
                    // when the field is already cached.
                    if (!choiceField.ContainsKey(value))
                    {
                        choiceField.Add(value, choiceString.ToString());
                    }

                    return choiceString.ToString();
                }
            }
            // A missing match is not cached, so the same value is searched again on each call.
            return NONE;
        }

        ///<summary>Gets the display value from the ChoiceFieldDefinition at that position.</summary>
        private string GetStringForValueAt(object value, IChoiceFieldDefinition aicfd, int aintPosition)
        {
            IList choices;
            // This method works like GetStringForValue and shares the same cache, but it always
            // asks for the choices at the given position, whatever the section type.
            if (ChoiceFields.Contains(aicfd))
            {
                Hashtable choiceField = (Hashtable)ChoiceFields[aicfd];
                if (value != null)
                {
                    if (choiceField.ContainsKey(value))
                    {
                        return choiceField[value].ToString();
                    }
                }
                else
                {
                    return NONE;
                }
            }

            choices = new ArrayList();
            // The empty list created on the previous line is replaced at once, so the choices
            // always come from GetChoicesAt.
            choices = aicfd.GetChoicesAt(aintPosition);

            foreach (object o in choices)
            {
                object valueObject = o.GetType().InvokeMember(
                    aicfd.ChoiceValueMember,
                    BindingFlags.InvokeMethod | BindingFlags.GetProperty,
                    null,
                    o,
                    new object[0],
                    CultureInfo.InvariantCulture);

                // As in GetStringForValue, the first choice whose value member equals the stored
                // value wins, and its display text is cached per field and value.
                if (valueObject.Equals(value))
                {
                    object choiceString = o.GetType().InvokeMember(
                        aicfd.ChoiceDisplayMember,
                        BindingFlags.InvokeMethod | BindingFlags.GetProperty,
                        null,
                        o,
                        new object[0],
                        CultureInfo.InvariantCulture);

                    if (!ChoiceFields.Contains(aicfd))
                    {
                        ChoiceFields.Add(aicfd, new Hashtable());
                    }
                    Hashtable choiceField = (Hashtable)ChoiceFields[aicfd];
                    if (!choiceField.ContainsKey(value))
                    {
                        choiceField.Add(value, choiceString.ToString());
                    }

                    return choiceString.ToString();
                }
            }
            return NONE;
        }

        #endregion
    }
}
