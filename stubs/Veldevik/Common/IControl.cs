// Stand-in for the editor component's control interface (Veldevik.Common): the edits implement it.
namespace Veldevik.Common
{
    public interface IControl
    {
    }
}
