namespace Syrofen.Framework.Application
{
    #region Using Directives

    using System;

    using Syrofen.Support.Storage;

    #endregion

    /// <summary>
    /// A storage element holds the information about the QueryBuilderSettings
    /// that was acquired at saving time and oustanding. Not all properties may
    /// need to be stored.
    /// </summary>
    public class QueryBuilderSettingsStorageElement : InstanceStorageElementBase
    {
        #region Class Members

        private bool m_boolValidateOnOK;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="QueryBuilderSettingsStorageElement"/> class.
        /// </summary>
        public QueryBuilderSettingsStorageElement()
            : base(8, "QueryBuilderSettingsStorageElement")
        {
        }

        #endregion

        #region IStorageElement Method Implementations

        /// <summary>
        /// Writes the individual settings to a given storage stream.
        /// </summary>
        /// <param name="aStorageWriteStream">The storage write stream.</param>
        public override void Write(IStorageWriteStream aStorageWriteStream)
        {
            // Assumes the storage framework always hands this element a binary stream; any other
            // stream type throws an invalid cast here.
            IStorageBinaryWriteStream aOut = (IStorageBinaryWriteStream)aStorageWriteStream;

            // The stream carries exactly one boolean, so Read must consume exactly the same value
            // in the same order.
            aOut.Write(ValidateOnOK);
        }

        /// <summary>
        /// Reads the individual settings from a given storage stream.
        /// </summary>
        /// <param name="aStorageReadStream">Storage read stream.</param>
        /// <param name="aiVersion">AI version.</param>
        public override void Read(IStorageReadStream aStorageReadStream, int aiVersion)
        {
            // Mirrors Write: the same binary stream cast, with the same cast failure if the stream
            // is not binary.
            IStorageBinaryReadStream aIn = (IStorageBinaryReadStream)aStorageReadStream;

            // Reads the single boolean written by Write; the version argument is ignored because
            // only one stream layout exists.
            ValidateOnOK = aIn.ReadBoolean();
        }

        /// <summary>
        /// This method enables the management of when this element will be loaded based
        /// on the status of the project.  If this method returns true, then this element
        /// will be deferred until the owning project has finished it's load process.
        /// </summary>
        /// <value>Variable to hold LazyRead property value.</value>
        public override bool LazyRead
        {
            get
            {
                // Always deferred, so ValidateOnOK is only applied once the owning project has
                // finished loading.
                return true;
            }
        }

        /// <summary>
        /// IStorageElement Version property.
        /// </summary>
        /// <value>Variable to hold Version  property value.</value>
        public override int Version
        {
            get
            {
                // Raising this number while still reading one boolean leaves older files readable
                // only if Read keeps ignoring the version.
                return 1;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Validate On OK property.
        /// </summary>
        /// <value>On OK required field validation.</value>
        public bool ValidateOnOK
        {
            get
            {
                return m_boolValidateOnOK;
            }

            set
            {
                m_boolValidateOnOK = value;
            }
        }

        #endregion
    }
}
