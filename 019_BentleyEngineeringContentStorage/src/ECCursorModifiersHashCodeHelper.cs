namespace Bentley.EngineeringContent.Storage
    {
    using System;

    using Bentley.Collections;
    using Bentley.Exceptions;


    /// <summary>
    /// Hash code helper for modifiers.
    /// </summary>
    [KeyName(HASHCODE_KEYNAME)]
    public class ECCursorModifiersHashCodeHelper : NamedValueAccessor<ECCursorModifiersHashCodeHelper, Int32>
        {
        #region Private Members

        /// <summary>
        /// The KeyName attribute on the class names this constant, so renaming it changes the key
        /// every hash code is stored and looked up under.
        /// </summary>
        internal const string HASHCODE_KEYNAME = "ECCursorModifiers_HashCode";

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Tries to copy the hash code from one modifier to another modifier.
        /// </summary>
        /// <param name="sourceExtendable">The source modifier</param>
        /// <param name="destinationExtendable">The destination modifier</param>
        /// <returns>True if succeeded, False otherwise</returns>
        public static bool TryCopyHashCode ( IExtendable sourceExtendable, IExtendable destinationExtendable )
            {
            if (null == sourceExtendable)
                throw new ArgumentNullException("sourceExtendable");

            if (null == destinationExtendable)
                throw new ArgumentNullException("destinationExtendable");

            Int32 hashCode = 0;

            // The local starts at zero only to satisfy the out parameter; the value is used only
            // when TryGetFrom returns true.
            bool retVal = ECCursorModifiersHashCodeHelper.TryGetFrom(sourceExtendable, out hashCode);

            // The destination is written only on success; when the source holds no hash code, the
            // destination is left unchanged and false is returned.
            if (retVal)
                ECCursorModifiersHashCodeHelper.SetIn(destinationExtendable, hashCode);

            return retVal;
            }

        #endregion
        }
    }
