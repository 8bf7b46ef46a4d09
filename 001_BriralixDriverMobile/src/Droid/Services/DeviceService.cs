using Xamarin.Forms;

// The view models that take Prism's device service through DependencyService (MyOffersPageViewModel
// hands it to each offer's presentation model) get Prism's own: links open with the device's handler.
[assembly: Dependency(typeof(Prism.Services.DeviceService))]

