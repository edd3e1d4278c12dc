/*
 * Carries the settings a ProjectFileBase is built from. Mode, unit system, temp-file mover and
 * optional extension come through the constructors; storage write context, notification manager,
 * user interface and HmiProduct come through setters. The three-argument constructor leaves the
 * extension null, and FixExtension then leaves paths unchanged. StorageWriteContext falls back to
 * StorageWriteContext.Empty when read while unset, and StorageProjectFileBase reads it once in its
 * constructor.
 */
#region Using Directives

using Syrofen.Support.Storage;
using Syrofen.Framework.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;

#endregion

namespace Syrofen.Framework.Application
{
    public class ProjectFileProperties
    {
        IStorageWriteContext m_istoragewritecontext;
        ProjectMode m_projectmode;
        string m_stringExtension;
        TempFileMover m_tempfilemover;
        UnitSystem m_unitsystem;
        IUserNotificationManager m_iusernotificationmanager;
        int m_hmiProduct;
        IUserInterface m_userInterface;

        public ProjectFileProperties( ProjectMode amode, UnitSystem aunitsystem, TempFileMover amover) : this( amode, aunitsystem, amover, null ) { }
        /// <summary>
        /// Notification manager, user interface and HmiProduct are not set here; they stay null or
        /// zero unless assigned.
        /// </summary>
        public ProjectFileProperties( ProjectMode amode, UnitSystem aunitsystem, TempFileMover amover, string astringExtension )
        {
            m_projectmode = amode;
            m_stringExtension = astringExtension;
            m_tempfilemover = amover;
            m_unitsystem = aunitsystem;
        }

        public string Extension
        {
            get
            {
                return m_stringExtension;
            }
            set
            {
                m_stringExtension = value;
            }
        }

        public ProjectMode ProjectMode
        {
            get
            {
                return m_projectmode;
            }
            set
            {
                m_projectmode = value;
            }
        }

        public IStorageWriteContext StorageWriteContext
        {
            get
            {
                // The fallback is stored on first read, so later reads return that instance.
                // Assigning null brings the fallback back on the next read.
                if( m_istoragewritecontext == null )
                {
                    m_istoragewritecontext = DefaultStorageWriteContext;
                }
                return m_istoragewritecontext;
            }
            set
            {
                m_istoragewritecontext = value;
            }
        }

        public TempFileMover TempFileMover
        {
            get
            {
                return m_tempfilemover;
            }
            set
            {
                m_tempfilemover = value;
            }
        }

        public UnitSystem UnitSystem
        {
            get
            {
                return m_unitsystem;
            }
            set
            {
                m_unitsystem = value;
            }
        }

        public IUserNotificationManager UserNotificationManager
        {
            get
            {
                return m_iusernotificationmanager;
            }
            set
            {
                m_iusernotificationmanager = value;
            }
        }

        public int HmiProduct
        {
            get
            {
                return m_hmiProduct;
            }
            set
            {
                m_hmiProduct = value;
            }
        }
        public IUserInterface UserInterface
        {
            get
            {
                return m_userInterface;
            }
            set
            {
                m_userInterface = value;
            }
        }

        /// <summary>
        /// Private fallback used only by the StorageWriteContext getter.
        /// </summary>
        IStorageWriteContext DefaultStorageWriteContext
        {
            get
            {
                return Syrofen.Support.Storage.StorageWriteContext.Empty;
            }
        }


    }
}
