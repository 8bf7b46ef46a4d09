/*
 * Checks the ValidationUtil helpers for email checks, North American phone formatting and
 * digit-only input.
 */
using Briralix.DriverMobile.Common.Helpers;
using Xunit;

namespace Briralix.DriverMobile.Tests
{
    public class ValidationUtilTests
    {
        [Fact]
        public void Email_addresses_are_told_apart()
        {
            Assert.True(ValidationUtil.IsValidEmailAddress("j.driver@carrier.com"));
            Assert.True(ValidationUtil.IsValidEmailAddress("j.driver@carrier.info"));
            // A domain with no dotted suffix is rejected.
            Assert.False(ValidationUtil.IsValidEmailAddress("j.driver@carrier"));
            // Text with no @ is rejected.
            Assert.False(ValidationUtil.IsValidEmailAddress("driver.carrier.com"));
        }

        [Fact]
        public void North_American_numbers_are_formatted_by_their_length()
        {
            // The leading country code 1 is dropped, and the remaining ten digits are grouped as
            // (555) 123-4567.
            Assert.Equal("(555) 123-4567", ValidationUtil.ValidatePhoneNumberForNA("1-555-123-4567"));
            // Seven digits are grouped as three in parentheses, then four.
            Assert.Equal("(555) 1234", ValidationUtil.ValidatePhoneNumberForNA("555 1234"));
            // Twelve digits are cut to the first ten and left unformatted.
            Assert.Equal("5551234567", ValidationUtil.ValidatePhoneNumberForNA("555123456789"));
        }

        [Fact]
        public void A_typed_character_that_is_not_a_digit_is_taken_back()
        {
            Assert.Equal("123", ValidationUtil.ValidateNumber("123a"));
            // Every non-digit is removed, including the dash, not only the last one typed.
            Assert.Equal("123", ValidationUtil.ValidateOnlyNumbers("1-2a3"));
        }
    }
}
