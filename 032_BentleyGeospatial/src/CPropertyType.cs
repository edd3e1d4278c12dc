using System;
using System.Collections;
using Bentley.Ogc;

namespace Bentley.Geospatial
{
   /// <summary>
   /// Type of values for a parameter
   /// </summary>
   public partial class CPropertyType : CDescribedObject, IOgcPropertyType
   {

      /// <summary>
      /// Copy Constructor
      /// </summary>
      /// <param name="paramType"></param>
      public CPropertyType(CPropertyType paramType)
         : base(paramType)
      {
         try
         {
            // Reads go through the virtual properties, so a subclass override of ValueType or
            // ValueLimitation decides what is copied. The limitation reference is shared with the
            // source, not duplicated.
            m_valueType = paramType.ValueType;
            m_valueLimitation = paramType.ValueLimitation;
         }
         catch
         {
            // On any failure the partly built object is handed to mv before the exception is
            // rethrown unchanged, so callers still see the original error.
            mv();
            throw;
         }
      }

      /// <summary>
      /// Constructor with initial values
      /// </summary>
      public CPropertyType()
      {
         try
         {
            // A new property type starts as a double with no limitation; null here means any value
            // is allowed by this object.
            m_valueType = IOgcPropertyType.PropertyValueType.VT_DOUBLE;
            m_valueLimitation = null;
         }
         catch
         {
            // Same cleanup-then-rethrow rule as the copy constructor.
            mv();
            throw;
         }
      }

      #region IOgcPropertyType Members

      /// <summary>
      /// Get the Kind of information that this parameter represents, i.e., a measure,
      /// a name, a geographic location, etc.
      /// </summary>
      public virtual IOgcPropertyType.PropertyValueType ValueType
      {
         get { return GetValueType(); }
         set { SetValueType(value); }
      }

      /// <summary>
      /// Get the Kind of information that this parameter represents, i.e., a measure,
      /// a name, a geographic location, etc.
      /// </summary>
      /// <returns></returns>
      public virtual IOgcPropertyType.PropertyValueType GetValueType()
      {
         return this.m_valueType;
      }

      /// <summary>
      /// Set the Kind of information that this parameter represents, i.e., a measure,
      /// a name, a geographic location, etc.
      /// </summary>
      /// <param name="valueType"> The value type</param>
      /// <returns>True for a success.</returns>
      public virtual bool SetValueType(IOgcPropertyType.PropertyValueType valueType)
      {
         this.m_valueType = valueType;
         // Every set raises the modified notice, even when the new value equals the old one, so
         // listeners may see changes that alter nothing.
         AdviseContentModified();
         return true;
      }

      /// <summary>
      /// Get the value limitation on valid property descriptions.
      /// </summary>
      public virtual IOgcValueLimitation ValueLimitation
      {
         get { return GetValueLimitation(); }
         set { SetValueLimitation(value); }
      }

      /// <summary>
      /// Get the value limitation on valid property descriptions.
      /// </summary>
      /// <returns></returns>
      public virtual IOgcValueLimitation GetValueLimitation()
      {
         return m_valueLimitation;
      }

      /// <summary>
      /// Set the value limitation on valid property descriptions.
      /// </summary>
      /// <param name="valueLimitation"></param>
      /// <returns></returns>
      public virtual bool SetValueLimitation(IOgcValueLimitation valueLimitation)
      {
         m_valueLimitation = valueLimitation;
         // A null limitation is accepted and still counts as a modification.
         AdviseContentModified();
         return true;
      }

      #endregion

      #region IOgcDescribedObject Members

      /// <summary>
      /// IsComplete(System.Collections.ArrayList)
      /// Determine if this parameter is described complete according 
      /// to its own object model.
      /// </summary>
      /// <param name="pio_pErrors">Optional list to collect zero or more localizable 
      /// text error messages that indicate incompleteness.</param>
      /// <returns>true if given described object is complete (has sufficient metadata)</returns>
      public override bool IsComplete(ArrayList pio_pErrors)
      {
         // Completeness is not checked here; the error list is never written, so a null list is
         // fine.
         return true;
      }

      /// <summary>
      /// Determine if this parameter is described complete according 
      /// to its own object model.
      /// </summary>
      /// <returns>true if given described object is complete (has sufficient metadata)</returns>
      public override bool IsComplete()
      {
         // Passing null selects the overload that collects no messages.
         return IsComplete(null);
      }

