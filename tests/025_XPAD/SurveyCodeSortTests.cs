/*
 * Sorts one list of survey codes with the last-use comparer and then with the name comparer, and
 * checks both orders.
 */
using System.Collections.Generic;
using XPAD.Survey;
using Xunit;

namespace Surveying.Tests.App
{
    /// <summary>The code list's two orders (SelectSurveyCode's sort by name and by last use).</summary>
    public class SurveyCodeSortTests
    {
        /// <summary>
        /// LastUsedDateTime is given in ticks.
        /// </summary>
        static SurveyCode Code(string name, long used) { return new SurveyCode { Code = name, LastUsedDateTime = used }; }

        [Fact]
        public void ByName_And_ByLastUse_MostRecentFirst_TiesByName_NeverUsedLast()
        {
            // WALL and CURB tie at 200, and ANCHOR's DateTime.MinValue ticks mark it as never
            // used.
            var codes = new List<SurveyCode> { Code("WALL", 200), Code("ANCHOR", System.DateTime.MinValue.Ticks), Code("FENCE", 100), Code("TREE", 300), Code("CURB", 200) };
            codes.Sort(new SurveyCodesUsedSortClass());
            // TREE (300) comes first, CURB before WALL breaks their tie by name, then FENCE (100),
            // and ANCHOR comes last as never used.
            Assert.Equal(new[] { "TREE", "CURB", "WALL", "FENCE", "ANCHOR" }, codes.ConvertAll(c => c.Code));
            codes.Sort(new SurveyCodesAlphaSortClass());
            // Sorting by name ignores the use times.
            Assert.Equal(new[] { "ANCHOR", "CURB", "FENCE", "TREE", "WALL" }, codes.ConvertAll(c => c.Code));
        }
    }
}
