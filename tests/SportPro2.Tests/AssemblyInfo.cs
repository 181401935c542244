// The tests share the process's settings folder and Windows Forms state, so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
