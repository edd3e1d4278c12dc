namespace Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling
{
    /// <summary>
    /// The member of ProfileBuilder that RefreshAllTimeVarientData asks and that a builder of a
    /// VELROTO profile answers: such a profile keeps no time label.
    /// </summary>
    public abstract partial class ProfileBuilder
    {
        protected virtual bool IsVELROTO()
        {
            return false;
        }
    }
}
