// Test classes of one assembly run one after another: the parts share process-wide state (the
// text table, the session log, native SQLite and GDI+ handles) as the single-threaded program does,
// and Mono crashed when test classes used them in parallel.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
