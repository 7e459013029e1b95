/*
 * Tests the TWAIN scanning service: InitTwain lists scanners, ScanPic scans with the scanner at a
 * list index into a folder, and EventScanClosed counts finished scans. One test checks that a scan
 * clears the folder and leaves one page, and the other checks that an index past the list fails
 * and raises no event.
 */
using System.IO;
using TwainService;
using Xunit;

namespace IxlaRix.Tests
{
    public class TwainTests
    {
        [Fact]
        public void ScanEmptiesTheFolderAndLeavesThePage()
        {
            ITwainService twain = new TwainService.TwainService();
            int closed = 0;
            twain.EventScanClosed += (s, e) => closed++;
            var scanners = twain.InitTwain();
            Assert.Equal(new[] { "Stand-in Scanner" }, scanners);

            string folder = StandIn.TempFolder();
            File.WriteAllText(Path.Combine(folder, "old.jpg"), "previous scan");
            Assert.True(twain.ScanPic("IMG_", folder, 0));

            Assert.Equal(new[] { Path.Combine(folder, "IMG_0.bmp") }, Directory.GetFiles(folder));
            Assert.True(new FileInfo(Path.Combine(folder, "IMG_0.bmp")).Length > 1000);
            Assert.Equal(1, closed);
        }

        [Fact]
        public void ScannerIndexOutOfRangeFailsWithoutEvent()
        {
            ITwainService twain = new TwainService.TwainService();
            int closed = 0;
            twain.EventScanClosed += (s, e) => closed++;
            int count = twain.InitTwain().Count;

            // count is one past the last valid index, so the lookup is out of range.
            Assert.False(twain.ScanPic("IMG_", StandIn.TempFolder(), count));
            Assert.Equal(0, closed);
        }
    }
}
