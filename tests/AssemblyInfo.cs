using Xunit;

// The library keeps settings in process-wide state (the registry, static caches, the in-memory
// workspaces), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
