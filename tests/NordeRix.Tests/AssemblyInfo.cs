using Xunit;

// WinForms under Mono (libgdiplus) is not safe across threads: forms opened by tests running in
// parallel crash the test host, so the tests run one collection at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
