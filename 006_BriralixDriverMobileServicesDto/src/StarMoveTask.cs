/*
 * A task tagged START_MOVE that carries the full move and a MoveDetail used only for its position
 * fields. The static helpers turn those position fields into a Xamarin.Essentials Location and
 * back, and copy them between two moves.
 */
namespace Briralix.DriverMobile.Services.Dto
{
    using Xamarin.Essentials;
    using Briralix.DriverMobile.Services.Dto.Loads;

    public class StarMoveTask : TaskDefinition
    {
        public StarMoveTask()
        {
            this.TaskType = TaskType.START_MOVE;
        }

        public MoveDetail CompleteMoveDetails { get; set; }

        public MoveDetail MoveDetailsPosition { get; set; }

        /// <summary>
        /// Builds a new Location from the six position fields. A null argument throws on the first
        /// member access.
        /// </summary>
        public static Location ConvertToGeoLocatorPosition(MoveDetail location)
        {
            return new Location()
            {
                Latitude = location.Latitude,
                Longitude = location.Longitude,
                Accuracy = location.Accuracy,
                Altitude = location.Altitude,
                Speed = location.Speed,
                Timestamp = location.Timestamp
            };
        }

        public static MoveDetail CopyGeoLocatorPositionInToMoveDetail(Location GeolocatorPosition, MoveDetail position)
        {
            // With no target, a fresh MoveDetail receives the position.
            if (position == null)
            {
                position = new MoveDetail();
            }

            // A null location returns null, even when a target was passed in, and the target is
            // left unchanged.
            if (GeolocatorPosition == null)
            {
                return null;
            }
            else
            {
                // Copies six values into the target and returns that same instance. Its other
                // fields, Heading and AltitudeAccuracy included, are left as they were.
                position.Latitude = GeolocatorPosition.Latitude;
                position.Longitude = GeolocatorPosition.Longitude;
                position.Accuracy = GeolocatorPosition.Accuracy;
                position.Altitude = GeolocatorPosition.Altitude;
                position.Speed = GeolocatorPosition.Speed;
                position.Timestamp = GeolocatorPosition.Timestamp;
                return position;
            }
        }

        /// <summary>
        /// Overwrites the target's six position values with the source's and returns the target.
        /// Neither argument may be null.
        /// </summary>
        public static MoveDetail MergeMoveDetailsPostion(MoveDetail moveDetailCopyFrom, MoveDetail moveDetailCopyTo)
        {
            moveDetailCopyTo.Latitude = moveDetailCopyFrom.Latitude;
            moveDetailCopyTo.Longitude = moveDetailCopyFrom.Longitude;
            moveDetailCopyTo.Accuracy = moveDetailCopyFrom.Accuracy;
            moveDetailCopyTo.Altitude = moveDetailCopyFrom.Altitude;
            moveDetailCopyTo.Speed = moveDetailCopyFrom.Speed;
            moveDetailCopyTo.Timestamp = moveDetailCopyFrom.Timestamp;
            return moveDetailCopyTo;
        }
    }
}
