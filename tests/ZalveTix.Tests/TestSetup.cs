using Xunit;

// The game keeps saves, settings and static tables per process; the tests share them, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
