using System.Text;
using SmsSyncLib;
using Xunit;

namespace SmsSync.Tests
{
    public class UriEncoderTests
    {
        [Fact]
        public void LongTextSurvivesEncodeAndDecode()
        {
            // The escaped text is longer than 30,000 characters and mostly %XX sequences, so
            // cutting it at fixed offsets for decoding would split one.
            const string sample = "a,\u00e9 \"x\"\r\n";
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < 12000; i++)
                text.Append(sample[i % sample.Length]);
            string original = text.ToString();

            Assert.Equal(original, UriEncoder.UrlDecode(UriEncoder.UrlEncode(original)));
        }
    }
}
