namespace Briralix.DriverMobile.Services.Dto
{
	/// <summary>
	/// Quality checks run on an uploaded image.
	/// </summary>
	public class ImageRatingResult
	{
		/// <summary>
		/// Gets or sets whether the uploaded image is a <b>document</b>.
		/// </summary>
		/// <value>Whether the uploaded image is a <b>document</b>.</value>
		public bool IsDocument { get; set; }

		/// <summary>
		/// Gets or sets whether the uploaded image is too <b>blurry</b> to be read.
		/// </summary>
		/// <value>Whether the uploaded image is too <b>blurry</b> to be read.</value>
		public bool IsChocking { get; set; } = false;

		/// <summary>
		/// Gets or sets whether the uploaded image's <b>resolution</b> is sufficient.
		/// </summary>
		/// <value>Whether the uploaded image's <b>resolution</b> is sufficient.</value>
		public bool IsDefinitionSufficient { get; set; }
	}
}
