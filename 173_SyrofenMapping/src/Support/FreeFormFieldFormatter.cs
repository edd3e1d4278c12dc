/*
 * Formats a free-form annotation template such as "<Head> <Velocity>" into text for one element,
 * filling each bracketed field name with that field's formatted value. The constructor scans the
 * template once and resolves each name to a field. It also records which fields are used. A
 * display-unit token that follows a unitized field is replaced with that field's unit label. The
 * template is turned lazily into a string.Format pattern with numbered slots. Per-field formatters
 * are created when ValuesForFields is set, which must happen before GetFullDisplayValue is called.
 */
namespace Syrofen.Mapping.Support
{
using System;
using System.Text;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;

/// <summary>
/// Define what the format of the string will be.  Inside the angled brackets is where
/// the field name should go, or for unitized fields the display label. Example:
/// "&lt;Head&gt;" or "&lt;Velocity&gt; &lt;"+hms.AnnotationPropertiesFormatterDisplayUnitLabelSpecialReplacementCharacter+"&gt;"
/// </summary>
public class FreeFormFieldFormatter : IFieldFormatter
{
	/// <summary>
	/// Holds the template after unit-token substitution, which Initialize applies to it in place.
	/// </summary>
	private string m_freeFormTemplateText = string.Empty;
    /// <summary>
    /// Built on first use from the template; null until then.
    /// </summary>
    private string m_freeFormFormatText;
    
    private Syrofen.Support.Support.IField[] m_FieldsUsedInTemplate;
    private FieldLookupMap m_fieldMap;
    private ValuesForFields m_ValuesForFields;
    private IDomainDataSet m_domainDataSet;
    private IFieldFormatter[] m_subFieldFormatters;
    NumericPresentationManager m_NumericPresentationManager;
    ElementSymbologyAnnotationDefinition m_AnnotationDefinition;

    /// <summary>
    /// Static and filled on first access, then shared by every instance.
    /// </summary>
    private static string m_FreeFormAnnotationStartCharacter = string.Empty;
    private static string m_FreeFormAnnotationEndCharacter = string.Empty;
    private static bool m_FreeFormCharactersLoaded = false;

	public FreeFormFieldFormatter(IDomainElementManager manager,
	                              NumericPresentationManager numericPresentationManager,
	                              ElementSymbologyAnnotationDefinition annotationDefinition)
	{
        m_NumericPresentationManager = numericPresentationManager;
        m_AnnotationDefinition = annotationDefinition;
        m_freeFormTemplateText = annotationDefinition.FreeFormText;
        m_fieldMap = new FieldLookupMap(manager);
        m_domainDataSet = manager.DomainDataSet;

        // Initialize reads the field map, data set, presentation manager and template set above,
        // so it must run last.
        Initialize();
    }

    public string GetFullDisplayValue(int elementId)
    {
        // m_subFieldFormatters is filled only once ValuesForFields is set to a non-null value, and
        // slot i of the format text matches field i.
        string[] formattedValues = new string[m_FieldsUsedInTemplate.Length];
        for(int i = 0; i < m_FieldsUsedInTemplate.Length; ++i)
        {
            formattedValues[i] = m_subFieldFormatters[i].GetFullDisplayValue(elementId);
        }
        return string.Format(FreeFormFormatText, formattedValues);
	}
	
	private string FreeFormFormatText
    {
		get
        {
            if(m_freeFormFormatText == null)
            {
                // Each field's enclosed name becomes a numbered slot: "<Head> <Velocity>" becomes
                // "{0} {1}" when fields 0 and 1 carry those names. Replace rewrites every
                // occurrence, so a name used twice fills both places from its first slot.
                m_freeFormFormatText = m_freeFormTemplateText;

                for(int i = 0; i < m_FieldsUsedInTemplate.Length; ++i)
                {
                    IField @field = m_FieldsUsedInTemplate[i];
                    m_freeFormFormatText = m_freeFormFormatText.Replace(EnclosedFreeFormTextForField(@field.Name), "{" + i.ToString() + "}");
                }
            }
			return m_freeFormFormatText;
		}
		
	}

	/// <summary>
	///  For a given Field name, the field name will be enclosed with &lt;&gt;.
	/// </summary>
	public static string EnclosedFreeFormTextForField(string fieldName)
    {
		return FreeFormAnnotationStartCharacter + fieldName + FreeFormAnnotationEndCharacter;
	}
	
