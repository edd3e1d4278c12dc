// What the selection panel asks of its host for the forms it opens
// (BaseSelectorForm is the default host).
using System.Windows.Forms;

namespace Bentley.GeoCoordinates
    {
    public interface IHostFormProvider2
        {
        Form GetEditPropertiesForm ();
        Form GetShowPropertiesForm ();
        Form GetGroupPropertiesForm ();
        Form GetEditDatumsForm ();
        Form GetEditDatumForm ();
        Form GetEditEllipsoidsForm ();
        Form GetEditEllipsoidForm ();
        DialogResult ShowModal (Form form);
        }
    }
