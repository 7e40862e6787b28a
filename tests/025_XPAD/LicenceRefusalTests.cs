/*
 * Builds a license object from a validation key and an entered code and checks it is refused. It
 * must not be valid, must report feature 1 as absent, must return no user data, and must report
 * the evaluation as expired.
 */
using LogicNP.CryptoLicensing;
using Surveying;
using Xunit;

namespace Surveying.Tests.App
{
    public class LicenceRefusalTests
    {
        [Fact]
        public void EnteredCode_IsRefused_AndGrantsNoFeatureOrSurveys()
        {
            // As LicenseManager sets it: a key and an entered code (machine code;surveys).
            var lic = new AndroidLicense { ValidationKey = "AMAAACkey", LicenseCode = "FgIgAA;XY:00012" };
            Assert.NotEqual(LicenseStatus.Valid, lic.Status);
            Assert.False(lic.IsFeaturePresentEx(1));
            Assert.Equal(0, lic.GetUserDataNumber());
            Assert.Equal("", lic.GetUserDataSegment());
            Assert.True(lic.IsEvaluationExpired());
        }
    }
}
