/*
 * Code-behind for a carrier loyalty page that fills its labels with formatted text from
 * CarrierRewardsPageViewModel, colors tier names by tier, scrolls to the current tier's section
 * and draws one to four stars in each tier's grid. The constructor hands UpdatingUILabels to the
 * view model as ActionToUpdateUI, so the whole refresh runs whenever the view model invokes that
 * action. UpdatingUILabels drives everything else: it calls CheckLoyaltyStatus for span colors,
 * ScrollTOCurrentStatus for positioning and AddStarVectorImage for the star grids.
 * CheckLoyaltyStatus keeps its last result in FrameBgColor, and the two star methods share the row
 * and col fields.
 */
using Briralix.DriverMobile.Views.CustomPages;
using Prism.Navigation;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.ViewModels;
using Xamarin.CommunityToolkit.Extensions;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Common;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarrierRewardsPage : CustomPages.CustomContentPage
    {
        //Change Color Code here and add more colors if needed
        public const string BRONZE_FRAME_COLOR = "#B69F7C";
        /// <summary>
        /// Each tier color is a hex string that UpdatingUILabels passes through CheckLoyaltyStatus
        /// into Color.FromHex.
        /// </summary>
        public const string SILVER_FRAME_COLOR = "#A7A4A4";
        public const string GOLD_FRAME_COLOR = "#D4AF37";
        public const string PLATINUM_FRAME_COLOR = "#63778D";

      
        /// <summary>
        /// Nothing in this file changes row, so stars are placed in row 0; col is reset at the
        /// start of each star method and serves as its loop counter and column index.
        /// </summary>
        private int row = 0;
        private int col = 0;
        /// <summary>
        /// Keeps the color from the latest CheckLoyaltyStatus call and is returned again when a
        /// later status matches no tier.
        /// </summary>
        private String FrameBgColor { get; set; }
        private String CurrentStatus { get; set; }
        private String ImageSourceName { get; set; }
        

        public CarrierRewardsPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            // When BindingContext is null at construction, the hook is not set and the view model
            // has no way to trigger UpdatingUILabels; any other BindingContext type makes the cast
            // throw.
            if (BindingContext != null)
                //Method refering from viewModel when service call successful it will refresh UI
                ((CarrierRewardsPageViewModel)BindingContext).ActionToUpdateUI = UpdatingUILabels;
           


        }

        protected override void OnAppearing()
        {
            // The base call runs before the GPS check so the page's standard appearing behavior
            // happens first.
            base.OnAppearing();
            //CheckGPSTracking Method refering from viewModel
            if (BindingContext != null)
                ((BindableBase)BindingContext).CheckGPSTracking();
        }

        //Changing Bg frame color with refering this custom Method
        public string CheckLoyaltyStatus(string Status)
        {
          
            // Matching is exact and case-sensitive, and a null Status throws; for example "GOLD"
            // yields "#D4AF37", while "Gold" or an unknown name leaves FrameBgColor as it was,
            // null if nothing was matched before.
            if (Status.Equals("BRONZE"))
            {               
                FrameBgColor = BRONZE_FRAME_COLOR;
            }
            else if (Status.Equals("GOLD"))
            {
                FrameBgColor = GOLD_FRAME_COLOR;
            }
            else if (Status.Equals("SILVER"))
            {
                FrameBgColor = SILVER_FRAME_COLOR;
            }
            else if (Status.Equals("PLATINUM"))
            {
                FrameBgColor = PLATINUM_FRAME_COLOR;
            }

            return FrameBgColor;
        }

        //Changing star with refering from this custom method
        public void AddStarImage(Grid GridContainStar, int NoOfStars, string ImageSourceName)
        {

            // Each call appends one star-height row and NoOfStars columns to whatever the grid
            // already holds; with NoOfStars 3, images go to columns 0, 1 and 2 of row 0, and with
            // zero or less only the row is added.
            GridContainStar.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            col = 0;
            while (col < NoOfStars)
            {
                // The column is added before the child so that index col exists when the image is
                // placed there.
                GridContainStar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                GridContainStar.Children.Add(
                    new Image { Source = ImageSourceName, HeightRequest = 20, WidthRequest = 20, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, Margin = 0 },
                    col, row);
                col++;
            }

        }

        public void AddStarVectorImage(Grid GridContainStar, int NoOfStars, string ImageSource)
        {

            GridContainStar.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            col = 0;
            while (col < NoOfStars)
            {
                GridContainStar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                GridContainStar.Children.Add(new SvgCachedImage { Source = ImageSource, HeightRequest = 20, WidthRequest = 20, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, Margin = 0 },
                col, row);
                col++;
            }

        }

        //Changing StackLayout by scroll with refering from this custom method
        public void ScrollTOCurrentStatus(string Status)
        {
       

            // ScrollToAsync is not awaited, so this method returns while the animated scroll is
            // still running; an unknown status scrolls nowhere and a null one throws.
            if (Status.Equals("BRONZE"))
            {
                scrollForCarrier.ScrollToAsync(BronzeLayout, ScrollToPosition.Center, true);
         
            }
            else if (Status.Equals("GOLD"))
            {                
                scrollForCarrier.ScrollToAsync(GoldLayout, ScrollToPosition.Center, true);
                
            }
            else if (Status.Equals("SILVER"))
            {                
                scrollForCarrier.ScrollToAsync(SilverLayout, ScrollToPosition.Center, true);
              
            }
            else if (Status.Equals("PLATINUM"))
            {               
                scrollForCarrier.ScrollToAsync(PlatinumLayout, ScrollToPosition.Center, true);
              
            }

           
        }

        public void UpdatingUILabels()
        {
            // Any exception stops the update where it occurs, so the labels, scrolling and star
            // grids after the failing step stay as they were.
            try
            {
                // A BRONZE member sees no loads-status line; every other status gets
                // LoadsStatusText in dark grey followed by the status name in its tier color.
                if (BindingContext != null && string.Equals(((CarrierRewardsPageViewModel)BindingContext).CurrentStatus, "BRONZE"))
                    {
                        LoadsStatusSection.IsVisible = false;
                    }
                    else {
                        FormattedString loadstatus = new FormattedString();

                        loadstatus.Spans.Add(new Span
                        {
                            Text = ((CarrierRewardsPageViewModel)BindingContext).LoadsStatusText,
                            ForegroundColor = Color.FromHex("333333"),
                            FontSize = 16
                        });


                        loadstatus.Spans.Add(new Span
                        {

                            Text = ((CarrierRewardsPageViewModel)BindingContext).CurrentStatus,
                            ForegroundColor = Color.FromHex(CheckLoyaltyStatus(((CarrierRewardsPageViewModel)BindingContext).CurrentStatus)),
                            FontSize = 16
                        });

                       

                        // Replaces the label's whole formatted text, so repeated refreshes do not
                        // stack spans.
                        LoadsStatus.FormattedText = loadstatus;

                        LoadsStatusSection.IsVisible = true;

                    }

                // The next-tier message is built only when NextLoyaltyStatus is set; otherwise
                // NextStatusLabel keeps whatever text it already had.
                if (BindingContext != null && ((CarrierRewardsPageViewModel)BindingContext).NextLoyaltyStatus != null)
                {

                    // Nine spans are concatenated in this order: YouNeedText,
                    // LoadsReqforNextLevel, MoreText, AndText, CarrierScoreOfText,
                    // ScoreReqForNextLevl, ForText, NextLoyaltyStatus and StatusText. The
                    // requirement values and their connecting words are bold, and the last two
                    // spans take the next tier's color.
                    FormattedString msg = new FormattedString();
                    msg.Spans.Add(new Span
                    {
                        Text = ((CarrierRewardsPageViewModel)BindingContext).YouNeedText,
                        ForegroundColor = Color.FromHex("333333"),
                        FontSize = 16
                        
                    });
                    msg.Spans.Add(new Span
                    {

                        Text = ((CarrierRewardsPageViewModel)BindingContext).LoadsReqforNextLevel,
                        ForegroundColor = Color.FromHex("333333"),
                        FontSize =16,
                        FontAttributes = FontAttributes.Bold,
                    });
                    msg.Spans.Add(new Span
                    {

                        Text = ((CarrierRewardsPageViewModel)BindingContext).MoreText,
                        ForegroundColor = Color.FromHex("333333"),
                        FontSize = 16,
                        FontAttributes = FontAttributes.Bold,
                    });
                    msg.Spans.Add(new Span
                    {

                        Text = ((CarrierRewardsPageViewModel)BindingContext).AndText,
                        ForegroundColor = Color.FromHex("333333"),
                        FontSize =16,
                        
                    });
                    msg.Spans.Add(new Span
                    {

                        Text = ((CarrierRewardsPageViewModel)BindingContext).CarrierScoreOfText,
                        ForegroundColor = Color.FromHex("333333"),
                        FontSize =16,
                        FontAttributes = FontAttributes.Bold,
                    });
                    msg.Spans.Add(new Span
                    {

                        Text = ((CarrierRewardsPageViewModel)BindingContext).ScoreReqForNextLevl,
                        ForegroundColor = Color.FromHex("333333"),
                        FontSize = 16,
                        FontAttributes = FontAttributes.Bold,
                    });
                    msg.Spans.Add(new Span
                    {

                        Text = ((CarrierRewardsPageViewModel)BindingContext).ForText,
                        ForegroundColor = Color.FromHex("333333"),
                        FontSize =16,

                    });
                    msg.Spans.Add(new Span
                    {

                        Text = ((CarrierRewardsPageViewModel)BindingContext).NextLoyaltyStatus,
                        ForegroundColor = Color.FromHex(CheckLoyaltyStatus(((CarrierRewardsPageViewModel)BindingContext).NextLoyaltyStatus)),
                        FontSize = 16,
                        FontAttributes = FontAttributes.Bold,
                    });
                    msg.Spans.Add(new Span
                    {

                        Text = ((CarrierRewardsPageViewModel)BindingContext).StatusText,
                        ForegroundColor = Color.FromHex(CheckLoyaltyStatus(((CarrierRewardsPageViewModel)BindingContext).NextLoyaltyStatus)),
                        FontSize =16,
                        FontAttributes = FontAttributes.Bold,
                    });


                    NextStatusLabel.FormattedText = msg;
                }

               

                // The carry-loads text is built regardless of tier: a bold lead-in span followed
                // by a regular span, both dark grey.
                FormattedString carryLoadInfo = new FormattedString();
                carryLoadInfo.Spans.Add(new Span
                {

                    Text = ((CarrierRewardsPageViewModel)BindingContext).CarryLoadsText,
                    ForegroundColor = Color.FromHex("333333"),
                    FontSize =16,
                    FontAttributes = FontAttributes.Bold,
                });
                carryLoadInfo.Spans.Add(new Span
                {

                    Text = ((CarrierRewardsPageViewModel)BindingContext).CarryLoadsText1,
                    
                    ForegroundColor = Color.FromHex("#333333"),
                    FontSize = 16,
                   
                });

                CarryLoadsLabel.FormattedText = carryLoadInfo;

                // Scrolling happens after the labels are set so the target section is positioned
                // with its updated content.
                if (BindingContext != null)
                    ScrollTOCurrentStatus(((CarrierRewardsPageViewModel)BindingContext).CurrentStatus);


              //Changing Star with CustomMethod
                    AddStarVectorImage(StarGridBronze, 1, "resource://Briralix.DriverMobile.Resources.star_bronze_baseline.svg");              
               
                    AddStarVectorImage(StarGridSilver, 2, "resource://Briralix.DriverMobile.Resources.star_silver_baseline.svg");
               
                    AddStarVectorImage(StarGridGold, 3, "resource://Briralix.DriverMobile.Resources.star_gold_baseline.svg");
               
                    AddStarVectorImage(StarGridPlatinum, 4, "resource://Briralix.DriverMobile.Resources.star_platinum_baseline.svg");

               
            }
            catch (Exception ex)
            {
                var Error = ex.Message;
            }

        }
    }

}
