// Runs the test classes, and the tests in each, in an order shuffled by HOODLE_TEST_SEED when it
// is set, to catch a test that leans on another's state; without it xunit's own order stands.
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: TestCollectionOrderer("ShuffledOrder", "Tests")]
[assembly: TestCaseOrderer("ShuffledOrder", "Tests")]

public class ShuffledOrder : ITestCollectionOrderer, ITestCaseOrderer
{
    private static IEnumerable<T> Shuffle<T>(IEnumerable<T> items, Func<T, string> key)
    {
        string seed = Environment.GetEnvironmentVariable("HOODLE_TEST_SEED");
        List<T> list = items.OrderBy(key, StringComparer.Ordinal).ToList();
        if (string.IsNullOrEmpty(seed)) return list;
        Random random = new Random(int.Parse(seed));
        return list.OrderBy(_ => random.Next()).ToList();
    }

    public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> collections)
    {
        return Shuffle(collections, c => c.DisplayName);
    }

    public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase
    {
        return Shuffle(testCases, t => t.DisplayName);
    }
}
