/*
 * Turns stored field values into the display text used for annotations and tooltips. The static
 * New factories check the field's interfaces to pick a formatter, and fall back to a free-form or
 * tooltip formatter when no field is given. Each formatter looks up an element's raw value in the
 * dictionary it was given and converts it to text through the overridable GetDisplayValue. It then
 * wraps the text in its prefix and suffix. Subclasses change only the conversion: unit-aware
 * numbers, enumeration labels, referenced labels, or result values with a no-data text for NaN.
 */
namespace Syrofen.Mapping.Support
{
using System;
using System.Collections;
using System.Text;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;

public class FieldFormatter : IFieldFormatter
{
	protected string m_prefix;
	protected string m_suffix;
	protected IDictionary m_fieldValues;

	public FieldFormatter(IDictionary fieldValues, string prefix, string suffix)
	{
		m_prefix = prefix;
		m_suffix = suffix;
		m_fieldValues = fieldValues;
	}

    /// <summary>
    /// Given the Field, the values of the fields, the NumericPresentationManager,
    /// and the ElementSymbologyAnnotationDefinition, this method will return the
    /// proper IFieldFormatter based off of the type of IField passed in.
    /// </summary>
    public static IFieldFormatter New(IField afield,
                                      IDictionary fieldValues,
                                      NumericPresentationManager numericPresentationManager,
                                      ElementSymbologyAnnotationDefinition annotationDefinition,
                                      IDomainElementManager manager)
    {
        // Prefix and suffix come from the annotation definition. The tests below run in order, so
        // a field implementing more than one of these interfaces gets the first matching
        // formatter.
        string prefix = annotationDefinition.Prefix;
        string suffix = annotationDefinition.Suffix;

        if(afield == null)
            return new FreeFormFieldFormatter(manager, numericPresentationManager, annotationDefinition);

        if (afield is IUnitizedField)                
			return new UnitizedFieldFormatter(afield, fieldValues, numericPresentationManager, prefix, suffix);
        
        if (afield is IEnumeratedField)                
			return new EnumeratedFieldFormatter(afield, fieldValues, prefix, suffix);
			
		if (afield is IReferenceField)                
			return new ReferencedFieldFormatter(afield, fieldValues, prefix, suffix);
			 
        if (afield is IResultField)                
			return new ResultFieldFormatter(fieldValues, prefix, suffix);

        return new FieldFormatter(fieldValues, prefix, suffix);
    }

    /// <summary>
    /// Given the Field, the values of the fields, the NumericPresentationManager,
    /// and the TooltipsDefinition, this method will return the
    /// proper IFieldFormatter based off of the type of IField passed in.
    /// </summary>
    public static IFieldFormatter New(IField afield,
                                      IDictionary fieldValues,
                                      NumericPresentationManager numericPresentationManager,
                                      TooltipsDefinition tooltipDefinition,
                                      IDomainElementManager manager)
    {
        // Tooltips use no prefix or suffix; apart from that and the null-field case, the choice of
        // formatter matches the overload above.
        string prefix = string.Empty;
        string suffix = string.Empty;

        if(afield == null)
            return new TooltipDefinitionFieldFormatter(manager, numericPresentationManager, tooltipDefinition);

        if (afield is IUnitizedField)                
			return new UnitizedFieldFormatter(afield, fieldValues, numericPresentationManager, prefix, suffix);
        
        if (afield is IEnumeratedField)                
			return new EnumeratedFieldFormatter(afield, fieldValues, prefix, suffix);
			
		if (afield is IReferenceField)                
			return new ReferencedFieldFormatter(afield, fieldValues, prefix, suffix);
			 
        if (afield is IResultField)                
			return new ResultFieldFormatter(fieldValues, prefix, suffix);

        return new FieldFormatter(fieldValues, prefix, suffix);
    }

	public virtual string GetFullDisplayValue(int elementId)
	{
		object avalue = GetElementValue(elementId);
		// A null value gives empty text, but the prefix and suffix are still added around it.
		string outputValue = avalue != null ? GetDisplayValue(avalue) : string.Empty;

		return Prefix + outputValue + Suffix;
	}

	public virtual string Prefix
	{
		get { return m_prefix; }
	}

	public virtual string Suffix
	{
		get { return m_suffix; }
	}
	
	protected object GetElementValue(int elementId)
	{
		return m_fieldValues[elementId];
	}
	
	protected virtual string GetDisplayValue(object avalue)
	{
		// Dates show only their date part in the current culture's short format; any other value
		// uses its own ToString.
		if (avalue is DateTime) 
		{
			return ((DateTime)avalue).ToShortDateString();
		}
		
		return avalue.ToString();
	}	
}

public class UnitizedFieldFormatter : FieldFormatter
{
	private NumericFormatter m_formatter;
	private Unit m_storageUnit;
	private string m_cachedNAString;

