using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Xunit;

namespace GalviRa.Tests
{
    /// <summary>
    /// Tests of <see cref="MulticolumnComparer"/>.
    /// </summary>
    public class MulticolumnComparerTests
    {
        /// <summary>
        /// Creates a comparer of tuples: "Name" compares the first item, "Size" the second; "Date" has no comparer.
        /// </summary>
        /// <param name="sortDescriptions">The sort descriptions to set.</param>
        /// <returns>The comparer.</returns>
        private static MulticolumnComparer CreateComparer(params SortDescription[] sortDescriptions)
        {
            // Both comparers cast to Tuple<string, int>, so the tests must only compare such
            // tuples.
            var comparer = new MulticolumnComparer(new Dictionary<string, IComparer>()
            {
                { "Name", Comparer<object>.Create((x, y) => string.CompareOrdinal(((Tuple<string, int>)x).Item1, ((Tuple<string, int>)y).Item1)) },
                { "Size", Comparer<object>.Create((x, y) => ((Tuple<string, int>)x).Item2.CompareTo(((Tuple<string, int>)y).Item2)) }
            });

            // Descriptions are added in the order given; the first one is the primary sort level.
            foreach (SortDescription sortDescription in sortDescriptions)
            {
                comparer.SortDescriptions.Add(sortDescription);
            }

            return comparer;
        }

        /// <summary>
        /// The second sort level decides when the first compares equal.
        /// </summary>
        [Fact]
        public void SecondLevelDecidesWhenFirstIsEqual()
        {
            var comparer = CreateComparer(new SortDescription("Name", ListSortDirection.Ascending), new SortDescription("Size", ListSortDirection.Ascending));

            Assert.True(comparer.Compare(Tuple.Create("a", 1), Tuple.Create("a", 2)) < 0);
            // Name decides here although the size 2 is above 1: a later level only counts on a
            // tie.
            Assert.True(comparer.Compare(Tuple.Create("a", 2), Tuple.Create("b", 1)) < 0);
            Assert.Equal(0, comparer.Compare(Tuple.Create("a", 1), Tuple.Create("a", 1)));
        }

        /// <summary>
        /// Descending reverses a level.
        /// </summary>
        [Fact]
        public void DescendingReversesALevel()
        {
            var comparer = CreateComparer(new SortDescription("Name", ListSortDirection.Ascending), new SortDescription("Size", ListSortDirection.Descending));

            // With Size descending, sizes 1 and 2 under the same name compare above zero.
            Assert.True(comparer.Compare(Tuple.Create("a", 1), Tuple.Create("a", 2)) > 0);
            // The first level stays ascending; reversing Size does not touch it.
            Assert.True(comparer.Compare(Tuple.Create("a", 2), Tuple.Create("b", 1)) < 0);
        }

        /// <summary>
        /// A sort description whose property has no comparer is skipped.
        /// </summary>
        [Fact]
        public void PropertyWithoutComparerIsSkipped()
        {
            // Date is skipped, leaving Size to decide: 1 against 2 gives below zero.
            var comparer = CreateComparer(new SortDescription("Date", ListSortDirection.Descending), new SortDescription("Size", ListSortDirection.Ascending));

            Assert.True(comparer.Compare(Tuple.Create("a", 1), Tuple.Create("b", 2)) < 0);
        }
    }
}
