/*
 * Names the calculation options by integer codes 0 through 45. Each member is given its value
 * explicitly, so reordering or inserting members does not shift the codes of the others.
 */
namespace Syrofen.FenleLix.Domain.Bentley2
{
    public enum FenleLixCalcOptionType : int
    {
        Return_Period = 0,
        Region = 1,
        M560 = 2,
        RatioR = 3,
        PTotal = 4,
        PRCAR = 5,
        PRCBR = 6,
        IND = 7,
        INDP = 8,
        QPER = 9,
        PERH = 10,
        DOM = 11,
        DOMP = 12,
        FOUL = 13,
        INFIL = 14,
        CV = 15,
        MAX_RAIN = 16,
        LVI = 17,
        V_MIN = 18,
        V_MAX = 19,
        MIN_BACK_DROP = 20,
        OVERFL = 21,
        TE = 22,
        COVER = 23,
        SLMin = 24,
        Unit_Mode = 25,
        FrequencyFactor = 26,
        /// <summary>
        /// The six FEH members C, D1, D2, D3, E and F occupy the contiguous codes 27 to 32.
        /// </summary>
        FEH_C = 27,  // START FEH DATA
        FEH_D1 = 28,
        FEH_D2 = 29,
        FEH_D3 = 30,
        FEH_E = 31,
        FEH_F = 32,  // END FEH DATA
        MIN_OUT = 33,
        LINE_9_GENERAL_NUMBER = 34,
        FEH_Site = 35,
        PWFFileName = 36,
        Storm = 37,
        MaxBackDrop = 38,
        LINE_11_GENERAL_NUMBER = 39,
        BACKGROUND = 40,
        BACK_X = 41,
        BACK_Y = 42,
        BACK_WIDTH = 43,
        BACK_HEIGHT = 44,
        LINE_7_NUMBER = 45,
    }
}
