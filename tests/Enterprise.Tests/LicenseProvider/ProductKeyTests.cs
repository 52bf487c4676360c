/*
 * Checks the license provider's helpers that need no key: the product-key format, mapping a
 * three-character name or a suffix character to its enum value, and an activation record's text,
 * slot index and version coverage. Two tests create and dispose a provider only to reach its
 * instance lookups.
 */
using Syrerio.Genesys;
using Syrerio.Genesys.License.Provider;
using Xunit;

namespace Enterprise.Tests.LicenseProvider
{
    public class ProductKeyTests
    {
        [Fact]
        public void ProductKeyMustBeNineteenDigits()
        {
            // Only exactly nineteen decimal digits pass. Eighteen or twenty digits, a letter,
            // dashes or null are all rejected.
            Assert.True(HaspLicenseProvider.IsValidProductKeyFormat("1234567890123456789"));
            Assert.False(HaspLicenseProvider.IsValidProductKeyFormat("123456789012345678"));
            Assert.False(HaspLicenseProvider.IsValidProductKeyFormat("12345678901234567890"));
            Assert.False(HaspLicenseProvider.IsValidProductKeyFormat("12345678901234567A9"));
            Assert.False(HaspLicenseProvider.IsValidProductKeyFormat("1234-5678-9012-3456"));
            Assert.False(HaspLicenseProvider.IsValidProductKeyFormat(null));
        }

        [Fact]
        public void ProductCodeIsParsedFromItsThreeCharacterName()
        {
            using (HaspLicenseProvider provider = new HaspLicenseProvider())
            {
                Assert.Equal(ProductPrefix.GEN, provider.GetProductCode("GEN"));
                // NUL characters padding the name are ignored, so a fixed-width field still maps
                // to its product.
                Assert.Equal(ProductPrefix.GSC, provider.GetProductCode("GSC\0\0"));
                // The lookup is case-sensitive. Lower case, an unknown name and an empty string
                // all give the zero value instead of throwing.
                Assert.Equal((ProductPrefix)0, provider.GetProductCode("gen"));
                Assert.Equal((ProductPrefix)0, provider.GetProductCode("GXX"));
                Assert.Equal((ProductPrefix)0, provider.GetProductCode(""));
            }
        }

        [Fact]
        public void ProductSuffixIsReadFromItsCharacter()
        {
            using (HaspLicenseProvider provider = new HaspLicenseProvider())
            {
                Assert.Equal(ProductSuffix.Evaluation, provider.GetProductSuffix('E'));
                Assert.Equal(ProductSuffix.Commercial, provider.GetProductSuffix('C'));
                // An unknown character and NUL both give the zero value.
                Assert.Equal((ProductSuffix)0, provider.GetProductSuffix('X'));
                Assert.Equal((ProductSuffix)0, provider.GetProductSuffix('\0'));
            }
        }

        [Fact]
        public void ActivationRecordFillsItsElevenCharacterSlot()
        {
            ActivationRecord record = new ActivationRecord(ProductPrefix.GEN, new System.Version(8, 1), LicenseMode.Remote, ActivationRecord.ActivatedCd);

            // The record's text is eleven characters long, and slot 3 starts at index 33, which is
            // three times that width.
            Assert.Equal("GEN08.0111A", record.ToString());
            Assert.Equal(33, record.ActivationRecordIndex(3));
            // A record covers earlier versions of its own product (7.9 against 8.1) but not later
            // versions (8.2) and not other products.
            Assert.True(record.IsCapableOfLicensingProductVersion(ProductPrefix.GEN, new System.Version(7, 9)));
            Assert.False(record.IsCapableOfLicensingProductVersion(ProductPrefix.GEN, new System.Version(8, 2)));
            Assert.False(record.IsCapableOfLicensingProductVersion(ProductPrefix.GSC, new System.Version(8, 1)));
        }
    }
}
