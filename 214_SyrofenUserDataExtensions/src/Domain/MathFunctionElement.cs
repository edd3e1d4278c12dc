using System;

namespace Syrofen.UserDataExtensions.Domain
{
   /// <summary>
   /// Connected element type that represents the set of Mathematical Functions 
   /// </summary>
   public enum  MathFunctionType
   {
      /// <summary>
      /// System.Math.Abs
      /// </summary>
      Abs,
      /// <summary>
      /// System.Math.Acos
      /// </summary>
      Acos,
      /// <summary>
      /// System.Math.Asin
      /// </summary>
      Asin,
      /// <summary>
      /// System.Math.Atan
      /// </summary>
      Atan,
      /// <summary>
      /// System.Math.Atan2
      /// </summary>
      Atan2,
      /// <summary>
      /// System.Math.Ceiling
      /// </summary>
      Ceiling,
      /// <summary>
      /// System.Math.Cos
      /// </summary>
      Cos,
      /// <summary>
      /// System.Math.Cosh
      /// </summary>
      Cosh,
      /// <summary>
      /// System.Math.Exp
      /// </summary>
      Exp,
      /// <summary>
      /// System.Math.Floor
      /// </summary>
      Floor,
      /// <summary>
      /// System.Math.IEEERemainder
      /// </summary>
      IEEERemainder,
      /// <summary>
      /// System.Math.Log
      /// </summary>
      Log,
      /// <summary>
      /// System.Math.Log10
      /// </summary>
      Log10,
      /// <summary>
      /// System.Math.Max
      /// </summary>
      Max,
      /// <summary>
      /// System.Math.Min
      /// </summary>
      Min,
      /// <summary>
      /// System.Math.Pow
      /// </summary>
      Pow,
      /// <summary>
      /// System.Math.Round
      /// </summary>
      Round,
      /// <summary>
      /// System.Math.Sin
      /// </summary>
      Sin,
      /// <summary>
      /// System.Math.Sinh
      /// </summary>
      Sinh,
      /// <summary>
      /// System.Math.Sqrt
      /// </summary>
      Sqrt,
      /// <summary>
      /// System.Math.Tan
      /// </summary>
      Tan,
      /// <summary>
      /// System.Math.Tanh
      /// </summary>
      Tanh,
      /// <summary>
      /// System.Math.E
      /// </summary>
      E,
      /// <summary>
      /// System.Math.PI
      /// </summary>
      PI,
   }

   /// <summary>
   /// Structure of function parameter counts
   /// </summary>
   public struct MathFunctionParameterCounts
   {
      /// <summary>
      /// Each count is the number of arguments the matching System.Math method takes; GetMethodName
      /// turns it into that many argument slots, so a wrong value yields a wrong call template.
      /// </summary>
      public const int AbsCount = 1;
      public const int AcosCount = 1;
      public const int AsinCount = 1;
      public const int AtanCount = 1;
      public const int Atan2Count = 2;
      public const int CeilingCount = 1;
      public const int CosCount = 1;
      public const int CoshCount = 1;
      public const int ExpCount = 1;
      public const int FloorCount = 1;
      public const int IEEERemainderCount = 2;
      public const int LogCount = 1;
      public const int Log10Count = 1;
      public const int MaxCount = 2;
      public const int MinCount = 2;
      public const int PowCount = 2;
      /// <summary>
      /// Round is listed with two arguments, so its template is "System.Math.Round(,)" with a
      /// digits slot rather than the one-argument overload.
      /// </summary>
      public const int RoundCount = 2;
      public const int SinCount = 1;
      public const int SinhCount = 1;
      public const int SqrtCount = 1;
      public const int TanCount = 1;
      public const int TanhCount = 1;


      /// <summary>
      /// E and PI are constants, not methods; a zero count makes GetMethodName emit them without
      /// parentheses.
      /// </summary>
      public const int ECount = 0;
      public const int PICount = 0;
   }

   
   /// <summary>
   /// Represents a MathFunction object
   /// </summary>
   public class MathFunctionElement
   {
      /// <summary>
      /// The label and description hold localized text looked up by the manager; the method name
      /// holds the insertable call template, not a bare method name.
      /// </summary>
      private string m_stringFunctionLabel;
      private string m_stringMethodName;
      private string m_stringDescription;
      /// <summary>
      /// Drives how many commas appear in MethodName; it is kept alongside so callers can tell
      /// constants (0) from functions.
      /// </summary>
      private int m_intParameterCount;

      /// <summary>
      /// ctor
      /// </summary>
      public MathFunctionElement()
      {}

      /// <summary>
      /// ctor
      /// </summary>
      /// <param name="functionLabel"></param>
      /// <param name="methodName"></param>
      /// <param name="description"></param>
      /// <param name="parameterCount"></param>
      public MathFunctionElement(string functionLabel, string methodName, string description, int parameterCount)
      {
         // Values are stored as given with no checks; null or mismatched label and count are
         // accepted.
         m_stringFunctionLabel = functionLabel;
         m_stringMethodName = methodName;
         m_stringDescription = description;
         m_intParameterCount = parameterCount;
      }

      /// <summary>
      /// Gets or set the FunctionLabel.
      /// </summary>
      public string FunctionLabel
      {
         get { return m_stringFunctionLabel; }
         set { m_stringFunctionLabel = value; }
      }
      /// <summary>
      /// Gets or set the MethodName.
      /// </summary>
      public string MethodName
      {
         get { return m_stringMethodName; }
         set { m_stringMethodName = value; }
      }
      /// <summary>
      /// Gets or set the Description.
      /// </summary>
      public string Description
      {
         get { return m_stringDescription; }
         set { m_stringDescription = value; }
      }
      /// <summary>
      /// Gets or sets the count of parameters
      /// </summary>
      public int ParameterCount
      {
         get { return m_intParameterCount; }
         set { m_intParameterCount = value; }
      }
   }
}
