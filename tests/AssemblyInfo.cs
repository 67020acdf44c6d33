using Xunit;

// Parallel WinForms tests crash libgdiplus under Mono.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
