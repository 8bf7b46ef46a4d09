/*
 * A base content page that, on its first appearance, finds its nearest enclosing NavigationPage
 * and subscribes to its Popped event. When this page is the one popped, it unsubscribes and clears
 * its BindingContext on the main thread. It also offers a translation helper, a bindable
 * back-button-override flag and a geofence restriction alert.
 */
using System;
using Xamarin.Forms;
using Briralix.DriverMobile.Extensions;

namespace Briralix.DriverMobile.Views.CustomPages
{
    public class CustomContentPage : ContentPage
    {
        public static readonly BindableProperty EnableBackButtonOverrideProperty =
            BindableProperty.Create(
                propertyName: "EnableBackButtonOverride",
                returnType: typeof(bool),
                declaringType: typeof(CustomContentPage),
                defaultValue: default(bool));

        public Action CustomBackButtonAction { set; get; }
        /// <summary>
        /// Looks the key up in the culture currently held by TranslateExtension.
        /// </summary>
        public static string Translate(string key) => key.GetTranslation(TranslateExtension.CultureInfo);

        public bool EnableBackButtonOverride
        {
            get { return (bool)GetValue(EnableBackButtonOverrideProperty); }
            set { SetValue(EnableBackButtonOverrideProperty, value); }
        }

        public CustomContentPage()
        {
            
        }
        public NavigationPage NavigationPage { set; get; }

        /// <summary>
        /// The show and hide animation a page written as a popup sets (PrivacyPolicyPage); a
        /// pushed page keeps it as a value.
        /// </summary>
        public Rg.Plugins.Popup.Animations.ScaleAnimation Animation { set; get; }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The null check keeps the Popped handler from being attached twice across repeated
            // appearances; a NavigationPage assigned from outside beforehand means no handler is
            // attached.
            if (NavigationPage == null)
            {
                
                // Done here rather than in the constructor because Parent is set only once the
                // page sits inside a container.
                NavigationPage = this.GetContainingNavigationPage(this);

                if (NavigationPage != null)
                {
                    NavigationPage.Popped += OnPagePopped;
                }
            }
        }
        /// <summary>
        /// Popped is raised for any page leaving the stack, so only a pop of this page detaches the
        /// handler; GC.Collect runs for every pop received while subscribed.
        /// </summary>
        protected virtual void OnPagePopped(object sender, NavigationEventArgs e)
        {
            if (e.Page == this)
            {
                NavigationPage.Popped -= OnPagePopped;
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // Exceptions from clearing the context are swallowed so that teardown
                        // continues.
                        BindingContext = null;
                    }
                    catch (Exception)
                    {
                    }
                });
            }
            GC.Collect();
        }

        /// <summary>
        /// Walks up Parent recursively and returns the nearest NavigationPage ancestor, or null at
        /// the root.
        /// </summary>
        protected NavigationPage GetContainingNavigationPage(Element element)
        {
            var parent = element.Parent;
            if (parent is null)
            {
                return null;
            }

            if (parent is NavigationPage)
            {
                return (NavigationPage)parent;
            }

            return GetContainingNavigationPage(parent);
        }

        /// <summary>
        /// async void, so callers cannot await it; the alert has an empty title and a single OK
        /// button.
        /// </summary>
        protected async void DisplayModifyTimeAlert()
        {
            await DisplayAlert("", Translate("Geofence_Restriction_Message_Text"), "OK");
        }
    }
}
