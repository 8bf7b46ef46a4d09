namespace Briralix.DriverMobile.Services.Dto
{
	/// <summary>
	/// SAP order references linked to an uploaded document.
	/// </summary>
	public class SapOrderResult
	{
		/// <summary>
		/// Gets or sets the SAP reference code.
		/// </summary>
		/// <value>The SAP reference code.</value>
		public string SapOrderReference { get; set; }

		/// <summary>
		/// Gets or sets the SAP order item.
		/// </summary>
		/// <value>The SAP order item.</value>
		public string SapOrderItem { get; set; }

		/// <summary>
		/// Gets or sets the agency ID based on country of origin.
		/// </summary>
		/// <value>The agency ID based on country of origin.</value>
		public string AgencyId { get; set; }

		/// <summary>
		/// Gets or sets the trip ID.
		/// </summary>
		/// <value>The trip ID.</value>
		public string TripId { get; set; }
	}
}
