/*
 * Declares a file-backed data connection that can start a new data source with or without a file
 * name, flush, and disconnect its brokers.
 */
namespace Syrofen.Domain.DataObjects
{
    public interface IFileDataConnection
    {
        void NewDataSource();
        void NewDataSource(string fileName);

        string FileName { get; set; }
        void Flush();

        void DisconnectBrokers();
    }
}
