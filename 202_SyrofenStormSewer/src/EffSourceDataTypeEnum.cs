/*
 * Source choices: a base load or a contributing population.
 */
namespace Syrofen.StormSewer
{
    public enum EffSourceDataTypeEnum
    {
        BaseLoad = 0,
        ContributingPopulation = 1,
    }
}
