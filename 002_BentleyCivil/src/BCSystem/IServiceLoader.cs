namespace Bentley.Civil.BCSystem
{
    /// <summary>
    /// Loads the one service of its type when the ServiceManager is first asked for it.
    /// </summary>
    public interface IServiceLoader<Service> where Service : class
    {
        Service LoadService();
    }
}
