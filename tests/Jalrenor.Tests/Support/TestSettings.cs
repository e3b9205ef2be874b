// The jobs share one dashboard settings file and log4net's process-wide configuration, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
