using Xunit;

// Mono's WinForms keeps one set of open forms and one X connection for the process, and the tests that answer
// message boxes find them among all open forms: the test classes run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