	/// <summary>
	///  Initializes the object and sets its values accordingly.
	/// </summary>
	private void Initialize()
	{
		ArrayList formtemplatelist = new ArrayList(); // of FieldProfile objects
        ArrayList unitTemplateStringSubList = new ArrayList();
        ArrayList indexOfUnitTemplateSub = new ArrayList();
        
        Syrofen.Support.Support.IField lastmatch = null;
		string displayunitlabelmatch =
			TextManager.Current["hms.AnnotationPropertiesFormatterDisplayUnitLabelSpecialReplacementCharacter"];
		int curindex = 0;
		// The scan moves left to right from curindex. After a recognised token the search resumes
		// from its closing bracket; otherwise it advances by a single character.
		int formattextstart = m_freeFormTemplateText.IndexOf(FreeFormAnnotationStartCharacter, curindex);
		while (formattextstart >= 0)
		{
			int formattextend = m_freeFormTemplateText.IndexOf(FreeFormAnnotationEndCharacter, formattextstart);
			if(formattextend >= 0)
			{
				// The +1 and -1 drop the brackets, which relies on the start marker being one
				// character long.
				string fieldname = m_freeFormTemplateText.Substring(formattextstart + 1, formattextend - formattextstart - 1);
				if (string.Compare(fieldname, displayunitlabelmatch) == 0)
				{
					// A unit token is replaced only when the nearest preceding token named a
					// unitized field. The label comes from that field's display unit, and the
					// token's position is recorded for the later substitution.
					if((lastmatch != null) && (lastmatch is IUnitizedField))
					{
						NumericFormatter formatter = m_NumericPresentationManager[((IDomainField)lastmatch).FieldType.NumericFormatterName];
						unitTemplateStringSubList.Add(formatter.DisplayUnit.Label);
						indexOfUnitTemplateSub.Add(formattextstart);
						curindex = formattextend;
					}
					else
					{
						++curindex;
					}
				}
				else
				{
					// Every non-unit token updates lastmatch, so an unknown name in between leaves
					// it null and a following unit token is kept as written.
					lastmatch = m_fieldMap.GetFieldByName(fieldname);
					if(lastmatch != null)
                    {
                        if(lastmatch is IDomainElementField)
                        {
                            IDomainElementField domainElementField = (IDomainElementField)lastmatch;
                            // A domain element field is swapped for the field that
                            // FieldManager.AlternativeField returns for its name, alternative type
                            // and element type, and that field is the one stored.
                            lastmatch = m_domainDataSet.FieldManager.AlternativeField(domainElementField.Name, domainElementField.AlternativeType.Id, domainElementField.DomainElementType.Id,0);
                        }

                        formtemplatelist.Add(lastmatch);
                        curindex = formattextend;
					}
					else
					{
						++curindex;
					}
				}
			}
			else
			{
				++curindex;
			}
			formattextstart = m_freeFormTemplateText.IndexOf(FreeFormAnnotationStartCharacter, curindex);
		}

		IField[] fields = (IField[])formtemplatelist.ToArray(typeof(Syrofen.Support.Support.IField));
		CacheFieldsBeingUsed(fields);
		// Positions were recorded against the unmodified template, so the substitution runs only
		// after the scan has finished.
		SubstituteUnitsInFreeFormTemplateString(unitTemplateStringSubList, indexOfUnitTemplateSub);
	}

	/// <summary>
	///  This method will perform the actual unit replacement in the template string.
	/// </summary>
	private void SubstituteUnitsInFreeFormTemplateString(ArrayList unitSubstituionText, ArrayList unitSubstituionIndex)
	{
        int prevstartindex = 0;
        string displayunitlabelmatch = TextManager.Current["hms.AnnotationPropertiesFormatterDisplayUnitLabelSpecialReplacementCharacter"];

        StringBuilder stringBuilder = new StringBuilder(m_freeFormTemplateText.Length);

        for (int i = 0; i < unitSubstituionText.Count; ++i)
        {
            // Positions are ascending, so text is copied in pieces: everything from the previous
            // cut up to the token, then the label. Copying then skips the enclosed token, whose
            // length is the token text plus two brackets. For a 3-character token enclosed at
            // position 11, copying resumes at 16.
            stringBuilder.Append(m_freeFormTemplateText.Substring(prevstartindex, (int)unitSubstituionIndex[i] - prevstartindex));
            stringBuilder.Append((string)unitSubstituionText[i]);
            prevstartindex = (int)unitSubstituionIndex[i] + (EnclosedFreeFormTextForField(displayunitlabelmatch)).Length;
        }
        stringBuilder.Append(m_freeFormTemplateText.Substring(prevstartindex));
        m_freeFormTemplateText = stringBuilder.ToString();
	}

	public Syrofen.Support.Support.IField[] GetFieldsBeingUsed()
    {
		return m_FieldsUsedInTemplate;
	}

	/// <summary>
	///  Caches the FieldsBeingUsed for quick access later.
	/// </summary>
	private void CacheFieldsBeingUsed(Syrofen.Support.Support.IField[] fieldList)
	{
		// A copy of the array is stored, so later changes to the caller's array do not affect it.
		m_FieldsUsedInTemplate = (Syrofen.Support.Support.IField[]) fieldList.Clone();
    }

    public ValuesForFields ValuesForFields
    {
        set
        {
            m_ValuesForFields = value;
            // Setting null keeps any sub-formatters already built.
            if(value != null)
                CacheSubFieldFormatters();
        }
    }

    private void CacheSubFieldFormatters()
    {
        if(m_FieldsUsedInTemplate == null)
            return;

        m_subFieldFormatters = new IFieldFormatter[m_FieldsUsedInTemplate.Length];

        for(int i = 0; i < m_FieldsUsedInTemplate.Length; ++i)
        {
            Syrofen.Support.Support.IField field = m_FieldsUsedInTemplate[i];
            // Each sub-formatter comes from FieldFormatter.New, using that field's values looked
            // up by field name and the annotation definition's prefix and suffix. The null manager
            // is read only by the factory's null-field branch.
            m_subFieldFormatters[i] = FieldFormatter.New(field, m_ValuesForFields.ValuesForField(field.Name), m_NumericPresentationManager, m_AnnotationDefinition, null);
        }
    }

	public static string FreeFormAnnotationStartCharacter
    {
        get
        {
            // The characters are set on the first read of either property and then reused.
            if(!m_FreeFormCharactersLoaded)
                CacheFreeFormAnnotationCharacters();

            return m_FreeFormAnnotationStartCharacter;
        }
	}

	public static string FreeFormAnnotationEndCharacter
    {
        get
        {
            if(!m_FreeFormCharactersLoaded)
                CacheFreeFormAnnotationCharacters();

            return m_FreeFormAnnotationEndCharacter;
        }
	}

    private static void CacheFreeFormAnnotationCharacters()
    {
        m_FreeFormAnnotationStartCharacter = "<";
        m_FreeFormAnnotationEndCharacter = ">";
        m_FreeFormCharactersLoaded = true;
    }
}
}
