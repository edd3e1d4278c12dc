/*
 * Adapts a caller-supplied list to the attribute model base so that each list entry is treated as
 * an element whose named member supplies the label. Index lookups and the count go straight to
 * that list.
 */
using System;
using System.Collections;

using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
  {
  /// <summary>
	/// IEditLabled IField wrapper that supports IEditLabeled.Label interfaces over a list.
	/// </summary>
	public class FieldCollectionLabelField : ObjectAttributeModelBase
    {
    #region Construction/Destruction

    public FieldCollectionLabelField( 
      IAttributeDefinition aiad, Type atypeElement, string astringField, 
      IList acollectionFields )
      : base(aiad, atypeElement, astringField)
      {
      m_collectionFields = acollectionFields;
      }

    #endregion
    #region Retrieval

    protected override object ObjectAt (int aiIndex)
      {
      // There is no bounds check here, so an index outside the list raises the list's own
      // exception.
      return Fields[aiIndex];
      }
    #endregion

    protected override int Count
      {
      get {return Fields.Count;}
      }

    private IList Fields { get { return m_collectionFields; } }
    private IList m_collectionFields;
    }
  }
