using System;
using System.Collections;

using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Calculations.StormSewer.Support;

namespace Syrofen.Calculations.StormSewer.Domain
{
   /// <summary>
   /// Persists the calculation options of one options record as a flat list of named, typed fields
   /// and reloads them into Values keyed by field name.
   /// </summary>
   public class GvfPressureCalculationOptionsResultsStorageElement : StorageElementBase, IGravityPressureEngineResults
   {
      private BendAngleBendLossCurveElementManager m_managerBendLossBendLossCoefficient;
      private ICalculationOptionsManager m_managerCalculationOptions;
      private int m_intCalculationOptionsId;
      private IDictionary m_values;
      private int m_intId;

      public GvfPressureCalculationOptionsResultsStorageElement(int id, ICalculationOptionsManager calculationOptionsManager, int calculationOptionsId)
      {
         m_intId = id;
         m_managerCalculationOptions = calculationOptionsManager;
         m_intCalculationOptionsId = calculationOptionsId;

         m_values = new Hashtable();
      }

      /// <summary>
      /// Record layout is field count, then per field its name, its FieldDataType as an int, and a
      /// value whose shape depends on that type. Read must consume exactly this order.
      /// </summary>
      public override void Write(IStorageWriteStream astream)
      {
         IStorageBinaryWriteStream writer = (IStorageBinaryWriteStream)astream;

         FieldCollection unitizedPressureProperties = CalculationOptionsManager.SupportedFields();
         // Values is replaced here with an empty table, so anything loaded by an earlier Read is
         // dropped once Write runs.
         m_values = new Hashtable(unitizedPressureProperties.Count);

         writer.Write(unitizedPressureProperties.Count);
         for (int i = 0; i < unitizedPressureProperties.Count; ++i)
         {
            IField field = unitizedPressureProperties[i];

            writer.Write(field.Name);
            writer.Write((int)(field.FieldDataType));

            switch (field.FieldDataType)
            {
               case FieldDataType.Boolean:
                  writer.Write((bool)(field.GetValue(CalculationOptionsId)));
                  break;
               case FieldDataType.DateTime:
                  writer.Write((DateTime)(field.GetValue(CalculationOptionsId)));
                  break;
               case FieldDataType.Integer:
               case FieldDataType.NullableInteger:
               case FieldDataType.Enumerated:
                  // A null integer is stored as 0, so on reload 0 and null cannot be told apart.
                  // Read turns 0 back into DBNull only for NullableInteger.
                  object obj = field.GetValue(CalculationOptionsId);
                  if (obj == null)
                  {
                     writer.Write(0);
                  }
                  else
                  {
                     writer.Write((int)obj);
                  }
                  break;
               case FieldDataType.Text:
               case FieldDataType.LongText:
               case FieldDataType.StringCollection:
                  writer.Write((string)(field.GetValue(CalculationOptionsId)));
                  break;
               case FieldDataType.Real:
                  ((IUnitizedField)field).WorkingUnitIndex = ((IUnitizedField)field).StorageUnitIndex;
                  writer.Write((double)(field.GetValue(CalculationOptionsId)));
                  break;
               case FieldDataType.Collection:
                  StoreCollectionData(field, writer);
                  break;
               default:
                  // An unknown field type aborts the write instead of producing a record that Read
                  // could not walk past.
                  throw new InvalidOperationException();
            }
         }
      }

