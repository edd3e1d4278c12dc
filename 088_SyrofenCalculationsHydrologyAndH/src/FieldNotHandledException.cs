using System;
using System.Runtime.Serialization;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain
{
   /// <summary>
   /// Exception with the four usual constructors, including the protected serialization constructor
   /// needed to rebuild an instance from serialized data. It adds no members or behaviour of its
   /// own beyond the Exception base class.
   /// </summary>
   [ExcludeFromCodeCoverage]
   public class FieldNotHandledException : Exception
   {
      #region Constructors

      /// <summary>
      /// Initializes a new instance of the <see cref="FieldNotHandledException"/> class.
      /// </summary>
      public FieldNotHandledException() { }

      /// <summary>
      /// Initializes a new instance of the <see cref="FieldNotHandledException"/> class.
      /// </summary>
      /// <param name="message">The message.</param>
      public FieldNotHandledException(string message) : base(message) { }

      /// <summary>
      /// Initializes a new instance of the <see cref="FieldNotHandledException"/> class.
      /// </summary>
      /// <param name="message">The message.</param>
      /// <param name="innerException">The inner exception.</param>
      public FieldNotHandledException(string message, Exception innerException) : base(message, innerException) { }

      /// <summary>
      /// Initializes a new instance of the <see cref="FieldNotHandledException"/> class.
      /// </summary>
      /// <param name="info">The info.</param>
      /// <param name="context">The context.</param>
      protected FieldNotHandledException(SerializationInfo info, StreamingContext context) : base(info, context) { }

      #endregion
   }
}