	public UnitizedFieldFormatter(IField field,
	                              IDictionary fieldValues,
	                              NumericPresentationManager numericPresentationManager,
	                              string prefix,
	                              string suffix)
	                              : base(fieldValues, prefix, suffix)
	{
		// The numeric formatter is chosen by the field type's formatter name and the storage unit
		// by the field's storage unit index; both stay fixed for this formatter's lifetime.
		m_formatter = numericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName];
		m_storageUnit = UnitConversionManager.Current.UnitAt(((IUnitizedField)field).StorageUnitIndex);
        // The special replacement text in the prefix or suffix becomes the display unit label.
        // Braces already in the text are kept as they are.
        m_prefix = prefix.Replace(TextManager.Current["hms.AnnotationPropertiesFormatterDisplayUnitLabelSpecialReplacementCharacter"], m_formatter.DisplayUnit.Label);
        m_suffix = suffix.Replace(TextManager.Current["hms.AnnotationPropertiesFormatterDisplayUnitLabelSpecialReplacementCharacter"], m_formatter.DisplayUnit.Label);
		// The no-data text is looked up once and reused for every NaN value.
		m_cachedNAString = TextManager.Current["NoDataAvailable_ShortText"];
	}

	protected override string GetDisplayValue(object avalue)
	{
		// The raw value must be a boxed double, since the cast fails for any other type; NaN shows
		// the no-data text instead of a number.
		if (!double.IsNaN((double)avalue))
        {
			// The formatter is given the raw value together with the unit it is stored in.
			return m_formatter.StringFromDoubleUnit((double)avalue, m_storageUnit);
        }
		else
        {
			return m_cachedNAString;
	    }
	}
}

public class EnumeratedFieldFormatter : FieldFormatter
{
	private Hashtable m_labelmap;
	
	public EnumeratedFieldFormatter(IField field,
									IDictionary fieldValues,
									string prefix,
									string suffix) : base(fieldValues, prefix, suffix)
	{
		InitializeLabelMap(field as IEnumeratedField);
	}
		
	private void InitializeLabelMap(IEnumeratedField enumfield)
	{                        
        IEnumeratedMember[] members = enumfield.GetEnumeratedMembers();

        m_labelmap = new Hashtable(members.Length);
			 
		// Standard field types take labels from the text resources. The key is the field name and
		// member name joined by an underscore and lowercased, so field Status with member Open
		// uses status_open. Other types use each member's own Label.
		if (((IDomainField)enumfield).FieldType.IsStandardType)
		{
            for(int i = 0; i < members.Length; ++i)
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.Append(enumfield.Name);
                stringBuilder.Append("_");
                stringBuilder.Append(members[i].Name);

                string label = TextManager.Current[stringBuilder.ToString().ToLowerInvariant()];
                // Labels are keyed by enumeration value, so GetDisplayValue can look up the raw
                // stored value directly.
                m_labelmap[members[i].EnumerationValue] = label;
            }
        }
        else
        {
            for (int i = 0; i < members.Length; ++i)
            {
                m_labelmap[members[i].EnumerationValue] = members[i].Label;
            }
		}
	}

	protected override string GetDisplayValue(object avalue)
	{
		// A value with no label gives empty text rather than the raw value.
		if (!m_labelmap.Contains(avalue)) 
			return string.Empty;
			
		return m_labelmap[avalue].ToString();
	}
}

public class ReferencedFieldFormatter : FieldFormatter
{
	private IDictionary m_labelmap;
   
	public ReferencedFieldFormatter(IField field,
									IDictionary fieldValues,
									string prefix,
									string suffix) : base(fieldValues,prefix,suffix)
	{
		// The label map is built once per formatter from the referenced field and reused for every
		// element.
		m_labelmap = MappingDomainLibrary.BuildReferencedLabelMap(field as IReferenceField);
	}
	
    protected override string GetDisplayValue(object avalue)
    {
        // A value missing from the map gives empty text, as in the enumerated formatter.
        if (!m_labelmap.Contains(avalue))
            return string.Empty;
                    
        return m_labelmap[avalue].ToString();            
    }
}

public class ResultFieldFormatter : FieldFormatter
{
    public ResultFieldFormatter(IDictionary fieldValues,
                                string prefix,
                                string suffix)
        : base(fieldValues, prefix, suffix)
    {
    }

    public override string GetFullDisplayValue(int elementId)
    {
        object avalue = GetElementValue(elementId);

        // Handle the NaN values for Doubles
        if(avalue is double)
        {
            // NaN doubles are swapped for the no-data text before conversion, so the base
            // GetDisplayValue prints that string; all other values pass through unchanged.
            avalue = double.IsNaN((double)avalue) ? TextManager.Current["NoDataAvailable_ShortText"] : avalue;
        }

        string outputValue = avalue != null ? GetDisplayValue(avalue) : string.Empty;

        return Prefix + outputValue + Suffix;
    }
}
}
