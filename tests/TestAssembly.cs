// The tests share one execution context, the settings folders and the clipboard: run them one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
