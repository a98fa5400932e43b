// Stand-in for the WUApiLib COM interop assembly: the members the installer calls, reaching the
// Windows Update Agent's "Microsoft.Update.Session" object by late binding. Windows only.
using System;

namespace WUApiLib
{
    /// <summary>
    /// Each entry returned by this stub keeps only its title, read once when it is indexed; the
    /// WUApiLib interop entry is the COM history entry itself, with its other fields as well.
    /// </summary>
    public interface IUpdateHistoryEntry
    {
        string Title { get; }
    }

    public interface IUpdateHistoryEntryCollection
    {
        IUpdateHistoryEntry this[int index] { get; }
    }

    public interface IUpdateSearcher
    {
        int GetTotalHistoryCount();

        IUpdateHistoryEntryCollection QueryHistory(int startIndex, int count);
    }

    public class UpdateSession
    {
        private readonly dynamic session = Activator.CreateInstance(Type.GetTypeFromProgID("Microsoft.Update.Session", true));

        public IUpdateSearcher CreateUpdateSearcher()
        {
            return new Searcher(session.CreateUpdateSearcher());
        }

        private class Searcher : IUpdateSearcher
        {
            private readonly dynamic searcher;

            public Searcher(object searcher)
            {
                this.searcher = searcher;
            }

            public int GetTotalHistoryCount() => (int)searcher.GetTotalHistoryCount();

            public IUpdateHistoryEntryCollection QueryHistory(int startIndex, int count) => new History(searcher.QueryHistory(startIndex, count));
        }

        private class History : IUpdateHistoryEntryCollection
        {
            private readonly dynamic entries;

            public History(object entries)
            {
                this.entries = entries;
            }

            public IUpdateHistoryEntry this[int index] => new Entry((string)entries.Item(index).Title);
        }

        private class Entry : IUpdateHistoryEntry
        {
            public Entry(string title)
            {
                Title = title;
            }

            public string Title { get; private set; }
        }
    }
}
