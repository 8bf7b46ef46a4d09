// The stand-in server for the brokerage API: helpers of the account routes (Routes.Account.cs):
// query values, the caller's carriers, distances between positions, places near a position, the
// codes a load goes by, a straight-line route, and what the data file has no place for (profiles,
// device registrations, session events), kept in memory beside the store's data.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Dto.Loads;
using Briralix.DriverMobile.Services.Models;
using Microsoft.AspNetCore.Http;

namespace BrokerageServer
{
    public static class AccountQueries
    {
        /// <summary>
        /// Stations and amenities farther than this are not listed.
        /// </summary>
        public const double NearbyMiles = 300;

        /// <summary>
        /// A known place farther than this does not complete an address.
        /// </summary>
        public const double AddressMiles = 100;

        /// <summary>
        /// The speed a straight-line route is driven at.
        /// </summary>
        public const double RouteMilesPerHour = 55;

        /// <summary>
        /// The document type of a rate confirmation.
        /// </summary>
        public const string RateConfirmationType = "RATECON";

        private const double EarthRadiusMiles = 3958.8;
        private const double MetresPerMile = 1609.344;

        private static readonly ConditionalWeakTable<BrokerageData, AccountState> States = new ConditionalWeakTable<BrokerageData, AccountState>();

        /// <summary>
        /// What the account routes keep beside the data; use it inside store.Read/Write only.
        /// </summary>
        public static AccountState State(BrokerageData data)
        {
            return States.GetValue(data, _ => new AccountState());
        }

        public static string Text(this HttpContext context, string name)
        {
            var value = (string)context.Request.Query[name];
            return string.IsNullOrWhiteSpace(value) ? null : value;
        }

