using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace dalraRa.Common.Tests
{
    public class DataAccessTests
    {
        class SquareFactory : CachedEnumerator<int, string>.IKeyFactory
        {
            public List<int> Keys = new List<int>();
            public int Created;
            public int Count { get { return Keys.Count; } }
            public int[] Items { get { return Keys.ToArray(); } }
            public bool Contains(int key) { return Keys.Contains(key); }
            public string Create(int key) { Created++; return (key * key).ToString(); }
        }

        [Fact]
        public void CachedEnumeratorWalksKeysInOrderAndCreatesEachOnce()
        {
            var factory = new SquareFactory { Keys = { 3, 1, 2 } };
            var items = new CachedEnumerator<int, string>(factory, Comparer<int>.Default);

            Assert.Equal(new[] { "1", "4", "9" }, items.Values.ToArray());
            Assert.Equal(new[] { "1", "4", "9" }, items.Values.ToArray());
            Assert.Equal(3, factory.Created);

            factory.Keys.Remove(2);
            Assert.Null(items[2]);
            Assert.Equal(new[] { 1, 3 }, items.Select(p => p.Key).ToArray());
        }
    }
}
