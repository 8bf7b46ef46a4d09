/*
 * Holds an equipment code with its description. The constructor sets both, and they stay publicly
 * settable afterwards.
 */
namespace Briralix.DriverMobile.Common.Models
{
    public class Equipment
    {
        public string EquipmentCode { get; set; }
        public string EquipmentDescription { get; set; }

        public Equipment(
            string equipmentCode,
            string equipmentDescription
        )
        {
            EquipmentCode = equipmentCode;
            EquipmentDescription = equipmentDescription;
        }
    }
}
