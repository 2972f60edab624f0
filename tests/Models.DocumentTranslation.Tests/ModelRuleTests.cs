/*
 * Checks three small model rules. A failed status uses its raw message as LocalizedMessage unless
 * a localized one is given. TimeInterval rejects a begin later than its end. Each
 * DocTransFormality maps to a DocTransStatisticFormality, with Unspecified becoming NotRequested.
 */
using System;
using DeepL.Models.DocumentTranslation.Formality;
using DeepL.Models.Statistics.Domain;
using Xunit;

namespace DeepL.Models.DocumentTranslation.Tests
{
    public class ModelRuleTests
    {
        [Fact]
        public void FailedStatusFallsBackToMessageForLocalizedMessage()
        {
            Assert.Equal("raw", DocumentStatuses.Failed("raw", "code").DocumentError.LocalizedMessage);
            Assert.Equal("shown", DocumentStatuses.Failed("raw", "code", localizedErrorMessage: "shown").DocumentError.LocalizedMessage);
        }

        [Fact]
        public void TimeIntervalRefusesBeginAfterEnd()
        {
            var now = DateTimeOffset.UtcNow;

            // An end just one tick before the begin is enough to throw
            // ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => new TimeInterval(now, now.AddTicks(-1)));
            // A zero-length interval, with begin equal to end, is accepted.
            Assert.Equal(now, new TimeInterval(now, now).End);
        }

        [Theory]
        [InlineData(DocTransFormality.Unspecified, DocTransStatisticFormality.NotRequested)]
        [InlineData(DocTransFormality.Formal, DocTransStatisticFormality.Formal)]
        [InlineData(DocTransFormality.Informal, DocTransStatisticFormality.Informal)]
        [InlineData(DocTransFormality.Automatic, DocTransStatisticFormality.Automatic)]
        public void FormalityMapsToStatisticFormality(DocTransFormality formality, DocTransStatisticFormality expected)
        {
            Assert.Equal(expected, formality.ToStatisticFormality());
        }
    }
}
