/*
 * An ObservableCollection of moves, so a bound list is notified as each MoveDetail is added or
 * removed.
 */
namespace Briralix.DriverMobile.Services.Dto.Loads
{
    using System.Collections.ObjectModel;

    public class LoadsList : ObservableCollection<MoveDetail>
    {
        public LoadsList()
            : base()
        {
        }
    }
}
