/*
 * Pairs an image position (ImageX, ImageY) with a world position (WorldX, WorldY).
 */
namespace Syrofen.Drawing.Domain
{
    public interface IImagePointMap
    {
        double ImageX { get;set;}        
        double ImageY { get;set;}        
        double WorldX { get;set;}        
        double WorldY { get;set;}        
    }

}
