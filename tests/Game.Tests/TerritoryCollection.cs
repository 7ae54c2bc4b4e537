using Xunit;

namespace Game.Tests
{
    /// <summary>The tests that start from the territory, entered once (TerritoryEntry).</summary>
    [CollectionDefinition("Territory")]
    public class TerritoryCollection : ICollectionFixture<TerritoryEntry>
    {
    }
}