      public override void Read(IStorageReadStream astream, int aiVersion)
      {
         // Records older than the current Version are skipped entirely, so Values stays empty for
         // them.
         if (aiVersion < Version)
         {
            return;
         }

         IStorageBinaryReadStream reader = (IStorageBinaryReadStream)astream;


         int numFields = reader.ReadInt();
         for (int i = 0; i < numFields; i++)
         {
            string fieldName = reader.ReadString();
            FieldDataType fieldDataType = (FieldDataType)reader.ReadInt();

            switch (fieldDataType)
            {
               case FieldDataType.Boolean:
                  Values[fieldName] = reader.ReadBoolean();
                  break;
               case FieldDataType.DateTime:
                  Values[fieldName] = reader.ReadDateTime();
                  break;
               case FieldDataType.Integer:
               // ListIndex and Integer read back 0 as 0. Only NullableInteger maps 0 to DBNull.
               case FieldDataType.Enumerated:
                  Values[fieldName] = reader.ReadInt();
                  break;
               case FieldDataType.NullableInteger:
                  int intValue = reader.ReadInt();

                  if (intValue == 0)
                  {
                     Values[fieldName] = DBNull.Value;
                  }
                  else
                  {
                     Values[fieldName] = intValue;
                  }
                  break;
               case FieldDataType.Text:
               case FieldDataType.LongText:
               case FieldDataType.StringCollection:
                  Values[fieldName] = reader.ReadString();
                  break;
               case FieldDataType.Real:
                  Values[fieldName] = reader.ReadDouble();
                  break;
               case FieldDataType.Collection:
                  // Because older versions already returned at the top, this branch never runs and
                  // the else path handles every collection.
                  if (aiVersion < Version)
                  {
                     this.ReadBendAngleBendLossCollection(reader);
                     Values[fieldName] = BendLossBendLossCoefficientManager;
                  }
                  else
                  {
                     ReadCollectionData(fieldName, reader);

                     //If the BendAngleBendLossCurve field is found add the manager as a value. We do not want the entire list.
                     if (fieldName == "BendAngleBendLossCurve")
                     {
                        Values[fieldName] = BendLossBendLossCoefficientManager;
                     }
                  }
                  break;
               default:
                  // An unknown type id reads no value bytes, so any following fields would be read
                  // misaligned.
                  break;
            }
         }
      }

      public override int Id
      {
         get
         {
            return m_intId;
         }
      }
      public override string Name
      {
         get { return "CalculationOptionsResultsStorageElement"; }
         set { }
      }

      public override int Version
      {
         // Raising this number makes every record written under the old number unreadable through
         // the early return in Read.
         get { return 3; }
      }

      public override bool LazyRead
      {
         get { return true; }
      }

      public IDictionary Values
      {
         get
         {
            return m_values;
         }
      }

      /// <summary>
      /// Created on first use so Read can fill it without a separate setup step.
      /// </summary>
      public BendAngleBendLossCurveElementManager BendLossBendLossCoefficientManager
      {
         get
         {
            if (m_managerBendLossBendLossCoefficient == null)
            {
               m_managerBendLossBendLossCoefficient = new BendAngleBendLossCurveElementManager();
            }

            return m_managerBendLossBendLossCoefficient;
         }
      }

      /// <summary>
      /// Reads a collection field. The bend loss curve field has its own read method.
      /// </summary>
      /// <param name="fieldName"></param>
      /// <param name="reader"></param>
      private void ReadCollectionData(string fieldName, IStorageBinaryReadStream reader)
      {
         if (fieldName == "BendAngleBendLossCurve")
         {
            ReadBendAngleBendLossCollection(reader);
            return;
         }

         // Generic collections are read only to advance the stream. The row count comes first,
         // then the field count per row.
         int count = reader.ReadInt();
         int numFields = reader.ReadInt();
         for (int i = 0; i < count; i++)
         {
            for (int j = 0; j < numFields; j++)
            {
               string subFieldName = reader.ReadString();
               FieldDataType fieldDataType = (FieldDataType)reader.ReadInt();

               switch (fieldDataType)
               {
                  case FieldDataType.Boolean:
                     reader.ReadBoolean();
                     break;
                  case FieldDataType.DateTime:
                     reader.ReadDateTime();
                     break;
                  case FieldDataType.NullableInteger:
                  case FieldDataType.Integer:
                  case FieldDataType.Enumerated:
                     reader.ReadInt();
                     break;
                  case FieldDataType.Text:
                  case FieldDataType.StringCollection:
                     reader.ReadString();
                     break;
                  case FieldDataType.Real:
                     reader.ReadDouble();
                     break;
                  // Unknown sub-field types consume no bytes, and the rest of the stream would
                  // then be misaligned.
                  default:
                     break;
               }
            }
         }
      }

