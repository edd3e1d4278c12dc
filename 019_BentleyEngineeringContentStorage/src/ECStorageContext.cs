namespace Bentley.EngineeringContent.Storage
{
    /// <summary>
    /// Storage context holding an application context object
    /// </summary>
    public class ECStorageContext : IECStorageContext
    {
        /// <summary>
        /// Holds any object the application attaches; this class never reads or interprets it.
        /// </summary>
        object m_applicationContext;
        public object ApplicationContext
        {
            get { return m_applicationContext; }
            set { m_applicationContext = value; }
        }

        public ECStorageContext()
        {
            // Starts unset; the application must assign its own context before reading it.
            m_applicationContext = null;
        }
    } // ECStorageContext
} // Bentley.EngineeringContent.Storage
