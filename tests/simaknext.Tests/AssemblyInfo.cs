using Xunit;

// Xamarin.Forms state (Application.Current, DependencyService, MessagingCenter) is process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
