/*
 * Drives paperwork flows on the launched Android app, signed in the way the app keeps a session.
 * Open launches MainActivity, gets a token by password grant and saves it through
 * ICredentialsService, so the app's registered IBrokerageService sends it. It then navigates to My
 * Loads and, optionally, to a further page. The camera's result is set up by Picture, which writes
 * the image and the device file under the app data directory. Tests act through view models,
 * commands and pop-ups, then read the same service back to confirm the server kept the POD, trip
 * event, driver or document. Each test runs inside TestDevice.OnUiLoop because it drives real
 * pages and the pop-up stack.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Clients;
using Briralix.DriverMobile.Droid;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using SkiaSharp;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Briralix.DriverMobile.Tests
{
    /// <summary>
    /// Paperwork as the signed-in driver jdriver, on the stand-in server: a POD photo taken,
    /// cropped and uploaded; an eBOL sent for an eSignature; a delivery discrepancy reported.
    /// </summary>
    public class PaperworkTests : IClassFixture<BrokerageServerFixture>
    {
        /// <summary>
        /// Runs before every test. The tuple assignment sets the carrier code and name together,
        /// and the carrier code matches the one passed to later document and load queries.
        /// </summary>
        public PaperworkTests()
        {
            TestDevice.Start();
            TestDevice.Online = true;
            AppConfiguration.User = LocalDatabaseTests.Driver;
            (AppConfiguration.CarrierCode, AppConfiguration.CarrierName) = ("2-2-C100", "Ridgeline Freight LLC");
        }

        /// <summary>The app started and signed in as jdriver, on My Loads, then on the page named (with its callers' parameters).</summary>
        static async Task<Page> Open(string page = null, NavigationParameters parameters = null)
        {
            new MainActivity().Launch();
            // Pumps the main loop until the launching page is on top, for at most 20 seconds.
            MainLoop.RunUntil(() => Screen.TopPage is LaunchingPage, TimeSpan.FromSeconds(20));
            // Password grant with the openid scope; the access and refresh tokens are both stored.
            var token = await new BriralixOAuth2Client().RequestResourceOwnerPasswordAsync("jdriver", "Driver#2026", "openid");
            // Signed in as the app keeps it: its own BrokerageService sends this token.
            DependencyService.Get<ICredentialsService>().SaveCredentials("jdriver", false, token.AccessToken, token.RefreshToken);
            var app = (App)Application.Current;
            // A null page stays on My Loads. The parameters go to the last page in the URI.
            Assert.True((await app.NavigationService.NavigateAsync("/NavigationPage/AssignedLoadsPage" + (page == null ? "" : "/" + page), parameters)).Success);
            return ((NavigationPage)app.MainPage).CurrentPage;
        }

        /// <summary>What the phone's camera hands back, as the phone's `picture` sets it.</summary>
        static void Picture(byte[] content)
        {
            // The device file names pod.jpg as the picture and keeps the device online, so the
            // next camera call returns these bytes.
            File.WriteAllBytes(Path.Combine(FileSystem.AppDataDirectory, "pod.jpg"), content);
            File.WriteAllText(Path.Combine(FileSystem.AppDataDirectory, "device.json"), "{ \"online\": true, \"picture\": \"pod.jpg\" }");
        }

        static byte[] Photo()
        {
            // 40 by 30 pixels; the POD test later checks the cropped page's width of 40.
            using (var bitmap = new SKBitmap(40, 30))
            {
                bitmap.Erase(SKColors.Beige);
                // Encoded as JPEG at quality 90, the same format the picture file is named for.
                return SKImage.FromBitmap(bitmap).Encode(SKEncodedImageFormat.Jpeg, 90).ToArray();
            }
        }

        /// <summary>
        /// My Loads' view model takes the photo, the crop page submits it, and the upload runs as
        /// the move's details run it (SubmitPOD with the photo); answers the result pop-up's text.
        /// </summary>
        static async Task<string> TakeCropAndSubmitPod(BindableBase myLoads)
        {
            // Arguments are the document kind, display number, trip and load identifier, the same
            // values SubmitPOD uses below.
            await myLoads.OpenCameraAsync("Pod", "100002", "T-700002", "L-100002");
            await TestDevice.Until(() => Screen.TopPage is PhotoCroppingPage);
            var crop = Assert.IsType<PhotoCroppingPage>(Screen.TopPage);
            ((IButtonController)crop.FindByName<Button>("SubmitButton")).SendClicked();
            await TestDevice.Until(() => Screen.TopPage is AssignedLoadsPage);

            // BindableBase.Base64ofImage holds the cropped image the crop page kept; it is the
            // uploaded content.
            await myLoads.SubmitPOD(BindableBase.Base64ofImage, "100002", "T-700002", "L-100002", null);

            // The last pop-up on the stack is the upload result; its first description line is
            // returned.
            var popup = Assert.IsType<PODPopups>(PopupNavigation.Instance.PopupStack.Last());
            var text = ((PODPopupsViewModel)popup.BindingContext).Description_Text1;
            // Clears the pop-up stack so later tests start without leftover pop-ups.
            await PopupNavigation.Instance.PopAllAsync();
            return text;
        }

        /// <summary>
        /// Counts POD documents for order 100002 on trip T-700002, the order and trip the upload
        /// uses.
        /// </summary>
        static async Task<int> PodsOnServer() =>
            (await DependencyService.Get<IBrokerageService>().GetDocuments("T-700002", "2-2-C100")).Count(d => d.DocumentTypeCode == "POD" && d.OrderCode == "100002");

        [Fact]
        public void A_POD_photo_taken_and_cropped_is_kept_by_the_server_and_the_pop_up_says_so() => TestDevice.OnUiLoop(async () =>
        {
            Picture(Photo());
            var myLoads = (BindableBase)(await Open()).BindingContext;
            // Counting first lets the assertion hold even when earlier tests already uploaded PODs
            // to the shared server.
            var before = await PodsOnServer();

            var text = await TakeCropAndSubmitPod(myLoads);

            Assert.Equal("You have successfully uploaded your POD.", text);
            // Exactly one new POD shows the upload happened once.
            Assert.Equal(before + 1, await PodsOnServer());
            // The kept crop entry still has the photo's 40-pixel width.
            Assert.Contains(BindableBase.CroppedImagesList, page => page.OrderID == "100002" && page.BitmapImageSource.Width == 40);
        });

        [Fact]
        public void A_POD_the_server_refuses_shows_the_failure_text() => TestDevice.OnUiLoop(async () =>
        {
            // An empty picture makes the upload fail, so the count must not change.
            Picture(new byte[0]);
            var myLoads = (BindableBase)(await Open()).BindingContext;
            var before = await PodsOnServer();

            var text = await TakeCropAndSubmitPod(myLoads);

            Assert.Equal("Your POD could not be uploaded at this time.", text);
            Assert.Equal(before, await PodsOnServer());
        });

        [Fact]
        public void RETAKE_on_the_crop_page_of_a_My_Loads_card_opens_the_camera_again() => TestDevice.OnUiLoop(async () =>
        {
            Picture(Photo());
            var myLoads = Assert.IsType<AssignedLoadsPageViewModel>((await Open()).BindingContext);
            // Waits for the refresh to list the card before its command is used.
            await TestDevice.Until(() => myLoads.AssignedMoves.Any(m => m.displayNumber == "100001"));
            // The card's paperwork opens its media sheet; the camera is taken from there.
            myLoads.AssignedMoves.Single(m => m.displayNumber == "100001").GoToeSignBOLCommand.Execute(null);
            await TestDevice.Until(() => PopupNavigation.Instance.PopupStack.Any());
            await PopupNavigation.Instance.PopAllAsync();
            // A POD photo, then an eBOL photo: the retaken one keeps its kind (its button's text).
            foreach (var source in new[] { "Pod", "Ebol" })
            {
                await myLoads.OpenCameraAsync(source, "100001", "T-700001", "L-100001");
                // A popped crop page stays on screen until the UI loop is idle, its view model cleared.
                await TestDevice.Until(() => Screen.TopPage?.BindingContext is PhotoCroppingPageViewModel);
                var crop = (PhotoCroppingPageViewModel)Screen.TopPage.BindingContext;

                crop.RetakeCommand.Execute(null);
                // Waits until a new crop view model replaces the old one, not just for any crop
                // page.
                await TestDevice.Until(() => Screen.TopPage?.BindingContext is PhotoCroppingPageViewModel retaken && retaken != crop);

                // The retaken crop page shows the same submit text as the one it replaced.
                Assert.Equal(crop.CroppedImageSubmitText, ((PhotoCroppingPageViewModel)Screen.TopPage.BindingContext).CroppedImageSubmitText);
                // Pops the retaken page and waits until it is gone, so the next kind starts from
                // My Loads.
                await Screen.TopPage.Navigation.PopAsync();
                await TestDevice.Until(() => !(Screen.TopPage is PhotoCroppingPage));
            }
        });

        [Fact]
        public void The_eBOL_signature_request_goes_to_a_valid_address_and_shows_its_result() => TestDevice.OnUiLoop(async () =>
        {
            // A single 20 by 20 preview page for order 100002 is handed to the request page.
            var pages = new List<Models.PODPreviewModel> { new Models.PODPreviewModel("100002", new SKBitmap(20, 20), null) };
            var page = await Open("RequesteBolESignaturePage", new NavigationParameters { { "Podimagelist", pages }, { "DisplayNumber", "100002" } });
            var request = Assert.IsType<RequesteBolESignaturePageViewModel>(page.BindingContext);

            // An address with no dot after the @ leaves Send disabled, and SendAsync opens no
            // pop-up.
            request.EmailAddress = "a@b";
            // Called after each direct property change, because the enabled flag is read right
            // after it.
            request.OnEmailTextChanged();
            Assert.False(request.IsSendButtonEnabled);
            await request.SendAsync();
            Assert.Empty(PopupNavigation.Instance.PopupStack);

            request.EmailAddress = "a@b.com";
            request.OnEmailTextChanged();
            await request.SendAsync();

            var popup = Assert.IsType<EBolSuccessAndErrorPopUpPage>(PopupNavigation.Instance.PopupStack.Last());
            var result = (EBolSuccessAndErrorPopUpPageViewModel)popup.BindingContext;
            // The result pop-up shows the sent text, the address used and the display number.
            Assert.Equal("Your eSignature request has been sent.", result.Description_Text1);
            Assert.Equal("a@b.com", result.MailId);
            Assert.Equal("100002", result.DisplayText);
            await PopupNavigation.Instance.PopAllAsync();
        });

        [Fact]
        public void A_discrepancy_is_sent_only_with_a_description_and_is_recorded_as_a_transport_event() => TestDevice.OnUiLoop(async () =>
        {
            await Open();
            var service = DependencyService.Get<IBrokerageService>();
            // Reads the trip events from the server fresh on each call, so counts taken before and
            // after can be compared.
            async Task<List<Services.Dto.Loads.TripEvents>> Events() => (await service.GetAssignedLoadsAndDetails("", "", "2-2-C100", "L-100002")).Single().tripEvents;
            var move = (await service.GetAssignedLoadsAndDetails("", "", "2-2-C100", "L-100002")).Single();
            // Stop number 2 is the delivery stop, and the recorded description is prefixed with
            // "Delivery: ".
            Assert.True((await ((App)Application.Current).NavigationService.NavigateAsync("AddDiscrepanciesPage", new NavigationParameters { { "MoveDetail", move }, { "StopNumber", 2 } })).Success);
            var report = Assert.IsType<AddDiscrepanciesPageViewModel>(((NavigationPage)Application.Current.MainPage).CurrentPage.BindingContext);
            var before = (await Events()).Count;

            // A description of only spaces leaves Send disabled. Executing Send anyway must not
            // add an event, and the 200 ms delay gives any stray send time to land.
            report.Description = "   ";
            report.TextChangedCommand.Execute(null);
            Assert.False(report.SendEnabled);
            report.SendCommand.Execute(null);
            await Task.Delay(200);
            Assert.Equal(before, (await Events()).Count);

            report.Description = "Broken seal";
            report.TextChangedCommand.Execute(null);
            Assert.True(report.SendEnabled);
            report.SendCommand.Execute(null);
            // A successful send returns to My Loads.
            await TestDevice.Until(() => Screen.TopPage is AssignedLoadsPage);

            // The newest trip event is the reported discrepancy.
            var recorded = (await Events()).Last();
            Assert.Equal("TRANSPORT_EVENT", recorded.type);
            Assert.Equal("Delivery: Broken seal", recorded.description);
        });

        [Fact]
        public void The_rate_confirmation_of_a_move_opens_its_PDF_page() => TestDevice.OnUiLoop(async () =>
        {
            await Open();
            // jdriver may view the load board, as signing in keeps.
            var credentials = DependencyService.Get<ICredentialsService>();
            // Saves the credentials again with the same tokens and the loadboard_view permission
            // added.
            credentials.SaveCredentials("jdriver", false, credentials.BearerToken, credentials.RefreshToken, "loadboard_view");
            var move = (await DependencyService.Get<IBrokerageService>().GetAssignedLoadsAndDetails("", "", "2-2-C100", "L-100002")).Single();
            Assert.True((await ((App)Application.Current).NavigationService.NavigateAsync("MoveDetailsPage", new NavigationParameters { { "loadId", move.loadIdentifier }, { "innertab", Services.Dto.Loads.MyLoadsStatusTab.Active }, { "maintab", Services.Dto.Loads.MyLoadsCategoryTab.MyLoads }, { "MoveDetail", move } })).Success);
            var details = Assert.IsType<MoveDetailsPageViewModel>(((NavigationPage)Application.Current.MainPage).CurrentPage.BindingContext);
            // Access is set after the page loads, so the test waits for it before opening the PDF.
            await TestDevice.Until(() => details.HasRateConAccess);

            details.OpenRateConfirmationPDFCommand.Execute(null);
            await TestDevice.Until(() => Screen.TopPage is PDFWebViewPage);

            // The viewer's source names the rate confirmation file built from the trip and order
            // numbers.
            Assert.Contains("T-700002_ratecon_100002.pdf", ((PDFWebViewPageViewModel)Screen.TopPage.BindingContext).WebViewSource);
        });

        [Fact]
        public void A_driver_of_the_carrier_dispatched_onto_the_load_is_kept_on_the_server() => TestDevice.OnUiLoop(async () =>
        {
            // My Loads' card of the upcoming load edits its dispatch.
            var myLoads = Assert.IsType<AssignedLoadsPageViewModel>((await Open()).BindingContext);
            await TestDevice.Until(() => myLoads.AssignedMoves.Any(m => m.displayNumber == "100001"));
            var card = myLoads.AssignedMoves.Single(m => m.displayNumber == "100001");
            Assert.True(card.IsDispatchDetailsAdded);
            card.AddOrEditDispatchCommand.Execute(null);
            await TestDevice.Until(() => Screen.TopPage is AddDispatchPage);
            var drivers = Assert.IsType<AddDispatchPageViewModel>(Screen.TopPage.BindingContext);
            // Kept before the change, so the assertion below can check that this same object was
            // updated.
            var dispatch = drivers.Dispatch;
            await TestDevice.Until(() => drivers.Drivers.Count > 0);
            // The load's current driver is ticked.
            Assert.True(drivers.Drivers.Single(d => d.Title == "Jake Dorsey").Selected);

            // Selecting another driver through the list command replaces the ticked one before
            // dispatching.
            drivers.ListViewCommand.Execute(drivers.Drivers.Single(d => d.Title == "Lin Wu"));
            await drivers.OnDispatch();
            var assign = Assert.IsType<AssignMoveToDriverPageViewModel>(((NavigationPage)Application.Current.MainPage).CurrentPage.BindingContext);
            Assert.Equal("Lin Wu", assign.SelectedDrivername);
            // Assigning returns to My Loads once it succeeds.
            await assign.AssignMove();
            await TestDevice.Until(() => Screen.TopPage is AssignedLoadsPage);

            Assert.IsType<AssignedLoadsPage>(Screen.TopPage);
            // The Dispatch object captured earlier now carries the new driver's name.
            Assert.Equal("Lin Wu", dispatch.Name);
            var load = (await DependencyService.Get<IBrokerageService>().GetAssignedLoadsAndDetails("", "", "2-2-C100", "L-100001")).Single();
            // The server's load shows the new driver too.
            Assert.Equal("Lin Wu", load.driverName);
        });

        [Fact]
        public void A_delivered_load_back_from_the_start_move_page_offers_the_rating_that_opens_its_page() => TestDevice.OnUiLoop(async () =>
        {
            // The app is opened first, then the credentials and carrier code are switched to
            // another account that owns the delivered load.
            await Open();
            // towner's load 100003 is delivered.
            var token = await new BriralixOAuth2Client().RequestResourceOwnerPasswordAsync("towner", "Owner#2026", "openid");
            DependencyService.Get<ICredentialsService>().SaveCredentials("towner", false, token.AccessToken, token.RefreshToken);
            // Changed for this test only; the constructor resets it before the next test.
            AppConfiguration.CarrierCode = "2-2-C200";
            var move = (await DependencyService.Get<IBrokerageService>().GetAssignedLoadsAndDetails("", "", "2-2-C200", "L-100003")).Single();
            Assert.True((await ((App)Application.Current).NavigationService.NavigateAsync("MoveDetailsPage", new NavigationParameters { { "loadId", move.loadIdentifier }, { "innertab", Services.Dto.Loads.MyLoadsStatusTab.Completed }, { "maintab", Services.Dto.Loads.MyLoadsCategoryTab.MyLoads }, { "MoveDetail", move } })).Success);
            var details = Assert.IsType<MoveDetailsPageViewModel>(((NavigationPage)Application.Current.MainPage).CurrentPage.BindingContext);
            await TestDevice.Until(() => details.PresentationModel != null);
            // The rating is not offered until the start move page hands back its result.
            Assert.False(details.ShowRateYourExperienceBtn);

            // What the start move page hands back when it closes.
            details.OnNavigatedTo(new NavigationParameters { { "StartMovePage", "StartMovePage" }, { "checkcall", new Common.Models.CheckCallMessage() } });
            await TestDevice.Until(() => details.ShowRateYourExperienceBtn);
            Assert.True(details.ShowRateYourExperienceBtn);

            details.RateYourExperienceCommand.Execute(null);
            await TestDevice.Until(() => PopupNavigation.Instance.PopupStack.Any());
            Assert.IsType<RateYourExperiencePage>(PopupNavigation.Instance.PopupStack.Last());
            // Clears the rating pop-up so no pop-up is left for the next test.
            await PopupNavigation.Instance.PopAllAsync();
        });
    }
}
