/*
 * Builds a fixed table of 65 standard cross-sections at construction and serves them by integer
 * ID. The IDs run in four blocks: rectangles 1 to 25, trapezoids 26 to 40, multi-barrel circles 41
 * to 50 and egg shapes 51 to 65. Each block is added through a small helper that funnels into
 * AddShape.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.FenleLix.Domain.Bentley2
{
    public class FenleLixStandardCatalog
    {
        public FenleLixStandardCatalog()
        {
            InitializeCatalog();
        }

        /// <summary>
        /// IDs outside 1 to 65 throw KeyNotFoundException.
        /// </summary>
        public FenleLixStandardCatalogSection this[Int32 id]
        {
            get
            {
                return _SectionMap[id];
            }
        }

        /// <summary>
        /// The order of the four calls does not affect lookups, because the ID blocks do not
        /// overlap. Reusing an ID would make Dictionary.Add throw.
        /// </summary>
        private void InitializeCatalog()
        {
            AddRectangularSections();
            AddTraps();
            AddCircles();
            AddEggs();
        }

        private void AddRectangularSections()
        {
            AddRectangle(1, 1200, 600);
            AddRectangle(2, 1500, 600);
            AddRectangle(3, 1800, 600);
            AddRectangle(4, 1200, 800);
            AddRectangle(5, 1500, 800);
            AddRectangle(6, 1800, 800);
            AddRectangle(7, 2100, 800);
            AddRectangle(8, 1200, 1000);
            AddRectangle(9, 1500, 1000);
            AddRectangle(10, 1800, 1000);
            AddRectangle(11, 2100, 1000);
            AddRectangle(12, 2400, 1000);
            AddRectangle(13, 1800, 1200);
            AddRectangle(14, 2100, 1200);
            AddRectangle(15, 2400, 1200);
            AddRectangle(16, 2700, 1200);
            AddRectangle(17, 1800, 1500);
            AddRectangle(18, 2100, 1500);
            AddRectangle(19, 2400, 1500);
            AddRectangle(20, 2700, 1500);
            AddRectangle(21, 2100, 1800);
            AddRectangle(22, 2400, 1800);
            AddRectangle(23, 2700, 1800);
            AddRectangle(24, 3000, 1800);
            AddRectangle(25, 3000, 2100);
        }

        /// <summary>
        /// This helper takes span before rise, but AddShape takes rise before span, so the
        /// arguments are swapped here: ID 1 becomes a Rectangle with rise 600 and span 1200.
        /// </summary>
        private void AddRectangle(Int32 id, Double span, Double rise)
        {
            AddShape(id, FenleLixStandardCatalogSection.ShapeType.Rectangle, rise, span, 0, 0);
        }

        /// <summary>
        /// Two-barrel sizes take IDs 41 to 45 and three-barrel sizes take 46 to 50.
        /// </summary>
        private void AddCircles()
        {
            AddCircular(41, 2, 300);
            AddCircular(42, 2, 375);
            AddCircular(43, 2, 450);
            AddCircular(44, 2, 525);
            AddCircular(45, 2, 600);
            AddCircular(46, 3, 375);
            AddCircular(47, 3, 450);
            AddCircular(48, 3, 525);
            AddCircular(49, 3, 600);
            AddCircular(50, 3, 675);
        }

        /// <summary>
        /// The diameter is passed as both rise and span, and the barrel count is kept: ID 46 gives
        /// three barrels of 375.
        /// </summary>
        private void AddCircular(Int32 id, Int32 barrelCount, Double diameter)
        {
            AddShape(id, FenleLixStandardCatalogSection.ShapeType.MultiBarrelCircular, diameter, diameter, 0, barrelCount);
        }

        private void AddTraps()
        {
            AddTrap(26, .3, .362, 1.0);
            AddTrap(27, .375, .453, 1.0);
            AddTrap(28, .45, .543, 1.0);
            AddTrap(29, .6, .724, 1.0);
            AddTrap(30, .8, .966, 1.0);
            AddTrap(31, 1.0, 1.207, 1.0);
            AddTrap(32, .3, .495, 1.5);
            AddTrap(33, .375, .619, 1.5);
            AddTrap(34, .45, .743, 1.5);
            AddTrap(35, .6, .991, 1.5);
            AddTrap(36, .8, 1.321, 1.5);
            AddTrap(37, .3, .636, 2);
            AddTrap(38, .375, .794, 2);
            AddTrap(39, .45, .953, 2);
            AddTrap(40, .6, 1.271, 2);
        }

        /// <summary>
        /// The last argument is stored as HV. This table uses 1.0, 1.5 and 2, and ID 27 gets span
        /// .375, rise .453 and HV 1.0.
        /// </summary>
        private void AddTrap(Int32 id, Double span, Double rise, Double hvSlope)
        {
            AddShape(id, FenleLixStandardCatalogSection.ShapeType.Trapezoid, rise, span, hvSlope, 0);
        }

        private void AddEggs()
        {
            AddEgg(51, .533);
            AddEgg(52, .61);
            AddEgg(53, .686);
            AddEgg(54, .762);
            AddEgg(55, .838);
            AddEgg(56, .914);
            AddEgg(57, .991);
            AddEgg(58, 1.067);
            AddEgg(59, 1.143);
            AddEgg(60, 1.219);
            AddEgg(61, 1.372);
            AddEgg(62, 1.524);
            AddEgg(63, 1.676);
            AddEgg(64, 1.829);
            AddEgg(65, 2.137);
        }

        /// <summary>
        /// Only the rise is given; span, HV and barrel count are all stored as 0.
        /// </summary>
        private void AddEgg(Int32 id, Double rise)
        {
            AddShape(id, FenleLixStandardCatalogSection.ShapeType.EggShape, rise, 0, 0, 0);
        }

        private void AddShape(Int32 id, FenleLixStandardCatalogSection.ShapeType shape, Double rise, Double span, Double hv, Int32 barrelCount)
        {
            _SectionMap.Add(id, new FenleLixStandardCatalogSection(shape, rise, span, hv, barrelCount));
        }

        /// <summary>
        /// Capacity 65 matches the number of entries added, so the dictionary is not resized while
        /// it is filled.
        /// </summary>
        private Dictionary<Int32, FenleLixStandardCatalogSection> _SectionMap = new Dictionary<Int32, FenleLixStandardCatalogSection>(65);
    }
}
