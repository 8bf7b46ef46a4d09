using System;
using SkiaSharp;
using Xamarin.Forms;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    /// <summary>
    /// The photo just taken (BindableBase.PhotoPath) with a crop frame; submitting keeps the part
    /// inside the frame as a page of the order's paperwork and hands on to the view model.
    /// </summary>
    public partial class PhotoCroppingPage : CustomContentPage
    {
        private SKBitmap photo;

        /// <summary>The crop frame in the photo's pixels; the whole photo until a handle moves it.</summary>
        public SKRectI CropRect { get; set; }

        public PhotoCroppingPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            var path = BindableBase.PhotoPath?.Item2;
            if (path == null)
            {
                return;
            }
            photo = SKBitmap.Decode(path);
            PhotoImage.Source = ImageSource.FromFile(path);
            if (photo != null)
            {
                CropRect = new SKRectI(0, 0, photo.Width, photo.Height);
            }
        }

        private void OnSubmitClicked(object sender, EventArgs e)
        {
            var viewModel = (PhotoCroppingPageViewModel)BindingContext;
            if (photo != null)
            {
                var cropped = new SKBitmap(CropRect.Width, CropRect.Height);
                photo.ExtractSubset(cropped, CropRect);
                viewModel.SaveImagesToList(cropped);
            }
            viewModel.SubmitPOD();
        }
    }
}
