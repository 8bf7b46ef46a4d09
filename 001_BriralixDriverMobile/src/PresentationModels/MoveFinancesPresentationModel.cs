using System.Collections.Generic;
using System.Linq;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.Services.Dto.Loads;

namespace Briralix.DriverMobile.PresentationModels
{
    /// <summary>
    /// The finances section of the move details page: the move's total rate, the amount paid and
    /// one row (Name, Amount) per accessorial.
    /// </summary>
    public class MoveFinancesPresentationModel
    {
        public MoveFinancesPresentationModel(MoveDetail loadDetail)
        {
            TotalRate = CommonUtilities.GetFormattedAmount(loadDetail.totalRate, App.CurrencyCode);
            AmountPaid = CommonUtilities.GetFormattedAmount(loadDetail.amountPaid, App.CurrencyCode);
            Items = (loadDetail.accessorials ?? new List<Accessorial>())
                .Select(a => new MoveFinanceItem { Name = a.name, Amount = CommonUtilities.GetFormattedAmount(a.amount, App.CurrencyCode) })
                .ToList();
        }

        public string TotalRate { get; }

        public string AmountPaid { get; }

        public List<MoveFinanceItem> Items { get; }

        public bool HasItems => Items.Count > 0;

        public class MoveFinanceItem
        {
            public string Name { get; set; }

            public string Amount { get; set; }
        }
    }
}
