/*
 * Mutable data holder pairing a load type name with a density per area; the one-argument
 * constructor sets the density to 0.
 */
namespace Syrofen.LoadBuilder.Domain
{
    public class LoadDensityPerArea
    {
        public LoadDensityPerArea(string astringLoadType, double adoubleDensity)
        {
            m_stringLoadType = astringLoadType;
            m_doubleDensity = adoubleDensity;
        }

        public LoadDensityPerArea(string astringLoadType)
            : this(astringLoadType, 0)
        {
        }

        public string LoadType
        {
            get { return m_stringLoadType; }
            set { m_stringLoadType = value; }
        }

        public double Density
        {
            get { return m_doubleDensity; }
            set { m_doubleDensity = value; }
        }

        #region Private data

        private double m_doubleDensity;
        /// <summary>
        /// The empty-string initializer is overwritten by every constructor, so passing null as the
        /// load type leaves LoadType null.
        /// </summary>
        private string m_stringLoadType = string.Empty;

        #endregion
    }
}
