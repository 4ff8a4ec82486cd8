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
            // Characters that escape to three or more bytes put %XX sequences across the
            // 30,000-character boundaries of the escaped text.
            const string sample = "a,\u00e9 \"x\"\r\n";
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < 12000; i++)
                text.Append(sample[i % sample.Length]);
            string original = text.ToString();

            Assert.Equal(original, UriEncoder.UrlDecode(UriEncoder.UrlEncode(original)));
        }
    }
}
