using Xunit;

// The stand-in engine keeps one scene per process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: GameHarness.RemoveSaveFolders]
