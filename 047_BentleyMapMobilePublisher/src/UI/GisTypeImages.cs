/*
 * Builds an image list that maps GIS feature type keys to icons. Keys with the collection- prefix
 * cover grouped features, and raster, DTM, point cloud and grid instance types share the
 * unknown-feature icon.
 */
using System.Windows.Forms;

namespace Bentley.Map.Mobile.Publisher.UI
    {
    class GisTypeImages
        {
        public static ImageList GetGisTypeImageList()
            {
            // Every call creates a new ImageList, so each caller holds its own copy to dispose,
            // and lookups must use these exact key strings.
            return new ImageList
                    {
                    Images = 
                        {
                        {"linestring/curve", Res.linear_feature},
                        {"polygon", Res.polygon_feature},

                        {"point-text", Res.text_feature},
                        {"point-cell", Res.cell_feature},
                        {"point-line", Res.point_feature},
                                
                        {"data", Res.data_feature},

                        {"collection-linestring/curve", Res.linear_collection},
                        {"collection-polygon",Res.polygon_collection},

                        {"collection-point-text",Res.text_collection},
                        {"collection-point-cell",Res.point_collection},
                        {"collection-point-line",Res.point_collection},
                        
                        {"raster",Res.unknown_feature},
                        {"DTM",Res.unknown_feature},
                        {"pointcloud",Res.unknown_feature},
                        {"gridinstance",Res.unknown_feature},
                        }
                    };
            }

        }
    }
