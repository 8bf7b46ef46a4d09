using Newtonsoft.Json;

namespace Briralix.DriverMobile.Services.Models
{
    /// <summary>
    /// Defines a system of currency, including rules for exchange with other 
    /// currencies.
    /// </summary>
    public class Currency
    {
        /// <summary>
        /// Gets or sets the currency symbol (e.g., $ for U.S. dollars).
        /// </summary>
        public string Symbol { get; set; }

        /// <summary>
        /// Gets or sets the name of the currency (e.g., "U.S. dollar").
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets a unique identifier for the Currency entity.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the monetary exponent in integer format (base 10).
        /// </summary>
        public int Exponent { get; set; }

        /// <summary>
        /// Gets or sets the currency code (e.g., "USD").
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Gets or sets the exchange rate between US dollars and this monetary 
        /// unit.
        /// </summary>
        public double ExchangeRate { get; set; }
    }
}