        public static double? Number(this HttpContext context, string name)
        {
            return double.TryParse(context.Text(name), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : (double?)null;
        }

        public static bool Flag(this HttpContext context, string name)
        {
            return bool.TryParse(context.Text(name), out var value) && value;
        }

        /// <summary>
        /// True when the caller works for the carrier.
        /// </summary>
        public static bool Serves(this HttpContext context, string carrierCode)
        {
            var user = context.CurrentUser();
            return carrierCode != null && user != null && user.carrierCodes.Any(c => BrokerageData.Same(c, carrierCode));
        }

        public static IResult NotFound()
        {
            return JsonBody.Result(new { error = "not_found" }, StatusCodes.Status404NotFound);
        }

        public static IResult BadRequest(string error)
        {
            return JsonBody.Result(new { error }, StatusCodes.Status400BadRequest);
        }

        /// <summary>
        /// Miles between two positions along the earth's surface (haversine).
        /// </summary>
        public static double Miles(double latitude1, double longitude1, double latitude2, double longitude2)
        {
            double Radians(double degrees) => degrees * Math.PI / 180;
            var a = Math.Pow(Math.Sin(Radians(latitude2 - latitude1) / 2), 2)
                + Math.Cos(Radians(latitude1)) * Math.Cos(Radians(latitude2)) * Math.Pow(Math.Sin(Radians(longitude2 - longitude1) / 2), 2);
            return 2 * EarthRadiusMiles * Math.Asin(Math.Min(1, Math.Sqrt(a)));
        }

        /// <summary>
        /// The stations of the given list within NearbyMiles of the position, nearest first.
        /// </summary>
        public static List<AmenitiesResult> Nearby(IEnumerable<AmenitiesResult> stations, double latitude, double longitude)
        {
            return stations.Select(s => (Station: s, Position: Position(s)))
                .Where(s => s.Position != null)
                .Select(s => (s.Station, Miles: Miles(latitude, longitude, s.Position.Value.Latitude, s.Position.Value.Longitude)))
                .Where(s => s.Miles <= NearbyMiles)
                .OrderBy(s => s.Miles)
                .Select(s => s.Station)
                .ToList();
        }

        /// <summary>
        /// The known place nearest the position, within AddressMiles: load stops, carriers, fuel
        /// stations and amenities. Null when none is that near.
        /// </summary>
        public static AddressCompletion NearestPlace(BrokerageData data, double latitude, double longitude)
        {
            var places = data.assignedLoads.SelectMany(l => l.services ?? new List<MoveService>())
                .Select(s => (Latitude: Parse(s.latitude), Longitude: Parse(s.longitude), City: s.city, State: s.state, Zip: s.postalCode))
                .Concat(data.carriers.Select(c => c.CarrierAddress).Where(a => a != null)
                    .Select(a => (Latitude: (double?)a.Latitude, Longitude: (double?)a.Longitude, City: a.City, State: a.StateCode, Zip: a.PostalCode)))
                .Concat(data.fuelStations.Concat(data.amenities)
                    .Select(s => (Latitude: Position(s)?.Latitude, Longitude: Position(s)?.Longitude, City: s.city, State: s.state, Zip: (string)null)))
                .Where(p => p.Latitude != null && p.Longitude != null)
                .Select(p => (Place: p, Miles: Miles(latitude, longitude, p.Latitude.Value, p.Longitude.Value)))
                .Where(p => p.Miles <= AddressMiles)
                .OrderBy(p => p.Miles)
                .Select(p => p.Place)
                .ToList();
            if (places.Count == 0)
            {
                return null;
            }
            var place = places[0];
            return new AddressCompletion
            {
                latitude = latitude,
                longitude = longitude,
                city = place.City,
                state = place.State,
                zipCode = place.Zip ?? places.FirstOrDefault(p => p.Zip != null && BrokerageData.Same(p.City, place.City)).Zip,
            };
        }

        /// <summary>
        /// Every code the assigned load named by the code goes by (identifier with and without its
        /// prefix, display number, trip id, order ids); just the code when no load has it.
        /// </summary>
        public static HashSet<string> LoadCodes(BrokerageData data, params string[] codes)
        {
            var result = new HashSet<string>(codes.Where(c => c != null), StringComparer.OrdinalIgnoreCase);
            foreach (var load in data.assignedLoads)
            {
                var loadCodes = new[] { load.loadIdentifier, Unprefixed(load.loadIdentifier), load.displayNumber, load.tripId, Unprefixed(load.tripId) }
                    .Concat(load.freightList?.Select(f => f.orderId) ?? Enumerable.Empty<string>())
                    .Concat(load.services?.Select(s => s.customerOrderNumber) ?? Enumerable.Empty<string>())
                    .Where(c => !string.IsNullOrEmpty(c))
                    .ToList();
                if (loadCodes.Any(c => codes.Any(code => BrokerageData.Same(c, code))))
                {
                    result.UnionWith(loadCodes);
                }
            }
            return result;
        }

        /// <summary>
        /// The wait at the facilities of a city and state: the mean of the stops measured there
        /// (arrival to departure, in minutes), labelled against the mean of all stops (15% either
        /// way is average).
        /// </summary>
        public static List<FacilitiesWaitTime> FacilityWaitTimes(BrokerageData data, string city, string state)
        {
            var here = WaitMinutes(data, city, state);
            var everywhere = WaitMinutes(data, null, null);
            var label = here.Count == 0 ? "No Wait Time Data Available"
                : here.Average() > everywhere.Average() * 1.15 ? "High Wait Times"
                : here.Average() < everywhere.Average() * 0.85 ? "Low Wait Times"
                : "Average Wait Times";
            return new List<FacilitiesWaitTime>
            {
                new FacilitiesWaitTime
                {
                    date = DateTime.UtcNow.Date,
                    city = city,
                    state = state,
                    waitTimes = here.Count == 0 ? "0" : Math.Round(here.Average()).ToString(CultureInfo.InvariantCulture),
                    waitTimesvsAverage = label,
                    timeStamp = DateTime.UtcNow,
                },
            };
        }

        /// <summary>
        /// The user's profile, made from the account on first use; pass the store's own account.
        /// </summary>
        public static UserPreference Profile(BrokerageData data, UserAccount user)
        {
            var profiles = State(data).profiles;
            if (!profiles.TryGetValue(user.username, out var profile))
            {
                var (first, last) = SplitName(user.name);
                profile = new UserPreference
                {
                    userId = int.TryParse(new string((user.sub ?? string.Empty).Where(char.IsDigit).ToArray()), out var id) ? id : 0,
                    username = user.username,
                    email = user.email,
                    firstName = first,
                    lastName = last,
                    phoneNumber = user.phoneNumber,
                    isActive = true,
                    preferredCurrencyCode = data.currencies.FirstOrDefault()?.Code,
                    preferredLanguageCode = user.language,
                    tenantId = 1,
                    partnerApplicationRoles = user.carrierCodes.Select(c => (object)new { partnerIdentifier = c, roleCode = user.role }).ToList(),
                    preferredSystemOfMeasure = "Imperial",
                };
                profiles[user.username] = profile;
            }
            profile.preferredCurrencyName = data.currencies.FirstOrDefault(c => BrokerageData.Same(c.Code, profile.preferredCurrencyCode))?.Name;
            return profile;
        }

        /// <summary>
        /// Applies the amount of the carrier's remaining credits to the trip, once a trip.
        /// </summary>
        public static LoyaltyRedeemResponse Redeem(CarrierRewards rewards, string tripId, int amount)
        {
            var summary = rewards.transactions ?? (rewards.transactions = new LoyaltyTransactionSummary());
            var refusal = tripId == null ? "A trip is needed."
                : rewards.redemptions.ContainsKey(tripId) ? "Credits are already redeemed on this trip."
                : amount <= 0 || amount > summary.RemainingCreditAmount ? "Not enough credits."
                : null;
            if (refusal != null)
            {
                return new LoyaltyRedeemResponse { IsSuccess = false, IsBusinessException = true, ErrorMessage = refusal };
            }
            rewards.redemptions[tripId] = amount;
            Book(summary, -amount, "Redeemed on " + tripId, "DEBIT");
            return new LoyaltyRedeemResponse { IsSuccess = true, CreditRedemptionStatus = 1, TotalRecords = 1 };
        }

        /// <summary>
        /// Gives the credits redeemed on the trip back; the amount given back (0 when none was).
        /// </summary>
        public static int ReverseRedemption(CarrierRewards rewards, string tripId)
        {
            if (tripId == null || !rewards.redemptions.TryGetValue(tripId, out var amount))
            {
                return 0;
            }
            rewards.redemptions.Remove(tripId);
            Book(rewards.transactions, amount, "Reversal on " + tripId, "CREDIT");
            return amount;
        }

        /// <summary>
        /// The carrier's current loyalty level, when it is not the level the app knows (an app
        /// that knows none: the carrier's previous level, if it has moved); null when there is
        /// nothing to announce.
        /// </summary>
        public static LoyaltyTierUpgradeResponse TierUpgrade(CarrierRewards rewards, string knownLevelName)
        {
            var levelName = rewards.loyalty?.loyaltySummary?.currentLoyaltyLevelName;
            if (string.IsNullOrEmpty(knownLevelName))
                knownLevelName = rewards.previousLoyaltyLevelName ?? levelName;
            var level = rewards.loyalty?.loyaltyLevels?.FirstOrDefault(l => BrokerageData.Same(l.loyaltyLevelName, levelName));
            string Text(decimal? value) => value?.ToString("0.##", CultureInfo.InvariantCulture);
            return level == null || BrokerageData.Same(levelName, knownLevelName) ? null : new LoyaltyTierUpgradeResponse
            {
                CurrentLoyaltyLevelName = level.loyaltyLevelName,
                LoadsCarriedLastMonth = level.criterias?.lastMonthLoads.ToString(CultureInfo.InvariantCulture),
                MinimumCarrierScore = level.criterias?.minimumScore.ToString(CultureInfo.InvariantCulture),
                TotalFuelSavings = Text(level.benefits?.fuelSaving?.benefitValue),
                StatusBonus = Text(level.benefits?.statusBonus?.totalBonus),
                AnniversaryBonus = Text(level.benefits?.anniversaryBonus?.totalBonus),
                QuarterlyBonus = Text(level.benefits?.quarterlyBonus?.totalBonus),
                HasAcceptedTermsAndConditions = rewards.loyalty.HasAcceptedTermsAndConditions ?? false,
            };
        }

        /// <summary>
        /// Prints what the server would send by email.
        /// </summary>
        public static void Email(string kind, string to, string subject, object content)
        {
            Console.WriteLine($"Email ({kind}) to {to ?? "support"}: {subject}");
            Console.WriteLine("  " + JsonBody.Write(content));
        }

        /// <summary>
        /// Minutes from arrival to departure at the stops measured in that city and state (any
        /// city or state when null).
        /// </summary>
        private static List<double> WaitMinutes(BrokerageData data, string city, string state)
        {
            return data.assignedLoads.SelectMany(l => l.services ?? new List<MoveService>())
                .Where(s => (city == null || BrokerageData.Same(s.city, city)) && (state == null || BrokerageData.Same(s.state, state)))
                .Select(s => (Arrival: Date(s.actualArrival), Departure: Date(s.actualDeparture)))
                .Where(s => s.Arrival != null && s.Departure != null && s.Departure >= s.Arrival)
                .Select(s => (s.Departure.Value - s.Arrival.Value).TotalMinutes)
                .ToList();
        }

        /// <summary>
        /// A route that drives the straight line from origin to destination, in the directions
        /// shape: one leg of one step, and the line as an encoded polyline.
        /// </summary>
        public static Route StraightRoute(double originLatitude, double originLongitude, double destinationLatitude, double destinationLongitude)
        {
            var miles = Miles(originLatitude, originLongitude, destinationLatitude, destinationLongitude);
            var distance = new DistanceOp { Text = miles.ToString("0.#", CultureInfo.InvariantCulture) + " mi", Value = (int)Math.Round(miles * MetresPerMile) };
            var seconds = (int)Math.Round(miles / RouteMilesPerHour * 3600);
            var duration = new Duration { Text = $"{seconds / 3600} hours {seconds % 3600 / 60} mins", Value = seconds };
            var start = new StartLocation { Lat = originLatitude, Lng = originLongitude };
            var end = new EndLocation { Lat = destinationLatitude, Lng = destinationLongitude };
            var points = EncodePolyline((originLatitude, originLongitude), (destinationLatitude, destinationLongitude));
            return new Route
            {
                Bounds = new Bounds
                {
                    Northeast = new Northeast { Lat = Math.Max(originLatitude, destinationLatitude), Lng = Math.Max(originLongitude, destinationLongitude) },
                    Southwest = new Southwest { Lat = Math.Min(originLatitude, destinationLatitude), Lng = Math.Min(originLongitude, destinationLongitude) },
                },
                Copyrights = string.Empty,
                Legs = new List<Leg>
                {
                    new Leg
                    {
                        Distance = distance,
                        Duration = duration,
                        StartAddress = Coordinates(originLatitude, originLongitude),
                        EndAddress = Coordinates(destinationLatitude, destinationLongitude),
                        StartLocation = start,
                        EndLocation = end,
                        Steps = new List<Step>
                        {
                            new Step { Distance = distance, Duration = duration, StartLocation = start, EndLocation = end, HtmlInstructions = "Drive to the destination", Polyline = new Polyline { Points = points }, TravelMode = "DRIVING" },
                        },
                        TrafficSpeedEntry = new List<object>(),
                        ViaWaypoint = new List<object>(),
                    },
                },
                OverviewPolyline = new OverviewPolyline { Points = points },
                Summary = "Straight line",
                Warnings = new List<object>(),
                WaypointOrder = new List<object>(),
            };
        }

        /// <summary>
        /// The points in the encoded polyline format: each latitude and longitude as the change
        /// from the point before in 1e-5 degrees, zig-zag signed, in 5-bit groups offset by 63.
        /// </summary>
        public static string EncodePolyline(params (double Latitude, double Longitude)[] points)
        {
            var text = new StringBuilder();
            long lastLatitude = 0, lastLongitude = 0;
            foreach (var point in points)
            {
                long latitude = (long)Math.Round(point.Latitude * 1e5), longitude = (long)Math.Round(point.Longitude * 1e5);
                Encode(latitude - lastLatitude, text);
                Encode(longitude - lastLongitude, text);
                lastLatitude = latitude;
                lastLongitude = longitude;
            }
            return text.ToString();
        }

        /// <summary>
        /// "First Last" split at its first space.
        /// </summary>
        public static (string First, string Last) SplitName(string name)
        {
            var parts = (name ?? string.Empty).Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            return (parts.ElementAtOrDefault(0), parts.ElementAtOrDefault(1));
        }

        public static string Now()
        {
            return DateTime.UtcNow.ToString("s", CultureInfo.InvariantCulture);
        }

        private static void Book(LoyaltyTransactionSummary summary, int amount, string description, string type)
        {
            var now = DateTime.UtcNow;
            summary.RemainingCreditAmount += amount;
            summary.Transactions = (summary.Transactions ?? Enumerable.Empty<LoyaltyAccountTransaction>())
                .Append(new LoyaltyAccountTransaction { TransactionDateTime = now, TransactionDate = now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), Description = description, Amount = amount, CurrencyCode = summary.CurrencyCode, TransactionType = type })
                .ToList();
        }

