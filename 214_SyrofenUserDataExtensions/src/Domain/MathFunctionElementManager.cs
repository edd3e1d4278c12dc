/*
 * Builds the fixed list of math functions offered for formula editing. The constructor fills the
 * list once, giving each function a localized label, a System.Math call template, a localized
 * description and its parameter count. Four string fields describe these elements. SupportedFields
 * and Field share one field collection and name map, and the first call to either builds both.
 * NewElement turns the four-item argument arrays made by AddFunction into MathFunctionElement
 * objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;

namespace Syrofen.UserDataExtensions.Domain
{
   /// <summary>
   /// Connected element manager for managing the MathFunction elements
   /// </summary>
   public class MathFunctionElementManager : ObjectListManagerBase
   {
      /// <summary>
      /// Name-to-field lookup built together with m_fields by InitializeFields. Both stay null
      /// until the first SupportedFields or Field call.
      /// </summary>
      private IDictionary<string, IField> m_fieldMap;
      private FieldCollection m_fields;

      public MathFunctionElementManager()
      {
         // Elements are loaded only here; nothing in this class reloads or removes them.
         LoadFunctions();
      }

      /// <summary>
      /// Gets the fields supported by this element manager.
      /// </summary>
      public override FieldCollection SupportedFields()
      {
         // Either lazy getter calls InitializeFields, which sets both m_fields and m_fieldMap, so
         // the fields are built once.
         if (m_fields == null)
         {
            InitializeFields();
         }

         return m_fields;
      }

      /// <summary>
      /// Returns the field with the given name or a null if not found.
      /// </summary>
      public IField Field(string name)
      {
         // Unknown names return null instead of throwing, so callers that read the result's
         // properties must check it.
         if (FieldMap.ContainsKey(name))
         {
            return FieldMap[name];
         }

         return null;
      }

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


      #region ObjectListManagerBase Members

      public override Type ElementType
      {
         get { return typeof(MathFunctionElement); }
      }

      protected override object NewElement(object[] aarrayArgs)
      {
         // A four-item array, as AddFunction builds it, holds the label, method name, description
         // and parameter count in that order, and the casts throw if the types differ. Any other
         // length gives an empty element with null strings and a zero count.
         if (aarrayArgs.Length == 4)
         {
            return new MathFunctionElement((string)aarrayArgs[0], 
               (string)aarrayArgs[1], 
               (string)aarrayArgs[2], 
               (int)aarrayArgs[3]);
         }

         return new MathFunctionElement();
      }

      protected override void SetDefaultValues(int aiPosition)
      {}
      #endregion


      private void InitializeFields()
      {
         // The capacity of 4 matches the four AddField calls below.
         m_fields = new FieldCollection(4);
         m_fieldMap = new Dictionary<string, IField>(4);

         AddField(FieldNames.MathFunctionFunctionLabelFieldName, FieldNames.MathFunctionFunctionLabel, FieldNames.MathFunctionFunctionLabelNotes);
         AddField(FieldNames.MathFunctionMethodNameFieldName, FieldNames.MathFunctionMethodName, FieldNames.MathFunctionMethodNameNotes);
         AddField(FieldNames.MathFunctionDescriptionFieldName, FieldNames.MathFunctionDescription, FieldNames.MathFunctionDescriptionNotes);
         AddField(FieldNames.MathFunctionParameterCountFieldName, FieldNames.MathFunctionParameterCount, FieldNames.MathFunctionParameterCountNotes);
      }

      /// <summary>
      /// Each field is declared as a string attribute with no unit and no choice validation.
      /// Dictionary.Add throws on a repeated fieldName, so each name can be added only once.
      /// </summary>
      private void AddField(string fieldName, string propertyName, string notesKey)
      {
         IAttributeDefinition definition = new DisconnectedAttributeDefinition(
            fieldName, 
            typeof(string), 
            String.Empty, 
            Unit.None, 
            Syrofen.Framework.Support.ChoiceValidaterFactory.Current.None(),
            fieldName, 
            String.Empty, 
            notesKey,
            String.Empty);

         m_fields.Add(new ObjectListAttributeModel(definition, this, propertyName));
         // The map entry points at the field object just appended, so SupportedFields and Field
         // hand out the same instances.
         m_fieldMap.Add(fieldName, m_fields[m_fields.Count - 1]);
      }

      private void LoadFunctions()
      {
         // Dictionary.Add throws on a repeated key, so each function can appear only once. All 24
         // MathFunctionType members are listed, each with its count from
         // MathFunctionParameterCounts.
         IDictionary<MathFunctionType, int> availableMethods= new Dictionary<MathFunctionType, int>();
         availableMethods.Add(MathFunctionType.Abs, MathFunctionParameterCounts.AbsCount);
         availableMethods.Add(MathFunctionType.Acos, MathFunctionParameterCounts.AcosCount);
         availableMethods.Add(MathFunctionType.Asin, MathFunctionParameterCounts.AsinCount);
         availableMethods.Add(MathFunctionType.Atan, MathFunctionParameterCounts.AtanCount);
         availableMethods.Add(MathFunctionType.Atan2, MathFunctionParameterCounts.Atan2Count);         
         availableMethods.Add(MathFunctionType.Ceiling, MathFunctionParameterCounts.CeilingCount);
         availableMethods.Add(MathFunctionType.Cos, MathFunctionParameterCounts.CosCount);
         availableMethods.Add(MathFunctionType.Cosh, MathFunctionParameterCounts.CoshCount);
         availableMethods.Add(MathFunctionType.E, MathFunctionParameterCounts.ECount);
         availableMethods.Add(MathFunctionType.Exp, MathFunctionParameterCounts.ExpCount);
         availableMethods.Add(MathFunctionType.Floor, MathFunctionParameterCounts.FloorCount);
         availableMethods.Add(MathFunctionType.IEEERemainder, MathFunctionParameterCounts.IEEERemainderCount);
         availableMethods.Add(MathFunctionType.Log, MathFunctionParameterCounts.LogCount);
         availableMethods.Add(MathFunctionType.Log10, MathFunctionParameterCounts.Log10Count);
         availableMethods.Add(MathFunctionType.Max, MathFunctionParameterCounts.MaxCount);
         availableMethods.Add(MathFunctionType.Min, MathFunctionParameterCounts.MinCount);
         availableMethods.Add(MathFunctionType.PI, MathFunctionParameterCounts.PICount);
         availableMethods.Add(MathFunctionType.Pow, MathFunctionParameterCounts.PowCount);
         availableMethods.Add(MathFunctionType.Round, MathFunctionParameterCounts.RoundCount);         
         availableMethods.Add(MathFunctionType.Sin, MathFunctionParameterCounts.SinCount);
         availableMethods.Add(MathFunctionType.Sinh, MathFunctionParameterCounts.SinhCount);
         availableMethods.Add(MathFunctionType.Sqrt, MathFunctionParameterCounts.SqrtCount);
         availableMethods.Add(MathFunctionType.Tan, MathFunctionParameterCounts.TanCount);
         availableMethods.Add(MathFunctionType.Tanh, MathFunctionParameterCounts.TanhCount);

         foreach (KeyValuePair<MathFunctionType, int> method in availableMethods)
         {
            // For Pow this adds the text for the keys "Pow_Label" and "Pow_Description", the
            // template "System.Math.Pow(,)" and the count 2.
            AddFunction(method.Key.ToString() + "_Label", GetMethodName(method.Key.ToString(), method.Value),
               method.Key.ToString() + "_Description", method.Value);
         }
      }


      private string GetMethodName(string methodName, 
         int parameterCount)
      {
         // The call template gets one comma fewer than the parameter count. Atan2 with 2 gives
         // "System.Math.Atan2(,)" and Abs with 1 gives "System.Math.Abs()". The constants E and
         // PI, with 0, fall through to "System.Math.E" with no parentheses, as would a negative
         // count.
         if (parameterCount > 1)
         {
            string commas = String.Empty;
            for (int i = 1; i < parameterCount; i++)
            {
               commas += ",";
            }
            return "System.Math." + methodName + "(" + commas + ")";
         }
         else if (parameterCount == 1)
         {
            return "System.Math." + methodName + "()";
         }

         return "System.Math." + methodName;
      }

      private void AddFunction(string labelKey, 
                               string functionName, 
                               string descriptionKey,
         int parameterCount)
      {
         // The label and description are resolved through TextManager when the list is loaded,
         // while the method name stays untranslated.
         Add(new object[] { TextManager.Current[labelKey], 
            functionName, 
            TextManager.Current[descriptionKey], 
            parameterCount } );
      }

   }
}
