/*
 * Making the engine and its objects through the classes of the assembly: the engine, random bytes,
 * progress and status records, and the licence calls.
 */
namespace ShredderCOM.net
{
    using System;
    using Xunit;

    public class EngineTests : EngineTest
    {
        [Fact]
        public void ShredderReachesTheEngine()
        {
            // Shredder is created with new, apart from the base class's ShredderClass; a result of
            // 1 shows that the call reaches the engine.
            Shredder shredder = new Shredder();
            Assert.Equal(1, shredder.IsTrialSupported());
        }

        [Fact]
        public void RndFillsTheCallersBuffer()
        {
            // Generate fills the caller's arrays in place: each keeps its 64 bytes, is not all
            // zero, and the two calls do not repeat the same bytes.
            IRnd rnd = new RndClass();
            byte[] first = new byte[64];
            byte[] second = new byte[64];
            rnd.Generate(first);
            rnd.Generate(second);
            Assert.Equal(64, first.Length);
            Assert.NotEqual(new byte[64], first);
            Assert.NotEqual(first, second);
        }

        [Fact]
        public void RecordsGiveTheirValuesBack()
        {
            // The getters return what Setup stored; comparing object arrays checks the int and
            // double types as well as the values.
            ProgressInfo progress = new ProgressInfoClass();
            progress.Setup(2, 5, 0.5, 0.25);
            Assert.Equal(new object[] { 2, 5, 0.5, 0.25 }, new object[] { progress.GetStepNumber(), progress.GetStepCount(), progress.GetStepProgress(), progress.GetCumulativeProgress() });
            statusInfo status = new statusInfoClass();
            status.Setup(WipeStatus.FileLocked, "source", "process", "text");
            Assert.Equal(new object[] { WipeStatus.FileLocked, "source", "process", "text" }, new object[] { status.GetStatus(), status.GetSourceName(), status.GetProcessName(), status.GetDescription() });
        }

        [Fact]
        public void LicenceServerRefuses()
        {
            // SetLicense refuses both a formatted key and an empty one, and afterwards the state
            // reads zero counts expiring today.
            Assert.NotEqual(0, this.shredder.SetLicense("ABCD-EFGH-1234"));
            Assert.NotEqual(0, this.shredder.SetLicense(string.Empty));
            int counts;
            DateTime expiration;
            this.shredder.GetLicenseState(out counts, out expiration);
            Assert.Equal(0, counts);
            Assert.Equal(DateTime.Today, expiration);
            // GetLicenseRequest returns the number and email given to SetLicenseNumber as
            // licenseKey and email, and adds a non-empty install key.
            this.shredder.SetLicenseNumber("N-42", "user@example.org");
            string installKey, licenseKey, sign, email;
            Assert.Equal(0, this.shredder.GetLicenseRequest(out installKey, out licenseKey, out sign, out email));
            Assert.NotEmpty(installKey);
            Assert.Equal("N-42", licenseKey);
            Assert.Equal("user@example.org", email);
        }
    }
}
