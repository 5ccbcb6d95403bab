// Mono's runtime has crashed here while several test threads loaded assemblies at once; the
// tests run one class at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
