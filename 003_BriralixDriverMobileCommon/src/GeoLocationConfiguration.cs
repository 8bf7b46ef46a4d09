/*
 * Turns Plugin.Geolocator position updates into GeoPositionChangedEvent publications.
 * StartOrUpdate starts the platform listener if it is not already running. It then attaches
 * Locator_PositionChanged whenever geolocation is both available and enabled. Each position update
 * is copied field by field into a GeoPositionChangedEventData and published on the event passed to
 * the constructor.
 */
using System;
using System.Threading.Tasks;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Briralix.DriverMobile.Common.Events;

namespace Briralix.DriverMobile.Common
{
    public class GeoLocationConfiguration : IGeoLocationConfiguration
    {
        private readonly GeoPositionChangedEvent _event;

        public GeoLocationConfiguration(GeoPositionChangedEvent @event)
        {
            _event = @event;
        }

        public async Task StartOrUpdate()
        {
            if (!CrossGeolocator.Current.IsListening)
            {
                // Uses a minimum time of 100 seconds, a minimum distance of 10 and includes
                // heading. The settings ask for background updates, deferred delivery and no
                // automatic pausing.
                await CrossGeolocator.Current.StartListeningAsync(TimeSpan.FromSeconds(100), 10, true, new ListenerSettings
                {
                    ActivityType = ActivityType.AutomotiveNavigation,
                    AllowBackgroundUpdates = true,
                    DeferLocationUpdates = true,
                    DeferralDistanceMeters = 1,
                    DeferralTime = TimeSpan.FromSeconds(1),
                    ListenForSignificantChanges = true,
                    PauseLocationUpdatesAutomatically = false
                });
            }

            if (CrossGeolocator.Current.IsGeolocationAvailable && CrossGeolocator.Current.IsGeolocationEnabled)
            {
                // Removing the handler before adding it keeps a single registration however often
                // StartOrUpdate runs, so each position is published once.
                CrossGeolocator.Current.PositionChanged -= Locator_PositionChanged;
                CrossGeolocator.Current.PositionChanged += Locator_PositionChanged;
            }
        }

        public void Locator_PositionChanged(object sender, PositionEventArgs o)
        {
            _event.Publish(new GeoPositionChangedEventData(o.Position.Latitude, o.Position.Longitude,
                o.Position.Altitude, o.Position.Accuracy,
                o.Position.AltitudeAccuracy, o.Position.Heading,
                o.Position.Speed));
        }
    }
}
