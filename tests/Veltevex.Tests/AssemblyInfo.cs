using Xunit;

// The stand-in engine, the service container and the database are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
