/*
 * Row lookup by a string key, then string data read from that row by column ID.
 */
namespace Google2u
{
    public interface IGoogle2uDB
    {
        IGoogle2uRow GetGenRow(string in_rowString);
    }

    public interface IGoogle2uRow
    {
        string GetStringData(string in_colID);
    }
}
