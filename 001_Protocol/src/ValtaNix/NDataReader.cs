/*
 * Declares a string callback and interfaces to load text by path, fill objects from an
 * NDataReader.Row, and collect them.
 */
namespace ValtaNix
{
    public delegate void delegateOutput(string msg);

    public interface IContextLoader
    {
        bool Load(string path, out string context);
    }

    public interface ISetRow
    {
        void SetData(NDataReader.Row row);
    }

    public interface ITable
    {
        void Add(ISetRow data);
    }
}
