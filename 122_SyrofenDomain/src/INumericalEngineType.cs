/*
 * Describes a numerical engine type as a modeling element type: the result record types and result
 * field types it supports, its calculation options field types, the assembly and class named for
 * calculation, product filtering, and optional composition from sub engine types.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
   public interface INumericalEngineType : IModelingElementType
   {
      /// <summary>
      /// Result field types are attached and dropped by integer id, while lookups go by name and
      /// result record type name.
      /// </summary>
      void  AddResultFieldType(int resultFieldTypeID);
      StringCollection SupportedResultRecordTypeNames();
      IResultFieldType ResultFieldType(string name, string resultRecordTypeName);
      FieldTypeCollection ResultFieldTypes(string resultRecordTypeName, int domainElementTypeID);
      FieldTypeCollection ScenarioResultFieldTypes();
      void DropResultFieldType(int resultFieldTypeID);
      IFieldType AddCalculationOptionsFieldType(string name, FieldDataType type);
      /// <summary>
      /// Overload for enumerated options, taking an enum field type id and the names of shared
      /// members to use.
      /// </summary>
      IFieldType AddCalculationOptionsFieldType(string name, FieldDataType type, int enumFieldTypeID, string[] sharedEnumMembers);
      IFieldType AddCalculationOptionsCollectionFieldType(string name, bool serializeAsBinary);
      IFieldType CalculationOptionsFieldType(string name);
      bool CalculationOptionsFieldTypeExists(string name);
      FieldTypeCollection CalculationOptionsFieldTypes();
      void DeleteCalculationOptionsFieldType(string name);
      bool SupportsFieldType(int fieldTypeID);
      string CalculationAssemblyName { get; set; }
      string CalculationClassName { get; set; }

      bool IsComposite { get; }
      /// <summary>
      /// Makes this type a composite of the given sub engine types, naming one as active by
      /// default.
      /// </summary>
      void MakeComposite(INumericalEngineType[] subNumericalEngineTypes, INumericalEngineType defaultActiveNumericalEngineType);

      IList<string> GetFilteringByProduct();
      void SetFilteringByProduct(IList<string> products);
   }
}
