/*
 * Runs the two recognition engines, BusinessCardProc and BusinessCardTencent, on a rendered card
 * image and checks the fields in their JSON replies. Recognise subscribes its handler before
 * queuing the image so that no report is missed. It then blocks until that path's "end" report
 * arrives. Reading StandIn.Url first starts the lazily made server, which sets the engines' host
 * environment variables before any engine is constructed.
 */
using System;
using System.Linq;
using System.Threading;
using ImageProcService;
using Newtonsoft.Json.Linq;
using Xunit;

namespace IxlaRix.Tests
{
    public class OcrTests
    {
        /// <summary>
        /// Each string becomes one line of text on the rendered card.
        /// </summary>
        private static readonly string[] Card = { "Zhang Wei", "Sales Manager", "Mobile: 13812345678", "zhang.wei@example.com" };

        /// <summary>Queues the image and waits for the "end" report; returns its ProcResult.</summary>
        private static string Recognise(Action<EventHandler> subscribe, Action<string> addImage, string path)
        {
            var done = new ManualResetEventSlim();
            string result = null;
            bool started = false;
            subscribe((sender, e) =>
            {
                var args = (BusinessCardProcArgs)e;
                // Reports for other images are ignored, so only this path's start and end count.
                if (args.CurrentImagePath != path) return;
                if (args.Status == "start") started = true;
                // The result is stored before Set, so the waiting test reads it after Wait
                // returns.
                if (args.Status == "end") { result = args.ProcResult; done.Set(); }
            });
            addImage(path);
            // Wait returns false after 60 seconds, which fails the test with this message.
            Assert.True(done.Wait(TimeSpan.FromSeconds(60)), "no end report");
            Assert.True(started);
            return result;
        }

        [Fact]
        public void BaiduEngineRecognisesCardFields()
        {
            _ = StandIn.Url;
            IBusinessCardProc proc = new BusinessCardProc();
            string reply = Recognise(h => proc.BaiduRecognitionScheduleChanged += h, proc.AddImage, StandIn.CardImage(Card));

            // The reply groups fields under upper-case keys, each holding an array of values.
            var words = JObject.Parse(reply)["words_result"];
            Assert.Equal("Zhang Wei", (string)words["NAME"][0]);
            Assert.Equal("13812345678", (string)words["MOBILE"][0]);
            Assert.Equal("zhang.wei@example.com", (string)words["EMAIL"][0]);
            Assert.Equal("Sales Manager", (string)words["TITLE"][0]);
        }

        [Fact]
        public void TencentEngineRecognisesCardFields()
        {
            _ = StandIn.Url;
            IBusinessCardTencent proc = new BusinessCardTencent();
            string reply = Recognise(h => proc.TencentRecognitionScheduleChanged += h, proc.AddImage, StandIn.CardImage(Card));

            var infos = (JArray)JObject.Parse(reply)["BusinessCardInfos"];
            // The reply is a list of Name/Value pairs; Field takes the first match and throws if
            // the name is absent.
            string Field(string name) => (string)infos.Cast<JToken>().First(i => (string)i["Name"] == name)["Value"];
            Assert.Equal("Zhang Wei", Field("姓名"));
            Assert.Equal("13812345678", Field("手机"));
            Assert.Equal("zhang.wei@example.com", Field("邮箱"));
        }

        [Fact]
        public void UnreadableFileEndsWithEmptyResult()
        {
            _ = StandIn.Url;
            IBusinessCardProc baidu = new BusinessCardProc();
            // A missing file still produces start and end reports, with an empty ProcResult.
            Assert.Equal("", Recognise(h => baidu.BaiduRecognitionScheduleChanged += h, baidu.AddImage, "/nonexistent/card.png"));
            IBusinessCardTencent tencent = new BusinessCardTencent();
            Assert.Equal("", Recognise(h => tencent.TencentRecognitionScheduleChanged += h, tencent.AddImage, "/nonexistent/card2.png"));
        }
    }
}
