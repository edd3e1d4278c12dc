/*
 * Point geometry map keyed by object that stores ModelBuilderCoordinates and adds only
 * constructors, one of which passes an initial capacity to the base.
 */
using Syrofen.Support.Support;
using Syrofen.ModelBuilder;

namespace Syrofen.ModelBuilder.Support
{
  public class GeometryPointDictionary : GeometryDictionaryBase<ModelBuilderCoordinates>
  {
    #region Construction
    public GeometryPointDictionary()
    {
      
    }
    public GeometryPointDictionary(int capacity)
      : base(capacity)
    {

    }
    #endregion
  }
}
