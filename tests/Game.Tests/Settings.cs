// The game keeps its state in statics, so tests that use its classes run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
