using System.Windows.Forms;
using Dorlevel;

namespace Dorlevel.Applications.FutonKago.Forms
{
    public class DataManager
    {
        public DataManager()
        {
        }
    }
}
