// The engine stand-in is static state: the test classes run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
