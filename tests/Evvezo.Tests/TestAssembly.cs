using Xunit;

// The program keeps its settings, trusted clock, databases and log consumers in process-wide state, and the tests
// share one stand-in server port: the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
