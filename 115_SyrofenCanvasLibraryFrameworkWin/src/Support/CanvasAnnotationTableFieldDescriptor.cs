/*
 * Describes one annotation-table field as a name, a type and an ordered list of elements, and
 * derives localized labels from them. The constructor sets only the name and the type. Callers add
 * elements through the list returned by FieldDescriptors. Label is built once from the elements
 * and then kept, while DisplayLabel is rebuilt on every read. Equals compares the type and the
 * elements position by position, and never looks at the name or the label.
 */
using System;
using System.Collections.Generic;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Domain;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Support
{
  public class CanvasAnnotationTableFieldDescriptor : ICanvasAnnotationTableFieldDescriptor, ILabeled
  {
    /// <summary>
    /// Stays null until FieldDescriptors is first read, which creates it.
    /// </summary>
    IList<ICanvasAnnotationTableFieldDescriptorElement> m_listFieldDescriptors;
    /// <summary>
    /// Cache for Label. It is either set by UpdateLabel or built the first time Label is read. It
    /// keeps that value after later element changes until UpdateLabel replaces it.
    /// </summary>
    string m_label;
    AnnotationTableFieldDescriptorType m_annotationTableFieldDescriptorType;
    string m_name;

    /// <summary>
    /// Not assigned in the constructor, so it holds default(AnnotationTableFieldDescriptorType).
    /// ReadFieldDescriptorTypeAttribute falls back to its name when the attribute is absent.
    /// </summary>
    readonly AnnotationTableFieldDescriptorType DEFAULT_FIELD_DESCRITPTOR_TYPE;

    #region Constructors

    /// <summary>
    /// Creates a new instance of the CanvasAnnotationTableFieldDescriptor.
    /// </summary>
    /// <param name="name"></param>
    /// <param name="type"></param>
    public CanvasAnnotationTableFieldDescriptor( string name, AnnotationTableFieldDescriptorType type )
    {
      // The element list starts empty here; elements are added later through FieldDescriptors.
      UpdateName( name );
      UpdateFieldDescritorType( type );
    }

    #endregion Constructors

    #region Overrides/Implementations of Interface Members

    /// <summary>
    /// Determines whether the specified Object is equal to the current Object.
    /// </summary>
    /// <param name="obj">The System.Object to compare with the current System.Object.</param>
    /// <returns>true if the specified System.Object is equal to the current System.Object;
    /// otherwise, false.
    /// </returns>
    public override bool Equals( object obj )
    {
      // The "as" cast means any other type, or null, is unequal, while derived instances can still
      // match.
      CanvasAnnotationTableFieldDescriptor fieldDescriptor = obj as CanvasAnnotationTableFieldDescriptor;

      if ( fieldDescriptor == null ) { return false; }

      // Checking the counts first lets the loop below index both lists with the same i without
      // going out of range.
      bool isEqual = FieldDescriptors.Count == fieldDescriptor.FieldDescriptors.Count;
      if ( !isEqual ) { return false; }

      isEqual = FieldDescriptorType == fieldDescriptor.FieldDescriptorType;
      if ( !isEqual ) { return false; }

      // Elements are matched by position, so [A, B] and [B, A] are unequal even when they hold the
      // same elements.
      for ( int i = 0; i < FieldDescriptors.Count; i++ )
      {
        ICanvasAnnotationTableFieldDescriptorElement tempCanvasAnnotationTableFieldDescriptorElement = fieldDescriptor.FieldDescriptors[ i ];
        ICanvasAnnotationTableFieldDescriptorElement thisCanvasAnnotationTableFieldDescriptorElement = FieldDescriptors[ i ];

        // The element properties are compared one by one rather than through the elements' own
        // Equals. The SupportedDomainElements arrays must match in length and in order.
        isEqual = ( CompareDomainTypes( tempCanvasAnnotationTableFieldDescriptorElement.SupportedDomainElements,
                            thisCanvasAnnotationTableFieldDescriptorElement.SupportedDomainElements ) &&
                       ( tempCanvasAnnotationTableFieldDescriptorElement.FieldType == thisCanvasAnnotationTableFieldDescriptorElement.FieldType ) &&
                       ( tempCanvasAnnotationTableFieldDescriptorElement.FieldName == thisCanvasAnnotationTableFieldDescriptorElement.FieldName ) &&
                       ( tempCanvasAnnotationTableFieldDescriptorElement.Descriptor1 == thisCanvasAnnotationTableFieldDescriptorElement.Descriptor1 ) &&
                       ( tempCanvasAnnotationTableFieldDescriptorElement.Descriptor2 == thisCanvasAnnotationTableFieldDescriptorElement.Descriptor2 ) &&
                       ( tempCanvasAnnotationTableFieldDescriptorElement.HorizontalJustification == thisCanvasAnnotationTableFieldDescriptorElement.HorizontalJustification ) );
        if ( !isEqual ) { return false; }
      }

      // Reached only when every pair matched. Two descriptors with the same type and no elements
      // are equal whatever their names.
      return isEqual;
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    #endregion Overrides/Implementations of Interface Members

    #region Public Methods

    /// <summary>
    /// Changes what Equals and DisplayLabel see, but leaves a cached Label untouched.
    /// </summary>
    public void UpdateFieldDescritorType( AnnotationTableFieldDescriptorType type )
    {
      m_annotationTableFieldDescriptorType = type;
    }

    /// <summary>
    /// Overrides the text built from the elements. Passing null makes the next Label read rebuild
    /// it.
    /// </summary>
    public void UpdateLabel( string label )
    {
      m_label = label;
    }

    #endregion Public Methods

    #region Public Properties

    /// <summary>
    /// The name of this instance.
    /// </summary>
    public string FieldName
    {
      // This is the descriptor's own name from the constructor or UpdateName, not any element's
      // FieldName.
      get { return m_name; }
    }

    /// <summary>
    /// The string that should be displayed for this field descriptor
    /// </summary>
    public string DisplayLabel
    {
      // Unlike Label, this ignores UpdateLabel and reflects the current type and elements each
      // time.
      get { return GetDisplayLabel(); }
    }

    public IList<ICanvasAnnotationTableFieldDescriptorElement> FieldDescriptors
    {
      get
      {
        // Created lazily, and the same instance is returned afterwards, so additions through this
        // property persist.
        if ( m_listFieldDescriptors == null )
        {
          m_listFieldDescriptors = new List<ICanvasAnnotationTableFieldDescriptorElement>();
        }
        return m_listFieldDescriptors;
      }
    }

    public string Label
    {
      get
      {
        // With no elements the built label is string.Empty, which is non-null. It stays cached
        // even if elements are added later.
        if ( m_label == null )
        {
          m_label = CreateFieldDescriptorLabel();
        }
        return m_label;
      }
    }

    public AnnotationTableFieldDescriptorType FieldDescriptorType
    {
      get { return m_annotationTableFieldDescriptorType; }
    }

    #endregion Public Properties

    #region Private Methods

    /// <summary>
    /// Public despite the region; it is also how the constructor sets the name.
    /// </summary>
    public void UpdateName( string name )
    {
      m_name = name;
    }

    private string CreateFieldDescriptorLabel()
    {
      // Joins the localized element names with a backslash, so element texts "A" and "B" give
      // "A\B". A lookup that returns empty while nothing has been gathered yet leaves the label
      // empty, and the next text starts it without a separator.
      string tempLabel = string.Empty;
      foreach ( ICanvasAnnotationTableFieldDescriptorElement fieldDescriptorElement in this.FieldDescriptors )
      {
        if ( string.IsNullOrEmpty( tempLabel ) )
        {
          tempLabel = TextManager.Current[ fieldDescriptorElement.FieldName ];
        }
        else
        {
          tempLabel += string.Format( @"\{0}", TextManager.Current[ fieldDescriptorElement.FieldName ] );
        }
      }

      return tempLabel;
    }

    /// <summary>
    /// Arrays are equal only with the same length and the same values in the same order, so [X, Y]
    /// and [Y, X] differ.
    /// </summary>
    private bool CompareDomainTypes( DomainElementType[] domainElementType1, DomainElementType[] domainElementType2 )
    {
      if ( domainElementType1.Length != domainElementType2.Length )
      {
        return false;
      }

      for ( int i = 0; i < domainElementType1.Length; i++ )
      {
        if ( domainElementType1[ i ] != domainElementType2[ i ] )
        {
          return false;
        }
      }
      return true;
    }


    /// <summary>
    /// When the attribute is missing, the default type's name is used. Enum.Parse is case-sensitive
    /// here and throws ArgumentException for a name that is not a member.
    /// </summary>
    private AnnotationTableFieldDescriptorType ReadFieldDescriptorTypeAttribute( IStorageXmlReadStream reader )
    {
      string type = reader.ReadStringAttribute( "FieldDescriptorType", DEFAULT_FIELD_DESCRITPTOR_TYPE.ToString() );
      AnnotationTableFieldDescriptorType fieldDescriptorType = (AnnotationTableFieldDescriptorType)Enum.Parse( typeof( AnnotationTableFieldDescriptorType ), type );
      return fieldDescriptorType;
    }

    private string GetDisplayLabel()
    {
      // The resource key is "AnnotationTableFieldDescriptorType_" plus the enum name, so type X
      // with element texts "A" and "B" shows "<text for X> - A\B".
      string displayLabel = string.Format( "{0} - {1}",
                                           TextManager.Current[ "AnnotationTableFieldDescriptorType_" + FieldDescriptorType.ToString() ],
                                           CreateFieldDescriptorLabel() );
      return displayLabel;
    }

    #endregion Private Methods

  }  // end of public class CanvasAnnotationTableFieldDescriptor : ICanvasAnnotationTableFieldDescriptor
}  // end of namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Support
