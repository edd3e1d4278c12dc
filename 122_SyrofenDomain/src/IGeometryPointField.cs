/*
 * Unitized field that reads and writes one point geometry per id.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
   public interface IGeometryPointField : IUnitizedField
   {
      GeometryPoint GetPoint(int id);
      void SetPoint(int id, GeometryPoint point);
   }
}
