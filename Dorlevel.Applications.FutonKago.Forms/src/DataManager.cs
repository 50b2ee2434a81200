/*
 * Declares a class whose only member is an empty public constructor, so it holds no state.
 */
namespace Dorlevel.Applications.FutonKago.Forms
{
    public class DataManager
    {
        public DataManager()
        {
        }
    }
}
