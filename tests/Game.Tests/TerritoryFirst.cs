using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("Game.Tests.TerritoryFirst", "Game.Tests")]

namespace Game.Tests
{
    /// <summary>
    /// Runs the collection "Territory" first: the game starts once a process (its startup
    /// behaviour sets it up only once), so the territory is entered before any other test has
    /// started the game or reset the scene; the entry's end leaves the game to start anew.
    /// </summary>
    public class TerritoryFirst : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
        {
            return testCollections.OrderBy(c => c.DisplayName == "Territory" ? 0 : 1);
        }
    }
}
