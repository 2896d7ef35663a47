/*
 * Problem(code) looks up a table slot and loads its title, description, keyword, error code and
 * image through MuiString. Codes 0 and 255 give the same texts. A code with no slot of its own,
 * such as 19, falls to slot 99. A slot whose texts are missing gives null texts but still an
 * image.
 */
using cfDiagEngine;
using Xunit;

namespace cfmain.Tests
{
    /// <summary>Problem texts come through MuiString from the NDSMUI stand-in's table.</summary>
    public class ProblemTests
    {
        [Fact]
        public void CodeBringsItsSlotsFourTextsAndImage()
        {
            using (Problem problem = new Problem(7))
            {
                // err keeps the code as passed in, not the slot it maps to.
                Assert.Equal(7, problem.err);
                Assert.Equal("The address is set by hand", problem.stTitle);
                Assert.Equal("The adapter has no automatic address.", problem.stDescription);
                Assert.Equal("Static address", problem.stKeyword);
                Assert.Equal("Code 7", problem.stErrorCode);
                Assert.Equal("8oH", problem.stImage);
            }
        }

        [Fact]
        public void ZeroAnd255ShareOneSlot()
        {
            using (Problem zero = new Problem(0))
            using (Problem other = new Problem(255))
            {
                Assert.Equal("No problem was found", zero.stTitle);
                // 255 is compared against 0 field by field, so both must map to the same slot.
                Assert.Equal(zero.stTitle, other.stTitle);
                Assert.Equal(zero.stDescription, other.stDescription);
                Assert.Equal("Rev", other.stImage);
            }
        }

        [Fact]
        public void UnknownCodeFallsToSlot99()
        {
            using (Problem problem = new Problem(19))
            {
                // These texts are those of slot 99.
                Assert.Equal("An unknown problem", problem.stTitle);
                Assert.Equal("Unknown", problem.stKeyword);
                Assert.Equal("Jor", problem.stImage);
            }
        }

        [Fact]
        public void MissingIdGivesNull()
        {
            // The table holds no texts for code 16 (slot 18).
            using (Problem problem = new Problem(16))
            {
                Assert.Null(problem.stTitle);
                Assert.Null(problem.stDescription);
                // The image is set even though both texts are null, so a missing text does not
                // stop the other fields from loading.
                Assert.Equal("KoH", problem.stImage);
            }
            using (cfMuiString.MuiString mui = new cfMuiString.MuiString())
            {
                // An id that is not in the table returns null and leaves buffer null.
                Assert.Null(mui.LoadString("IDS_NOT_IN_THE_TABLE"));
                Assert.Null(mui.buffer);
            }
        }
    }
}
