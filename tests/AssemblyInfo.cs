using Xunit;

// The game keeps its singletons in statics, as Unity does: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
