using Xunit;

// The tests work on the DataStatic, DataDynamic, DataLog and TcpNetworkManager singletons, which
// every test class shares, so the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
