using Syrofen.Support.Support;

namespace Syrofen.StormSewer
{
    /// <summary>
    /// The products that 202's editors compare the application description's HmiProduct code with,
    /// under the names they call them: each is the code of a HmiProductBeta member.
    /// </summary>
    public static class HmiProductType
    {
        public const int Pond_Pak_5i = (int)HmiProductBeta.PondPack;
        public const int Hammer = (int)HmiProductBeta.Hammer;
        public const int StormSewer = (int)HmiProductBeta.StormSewer;
        // The product whose intensity storm events carry no snow catch factor.
        public const int StormSewerStandalone = (int)HmiProductBeta.Sammamish;
    }
}
