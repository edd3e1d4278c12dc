/*
 * Holds the parts of a multi-part shape, each part its own point sequence, by index.
 */
namespace Syrofen.Support.Cad
{
    public interface ICADPartsData
    {
        int Count
        {
            get;
        }

        ICADPointsData this[int index]
        {
            get;
        }

        ICADPointsData GetPart(int index);

    }

}
