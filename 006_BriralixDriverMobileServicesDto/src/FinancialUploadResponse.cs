using System.Net;

namespace Briralix.DriverMobile.Services.Dto
{
	/// <summary>
	/// Result of uploading a financial document image.
	/// </summary>
	public class FinancialUploadResponse
	{
		/// <summary>
		/// Gets or sets whether the image upload failed.
		/// </summary>
		/// <value>Whether the image upload failed.</value>
		public bool IsError { get; set; } = false;

		/// <summary>
		/// Gets or sets the error code associated with the upload, if any.
		/// </summary>
		/// <value>The error code associated with the upload, if any.</value>
		public string ErrorCode { get; set; } = null;

		/// <summary>
		/// Gets or sets the clarity and relevance of the uploaded image.
		/// </summary>
		/// <value>The clarity and relevance of the uploaded image.</value>
		public ImageRatingResult ImageRatingResult { get; set; }	= null;

		/// <summary>
		/// Set to whatever HTTP status came back; the enum default is 0, which is no defined
		/// status.
		/// </summary>
		public HttpStatusCode StatusCode { get; set; }
	}
}
