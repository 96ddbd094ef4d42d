/*
 * Checks how Sentence joins its items: blank items are skipped, the last joiner goes before the
 * final item, and the default build capitalises the text and ends it with a full stop.
 */
using Nordator.Utilities;
using Xunit;

namespace Nordator.Utilities.Tests
{
    public class SentenceTests
    {
        [Fact]
        public void U5_JoinsItemsWithLastJoinerPunctuationAndCase()
        {
            var s = new Sentence { LastSentenceJoiner = " and " };
            s.Add("RED");
            s.Add("");
            s.Add("green");
            s.Add("blue");
            // The empty item adds no extra comma. The default Build turns "RED" into "Red" and
            // appends ". ", while Build with both flags false keeps the case and adds no ending.
            Assert.Equal("Red, green and blue. ", s.Build());
            Assert.Equal("RED, green and blue", s.Build(false, false));
        }
    }
}
