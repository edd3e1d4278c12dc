/*
 * Holds read-write settings for a project: an embedded-model flag and DGN file and stream names.
 */
namespace Syrofen.Framework.Application
{
  public interface IDGNAwareProject
  {
    bool IsEmbeddedModel { get; set; }

    string DGNFilename { get; set; }

    string DGNStreamName { get; set; }
  }
}
