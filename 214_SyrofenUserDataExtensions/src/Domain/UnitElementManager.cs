using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.UserDataExtensions.Domain
{
   /// <summary>
   /// Simple connected  element manager. Not intended to be added to a project.
   /// </summary>
   public class UnitElementManager: ObjectListManagerBase
   {
      private Dimension m_dimension;
      private FieldCollection m_fields;
      private IDictionary<string, IField> m_fieldMap;


      /// <summary>
      /// Initializes a new instance of the <see cref="UnitElementManager"/> class.
      /// </summary>
      /// <param name="dimension">The dimension.</param>
      public UnitElementManager(Dimension dimension)
      {
         // The dimension must be set before LoadDimensionUnits, which reads it through
         // ActiveDimension.
         m_dimension = dimension;

         LoadDimensionUnits();
      }

      /// <summary>
      /// Gets the fields supported by this element manager.
      /// </summary>
      public override FieldCollection SupportedFields()
      {
         if (m_fields == null)
         {
            InitializeFields();
         }

         return m_fields;
      }

      /// <summary>
      /// Returns the IField object with the given name or a null if not found.
      /// </summary>
      /// <param name="fieldName">The IField object.</param>
      /// <returns></returns>
      public IField Field(string fieldName)
      {
         if (FieldMap.ContainsKey(fieldName))
         {
            return FieldMap[fieldName];
         }

         return null;
      }

      /// <summary>
      /// Gets the dimension for which units are added by this element manager.
      /// </summary>
      /// <value>The active dimension.</value>
      public Dimension ActiveDimension
      {
         get { return m_dimension; }
      }

      /// <summary>
      /// Internal read-only access to the fields' dictionary
      /// </summary>
      private IDictionary<string, IField> FieldMap
      {
         get
         {
            if (m_fieldMap == null)
            {
               InitializeFields();
            }

            return m_fieldMap;
         }
      }

      public override Type ElementType
      {
         get { return typeof(UnitElement); }
      }

      protected override object NewElement(object[] aarrayArgs)
      {
         // Only a single Unit argument builds an element; other lengths return null, and a
         // non-Unit argument throws an InvalidCastException.
         if (aarrayArgs.Length == 1)
         {
            return new UnitElement((Unit)aarrayArgs[0]);
         }

         return null;
      }

      protected override void SetDefaultValues(int aiPosition)
      {
      }


      /// <summary>
      /// Both the label and name fields are built at once so SupportedFields and FieldMap see the
      /// same instances.
      /// </summary>
      private void InitializeFields()
      {
         m_fields = new FieldCollection(2);
         m_fieldMap = new Dictionary<string, IField>(2);

         IAttributeDefinition definition = new DisconnectedAttributeDefinition(
                  FieldNames.UnitLabelFieldName,
                  typeof(string),
                  String.Empty,
                  Unit.None,
                  Syrofen.Framework.Support.ChoiceValidaterFactory.Current.None(),
                  FieldNames.UnitLabelFieldName,
                  String.Empty,
                  String.Empty,
                  String.Empty);

         m_fields.Add(new ObjectListAttributeModel(definition, this, FieldNames.UnitLabel));
         // The map entry must point at the field object just added, which is what the Count - 1
         // index picks.
         m_fieldMap.Add(FieldNames.UnitLabelFieldName, m_fields[m_fields.Count - 1]);

         definition = new DisconnectedAttributeDefinition(
            FieldNames.UnitNameFieldName,
            typeof(string),
            String.Empty,
            Unit.None,
            Syrofen.Framework.Support.ChoiceValidaterFactory.Current.None(),
            FieldNames.UnitNameFieldName,
            String.Empty,
            String.Empty,
            String.Empty);

         m_fields.Add(new ObjectListAttributeModel(definition, this, FieldNames.UnitName));
         m_fieldMap.Add(FieldNames.UnitNameFieldName, m_fields[m_fields.Count - 1]);
      }

      private void LoadDimensionUnits()
      {
         // Units are added in the dimension's sorted order, which is the row order shown in the
         // list.
         IList units = ActiveDimension.AvailableUnitsSorted;
         for (int i = 0; i < units.Count; i++)
         {
            Unit unit = (Unit)units[i];
            Add(new object[] { unit });
         }
      }

   }

}