      /// <summary>
      /// Stores a collection field. The bend loss curve field has its own write method.
      /// </summary>
      /// <param name="collectionField"></param>
      /// <param name="writer"></param>
      private void StoreCollectionData(IField collectionField, IStorageBinaryWriteStream writer)
      {
         if (collectionField.Name == "BendAngleBendLossCurve")
         {
            StoreBendAngleBendLossCollection(collectionField, writer);
            return;
         }

         // Collection field values are expected to be list managers indexed by row, which is why
         // GetValue(i) takes the row index below.
         ICollectionFieldListManager collectionManager = (ICollectionFieldListManager)collectionField.GetValue(CalculationOptionsId);

         writer.Write(collectionManager.Count);

         FieldCollection fields = collectionManager.SupportedFields();
         writer.Write(fields.Count);
         for (int i = 0; i < collectionManager.Count; ++i)
         {
            for (int j = 0; j < fields.Count; ++j)
            {
               IField field = fields[j];
               writer.Write(field.Name);
               writer.Write((int)(field.FieldDataType));

               switch (field.FieldDataType)
               {
                  case FieldDataType.Boolean:
                     writer.Write((bool)(field.GetValue(i)));
                     break;
                  case FieldDataType.DateTime:
                     writer.Write((DateTime)(field.GetValue(i)));
                     break;
                  // Unlike the top-level write, Integer and ListIndex here cast directly, so a
                  // null value throws rather than being written as 0.
                  case FieldDataType.Integer:
                  case FieldDataType.Enumerated:
                     writer.Write((int)(field.GetValue(i)));
                     break;
                  case FieldDataType.NullableInteger:
                     object obj = field.GetValue(i);

                     if (obj == null)
                     {
                        writer.Write(0);
                     }
                     else
                     {
                        writer.Write((int)obj);
                     }
                     break;
                  case FieldDataType.Text:
                  case FieldDataType.StringCollection:
                     writer.Write((string)(field.GetValue(i)));
                     break;
                  case FieldDataType.Real:
                     ((IUnitizedField)field).WorkingUnitIndex = ((IUnitizedField)field).StorageUnitIndex;
                     writer.Write((double)(field.GetValue(i)));
                     break;
                  default:
                     throw new InvalidOperationException();
               }
            }
         }
      }

      /// <summary>
      /// Bend loss rows carry no count of columns and no field names or types. Every column is cast
      /// to a unitized double, and Read expects exactly two per row.
      /// </summary>
      private void StoreBendAngleBendLossCollection(IField collectionField, IStorageBinaryWriteStream writer)
      {
         ICollectionFieldListManager collectionManager = (ICollectionFieldListManager)collectionField.GetValue(CalculationOptionsId);

         writer.Write(collectionManager.Count);

         FieldCollection fields = collectionManager.SupportedFields();
         for (int i = 0; i < collectionManager.Count; ++i)
         {
            for (int j = 0; j < fields.Count; ++j)
            {
               IField field = fields[j];
               ((IUnitizedField)field).WorkingUnitIndex = ((IUnitizedField)field).StorageUnitIndex;
               writer.Write((double)(field.GetValue(i)));
            }
         }
      }

      private void ReadBendAngleBendLossCollection(IStorageBinaryReadStream reader)
      {
         // Clearing first keeps a repeated Read from appending to curves loaded earlier.
         BendLossBendLossCoefficientManager.Elements.Clear();
         int count = reader.ReadInt();
         // Each pair is bend angle then loss coefficient. This matches the column order written
         // from SupportedFields.
         for (int columnIndex = 0; columnIndex < count; columnIndex++)
         {
            double bendAngle = reader.ReadDouble();
            double bendLossCoefficients = reader.ReadDouble();

            BendLossBendLossCoefficientManager.Add(bendAngle, bendLossCoefficients);
         }
      }

      private ICalculationOptionsManager CalculationOptionsManager
      {
         get
         {
            return m_managerCalculationOptions;
         }
      }

      private int CalculationOptionsId
      {
         get
         {
            return m_intCalculationOptionsId;
         }
      }
   }
}
