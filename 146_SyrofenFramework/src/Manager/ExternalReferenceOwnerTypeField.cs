using System;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Framework.Manager
  {
  /// <summary>
  /// This class represents a field (that can be placed on a FlexTable) which allows the user to select the particular
  /// kind of element that represents the owner of the element with which the table is associated.
  /// </summary>
	public class ExternalReferenceOwnerTypeField  : IEditField
    {
    /// <summary>
    /// Records the chosen element type id per id in a map shared by all instances on the same data set.
    /// </summary>
    public ExternalReferenceOwnerTypeField(string name, string label, string category, string notes, IDomainDataSet domainDataSet)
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
      return;
      }

    public void SetValue(int id, object value)
      {
      // Setting overwrites an existing entry or adds one, so an id never appears twice.
      if (IDToElementTypeIDMap.Contains(id))
        {
        IDToElementTypeIDMap[id] = value;
        }
      else
        {
        IDToElementTypeIDMap.Add(id, value);
        }
      }

    public object DefaultValue
      {
      get{return GetDefaultValue();}
      }
    #endregion

    #region IField implementations
    /// <summary>
    /// Returns the value associated with ID
    /// </summary>
    public object GetValue(int id)
      {
      if (IDToElementTypeIDMap.Contains(id))
        {
        return IDToElementTypeIDMap[id];
        }
      // An id with no stored choice reports the first element type's id.
      return DefaultValue;
      }

    /// <summary>
    /// We don't need to use this, so we don't, but it allows us to stay consistent in case we ever decide to do something
    /// fancy with it.  At this point, we don't actually have an id for this.  We'll return 0, and expect the owner to stick
    /// this onto his id.
    /// </summary>
    public int Id
      {
      get{return 0;}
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
      if (ids == null)
        {
        return null;
        }

      IDictionary retval = new Hashtable(ids.Count);
      for (int idx = 0; idx < ids.Count; idx++)
        {
        int elementTypeID;
        // Ids not yet in the map are resolved from their owner element and cached, but only when a
        // type is found; unresolved ids stay uncached and are looked up again next call.
        if (!IDToElementTypeIDMap.Contains(ids[idx]))
          {
          IField field = DomainDataSet.EmbeddedStickyObjectManager.EmbeddedStickyObjectField("HMIEmbeddedStickyDomainElementID");
          object domainElementID = field.GetValue(ids[idx]);
          // A missing or non-positive owner element id means there is no type, so no entry is
          // returned for that id.
          if (domainElementID == null || (int) domainElementID <= 0)
            {
            elementTypeID = 0;
            }
          else
            {
            elementTypeID = DomainDataSet.DomainElementTypeID((int) domainElementID);
            }
          if (elementTypeID != 0)
            {
            IDToElementTypeIDMap.Add(ids[idx], elementTypeID);
            }
          }
        else
          {
          elementTypeID = (int) IDToElementTypeIDMap[ids[idx]];
          }

        if (elementTypeID != 0)
          {
          // Values here are element type labels, while GetValue returns type ids.
          retval.Add(ids[idx], DomainDataSet.DomainDataSetType().DomainElementType(elementTypeID).Label);
          }
        }
      return retval;
      }

    /// <summary>
    /// This is not currently supported because Growable fields are not supported for this domain.  We try to stay consistant in case 
    /// anything changes.
    /// </summary>
    public IDictionary GetValues()
      {
      IDictionary retval = new Hashtable(IDToElementTypeIDMap.Count);
      foreach (DictionaryEntry de in IDToElementTypeIDMap)
        {
        retval.Add(de.Key, DomainDataSet.DomainDataSetType().DomainElementType((int) de.Value).Label);
        }
      return retval;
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
    
    #endregion

    #region Private Implementation
    private IDomainDataSet DomainDataSet { get{return m_domainDataSet;} }

    /// <summary>
    /// Choices are kept per data set in a static map, so they are shared across all instances on the
    /// same data set and live for the life of the process.
    /// </summary>
    private IDictionary IDToElementTypeIDMap
      {
      get
        {
        IDictionary map = (IDictionary) m_idToElementTypeIdMap[DomainDataSet];
        if (map == null)
          {
          map = new Hashtable();
          m_idToElementTypeIdMap[DomainDataSet] = map;
          }
        return map;
        }
      }

    private object GetDefaultValue()
      {
      // Throws if the data set type has no element types.
      return DomainDataSet.DomainDataSetType().DomainElementTypes()[0].Id;
      }

    private string m_name = string.Empty;
    private string m_label = string.Empty;
    private string m_category = string.Empty;
    private string m_notes = string.Empty;
    private IDomainDataSet m_domainDataSet;
    private static IDictionary m_idToElementTypeIdMap = new Hashtable();
    #endregion
    }
  }
