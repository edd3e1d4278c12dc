/*
 * Reads typed settings by key name, and each read takes the default returned when no value is
 * found.
 */
namespace Syrofen.Support.OOP.Configuration
  {
  public interface IConfigurationReader
    {
    int ReadInt32(string keyName, int defaultValue);

    double ReadRealNumber(string keyName, double defaultValue);

    bool ReadBoolean(string keyName, bool defaultValue);

    string ReadString(string keyName, string defaultValue);
    }
  }
