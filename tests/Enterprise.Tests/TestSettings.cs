using Xunit;

// WinForms under Mono keeps one X connection and native drawing state for the process: test classes run one after
// another, never on several threads at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
