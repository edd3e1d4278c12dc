using System;
using System.Globalization;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Support {
   /// <summary>
   /// ChoiceValidaterFactory creates a ChoiceValidater assignable to a ChoiceValidater objects, which validate
   /// the property state, specifically UI input given an input string defined syntax. The possible
   /// syntax may be expressed as follows:
   ///    none                   // validates anything as true.
   ///    positive               // validates any positive number as true.
   ///    negative               // validates any negative number as true.
   ///    range[:min][:max]      // validates any number given min and max constraints, given inclusiveness: NYI
   ///    values[Only]:[v1]:[v2] // validates the object [v1]:[v2]:[vn] as true
   ///      values[Only]:M1:[v1]:M2:[v2]:M3:[v3] // maps all fromm display/value pairs
   /// </summary>
   public class ChoiceValidaterFactory {
      #region Constants (4)

      private const int AMOUNT_PER_ARG_VALUE = 1;
      private const int AMOUNT_PER_ARG_VALUEMAPPING = 2;
      private const string MAPPED_VALUE_KEYWORD = "Mapped";
      /// <summary>
      /// Index of the first token after the keyword.
      /// </summary>
      private const int OFFSET = 1;
      private const int OFFSET_VALUE = 1;

      #endregion Constants 

      #region Fields (1) 

      private static ChoiceValidaterFactory CurrentChoiceValidaterFactory;

      #endregion Fields 

      #region Constructors (1) 

      /// <summary>
      /// Construct the factory, supporting the singleton pattern.
      /// </summary>
      private ChoiceValidaterFactory() { }

      #endregion Constructors 

      #region Properties (1) 

      /// <summary>
      /// Gets the current property, returning the ChoiceValidaterFactory. Implementing
      /// the singleton pattern.
      /// </summary>
      public static ChoiceValidaterFactory Current {
         // Lazy creation without locking; concurrent first calls may each build their own
         // instance.
         get {
            if( CurrentChoiceValidaterFactory == null ) {
               CurrentChoiceValidaterFactory = new ChoiceValidaterFactory();
            }
            return CurrentChoiceValidaterFactory;
         }
      }

      #endregion Properties 

      #region Methods (9) 

      // Public Methods (5) 

      /// <summary>
      /// Creates an IChoiceValidater from a choice delegate.
      /// </summary>
      /// <param name="aobject">ChoiceDelegate may be an enum type, etc.</param>
      /// <returns></returns>
      public IChoiceValidater FromChoiceDelegate(object aobject) {
         return FromString("values");
      }

      /// <summary>
      /// Creates an IChoiceValidater from an enum type.
      /// </summary>
      /// <param name="atypeEnum">EnumType that defines valid values</param>
      /// <returns>Returns the IChoiceValidater that validates for the enum.</returns>
      public IChoiceValidater FromEnum( Type atypeEnum ) {
         Array rgobjectEnum = Enum.GetValues( atypeEnum );
         object[] rgobject = new object[rgobjectEnum.Length];
         Array.Copy( rgobjectEnum, rgobject, rgobjectEnum.Length );
         string[] rgstrEnum = Enum.GetNames( atypeEnum );
         object[] rgobjectMap = rgobject;

         return new ChoiceValidater( rgobject, true, new ChoiceMapping( rgstrEnum, rgobjectMap ) );
      }

      /// <summary>
      /// Creates an IChoiceValidater from a string, evaluated internally.
      /// </summary>
      /// <param name="astring">String-expression defining the validater param.</param>
      /// <returns>An IChoicevalidater that implements the syntax handling as desclared in the object documentation.</returns>
      public IChoiceValidater FromString( string astring ) {
         return FromString( astring, null );
      }

      /// <summary>
      /// Creates an IChoiceValidater from a string, and local generation, evaluated internally.
      /// </summary>
      /// <param name="astring">String-expression defining the validater.</param>
      /// <param name="atype">The TargetType of the value of the evaluated string to be translated into.</param>
      /// <returns>An IChoicevalidater that implements the syntax handling as desclared in the object documentation.</returns>
      public IChoiceValidater FromString( string astring, Type atype ) {
         string[] rgtoken = StringLibrary.TokenizeCsv( astring );

         // An empty string or "None" gives a validater that accepts anything.
         if( rgtoken.Length == 0 || StringLibrary.EqualsIgnoreCase( rgtoken[0], "None" ) ) { return this.None(); }
         else if( StringLibrary.EqualsIgnoreCase( rgtoken[0], "Positive" ) ) { return NumericRangeValidater.Positive(); }
         else if( StringLibrary.EqualsIgnoreCase( rgtoken[0], "Range" ) ) {
            TraceLibrary.WriteLine( HmTraceLevel.Debug, this, "FromString", "Parsing embedded numeric strings does not localize. Use of this method on embedded strings is deprecated in favor of NumericRangeValidater constructors." );

            // "Range" needs at least a minimum; one number sets only a minimum, and any tokens
            // after the second number are ignored.
            if( rgtoken.Length == 1 ) { ThrowParsingException( TextManager.Current["hfs.error.ChoiceValidatorFactoryThrowParsingExceptionMissingRangeFields"] ); }
            if( rgtoken.Length == 2 ) { return NumericRangeValidater.Minimum( this.ParseDouble( rgtoken[OFFSET_VALUE] ) ); }

            return NumericRangeValidater.MinimumMaximum( this.ParseDouble( rgtoken[OFFSET_VALUE] ),
                                                         this.ParseDouble( rgtoken[OFFSET_VALUE + 1] ) );
         } else if( rgtoken[0].StartsWith( "values" ) ) { return ParseChoiceValidater( rgtoken, atype ); }

         ThrowParsingException( TextManager.Current["hfs.error.ChoiceValidatorFactoryThrowParsingExceptionStringNotRecognized", astring]);
         return null;
      }

      /// <summary>
      /// Creates an IChoiceValidater that always returns null.
      /// </summary>
      /// <returns>An IChoicevalidater that implements the syntax handling as desclared in the object documentation.<.returns>
      public IChoiceValidater None() {
         return new NullChoiceValidater();
      }

      #endregion Methods 

      #region Methods (1)

      // Private Methods (4) 

      /// <summary>
      /// ParseChoiceValidater parses the string-expression into a ChoiceValidater.
      /// </summary>
      /// <param name="argsToken">Tokenized string-expression representing the ChoiceValidater.</param>
      /// <param name="atype">Type used to transfer into an object. May be null (ignored).</param>
      /// <returns>ChoiceValidater from the expression.</returns>
      private ChoiceValidater ParseChoiceValidater( string[] argsToken, Type atype ) {
         // "Only" at the end of the keyword makes the choices restrictive, and "Mapped" anywhere
         // in it switches to value and display pairs.
         bool boolChoicesOnly = argsToken[0].ToLowerInvariant().EndsWith( "only" );
         bool boolMapped = ! (argsToken[0].ToLowerInvariant().IndexOf( MAPPED_VALUE_KEYWORD.ToLowerInvariant() ) == -1);

         // Mapped tokens come in pairs after the keyword; for example "valuesMapped,1,One,2,Two"
         // gives 2 entries. An odd token count reads past the end of the array.
         int iLength = ( boolMapped ? ( argsToken.Length - OFFSET ) / 2 : argsToken.Length - OFFSET );

         object[] rgrgvalue = new object[iLength];

         int iIndexMemberValue = boolMapped ? AMOUNT_PER_ARG_VALUEMAPPING : AMOUNT_PER_ARG_VALUE;
         object[] rgoView = boolMapped ? new object[iLength] : null;

         int i = OFFSET;
         for( int iIndex = 0; i < argsToken.Length; i += iIndexMemberValue, iIndex++ ) {
            rgrgvalue[iIndex] = atype == null ? argsToken[i] :
               TypeLibrary.NewFromString( atype, argsToken[i] );
            if( boolMapped ) { rgoView[iIndex] = argsToken[i + 1]; }
         }

         // Display texts go through TextManager, so they may be localization keys.
         ChoiceMapping cm = ( boolMapped ? new ChoiceMapping( TextManager.Current[rgoView], rgrgvalue ) : null );

         return new ChoiceValidater( rgrgvalue, boolChoicesOnly, cm );
      }

      /// <summary>
      /// ParseDouble is a helper function that encapsulates the parsing of a string into a double value. This method accepts the
      /// invariant double format, and is culture-sensitive iff a cultureinfo object is included.
      /// </summary>
      /// <param name="astring">The string to be turned into a double.</param>
      /// <returns>A double value.</returns>
      private double ParseDouble( string astring ) {
         // Parses using the current culture, so the same expression string can parse differently
         // across locales.
         double doubleValue;

         Boolean booleanIsNumeric = Double.TryParse( astring, NumberStyles.Any, NumberFormatInfo.CurrentInfo, out doubleValue );
         if( !booleanIsNumeric ) { ThrowParsingException( TextManager.Current["hfs.error.ChoiceValidatorFactoryCannotParseDoubleString", astring] ); }

         return doubleValue;
      }

      /// <summary>
      /// ThrowParsingException is a central location for the special ChoiceValidatorFactory exception, which makes it simple to decide how exceptions
      /// should be handled in situ. Replace with your favorite exception marker or logging mechanism. For now, we throw a default Exception in its place
      /// to expiramentally determine what the factory needs to handle and what information the factory caller needs to handle for their calls on the factory.
      /// </summary>
      /// <param name="astring">The string input that was unknown to the syntax expected by the factory.</param>
      private void ThrowParsingException( string astring ) {
         // Always throws, so the return statements that follow its callers are never reached.
         throw new Exception( TextManager.Current["hfs.error.ChoiceValidaterFactoryThrowParsingExceptionNameString", this.GetType().Name, astring] );
      }

      #endregion Methods 
   }
}
