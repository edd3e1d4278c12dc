/*
 * Table link for a DgnDb source that adds a feature name and a class ID to the base external table
 * link. Both values are stored as XML attributes ahead of the base fields on write and read back
 * in the same order. The class ID is written and parsed with the invariant culture, so saved files
 * read the same under any locale.
 */
namespace Syrofen.ModelBuilder
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using Syrofen.Support.Storage;

    /// <summary>
    /// Shows the label, feature name and class ID in the debugger.
    /// </summary>
    [DebuggerDisplay("Label = {Label},  FeatureName = {FeatureName}, ClassId = {ClassId}")]
    public class DgnDbExternalTableLink : HmExternalTableLink
    {
        #region Fields

        private long m_classId;
        private const string FEATURE_NAME = "FeatureName";
        private const string CLASSID_NAME = "ClassId";

        #endregion

        #region Constructors

        public DgnDbExternalTableLink( string atablename )
            : base( atablename )
        {
        }
        
        /// <summary>
        /// Sets the feature name, class ID and link type after the base table name.
        /// </summary>
        public DgnDbExternalTableLink( long classId, string featureName, string atablename, HmEnumExternalTableLinkTypes linkType )
            : this( atablename )
        {
            FeatureName = featureName;
            ClassId = classId;
            TableLinkType = linkType;
        }

        #endregion

        #region Properties

        private string m_featureName = string.Empty;
        public string FeatureName
        {
            get { return m_featureName; }
            set { m_featureName = value; }
        }
        
        public long ClassId
        {
            get { return m_classId; }
            set { m_classId = value; }
        }

        /// <summary>
        /// Fixed type name, the same for every instance.
        /// </summary>
        public override string Name
        {
            get
            {
                return "DgnDbExternalTableLink";
            }
        }

        #endregion

        #region Methods

        protected override void WriteFields( IStorageWriteStream stream )
        {
            // Only XML write streams work here; any other stream makes the cast throw.
            IStorageXmlWriteStream writeStream = (IStorageXmlWriteStream) stream;

            writeStream.WriteAttribute( FEATURE_NAME, m_featureName );
            writeStream.WriteAttribute( CLASSID_NAME, m_classId.ToString( CultureInfo.InvariantCulture ) );
            base.WriteFields( stream );
        }

        protected override void ReadFields( IStorageReadStream stream, int version )
        {
            IStorageXmlReadStream readStream = (IStorageXmlReadStream) stream;

            m_featureName = readStream.ReadStringAttribute( FEATURE_NAME );
            // Parsed with the invariant culture; a value that isn't a whole number makes
            // Convert.ToInt64 throw FormatException.
            m_classId = Convert.ToInt64( readStream.ReadStringAttribute( CLASSID_NAME ), CultureInfo.InvariantCulture );
            base.ReadFields( stream, version );
        }

        #endregion
    }
}
