namespace Briralix.DriverMobile.Common
{
    /// <summary>
    /// What a photo taken in the app shows.
    /// </summary>
    public enum PhotoType
    {
        SignInPhotoOfTruckMeter,
        ReturnOfAirRideSignInPhotoOfTruckMeter
    }
}
