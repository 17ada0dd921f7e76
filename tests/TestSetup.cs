using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

// The engine stand-in is one process-wide world: tests run one at a time, in a fixed order.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("ByName", "Tests")]
[assembly: TestCaseOrderer("ByName", "Tests")]

public class ByName : ITestCollectionOrderer, ITestCaseOrderer
{
	public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> collections)
	{
		return collections.OrderBy(c => c.DisplayName, System.StringComparer.Ordinal);
	}

	public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> cases) where T : ITestCase
	{
		return cases.OrderBy(c => c.TestMethod.Method.Name, System.StringComparer.Ordinal);
	}
}
