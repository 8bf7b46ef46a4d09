namespace Briralix.DriverMobile.Services.Dto
{
	/// <summary>
	/// SAP order and image rating for an uploaded document; either may be null.
	/// </summary>
	public class UploadedDocumentDetails
	{
		/// <summary>
		/// Gets or sets the SAP order details of the uploaded document.
		/// </summary>
		/// <value>The SAP order details of the uploaded document.</value>
		public SapOrderResult SapOrderResult { get; set; } = null;

		/// <summary>
		/// Gets or sets the quality ratings of the uploaded image.
		/// </summary>
		/// <value>The quality ratings of the uploaded image.</value>
		public ImageRatingResult ImageRatingResult { get; set; } = null;
	}
}
