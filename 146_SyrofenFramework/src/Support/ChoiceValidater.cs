using System;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Support {
   /// <summary>
   /// ChoiceValidater provides a validater for a defined list of choices, that the member
   /// is only valid for that set of choices. See ChoiceValidaterFactory for proper creation.
   /// </summary>
   public class ChoiceValidater : IChoiceValidater {
      #region Fields (3) 

      private bool m_boolChoicesOnly;
      private ChoiceMapping m_choicemapping;
      private object[] m_rgobject;

      #endregion Fields 

      #region Constructors (2) 

      /// <summary>
      /// Constructor that takes an object array of valid choices that the valid value may be, whether white space
      /// is allowed, and the actual mapping, allowing for external and internal representation.
      /// </summary>
      /// <param name="argobject">Restricts possible values.</param>
      /// <param name="aboolChoicesOnly">Whether choices only restriction is present.</param>
      /// <param name="acm">The mapping used to translate displayed values and their internalized forms.</param>
      public ChoiceValidater( object[] argobject, bool aboolChoicesOnly, ChoiceMapping acm) {
         m_rgobject = argobject; m_boolChoicesOnly = aboolChoicesOnly;
         m_choicemapping = acm;
      }

      /// <summary>
      /// Constructor that takes an object array of valid choices that the valid value may be and whether white space
      /// is allowed.
      /// </summary>
      /// <param name="argobject">Restricts possible values.</param>
      /// <param name="aboolChoicesOnly">Whether choices only restriction is present.</param>
      public ChoiceValidater( object[] argobject, bool aboolChoicesOnly ) : this( argobject, aboolChoicesOnly, null ) {
      }

      #endregion Constructors 

      #region Properties (1) 

      /// <summary>
      /// ChoicesOnly gets the property of allowing only existing choices or no choices to be entered.
      /// </summary>
      public bool ChoicesOnly {
         get { return m_boolChoicesOnly; }
      }

      #endregion Properties 

      #region Methods (4) 

      // Public Methods (4) 

      /// <summary>
      /// IsValid returns whether a given input is valid or not.
      /// </summary>
      /// <param name="aobject">The input string</param>
      /// <returns>Whether the input is valid or not given all criteria stipulated in the derived classes.</returns>
      public bool IsValid( object aobject ) {
         // Without the choices-only flag every value passes; otherwise a value is valid only when
         // Value reports no error message.
         if( !ChoicesOnly ) { return true; }
         if( aobject == null ) { return false; }
         return Value( aobject ) == null;
      }

      /// <summary>
      /// Mapping returns the ChoiceMapping object, defined by the choices if not explicitly specified as part
      /// of the constructor, but ultimately the property is used by the ChoiceSelectorModel.
      /// </summary>
      /// <returns>The ChoiceMapping object.</returns>
      public ChoiceMapping Mapping() {
         // Without an explicit mapping, an identity mapping over the choice list is built on every
         // call.
         return m_choicemapping == null ? new ChoiceMapping( m_rgobject ) : m_choicemapping;
      }

     /// <summary>
     /// The factor is ignored; this overload checks the value exactly as the one-argument overload
     /// does.
     /// </summary>
     public string Value(object aobject, double adoubleFactor) {
        return Value(aobject);
     }

      /// <summary>
      /// Value verifies whether a value is among one of the acceptible options
      /// not valid.
      /// </summary>
      /// <param name="aobject">The value to be checked.</param>
      /// <returns>Whether it is valid.</returns>
      public string Value( object aobject ) {
         // Returns null when the value equals one of the choices; otherwise returns a localized
         // error message, which throws if aobject is null.
         foreach( object oElement in m_rgobject ) {
            if( oElement.Equals( aobject ) ) { return null; }
         }

         return TextManager.Current["hfs.info.ChoiceValidaterValueIsNotAValidChoice", aobject.ToString()];
      }

      #endregion Methods 
   }
}
