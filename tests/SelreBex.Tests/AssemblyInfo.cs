using Xunit;

// The external definitions test writes into the XMLDefinitions folder that every new
// ADMAInterpreter reads, so tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
