using System;
using Syrofen.LicensingFacade;

namespace Syrofen.Licensing
{
    public partial class SyrofenLicensingModel
    {
        /// <summary>
        /// The value that the product's native callers pass as pwd.
        /// </summary>
        private const int PASSWORD = 0x4C4D;

        public virtual int get_XM_License_Type(int pwd)
        {
            CheckPassword(pwd);
            return (int)m_pXMLicense.Type;
        }

        /// <summary>
        /// Refuses a caller that does not pass the password, before anything else is done.
        /// </summary>
        protected void CheckPassword(int pwd)
        {
            if (pwd != PASSWORD)
            {
                throw new UnauthorizedAccessException();
            }
        }

        /// <summary>
        /// The product id that an application name stands for, such as "StormCAD" (Bentley_StormCAD):
        /// the id of that name, else the Bentley_ id of that product. A name that is no product throws
        /// ArgumentException.
        /// </summary>
        protected ProductId get_ProductIdForApp(string appName)
        {
            return (ProductId)Enum.Parse(typeof(ProductId), Enum.IsDefined(typeof(ProductId), appName) ? appName : "Bentley_" + appName);
        }
    }
}
