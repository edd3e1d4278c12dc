/*
 * Keeps a named list of 2D coordinates. The manager's factory produces ItemCoordinate elements
 * called "Item", and each one carries an integer Index and double Easting and Northing values.
 */
using Syrofen.FenleLix.Domain.Xml;

namespace Syrofen.FenleLix.Domain.MDX
{
    public class GISCoordinate2Ds : ElementManager
    {
        /// <summary>
        /// The caller supplies the element name, so this list type can be stored under different
        /// tags.
        /// </summary>
        public GISCoordinate2Ds(string name) : base(name){}

        protected override Element GetNewElement()
        {
            return new ItemCoordinate(); 
        }

        protected override void InitializeAttributeDefinitions(){}
        protected override void InitializeChildElements() {}
    }

    public class ItemCoordinate : Element
    {
        public const string INDEX = "Index";
        public const string EASTING = "Easting";
        public const string NORTHING = "Northing";
        

        public ItemCoordinate() : base("Item"){}
        
        protected override void InitializeAttributeDefinitions()
        {
            // Index is the only attribute here registered with true as its third argument.
            AddIntAttribute(INDEX, 0, true);
            AddDoubleAttribute(EASTING, 0 , false);
            AddDoubleAttribute(NORTHING, 0 , false);
            
        }
        protected override void InitializeChildElements(){}
    }
}
