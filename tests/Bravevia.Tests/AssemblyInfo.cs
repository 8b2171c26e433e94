// The tests share Settings.Default and the one WinForms thread of Mono: run them one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
