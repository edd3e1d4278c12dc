namespace Syrofen.LoadBuilder.Calculations.Data.Shapefile
{
  /// <summary>
  /// <b>HShpDataSet</b> is a Shapefile data set reader that encapsulates 1 or more Shapefile files
  /// </summary>
  public sealed class HShpDataSet : ShpDataSetBase
  {
    /// <summary>
    /// Instance constructor.
    /// </summary>
    public HShpDataSet()
    {
    }
    /// <summary>
    /// Each file is opened as soon as its layer is made; Open throws if the file is missing.
    /// </summary>
    protected override sealed IDataLayer NewDataLayer(string fileName)
    {
      HShpDataLayer dataLayer = new HShpDataLayer();
      dataLayer.Open(fileName);
      return dataLayer;
    }
  }
}
