/*
 * Backs an editor for a list of external-reference records, where each row picks an owner type,
 * then an owner of that type, and carries a file string and a description.
 * InitializeFieldDefinitions wires the two choice fields to AvailableOwnerTypes and
 * AvailableOwners, which the framework calls with a row position to fill each dropdown. Both
 * callbacks read the row through GetObjectAt and reset its Owner to 0 when the owner's element
 * type no longer matches the chosen OwnerType. The type-to-label map is built from the domain data
 * set on the first owner-type request and kept for later calls.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Framework.EditorModel
{
   public class AddExternalReferenceEditorModel : DisconnectedObjectEditorModelBase
   {
      #region Class and Instance Fields

      private IDomainDataSet m_domainDataSet;

      /// <summary>
      /// Type ID to label cache, null until AvailableOwnerTypes first runs; it is never rebuilt
      /// after that.
      /// </summary>
      private IDictionary m_ownerTypeIdToOwnerTypeLabelMap;

      #endregion

      #region Constructors

      public AddExternalReferenceEditorModel(IObjectListManager manager, NumericPresentationManager npm, IDomainDataSet domainDataSet)
         : base(nameof(AddExternalReferenceEditorModel), manager, npm)
      {
         m_domainDataSet = domainDataSet;
      }

      #endregion

      #region Public Properties

      /// <summary>
      /// Rows can be edited, but new rows and removals are refused; the setters discard any
      /// assigned value, so these answers cannot be changed from outside.
      /// </summary>
      public override bool AllowEdit
      {
         get { return true; }
         set { }
      }

      public override bool AllowNew
      {
         get { return false; }
         set { }
      }

      public override bool AllowRemove
      {
         get { return false; }
         set { }
      }

      #endregion

      #region Public Methods

      #region For Backwards Compatibility

      public AddExternalReferenceData GetObjectAt(int position)
      {
         // Out-of-range positions, including negatives and positions equal to Count, yield null
         // instead of throwing.
         if (position < 0 || position >= ElementManager.Count)
         {
            return null;
         }

         return (AddExternalReferenceData)((IObjectListManager)ElementManager).Elements()[position];
      }

      #endregion

      #endregion
      
      #region Protected and Private Methods

      protected override void InitializeFieldDefinitions()
      {
         // get all the support fields 
         System.Collections.Hashtable supportedAttributes = SupportedAttributeMap();

         // reset field definitions
         FieldDefinitions.Clear();

         ChoiceFieldDefinition choiceFD;

         choiceFD = (ChoiceFieldDefinition)ChoiceFieldDefinitionFactory.New("AddExternalReferenceData.OwnerType",
            this, (IField)supportedAttributes["AddExternalReferenceData.OwnerType"], new ChoicesDelegate(AvailableOwnerTypes), true);

         // Choice lists are DictionaryEntry items, so Value is the shown label and Key is the
         // stored ID.
         choiceFD.ChoiceDisplayMember = "Value";
         choiceFD.ChoiceValueMember = "Key";
         FieldDefinitions.Add(choiceFD);

         choiceFD = (ChoiceFieldDefinition)ChoiceFieldDefinitionFactory.New("AddExternalReferenceData.Owner",
            this, (IField)supportedAttributes["AddExternalReferenceData.Owner"], new ChoicesDelegate(AvailableOwners), true);

         choiceFD.ChoiceDisplayMember = "Value";
         choiceFD.ChoiceValueMember = "Key";
         FieldDefinitions.Add(choiceFD);

         FieldDefinition fieldDef;

         fieldDef = FieldDefinition.NewFieldDefinition(this, (IField) supportedAttributes["AddExternalReferenceData.FileString"]);
         FieldDefinitions.Add(fieldDef);

         fieldDef = FieldDefinition.NewFieldDefinition(this, (IField) supportedAttributes["AddExternalReferenceData.Description"]);
         FieldDefinitions.Add(fieldDef);
      }

      protected IDomainDataSet DomainDataSet 
      {
         get { return m_domainDataSet; }
      }

      private IDictionary OwnerTypeIdToOwnerTypeLabelMap
      {
         get { return m_ownerTypeIdToOwnerTypeLabelMap; }
         set { m_ownerTypeIdToOwnerTypeLabelMap = value; }
      }

      private IList AvailableOwnerTypes(IFieldDefinition fieldDefinition, int position)
      {
         if (OwnerTypeIdToOwnerTypeLabelMap == null)
         {
            OwnerTypeIdToOwnerTypeLabelMap = GetTypeIdToLabelMapping();
         }

         // Copies the map's DictionaryEntry items into an array that can be reordered, since a
         // Hashtable has no stable order.
         object[] sortedLabels = new System.Collections.ArrayList(OwnerTypeIdToOwnerTypeLabelMap).ToArray();

         int[] orderIndices = new int[sortedLabels.Length];

         for (int i =0; i<sortedLabels.Length; i++)
         {
            int domainElementTypeID = (int)((DictionaryEntry)sortedLabels[i]).Key;

            orderIndices[i] = DomainElementTypeLibrary.GetOrderIndex(DomainDataSet.DomainDataSetType(), domainElementTypeID);
         }

         // Sorts the entries by each type's order index rather than by label or ID. For example,
         // order indices [3, 1] put the second entry first.
         Array.Sort(orderIndices, sortedLabels);

         AddExternalReferenceData find = GetObjectAt(position);

         // Changing the owner type can leave an owner of the old type selected; clearing it to 0
         // keeps Owner consistent with OwnerType.
         if (find.Owner > 0 && DomainDataSet.DomainElementTypeID(find.Owner) != find.OwnerType)
         {
            find.Owner = 0;
         }

         return new System.Collections.ArrayList(sortedLabels);
      }

      private IDictionary GetTypeIdToLabelMapping()
      {
         DomainElementTypeCollection dsetTypes = DomainDataSet.DomainDataSetType().DomainElementTypes();
         Hashtable typeIdToLabelMap = new Hashtable(dsetTypes.Count);

         for (int i = 0; i < dsetTypes.Count; i++)
         {
            IDomainElementType dsetType = dsetTypes[i];

            typeIdToLabelMap.Add(dsetType.Id, dsetType.Label);
         }

         return typeIdToLabelMap;
      }

      private IList AvailableOwners(IFieldDefinition fieldDefinition, int position)
      {
         // The list holds one entry: the row's current owner, or the "None" entry keyed 0.
         ArrayList ownerList = new ArrayList(1);

         AddExternalReferenceData find = GetObjectAt(position);

         if (find.Owner == 0)
         {
            ownerList.Add(new DictionaryEntry(0, TextManager.Current["hfm.None"]));
         }
         else if (DomainDataSet.DomainElementTypeID(find.Owner) != find.OwnerType)
         {
            find.Owner = 0;

            ownerList.Add(new DictionaryEntry(0, TextManager.Current["hfm.None"]));
         }   
         else
         {
            // The owner's display text comes from the Label field of the element manager for the
            // selected owner type.
            IField labelField = DomainDataSet.DomainElementManager(find.OwnerType).ModelingElementField("Label");

            ownerList.Add(new DictionaryEntry(find.Owner, labelField.GetValue(find.Owner)));
         }

         return ownerList;
      }

      #endregion
   }
}
