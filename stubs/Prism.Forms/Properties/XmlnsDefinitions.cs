// Stand-in for Prism's XML namespace (http://prismlibrary.com): XAML that declares it reaches
// ViewModelLocator.
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Mvvm")]
