/*
 * Imports one terrain from a model file: opens it for reading, finds the described model, and
 * builds a DTM either from one raw triangulation string or from the points of every string in the
 * model.
 */
using Bentley.Civil.DTM;
using Bentley.Civil.DTM.ImportExport;
using Bentley.Civil.MX.ModelFile;

internal partial class MXDTMImportExportProvider
    {
    //---------------------------------------------------------------------------------------
    //Imports the triangulation string of a listed description; a masking model gives the
    //points of its strings.
    //---------------------------------------------------------------------------------------
    public override DTM ImportDTM(DTMImportExportDescription description)
        {
        MXDTMImportExportDescription mxDescription = (MXDTMImportExportDescription)description;
        File modelFile = new File();
        try
            {
            modelFile.Open(description.Filename, false);
            MXModel model = modelFile.Model(mxDescription.Model);
            // A model not in the file gives null.
            if(null == model)
                return null;
            // Only Raw reads the triangulation string; every other data state takes the points
            // path.
            if(description.DataState == DTMImportExportDescription.DTMDataState.Raw)
                {
                // The as cast gives null for a string of another kind, which returns null.
                TriangulationString triString = model.String(mxDescription.String) as TriangulationString;
                return null == triString ? null : TriangulationConverters.DTMImport(triString);
                }
            DTM dtm = new DTM();
            // Points are only added, not triangulated, unlike DTMImport.
            foreach(MXString mxString in model)
                dtm.AddPoints(mxString.ToDPoint3dArray());
            return dtm;
            }
        finally
            {
            // Runs on every return, including the early nulls, and when an exception is thrown.
            modelFile.Close();
            }
        }
    }
