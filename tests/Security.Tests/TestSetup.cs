using Xunit;

// The library keeps its state in singletons (log, preferences, licence client): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
