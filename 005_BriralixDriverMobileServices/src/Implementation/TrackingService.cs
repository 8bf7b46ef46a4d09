/*
 * Starts or updates location tracking through the geolocation configuration and subscribes to the
 * position-changed event with a handler that ignores each event.
 */
using System;
using System.Threading.Tasks;

using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Common.Events;
using Briralix.DriverMobile.Services.Contracts;


namespace Briralix.DriverMobile.Services.Implementation
{
    public class TrackingService : ITrackingService
    {
        private readonly GeoPositionChangedEvent _event;
        private readonly IGeoLocationConfiguration _geoLocationConfiguration;

        public TrackingService(IGeoLocationConfiguration geoLocationConfiguration, GeoPositionChangedEvent @event)
        {
            _event = @event;
            _geoLocationConfiguration = geoLocationConfiguration;
        }

        public Task StartOrUpdateTracking()
        {
            _geoLocationConfiguration.StartOrUpdate();
            _event.Subscribe(e => { });
            // The work above is synchronous, so an already completed task is returned.
            return Task.FromResult(0);
        }
    }
}
