using System;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Framework.Manager
  {
	/// <summary>
	/// Shows, for each id, the label of the domain element it points to, reading the link through
	/// the embedded sticky owner field.
	/// </summary>
	public class ExternalReferenceOwnerField  : IEditField
    {
    public ExternalReferenceOwnerField(string name, string label, string category, string notes, IDomainDataSet domainDataSet)
      {
      m_name = name;
      m_label = label;
      m_category = category;
      m_notes = notes;
      m_domainDataSet = domainDataSet;
      }

    #region IEditField implementation
    /// <summary>
    /// Sets a collection of values corresponding to the IDs.  This is only implemented to support the IEditField interface needed by the
    /// Property Editor.  This is not implemented as Bulk Edit is not yet supported on external references.
    /// </summary>
    public void SetValues(SetValuesOperation operation, object value)
      {
      // Bulk edit is ignored without error, so a batch operation leaves owner links unchanged.
      return;
      }

    public void SetValue(int id, object value)
      {
      OwnerField.SetValue(id, value);
      }

    public object DefaultValue
      {
      get{return 0;}
      }
    #endregion

    #region IField implementations
    /// <summary>
    /// Returns the value associated with ID
    /// </summary>
    public object GetValue(int id)
      {
      // The owner field returns a domain element id, or null when nothing is linked.
      object returnValue = OwnerField.GetValue(id);
      if (returnValue == null)
        {
        // An unlinked id shows the translated "None" text rather than a label.
        return TextManager.Current["hfm.None"];
        }
      // The element id is used as the key into the label field of the current element type, so a
      // wrong DomainElementTypeID yields the label of a different element type.
      returnValue = LabelField.GetValue((int) returnValue);
      return returnValue;
      }

    /// <summary>
    /// Returns the unique id associated with this field
    /// </summary>
    public int Id
      {
      get{return OwnerField.Id;}
      }

    /// <summary>
    /// Property accesor for notes
    /// </summary>
    public string Notes
      {
      get{return m_notes;}
      set{m_notes = value;}
      }
    public IDictionary GetValues(HmIDCollection ids)
      {
      //The idea here is that the bulk functions operate over a set of ids and return keyed into the values of the domain object, 
      //not the keys of the domain elements. If we have a set of domain element ids as ids into this function, we need to convert them
      //to object ids before section through the bulk function of the owner field 
      IDictionary preliminaryreturnValue = OwnerField.GetValues(ids);
      // Ids whose owner value is null are dropped, so the result can hold fewer entries than the
      // ids passed in.
      HmIDCollection elementIds = new HmIDCollection(preliminaryreturnValue.Count);
      IDictionaryEnumerator de = preliminaryreturnValue.GetEnumerator();
      while (de.MoveNext())
        {
        object val = de.Value;

        //ids without a value are skipped
        if (val == null)
          {
          continue;
          }
        // The result is keyed by element id, not by the ids passed in, because the label field is
        // keyed that way.
        elementIds.Add((int) val);
        }
      //Label field can also support a GetValues call since it is also sticky to the same underlying objects.
      if (elementIds.Count > 0)
        {
        return LabelField.GetValues(elementIds);
        }
      // An empty table, not null, is returned when no id has an owner.
      return new Hashtable();
      }

    /// <summary>
    /// This is not currently supported because Growable fields are not currently supported.  However, we've tried to set it up 
    /// this way to insure consistency in the future.
    /// </summary>
    public IDictionary GetValues()
      {
      //we can just send this up to the labels.
      return LabelField.GetValues();
      }

    /// <summary>
    /// Property accessor for the name
    /// </summary>
    public string Name
      {
      get{return m_name;}
      }

    /// <summary>
    /// The type of value that we will recieve within the GetValue Method.  This should be used to 
    /// conver the object to its useable equivilent.
    /// </summary>
    public FieldDataType FieldDataType
      {
      get{return FieldDataType.Integer;}
      }

    /// <summary>
    /// The translatable label for this field.
    /// </summary>
    public string Label
      {
      get{return TextManager.Current[m_label];}
      set{m_label = value;}
      }

    /// <summary>
    /// Property owner of the field that determines the category the field should be rendered in, for example, in the property editor.
    /// </summary>
    public string Category
      {
      get
        {
        return m_category;
        }
      set
        {
        m_category = value;
        }
      }

    /// <summary>
    /// The owner of this filed must have the DomainElementTypeID bound to a specific field.  Otherwise, when we make requests for IField
    /// information, we will have no clue which IField to return as the table really doesn't know at that point who its owner is.
    /// </summary>
    public int DomainElementTypeID
      {
      get
        {
        // Zero or a negative value counts as unset and falls back to the first element type in the
        // data set type.
        if (m_domainElementTypeId <= 0)
          {
          SetDefaultDomainElementID();
          }
        return m_domainElementTypeId;
        }
      set
        {
        m_domainElementTypeId = value;
        // The cached label field belongs to the old element type, so it is dropped and rebuilt on
        // next use.
        m_labelField = null;
        }
      }
    #endregion

    #region Private Implementation
    private IDomainDataSet DomainDataSet { get{return m_domainDataSet;} }

    /// <summary>
    /// This is the property for the IEditField that backs the IDs for this field.
    /// </summary>
    private IEditField OwnerField
      {
      get
        {
        if (m_ownerField == null)
          {
          m_ownerField = NewOwnerField();
          }
        return m_ownerField;
        }
      }

    /// <summary>
    /// This is the property for the IEditField that backs the labels for the element behind this field.
    /// </summary>
    private IEditField LabelField
      {
      get
        {
        if (m_labelField == null)
          {
          m_labelField = NewLabelField();
          }
        return m_labelField;
        }
      }

    /// <summary>
    /// demand creates the Owner field.
    /// </summary>
    private IEditField NewOwnerField()
      {
      // The "as" cast yields null if the sticky field is not an IEditField, and callers would then
      // fail on first use.
      return DomainDataSet.EmbeddedStickyObjectManager.EmbeddedStickyObjectField("HMIEmbeddedStickyDomainElementID") as IEditField;

      }

    /// <summary>
    /// Demand Create Owner
    /// </summary>
    private IEditField NewLabelField()
      {
      IDomainElementManager foo = DomainDataSet.DomainElementManager(DomainElementTypeID);
      IEditField returnValue = foo.ModelingElementField("Label") as IEditField;
      return returnValue;
      }

    /// <summary>
    /// When you no elementId is assigned, we just get the 0th elementId from the set of available ones.
    /// 
    ///  We need to consider the fact that the ElementId may have been removed, becoming non-1based.  However, for now, we will only 
    /// worry about this situation if it becomes a problem.  The alternative is that we return the DomainElementType object itself,
    /// thus avoiding the need to know about the ids for the element type behind the scenes.  However, at this point, in this UI, it is 
    /// key that we deal only with ids and not explicit references so we can persist the plugs to a text area.
    /// </summary>
    private void SetDefaultDomainElementID()
      {
      IDomainDataSetType dataSetType = DomainDataSet.DomainDataSetType();
      DomainElementTypeCollection types = dataSetType.DomainElementTypes();

      // Takes the first element type; this throws if the data set type defines no element types.
      m_domainElementTypeId = types[0].Id;
      m_labelField = null;
      }
    private string m_name = string.Empty;
    private string m_label = string.Empty;
    private string m_category = string.Empty;
    private string m_notes = string.Empty;
    private IEditField m_ownerField;
    private IEditField m_labelField;
    private int m_domainElementTypeId;
    private IDomainDataSet m_domainDataSet;
    #endregion

    }
  }
