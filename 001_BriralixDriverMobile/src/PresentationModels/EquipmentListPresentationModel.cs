using Briralix.DriverMobile.Services.Models;

namespace Briralix.DriverMobile.PresentationModels
{
    /// <summary>
    /// An equipment category as a row of the equipment pickers: its code, description, selection
    /// and prefer button, taken from the category the server sends.
    /// </summary>
    public class EquipmentListPresentationModel : EquipmentCategory
    {
        public EquipmentListPresentationModel(EquipmentCategory category)
        {
            Code = category.Code;
            Description = category.Description;
            isSelected = category.isSelected;
            SelectedImageSource = category.SelectedImageSource;
            isPrefeered = category.isPrefeered;
            PrefeeredText = category.PrefeeredText;
            IsPreferButtonVisible = category.IsPreferButtonVisible;
        }
    }
}
