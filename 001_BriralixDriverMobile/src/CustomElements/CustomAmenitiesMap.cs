/*
 * Extends the Xamarin.Forms Map with a list of amenity pins and a set of bindable properties that
 * describe one amenity: name, location, city, state, phone, details, type, date, fuel prices and
 * savings, and five boolean availability flags. Each property is registered as a BindableProperty
 * whose default binding mode is TwoWay, so a value set on the map flows back to the bound source
 * unless the binding names another mode. The constructor fixes the initial visible region and
 * creates the empty pin list. Nothing in the class fills the list or sets the properties; callers
 * do both.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace Briralix.DriverMobile.CustomElements
{
    public class CustomAmenitiesMap : Map
    {
        /// <summary>
        /// Plain List, so adding or removing pins raises no change notification and does not by
        /// itself put anything on the map; code that draws pins has to read it. It is created in
        /// the constructor, but the public setter can still replace it with another list or with
        /// null.
        /// </summary>
        public List<CustomAmenitiesPin> CustomAmenitiesPins { get; set; }

        /// <summary>
        /// Registered with this class as owner and a string return type; the empty-string default
        /// means reading it before any set gives an empty string, not null.
        /// </summary>
        public static readonly BindableProperty AmenitiesNameProperty = BindableProperty.Create(
            propertyName: nameof(AmenitiesName),
            returnType: typeof(string),
            declaringType: typeof(CustomAmenitiesMap),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// CLR wrapper over the bindable store; the getter's cast unboxes whatever GetValue holds,
        /// which for this property is a string.
        /// </summary>
        public string AmenitiesName
        {
            get { return (string)GetValue(AmenitiesNameProperty); }
            set { SetValue(AmenitiesNameProperty, value); }
        }

        /// <summary>
        /// Location is kept as free text, not as a Position, so it has no effect on where the map
        /// is centred.
        /// </summary>
        public static readonly BindableProperty AmenitiesLocationProperty = BindableProperty.Create(
            propertyName: nameof(AmenitiesLocation),
            returnType: typeof(string),
            declaringType: typeof(CustomAmenitiesMap),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.TwoWay);

        public string AmenitiesLocation
        {
            get { return (string)GetValue(AmenitiesLocationProperty); }
            set { SetValue(AmenitiesLocationProperty, value); }
        }

        /// <summary>
        /// The default is written 0.0 rather than 0 because the getter's (double) cast is an unbox,
        /// and that only accepts a boxed double, not a boxed int.
        /// </summary>
        public static readonly BindableProperty FuelCustomerPriceProperty = BindableProperty.Create(
        propertyName: nameof(FuelCustomerPrice),
        returnType: typeof(double),
        declaringType: typeof(CustomAmenitiesMap),
        defaultValue: 0.0,
        defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Reads 0 until set; this map and its pins keep prices separately, and nothing here copies
        /// one into the other.
        /// </summary>
        public double FuelCustomerPrice
        {
            get { return (double)GetValue(FuelCustomerPriceProperty); }
            set { SetValue(FuelCustomerPriceProperty, value); }
        }

        /// <summary>
        /// Pump price has the same 0.0 default as the customer price, so a price of zero and a
        /// price never set read the same.
        /// </summary>
        public static readonly BindableProperty FuelPumpPriceProperty = BindableProperty.Create(
                              propertyName: nameof(FuelPumpPrice),
                              returnType: typeof(double),
                              declaringType: typeof(CustomAmenitiesMap),
                              defaultValue: 0.0,
                              defaultBindingMode: BindingMode.TwoWay);

        public double FuelPumpPrice
        {
            get { return (double)GetValue(FuelPumpPriceProperty); }
            set { SetValue(FuelPumpPriceProperty, value); }
        }

        /// <summary>
        /// Savings is stored as given; nothing in this class derives it from the pump and customer
        /// prices, so the three agree only if callers set them so.
        /// </summary>
        public static readonly BindableProperty FuelSavingsProperty = BindableProperty.Create(
                 propertyName: nameof(FuelSavings),
                 returnType: typeof(double),
                 declaringType: typeof(CustomAmenitiesMap),
                 defaultValue: 0.0,
                 defaultBindingMode: BindingMode.TwoWay);

        public double FuelSavings
        {
            get { return (double)GetValue(FuelSavingsProperty); }
            set { SetValue(FuelSavingsProperty, value); }
        }

        /// <summary>
        /// State and city are separate free-text strings with empty defaults, independent of the
        /// location text.
        /// </summary>
        public static readonly BindableProperty AmenitiesStateProperty = BindableProperty.Create(
        propertyName: nameof(AmenitiesState),
        returnType: typeof(string),
        declaringType: typeof(CustomAmenitiesMap),
        defaultValue: string.Empty,
        defaultBindingMode: BindingMode.TwoWay);

        public string AmenitiesState
        {
            get { return (string)GetValue(AmenitiesStateProperty); }
            set { SetValue(AmenitiesStateProperty, value); }
        }

        public static readonly BindableProperty AmenitiesCityProperty = BindableProperty.Create(
                              propertyName: nameof(AmenitiesCity),
                              returnType: typeof(string),
                              declaringType: typeof(CustomAmenitiesMap),
                              defaultValue: string.Empty,
                              defaultBindingMode: BindingMode.TwoWay);

        public string AmenitiesCity
        {
            get { return (string)GetValue(AmenitiesCityProperty); }
            set { SetValue(AmenitiesCityProperty, value); }
        }

        /// <summary>
        /// Defaults to default(DateTime), which is DateTime.MinValue, so an unset date cannot be
        /// told apart from that minimum value; the DateTime return type rules out a null default.
        /// </summary>
        public static readonly BindableProperty AmenitiesDateProperty = BindableProperty.Create(
                 propertyName: nameof(AmenitiesDate),
                 returnType: typeof(DateTime),
                 declaringType: typeof(CustomAmenitiesMap),
                 defaultValue: default(DateTime),
                 defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The getter only unboxes to DateTime; its Kind is whatever the setter supplied, and
        /// nothing here converts between local time and UTC.
        /// </summary>
        public DateTime AmenitiesDate
        {
            get { return (DateTime)GetValue(AmenitiesDateProperty); }
            set { SetValue(AmenitiesDateProperty, value); }
        }

        /// <summary>
        /// Each Has flag defaults to false, so an amenity reads as absent until a caller sets it
        /// true.
        /// </summary>
        public static readonly BindableProperty HasFuelStationProperty = BindableProperty.Create(
                 propertyName: nameof(HasFuelStation),
                 returnType: typeof(bool),
                 declaringType: typeof(CustomAmenitiesMap),
                 defaultValue: false,
                 defaultBindingMode: BindingMode.TwoWay);

        public bool HasFuelStation
        {
            get { return (bool)GetValue(HasFuelStationProperty); }
            set { SetValue(HasFuelStationProperty, value); }
        }

        public static readonly BindableProperty HasCatScaleProperty = BindableProperty.Create(
                 propertyName: nameof(HasCatScale),
                 returnType: typeof(bool),
                 declaringType: typeof(CustomAmenitiesMap),
                 defaultValue: false,
                 defaultBindingMode: BindingMode.TwoWay);

        public bool HasCatScale
        {
            get { return (bool)GetValue(HasCatScaleProperty); }
            set { SetValue(HasCatScaleProperty, value); }
        }

        /// <summary>
        /// Parking here is a bool, while the pin class keeps a separate Parking string; nothing
        /// links the two.
        /// </summary>
        public static readonly BindableProperty HasParkingProperty = BindableProperty.Create(
                 propertyName: nameof(HasParking),
                 returnType: typeof(bool),
                 declaringType: typeof(CustomAmenitiesMap),
                 defaultValue: false,
                 defaultBindingMode: BindingMode.TwoWay);

        public bool HasParking
        {
            get { return (bool)GetValue(HasParkingProperty); }
            set { SetValue(HasParkingProperty, value); }
        }

        public static readonly BindableProperty HasWalmartProperty = BindableProperty.Create(
                         propertyName: nameof(HasWalmart),
                         returnType: typeof(bool),
                         declaringType: typeof(CustomAmenitiesMap),
                         defaultValue: false,
                         defaultBindingMode: BindingMode.TwoWay);

        public bool HasWalmart
        {
            get { return (bool)GetValue(HasWalmartProperty); }
            set { SetValue(HasWalmartProperty, value); }
        }

        public static readonly BindableProperty HasRestaurantsProperty = BindableProperty.Create(
                 propertyName: nameof(HasRestaurants),
                 returnType: typeof(bool),
                 declaringType: typeof(CustomAmenitiesMap),
                 defaultValue: false,
                 defaultBindingMode: BindingMode.TwoWay);

        public bool HasRestaurants
        {
            get { return (bool)GetValue(HasRestaurantsProperty); }
            set { SetValue(HasRestaurantsProperty, value); }
        }

        /// <summary>
        /// Phone is plain text; nothing here checks or formats it, so any string, including null or
        /// empty, is accepted.
        /// </summary>
        public static readonly BindableProperty AmenitiesPhoneProperty = BindableProperty.Create(
        propertyName: nameof(AmenitiesPhone),
        returnType: typeof(string),
        declaringType: typeof(CustomAmenitiesMap),
        defaultValue: string.Empty,
        defaultBindingMode: BindingMode.TwoWay);

        public string AmenitiesPhone
        {
            get { return (string)GetValue(AmenitiesPhoneProperty); }
            set { SetValue(AmenitiesPhoneProperty, value); }
        }

        /// <summary>
        /// The pin class has no property named AmenitiesDetails, so this value does not carry
        /// across from a pin by name.
        /// </summary>
        public static readonly BindableProperty AmenitiesDetailsProperty = BindableProperty.Create(
        propertyName: nameof(AmenitiesDetails),
        returnType: typeof(string),
        declaringType: typeof(CustomAmenitiesMap),
        defaultValue: string.Empty,
        defaultBindingMode: BindingMode.TwoWay);
                          
        public string AmenitiesDetails
        {
            get { return (string)GetValue(AmenitiesDetailsProperty); }
            set { SetValue(AmenitiesDetailsProperty, value); }
        }

        /// <summary>
        /// Type is an int with a default of 0, so an unset type reads as 0; this class gives no
        /// meaning to any value.
        /// </summary>
        public static readonly BindableProperty AmenitiesTypeProperty = BindableProperty.Create(
                 propertyName: nameof(AmenitiesType),
                 returnType: typeof(int),
                 declaringType: typeof(CustomAmenitiesMap),
                 defaultValue: 0,
                 defaultBindingMode: BindingMode.TwoWay);

        public int AmenitiesType
        {
            get { return (int)GetValue(AmenitiesTypeProperty); }
            set { SetValue(AmenitiesTypeProperty, value); }
        }

        /// <summary>
        /// Builds a MapSpan from a centre and latitude and longitude extents in degrees and hands
        /// it to the base Map, so the map starts on that region. For example, centre 40.0, -75.0
        /// with extents 0.2 and 0.2 shows about 0.1 degree on each side of the centre.
        /// </summary>
        public CustomAmenitiesMap(
            double centerLat, double centerLong,
            double latitudeDegrees,
            double longitudeDegrees)
            : base(new MapSpan(new Position(
                centerLat,
                centerLong), latitudeDegrees, longitudeDegrees))
        {
            // Set here so the list is empty, not null, as soon as the map exists; the base
            // constructor has already run before this line.
            CustomAmenitiesPins = new List<CustomAmenitiesPin>();
        }
    }
}
