using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Clients;
using Briralix.DriverMobile.Services.BackgroundServices;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Dto.Loads;
using Briralix.DriverMobile.Services.Implementation;
using Briralix.DriverMobile.ViewModels;
using Prism.Navigation;
using Xamarin.Forms;
using Xunit;

namespace Briralix.DriverMobile.Tests
{
    /// <summary>
    /// A move's details, as the signed-in driver jdriver, against the stand-in server.
    /// </summary>
    public class MoveDetailsTests : IClassFixture<BrokerageServerFixture>
    {
        public MoveDetailsTests()
        {
            TestDevice.Start();
            TestDevice.Online = true;
            AppConfiguration.User = LocalDatabaseTests.Driver;
            AppConfiguration.LicensePlateNumber = "TRK-101";
            AppConfiguration.CarrierCode = "2-2-C100";
            DependencyService.Register<ITaskManagerAutoStartMove, NoAutoStartMove>();
        }

        [Fact]
        public void A_moves_details_and_check_calls_load_from_the_server() => TestDevice.OnUiLoop(async () =>
        {
            var service = await TestSignIn.AsDriver();
            // As My Loads does: the driver's moves from the server through TaskRunner, then a card
            // opens the move's details with the move and its tabs.
            var moves = (List<MoveDetail>)(await TaskRunner.ProcessTask(new GetAssignedMovesTask(), false)).ReturnData;
            var move = moves.Single(m => m.loadIdentifier == "L-100002");
            var viewModel = new MoveDetailsPageViewModel(null, null, service, null, DependencyService.Get<ICredentialsService>());

            viewModel.OnNavigatedTo(new NavigationParameters
            {
                { "loadId", move.loadIdentifier },
                { "innertab", MyLoadsStatusTab.Active },
                { "maintab", MyLoadsCategoryTab.MyLoads },
                { "MoveDetail", move },
            });
            await TestDevice.Until(() => viewModel.LoadDetailList.Count == 2 && viewModel.MoveReferenceNumbers.Count > 0);

            Assert.Equal("100002", viewModel.PresentationModel.displayNumber);
            Assert.StartsWith("1,875.50", viewModel.FinancesPresentationModel.TotalRate);
            Assert.Contains("BILL_OF_LADING(BM): BOL100002", viewModel.MoveReferenceNumbers.SelectMany(r => r.ReferenceNumbers ?? new ObservableCollection<string>()));
            // Each stop shows the check calls made there (the server's, and any this device made
            // in earlier tests); the first stop not left yet has the check call that is due.
            var due = move.services.First(stop => string.IsNullOrEmpty(stop.actualDeparture));
            for (int i = 0; i < move.services.Count; i++)
            {
                var stop = move.services[i];
                var row = viewModel.LoadDetailList[i];
                Assert.Equal(!string.IsNullOrEmpty(stop.actualArrival), row.ArrivedAtOriginTimeLayoutVisible);
                Assert.Equal(!string.IsNullOrEmpty(stop.actualDeparture), row.DepartedAtOriginTimeLayoutVisible);
                Assert.Equal(stop == due, row.CheckCallButtonVisibile);
            }
            Assert.Contains("6:25", viewModel.LoadDetailList[0].ArrivedAtOriginTimeStamp);
            Assert.Contains("7:40", viewModel.LoadDetailList[0].DepartedAtOriginTimeStamp);
            var dueText = string.IsNullOrEmpty(due.actualArrival) ? "confir6073" : due.serviceType == "Pickup" ? "confirmDepa8674" : "confir9703";
            Assert.Equal(BindableBase.Translate(dueText).ToUpper(), viewModel.LoadDetailList[move.services.IndexOf(due)].CheckCallsText);
        });
    }
}
