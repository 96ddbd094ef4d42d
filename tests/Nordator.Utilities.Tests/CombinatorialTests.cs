/*
 * Checks the combinatorial enumerators by draining GetNext until it returns null and joining each
 * result into a string, so the expected order can be compared directly.
 */
using System.Collections.Generic;
using System.Linq;
using Nordator.Utilities.Combinatorial;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class CombinatorialTests
    {
        private static List<string> All(CombinatorialBase c)
        {
            var all = new List<string>();
            object[] next;
            while ((next = c.GetNext()) != null)
                all.Add(string.Join("", next));
            return all;
        }

        [Fact]
        public void U12_AllCombinationsAndPermutationsInOrder()
        {
            // Combinations of 3 from 5 come in lexicographic order, 10 in all; permutations of 3
            // items give 3! = 6.
            Assert.Equal(new[] { "012", "013", "014", "023", "024", "034", "123", "124", "134", "234" },
                All(new Combinations(new[] { 0, 1, 2, 3, 4 }, 3)));
            Assert.Equal(new[] { "abc", "acb", "bac", "bca", "cab", "cba" },
                All(new Permutations(new List<string> { "a", "b", "c" })));
            // The enumerator is read once into a copy, which the permutations then size themselves from.
            Assert.Equal(6, All(new Permutations(new[] { "x", "y", "z" }.AsEnumerable().GetEnumerator())).Count);
            // Asking for more items than exist yields an empty result, not an error.
            Assert.Empty(All(new Combinations(new[] { 1, 2 }, 3)));
        }
    }
}