      /// <summary>
      /// Clone
      /// </summary>
      /// <returns>identical copy of this object</returns>
      public override object Clone()
      {
         // Goes through the copy constructor, so the clone shares the limitation object with this
         // one and gets the base class copy of the description.
         return new CPropertyType(this);
      }

      #endregion

      #region Private and protected members

      /// <summary>
      /// Check whether class invariants hold.
      /// </summary>
      protected void ValidateInvariants()
      {
      }

      /// <summary>
      /// Complete this parameter type with missing information 
      /// from the given parameter type
      /// </summary>
      /// <param name="pi_rpParameterType">For-reference-only abstract parameter type 
      /// whose missing information is to be copied to this parameter type</param>
      /// <param name="pi_CopyOptionals">true to also copy missing optional information</param>
      /// <param name="pio_pErrors">Optional list to collect zero or more localizable 
      /// text error messages if inputs are invalid</param>
      /// <returns>true if successful</returns>
      protected bool CompleteWithPropertyType(
            IOgcPropertyType pi_rpParameterType,
            bool pi_CopyOptionals,
            ArrayList pio_pErrors)
      {
         // The result of CompleteWithData is ignored; this method always reports success whatever
         // the inputs.
         CompleteWithData(pi_rpParameterType, pi_CopyOptionals, pio_pErrors);

         return true;
      }

      /// <summary>
      /// Complete this parameter type with missing information 
      /// from the given parameter type
      /// </summary>
      /// <param name="pi_rpParameterType">For-reference-only abstract parameter type 
      /// whose missing information will be copied to this parameter type</param>
      /// <param name="pi_CopyOptionals">true to also copy missing optional information</param>
      /// <returns>true if successful</returns>
      protected bool CompleteWithPropertyType(
            IOgcPropertyType pi_rpParameterType,
            bool pi_CopyOptionals)
      {
         // Same as the three-argument form with no error list.
         CompleteWithData(pi_rpParameterType, pi_CopyOptionals, null);
         return true;
      }

      /// <summary>
      /// Complete with default information. Add additional mandatory information
      /// provided by default from the given parameter type.
      /// </summary>
      /// <param name="pi_rpParameterType">For-reference-only abstract parameter type 
      /// whose missing information will be copied to this parameter type</param>
      /// <returns>true if successful</returns>
      protected bool CompleteWithPropertyType(IOgcPropertyType pi_rpParameterType)
      {
         // Optional information is never copied on this path.
         CompleteWithData(pi_rpParameterType, false, null);
         return true;
      }

      /// <summary>
      /// Determines whether this parameter type is compatible with provided parameter type
      /// </summary>
      /// <param name="pi_rParameterType">objecst to be evaluated to determine compatibility</param>
      /// <param name="pio_pErrors"> Optional list to collect zero or more localizable text 
      /// error messages that indicate the objects are not compatible</param>
      /// <returns> boolean true if compatible</returns>
      protected bool IsCompatibleWithPropertyType(
          IOgcPropertyType pi_rParameterType,
          ArrayList pio_pErrors)
      {
         // Every property type is treated as compatible and no errors are added.
         return true;
      }

      /// <summary>
      /// Determines whether this parameter type is compatible with provided 
      /// parameter type 
      /// </summary>
      /// <param name="pi_rParameterType">objecst to be evaluated to determine compatibility</param>
      /// <returns> boolean true if compatible</returns>
      protected bool IsCompatibleWithPropertyType(IOgcPropertyType pi_rParameterType)
      {
         return true;
      }

      /// <summary>
      /// Determines whether this parameter type is equivalent to the 
      /// provided parameter type
      /// </summary>
      /// <param name="pi_rParameterType">object to be evaluated to determine 
      /// equivalent information</param>
      /// <param name="pio_pErrors">Optional list to collect zero or more localizable 
      /// text error messages that indicate the objects are not equivalent</param>
      /// <returns> boolean true if equivalent</returns>
      protected bool IsEquivalentToPropertyType(
            IOgcPropertyType pi_rParameterType,
            ArrayList pio_pErrors)
      {
         // Only the base data comparison is used; value type and limitation take no part in
         // equivalence.
         return IsEquivalentToData(pi_rParameterType, pio_pErrors);
      }

#pragma warning disable 1591

      /// <summary>
      /// Same as public void Dispose().
      /// </summary>
      public void nc()
      {
         // Finalization is suppressed before the cleanup runs directly, so the cleanup runs once
         // here and not again from the collector.
         System.GC.SuppressFinalize(this);
         mv();
      }

#pragma warning restore 1591
      #endregion
   }
}
