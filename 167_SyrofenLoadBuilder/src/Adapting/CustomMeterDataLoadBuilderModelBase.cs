/*
 * Editor model base for load build methods that read meter records from a layer. It holds the
 * chosen meter layer, a text field for load type, a numeric usage field and its flow unit, and
 * builds choice field definitions whose choice lists come from that layer's fields. Setting
 * BillingMeterLayer reruns InitializeFields, which rebuilds the cached field lists and fills empty
 * selections with the first candidate. The two list callbacks read those cached lists and fall
 * back to a one-entry "None" list when a list is null.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.LoadBuilder.Support;


namespace Syrofen.LoadBuilder.Adapting
{
  /// <summary>
  /// Custom meter data load builder model base class.
  /// </summary>
  public abstract class CustomMeterDataLoadBuilderModelBase : LoadBuildMethodModelBase
  {
    #region Constructors

    public CustomMeterDataLoadBuilderModelBase( LoadBuildMethodBase amethod, string astringName,
        IDisconnectedElementManager amanager, NumericPresentationManager anpm, InputDataContext acontext )
      : base( amethod, astringName, amanager, anpm, acontext )
    {
    }


    #endregion


    #region Public Properties

    public string BillingMeterLayer
    {
      get
      {
        return m_strBillingMeter;
      }
      set
      {
        // The value is stored before InitializeFields runs because that method reads
        // BillingMeterLayer to find the layer.
        m_strBillingMeter = value;
        // Rebuilds both cached field lists from the new layer. Selections that are already
        // non-empty are kept even if the new layer lacks them.
        InitializeFields();
      }
    }

    public string LoadTypeField
    {
      get
      {
        return m_strLoadType;
      }
      set
      {
        m_strLoadType = value;
      }
    }

    public string UsageField
    {
      get
      {
        return m_strUsageField;
      }
      set
      {
        m_strUsageField = value;
      }
    }

    public Unit UsageFieldFlowUnit
    {
      get
      {
        return m_UsageUnit;
      }
      set
      {
        m_UsageUnit = value;
      }
    }

    public IFileProxy BillingMeterLayerProxy
    {
      get
      {
        return m_billingMeterlayerProxy;
      }
      set
      {
        m_billingMeterlayerProxy = value;
      }
    }


    #endregion


    #region Protected Methods

    protected override void InitializeFieldDefinitionsImpl()
    {
      // Defaults come first so that InitializeFields sees the default layer name and selections
      // when it builds the lists.
      InitializeDefaultValues();
      InitializeFields();

      // The load type choice takes its current value from LoadTypeField and its options from
      // LoadTypeFieldList.
      IField loadTypeFields = new ObjectAttributeModel( new DisconnectedAttributeDefinition( LoadBuilderFieldNames.LoadTypeField, typeof( string ),
          "layerFields", Unit.None, null, "LoadTypeField", string.Empty, string.Empty, LoadTypeField ), this, LoadBuilderFieldNames.LoadTypeField );
      FieldDefinitions.Add( ChoiceFieldDefinitionFactory.New
          ( loadTypeFields.Name, this, loadTypeFields, new ChoicesDelegate( LoadTypeFieldList ), true ) );

      IField usageFields = new ObjectAttributeModel( new DisconnectedAttributeDefinition( LoadBuilderFieldNames.UsageField, typeof( string ),
          "layerFields", Unit.None, null, "usagefield", string.Empty, string.Empty, UsageField ), this, LoadBuilderFieldNames.UsageField );

      FieldDefinitions.Add( ChoiceFieldDefinitionFactory.New
          ( usageFields.Name, this, usageFields, new ChoicesDelegate( UsageFieldList ), true ) );

      // The usage unit choice is limited to flow units, with GPM as the default.
      IAttributeDefinition usageUnit = new ObjectAttributeModel( new DisconnectedAttributeDefinition( LoadBuilderFieldNames.UsageFieldFlowUnit, typeof( Unit ),
          "flowunit", Unit.None, null, LoadBuilderFieldNames.UsageFieldFlowUnit, string.Empty, string.Empty, Unit.GPM ), this, LoadBuilderFieldNames.UsageFieldFlowUnit );

      FieldDefinitions.Add( ChoiceFieldDefinitionFactory.New
          ( usageUnit.Name, this, usageUnit, Dimension.Flow ) );
    }

    /// <summary>
    /// Provides the object representing the field list.
    /// </summary>
    /// <param name="afd">Column field definition.</param>
    /// <param name="aintIdOrPosition">Id or position of the row.</param>
    /// <returns>Object of type ICollection, which is initialized with the list of fields.</returns>
    protected IList LoadTypeFieldList( IFieldDefinition afd, int aintIdOrPosition )
    {
      // A null cache means no layer fields were found. A new one-entry "None" list is built on
      // every call rather than stored.
      if (m_listLoadTypeFields == null) {
        IList list = new ArrayList( 1 );
        list.Add( TextManager.Current["None"] );
        return list;
      }
      return m_listLoadTypeFields;
    }

    /// <summary>
    /// Provides the usage field.
    /// </summary>
    /// <param name="afd">Column field definition.</param>
    /// <param name="aintIdOrPosition">Id or position of the row.</param>
    /// <returns>Object of type ICollection, which is initialized with the list of fields.</returns>
    protected IList UsageFieldList( IFieldDefinition afd, int aintIdOrPosition )
    {
      if (m_listUsageFields == null) {
        IList list = new ArrayList( 1 );
        list.Add( TextManager.Current["None"] );
        return list;
      }
      // The inner check replaces only an empty or null UsageField. A non-empty name missing from
      // the list is left as it is.
      if (m_listUsageFields != null && !m_listUsageFields.Contains( UsageField )) {
        if (UsageField == string.Empty || UsageField == null) {
          // Index 0 is the "None" entry whenever InitializeFields inserted it because
          // Context.CustomerType was set.
          UsageField = (string)m_listUsageFields[0];
        }
      }
      return m_listUsageFields;
    }

    protected virtual void InitializeFields()
    {

      // While Initializing is true, the lists and selections are left untouched.
      if (Initializing) {
        return;
      }
      string aLayerName = BillingMeterLayer;
      // With no layer chosen, the cached lists keep whatever they held before.
      if (aLayerName == string.Empty) {
        return;
      }
      if (!LoadBuilderLibrary.LayerExists( aLayerName )) {
        return;
      }

      m_listLoadTypeFields = LoadBuilderLibrary.Fields( aLayerName, new FieldDataType[] { FieldDataType.Text }, Context.ActiveEnumDataset );
      // "None" is appended after the layer's text fields, so it is the default only when the layer
      // has no text field.
      m_listLoadTypeFields.Add( TextManager.Current["None"] );

      m_listUsageFields = LoadBuilderLibrary.Fields( aLayerName, new FieldDataType[] { FieldDataType.Real, FieldDataType.Integer },
          Context.ActiveEnumDataset );

      if (m_listLoadTypeFields.Count == 0) {
        m_listLoadTypeFields = null;
      }
      else if (LoadTypeField == string.Empty) {
        LoadTypeField = (string)m_listLoadTypeFields[0];
      }
      else if (!m_listLoadTypeFields.Contains( LoadTypeField )) {
        if (LoadTypeField == string.Empty || LoadTypeField == null) {
          LoadTypeField = (string)m_listLoadTypeFields[0];
        }
      }
      // With no Real or Integer field, the usage list is set to null. The method returns before
      // any "None" entry is inserted, so UsageFieldList then shows only "None".
      if (m_listUsageFields.Count == 0) {
        m_listUsageFields = null;
        return;
      }
      else if (UsageField == string.Empty) {
        UsageField = (string)m_listUsageFields[0];
      }
      else if (!m_listUsageFields.Contains( UsageField )) {
        if (UsageField == string.Empty || UsageField == null) {
          UsageField = (string)m_listUsageFields[0];
        }
      }
      // "None" is inserted after the default is chosen, so that default is a real field. Example:
      // numeric fields Q1 and Q2 with a customer type set give [None, Q1, Q2], and an empty
      // UsageField becomes "Q1".
      if (Context.CustomerType != null) {
        m_listUsageFields.Insert( 0, TextManager.Current["None"] );
      }
    }


    #endregion


    #region Protected Fields

    /// <summary>
    /// These are the cached candidate lists for the choice callbacks; null means there is nothing
    /// to offer.
    /// </summary>
    protected IList m_listLoadTypeFields;
    protected IList m_listUsageFields;


    #endregion


    #region Private Fields

    private string m_strBillingMeter = string.Empty;
    private string m_strLoadType = string.Empty;
    private string m_strUsageField = string.Empty;
    /// <summary>
    /// GPM matches the default given in the usage unit field definition.
    /// </summary>
    private Unit m_UsageUnit = Unit.GPM;
    private IFileProxy m_billingMeterlayerProxy;


    #endregion
  }
}
