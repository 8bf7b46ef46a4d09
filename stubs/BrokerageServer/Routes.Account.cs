// The stand-in server for the brokerage API: account, policies, drivers, rewards, documents, places and logs.
// Helpers are in AccountQueries.cs. A carrier the caller does not work for counts as unknown (404).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.Services.Models;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static BrokerageServer.AccountQueries;

namespace BrokerageServer
{
    public static partial class Routes
    {
        static void MapAccountRoutes(WebApplication app, BrokerageStore store)
        {
            // An answer, or 404 when there is none.
            IResult Found(object value) => value == null ? NotFound() : JsonBody.Result(value);

            // An answer, or an empty one (read by the app as null) when there is none.
            IResult OrNone(object value) => value == null ? Results.NoContent() : JsonBody.Result(value);

            // The answer of the carrier's rewards record (named by the query value), which the
            // answer may change; 404 for a carrier unknown to the caller.
            IResult OfRewards(HttpContext c, string carrierName, Func<CarrierRewards, object> answer) => !c.Serves(c.Text(carrierName)) ? NotFound()
                : Found(store.Write(d => d.Rewards(c.Text(carrierName)) is CarrierRewards r ? answer(r) : null));

            // Sends (prints) an email and answers true.
            IResult Sent(Action send)
            {
                send();
                return JsonBody.Result(true);
            }

            // Records the caller's answer to the privacy policy of the query's id.
            IResult RespondToPolicy(HttpContext c, bool accepted) => Found(store.Write(d =>
            {
                var policy = d.privacyPolicies.FirstOrDefault(p => p.PrivacyPolicyId == c.Number("privacyPolicyId"));
                if (policy != null)
                {
                    d.policyResponses.Add(new UserPolicyResponseModal { Username = c.CurrentUser().username, ApplicationCode = policy.ApplicationCode, Version = policy.Version, Accepted = accepted, ResponseDate = Now() });
                }
                return policy == null ? (bool?)null : true;
            }));

            // The user's account in the store by username or email, else the caller's.
            UserAccount Account(BrokerageData d, HttpContext c, string name) => d.users.FirstOrDefault(u => BrokerageData.Same(u.username, name ?? c.CurrentUser().username) || BrokerageData.Same(u.email, name));

            (double Latitude, double Longitude)? Position(HttpContext c, string latitude, string longitude) =>
                c.Number(latitude) is double lat && c.Number(longitude) is double lon ? (lat, lon) : ((double, double)?)null;

            // Reference lists and places.
            app.MapGet("/api/currencies", () => JsonBody.Result(store.Read(d => d.currencies)));
            app.MapGet("/api/currencies/exchangerate", (HttpContext c) => Found(store.Read(d =>
            {
                var from = d.currencies.FirstOrDefault(x => BrokerageData.Same(x.Code, c.Text("fromCurrencyCode")));
                var to = d.currencies.FirstOrDefault(x => BrokerageData.Same(x.Code, c.Text("toCurrencyCode")));
                return from == null || to == null || from.ExchangeRate == 0 ? null
                    : new Currency { Id = to.Id, Code = to.Code, Name = to.Name, Symbol = to.Symbol, Exponent = to.Exponent, ExchangeRate = Math.Round((c.Number("amount") ?? 1) * to.ExchangeRate / from.ExchangeRate, 6) };
            })));
            app.MapGet("/api/addresses/completion", (HttpContext c) => Position(c, "latitude", "longitude") is (double lat, double lon)
                ? Found(store.Read(d => NearestPlace(d, lat, lon))) : BadRequest("position"));
            app.MapGet("/api/amenities", (HttpContext c) => c.CurrentUser() == null && !c.Flag("guestMode") ? JsonBody.Result(new { error = "invalid_token" }, StatusCodes.Status401Unauthorized)
                : Position(c, "latitude", "longitude") is (double lat, double lon)
                ? JsonBody.Result(store.Read(d => Nearby(d.fuelStations.Concat(d.amenities).Where(a => c.Number("amenitiesType") == null || a.amenitiesType == c.Number("amenitiesType")), lat, lon)))
                : BadRequest("position")).AllowAnonymous();
            app.MapGet("/api/fuelstations", (HttpContext c) => Position(c, "latitude", "longitude") is (double lat, double lon)
                ? JsonBody.Result(store.Read(d => Nearby(d.fuelStations, lat, lon))) : BadRequest("position"));
            app.MapGet("/api/routes", (HttpContext c) => Position(c, "originLatitude", "originLongitude") is (double fromLat, double fromLon) && Position(c, "destinationLatitude", "destinationLongitude") is (double toLat, double toLon)
                ? JsonBody.Result(new List<Route> { StraightRoute(fromLat, fromLon, toLat, toLon) }) : BadRequest("position"));
            app.MapGet("/api/facilities/waittime", (HttpContext c) => c.Text("city") == null || c.Text("state") == null ? BadRequest("city and state")
                : JsonBody.Result(store.Read(d => FacilityWaitTimes(d, c.Text("city"), c.Text("state")))));
            app.MapGet("/api/fuelsavings", (HttpContext c) => OfRewards(c, "carrierCode", r => r.fuelSaving));
            app.MapGet("/api/appconfig", () => JsonBody.Result(store.Read(d => d.appConfig))).AllowAnonymous();

            // Terms of service and privacy policy, answered per user.
            app.MapGet("/api/termsofservices/latest", () => Found(store.Read(d => d.termsOfService.OrderByDescending(t => t.Version).FirstOrDefault())));
            app.MapGet("/api/termsofservices/lastaccepted", (HttpContext c) => OrNone(store.Read(d => d.termsAcceptances
                .Where(a => BrokerageData.Same(a.Username, c.CurrentUser().username)).OrderByDescending(a => a.Version).ThenByDescending(a => a.AcceptanceDate).FirstOrDefault())));
            app.MapGet("/api/permissions", (HttpContext c) => JsonBody.Result(string.Join(",", c.CurrentUser().permissions)));
            app.MapPost("/api/termsofservices/accept", (HttpContext c) => Found(store.Write(d =>
            {
                var terms = d.termsOfService.FirstOrDefault(t => t.TermsOfServiceId == c.Number("termsOfServicesId"));
                if (terms != null)
                {
                    d.termsAcceptances.Add(new LastAcceptedTermsOfService { Username = c.CurrentUser().username, ApplicationCode = terms.ApplicationCode, Version = terms.Version, AcceptanceDate = Now() });
                }
                return terms == null ? (bool?)null : true;
            })));
            app.MapGet("/api/privacypolicies/latest", () => Found(store.Read(d => d.privacyPolicies.OrderByDescending(p => p.Version).FirstOrDefault())));
            app.MapGet("/api/privacypolicies/lastresponse", (HttpContext c) => OrNone(store.Read(d => d.policyResponses
                .Where(r => BrokerageData.Same(r.Username, c.CurrentUser().username)).OrderBy(r => r.ResponseDate).LastOrDefault())));
            app.MapPost("/api/privacypolicies/accept", (HttpContext c) => RespondToPolicy(c, true));
            app.MapPost("/api/privacypolicies/reject", (HttpContext c) => RespondToPolicy(c, false));

            // The user's profile and device.
            app.MapGet("/api/users/profile", (HttpContext c) => Found(store.Read(d =>
                Account(d, c, c.Text("emailId")) is UserAccount u ? new UserPreferenceResponse { userPreference = Profile(d, u) } : null)));
            app.MapPut("/api/users/profile", async (HttpContext c) => await JsonBody.ReadAsync<UpdateUserProfileRequest>(c.Request) is UpdateUserProfileRequest request
                ? Found(store.Write(d =>
                {
                    var user = Account(d, c, request.emailId);
                    var profile = user == null ? null : Profile(d, user);
                    if (profile != null)
                    {
                        (profile.firstName, profile.lastName, profile.phoneNumber) = (request.firstName ?? profile.firstName, request.lastName ?? profile.lastName, request.phoneNumber ?? profile.phoneNumber);
                        (user.name, user.phoneNumber) = ($"{profile.firstName} {profile.lastName}".Trim(), profile.phoneNumber);
                    }
                    return profile == null ? (bool?)null : true;
                }))
                : BadRequest("body"));
            app.MapPut("/api/users/preferences", async (HttpContext c) => await JsonBody.ReadAsync<UpdateUserPreferenceRequest>(c.Request) is UpdateUserPreferenceRequest request
                ? Found(store.Write(d =>
                {
                    var user = Account(d, c, request.username);
                    var known = d.currencies.Any(x => BrokerageData.Same(x.Code, request.preferredCurrencyCode));
                    if (user != null && known)
                    {
                        Profile(d, user).preferredCurrencyCode = d.currencies.First(x => BrokerageData.Same(x.Code, request.preferredCurrencyCode)).Code;
                    }
                    return user == null ? null : (object)known;
                }))
                : BadRequest("body"));
            app.MapPut("/api/devices/registrations", async (HttpContext c) => await JsonBody.ReadAsync<UpsertDeviceRegistrationRequest>(c.Request) is UpsertDeviceRegistrationRequest request
                ? JsonBody.Result(store.Write(d =>
                {
                    var devices = State(d).devices;
                    devices.RemoveAll(x => BrokerageData.Same(x.userName, request.userName) && BrokerageData.Same(x.deviceCode, request.deviceCode));
                    devices.Add(request);
                    Console.WriteLine($"Device {request.deviceCode} of {request.userName} registered for push notifications (active: {request.isActive})");
                    return true;
                }))
                : BadRequest("body"));

            // Emails, printed rather than sent.
            app.MapPost("/api/emails/passwordreset", (HttpContext c) =>
            {
                var user = store.Read(d => d.users.FirstOrDefault(u => c.Text("emailAddress") != null && BrokerageData.Same(u.email, c.Text("emailAddress"))));
                if (user != null)
                {
                    Email("password reset", user.email, "Reset your password", new { user.username, link = $"/connect/reset?user={Uri.EscapeDataString(user.username)}" });
                }
                return JsonBody.Result(user != null);
            }).AllowAnonymous();
            app.MapPost("/api/emails/rateyourexperience", async (HttpContext c) => await JsonBody.ReadAsync<RateYourExperienceRequest>(c.Request) is RateYourExperienceRequest r
                ? Sent(() => Email("rate your experience", null, r.subject, new { from = r.emailId, r.carrierName, r.comments })) : BadRequest("body"));
            app.MapPost("/api/emails/contactsupport", async (HttpContext c) => await JsonBody.ReadAsync<SubmitFeedbackRequest>(c.Request) is SubmitFeedbackRequest r
                ? Sent(() => Email("contact support", r.CarrierRep, r.SupportType, r)) : BadRequest("body"));
            app.MapPost("/api/emails/paperwork", async (HttpContext c) => await JsonBody.ReadAsync<SubmitPaperworkRequest>(c.Request) is SubmitPaperworkRequest r && r.RecipientAddress != null
                ? Sent(() => Email("paperwork", r.RecipientAddress, r.Subject, new { from = r.EmailId, r.IsEurope, attachments = (r.AttachmentFiles ?? new List<AttachmentFile>()).Select(f => $"{f.Name} ({f.MediaType}, {f.ContentBytes?.Length ?? 0} bytes)") }))
                : BadRequest("body"));
            app.MapPost("/api/emails/trackingdenied", async (HttpContext c) => await JsonBody.ReadAsync<TrackingDeniedEscalationRequest>(c.Request) is TrackingDeniedEscalationRequest r
                ? Sent(() => Email("tracking denied", r.CarrierRep, r.SupportType ?? "Tracking denied", r)) : BadRequest("body"));

            // A carrier's drivers.
            app.MapGet("/api/drivers", (HttpContext c) => !c.Serves(c.Text("carrierCode")) ? NotFound() : JsonBody.Result(store.Read(d =>
            {
                var search = c.Text("searchText");
                var drivers = d.drivers.Where(x => BrokerageData.Same(x.partnerCode, c.Text("carrierCode")))
                    .Where(x => search == null || new[] { $"{x.firstName} {x.lastName}", x.userName, x.emailAddress, x.mobilePhoneNumber }.Any(t => t?.IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0))
                    .OrderBy(x => x.lastName).ThenBy(x => x.firstName).ToList();
                var size = (int)(c.Number("pageSize") ?? 0) is int s && s > 0 ? s : Math.Max(drivers.Count, 1);
                var page = Math.Max((int)(c.Number("currentPage") ?? 1), 1);
                return new Briralix.DriverMobile.Services.Implementation.BrokerageService.DriverResultData { items = drivers.Skip((page - 1) * size).Take(size).ToList(), totalItemCount = drivers.Count };
            })));
            app.MapPost("/api/drivers", async (HttpContext c) =>
            {
                var details = await JsonBody.ReadAsync<DriverUpsertDetails>(c.Request);
                if (details == null || !c.Serves(details.partnerCode) || store.Read(d => d.Carrier(details.partnerCode)) == null)
                {
                    return details == null ? BadRequest("body") : NotFound();
                }
                var driver = JsonConvert.DeserializeObject<DriverResult>(JsonBody.Write(details), JsonBody.Settings);
                (driver.driverId, driver.driverPartnerId, driver.isActive) = (store.NextId(), store.NextId(), true);
                return JsonBody.Result(store.Write(d =>
                {
                    d.drivers.Add(driver);
                    return new CreateDriverResponse { driverId = driver.driverId, isUserExistingInDXPO = d.users.Any(u => BrokerageData.Same(u.email, driver.emailAddress) || BrokerageData.Same(u.username, driver.userName)) };
                }));
            });
            app.MapPut("/api/drivers/information", async (HttpContext c) =>
            {
                var changes = await JsonBody.ReadAsync<JObject>(c.Request);
                return changes == null ? BadRequest("body") : Found(store.Write(d =>
                {
                    var driver = d.drivers.FirstOrDefault(x => x.driverId == c.Number("driverId") && c.Serves(x.partnerCode));
                    foreach (var fixedName in new[] { "driverId", "driverPartnerId", "partnerCode" })
                    {
                        changes.Remove(fixedName);
                    }
                    foreach (var empty in changes.Properties().Where(p => p.Value.Type == JTokenType.Null).ToList())
                    {
                        empty.Remove();
                    }
                    if (driver != null)
                    {
                        JsonConvert.PopulateObject(changes.ToString(), driver, JsonBody.Settings);
                    }
                    return driver?.driverId;
                }));
            });
            // A driver who still has moves not complete stays on the fleet: the answer is false.
            app.MapDelete("/api/drivers", (HttpContext c) => Found(store.Write(d =>
                d.drivers.FirstOrDefault(x => x.driverPartnerId == c.Number("driverPartnerId") && BrokerageData.Same(x.partnerCode, c.Text("carrierCode")) && c.Serves(x.partnerCode)) is DriverResult driver
                    ? !d.assignedLoads.Any(l => l.status != "Complete" && LoadQueries.DrivenBy(d, l, driver.userName)) && d.drivers.Remove(driver) : (bool?)null)));
            app.MapGet("/api/carriers/detail", (HttpContext c) => !c.Serves(c.Text("partnerIdentifier")) ? NotFound() : Found(store.Read(d => d.Carrier(c.Text("partnerIdentifier")))));

            // Rewards, from the carrier's rewards record.
            app.MapGet("/api/rewards/tierupgrade", (HttpContext c) => !c.Serves(c.Text("carrierCode")) ? NotFound()
                : store.Read(d => d.Rewards(c.Text("carrierCode"))) is CarrierRewards r ? OrNone(TierUpgrade(r, c.Text("currentLevelName"))) : NotFound());
            app.MapGet("/api/rewards", (HttpContext c) => OfRewards(c, "carrierCode", r => r.rating));
            app.MapGet("/api/rewards/transactions/summary", (HttpContext c) => OfRewards(c, "carrierCode", r => r.transactions));
            app.MapGet("/api/rewards/credits", (HttpContext c) => OfRewards(c, "partnerIdentifier", r =>
            {
                var remaining = r.transactions?.RemainingCreditAmount ?? 0;
                var redeem = Math.Min(r.bonusExpiry?.denomination > 0 ? r.bonusExpiry.denomination : remaining, remaining);
                return new LoyaltyCredits { CreditAmountToRedeem = redeem, RemainingCreditAmount = remaining - redeem };
            }));
            app.MapPost("/api/rewards/redemptions", (HttpContext c) => OfRewards(c, "partnerIdentifier", r => Redeem(r, c.Text("tripId"), (int)(c.Number("amount") ?? 0))));
            app.MapDelete("/api/rewards/redemptions", (HttpContext c) => OfRewards(c, "partnerIdentifier", r => ReverseRedemption(r, c.Text("tripId"))));
            app.MapGet("/api/rewards/redemptions", (HttpContext c) => OfRewards(c, "partnerIdentifier", r => c.Text("tripId") != null && r.redemptions.ContainsKey(c.Text("tripId"))));
            app.MapGet("/api/rewards/loyalty", (HttpContext c) => OfRewards(c, "partnerIdentifier", r => r.loyalty));
            app.MapPost("/api/rewards/termsacceptance", async (HttpContext c) =>
            {
                var request = await JsonBody.ReadAsync<LoyaltyNotificationRequest>(c.Request);
                return OfRewards(c, "partnerIdentifier", r =>
                {
                    r.loyalty.HasAcceptedTermsAndConditions = true;
                    Console.WriteLine($"Rewards terms ({request?.LoyaltyAlertTypeCode}) accepted for {r.carrierCode} by {request?.UserName ?? c.CurrentUser().username}");
                    return true;
                });
            });
            app.MapGet("/api/rewards/expiry", (HttpContext c) => OfRewards(c, "carrierCode", r => r.bonusExpiry));

            // Trip documents: uploads kept with their content, rate confirmations served as bytes.
            app.MapGet("/api/documents/rateconfirmations", (HttpContext c) => JsonBody.Result(store.Read(d =>
            {
                var codes = LoadCodes(d, c.Text("orderNumber"), c.Text("tripCode"));
                return d.documents.Where(x => BrokerageData.Same(x.DocumentTypeCode, RateConfirmationType) && c.Serves(x.carrierCode) && (codes.Contains(x.TripCode ?? "") || codes.Contains(x.OrderCode ?? "")))
                    .Select(x => new RateConfirmationDocumentDetails { DocumentName = x.DocumentName, FileId = x.FileId, OrderCode = x.OrderCode, TripCode = x.TripCode })
                    .ToList();
            })));
            app.MapGet("/api/documents/rateconfirmations/pdf", (HttpContext c) =>
            {
                var content = store.Read(d => d.documents.Any(x => BrokerageData.Same(x.FileId, c.Text("fileId")) && BrokerageData.Same(x.carrierCode, c.Text("carrierCode")) && c.Serves(x.carrierCode))
                    && d.documentContents.TryGetValue(c.Text("fileId"), out var text) ? text : null);
                return content == null ? NotFound() : Results.Bytes(Convert.FromBase64String(content), "application/pdf");
            });
            app.MapPost("/api/documents", async (HttpContext c) =>
            {
                var request = await JsonBody.ReadAsync<DocumentUploadRequest>(c.Request);
                var carrierCode = request?.carrierId ?? c.CurrentUser().carrierCodes.FirstOrDefault();
                // The app may send only the last part of its carrier code ("2-2-C100" as "C100").
                carrierCode = c.CurrentUser().carrierCodes.FirstOrDefault(x => BrokerageData.Same(x.Substring(x.LastIndexOf('-') + 1), carrierCode)) ?? carrierCode;
                if (request == null || !c.Serves(carrierCode))
                {
                    return request == null ? BadRequest("body") : NotFound();
                }
                if (string.IsNullOrEmpty(request.base64FileContent) || !Convert.TryFromBase64String(request.base64FileContent, new byte[request.base64FileContent.Length], out _))
                {
                    return JsonBody.Result(new FinancialUploadResponse { IsError = true, ErrorCode = "INVALID_CONTENT", StatusCode = HttpStatusCode.BadRequest }, StatusCodes.Status400BadRequest);
                }
                var fileId = "F-" + store.NextId();
                store.Write(d =>
                {
                    d.documents.Add(new CarrierDocument
                    {
                        carrierCode = d.Carrier(carrierCode)?.CarrierAddress?.CarrierCode ?? carrierCode,
                        ReferenceId = Guid.NewGuid(),
                        DocumentName = request.documentName,
                        OrderCode = request.orderCode,
                        TripCode = request.tripCode,
                        InvoiceNumber = request.invoiceNumber,
                        InvoiceAmount = decimal.TryParse(request.invoiceAmount, NumberStyles.Number, CultureInfo.InvariantCulture, out var amount) ? amount : (decimal?)null,
                        DocumentCategoryCode = request.documentTypeCode,
                        DocumentCategoryName = request.documentTypeCode,
                        DocumentTypeCode = request.documentTypeCode,
                        DocumentTypeName = request.documentTypeCode,
                        FileId = fileId,
                        IsPendingReview = true,
                        LastUpdatedOn = DateTime.UtcNow,
                    });
                    d.documentContents[fileId] = request.base64FileContent;
                });
                return JsonBody.Result(new FinancialUploadResponse { StatusCode = HttpStatusCode.OK });
            });
            app.MapGet("/api/documents", (HttpContext c) => !c.Serves(c.Text("carrierCode")) ? NotFound() : JsonBody.Result(store.Read(d =>
            {
                var codes = LoadCodes(d, c.Text("tripCode"));
                return d.documents.Where(x => BrokerageData.Same(x.carrierCode, c.Text("carrierCode")) && (c.Text("tripCode") == null || codes.Contains(x.TripCode ?? "") || codes.Contains(x.OrderCode ?? "")))
                    .OrderByDescending(x => x.LastUpdatedOn).Cast<TripDocument>().ToList();
            })));

            // Logs and usage events, printed; the events also kept.
            app.MapPost("/api/logs", async (HttpContext c) =>
            {
                Console.WriteLine($"Log from {c.CurrentUser()?.username ?? "a guest"}: {await JsonBody.ReadAsync<string>(c.Request)}");
                return JsonBody.Result(true);
            }).AllowAnonymous();
            app.MapPost("/api/sessionevents", async (HttpContext c) => await JsonBody.ReadAsync<SessionRequest>(c.Request) is SessionRequest e
                ? JsonBody.Result(store.Write(d =>
                {
                    State(d).sessionEvents.Add(e);
                    Console.WriteLine($"Session event {e.page}/{e.subPage}: {e.eventName} {e.action} ({e.userName}, {e.partnerIdentifier}, session {e.sessionId})");
                    return true;
                }))
                : BadRequest("body")).AllowAnonymous();
        }
    }
}