        private static void Encode(long value, StringBuilder text)
        {
            var bits = value < 0 ? ~(value << 1) : value << 1;
            while (bits >= 0x20)
            {
                text.Append((char)((0x20 | (bits & 0x1f)) + 63));
                bits >>= 5;
            }
            text.Append((char)(bits + 63));
        }

        private static string Coordinates(double latitude, double longitude)
        {
            return latitude.ToString("0.#####", CultureInfo.InvariantCulture) + "," + longitude.ToString("0.#####", CultureInfo.InvariantCulture);
        }

        private static (double Latitude, double Longitude)? Position(AmenitiesResult station)
        {
            if (station.latitude != null && station.longitude != null)
            {
                return ((double)station.latitude.Value, (double)station.longitude.Value);
            }
            var parts = (station.locationGeo ?? string.Empty).Split(',');
            var latitude = parts.Length == 2 ? Parse(parts[0]) : null;
            var longitude = parts.Length == 2 ? Parse(parts[1]) : null;
            return latitude != null && longitude != null ? (latitude.Value, longitude.Value) : ((double, double)?)null;
        }

        private static double? Parse(string number)
        {
            return double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : (double?)null;
        }

        private static DateTime? Date(string date)
        {
            return DateTime.TryParse(date, CultureInfo.InvariantCulture, DateTimeStyles.None, out var value) ? value : (DateTime?)null;
        }

        private static string Unprefixed(string code)
        {
            var dash = code?.IndexOf('-') ?? -1;
            return dash >= 0 ? code.Substring(dash + 1) : null;
        }
    }

    /// <summary>
    /// What the account routes keep that the data file has no place for.
    /// </summary>
    public class AccountState
    {
        /// <summary>
        /// Profiles by username, made from the user's account on first use.
        /// </summary>
        public Dictionary<string, UserPreference> profiles { get; } = new Dictionary<string, UserPreference>(StringComparer.OrdinalIgnoreCase);

        public List<UpsertDeviceRegistrationRequest> devices { get; } = new List<UpsertDeviceRegistrationRequest>();

        public List<SessionRequest> sessionEvents { get; } = new List<SessionRequest>();
    }
}
