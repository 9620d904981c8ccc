// Stands in for the maker's framework (NormalFrameWork.Print): the caller hands in its own printer.
namespace NormalFrameWork.Print
{
    public interface IPrint
    {
        void Print(string pstrText);
    }
}
