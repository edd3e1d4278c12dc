/*
 * Exposes the read-only state of a vector file data set: a Position with an IsEOF flag, a Count,
 * validity, overall extent and unit of length.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Support.Cad
   {
   public interface IVectorFileDataSet
      {
      int                            Position    { get ; }
      bool                           IsEOF       { get ; }
      int                            Count       { get ; }
      bool                           IsValid     { get ; }
      GeometryRectangle              Extent      { get ; }  
      Unit                           UnitOfLength { get ; }
      }
   }
