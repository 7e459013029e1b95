/*
 * Static paging state for the main card lists. For each list (recent, personal, company, shared by
 * me, shared by others and recycled), it keeps the page index, a page number value, the page count
 * and the total record count. Being static, the values outlive any one view and are shared across
 * the process.
 */
using System.Collections.Generic;

namespace IxlaRix.Service
{
    public class MainCardListDPLService
    {
        #region 个人名片翻页
        /// <summary>
        /// 个人名片最近翻页
        /// </summary>
        public static int RecentViewPageIndex { get; set; }
        public static int RecentViewPageNum { get; set; }
        public static int RecentViewPageCount { get; set; }

        public static int RecentViewDataCount { get; set; }

        #endregion

        #region 人人名片翻页
        /// <summary>
        /// Set to 0 explicitly. The recent and recycled indexes have no initializer but also start
        /// at 0, the int default.
        /// </summary>
        public static int PersonalCardPageIndex { get; set; } = 0;
        public static int PersonalCardPageNum { get; set; }
        public static int PersonalCardPageCount { get; set; }

        /// <summary>
        /// The personal list also keeps a per-group map of page values, unlike the other lists.
        /// </summary>
        public static int PersonalCardDataCount { get; set; }

        /// <summary>
        /// 个人记录每个分组的名片页码
        /// </summary>
        public static Dictionary<int, int> CurrPersonalCardCount = new Dictionary<int, int>();
        #endregion

        #region 公司名片翻页
        public static int CompanyCardPageIndex { get; set; } = 0;

        public static int CompanyCardPageNum { get; set; }

        public static int CompanyCardPageCount { get; set; }

        public static int CompanyCardDataCount { get; set; }
        #endregion

        #region 我分享的名片翻页
        public static int MySharedPageIndex { get; set; } = 0;

        public static int MySharedPageNum { get; set; }

        public static int MySharedPageCount { get; set; }

        public static int MySharedDataCount { get; set; }
        #endregion

        #region 他人分享的名片翻页
        public static int OtherSharedPageIndex { get; set; } = 0;

        public static int OtherSharedPageNum { get; set; }

        public static int OtherSharedPageCount { get; set; }

        public static int OtherSharedDataCount { get; set; }
        #endregion

        #region 回收站名片翻页
        /// <summary>
        /// Reset is left to callers; nothing here clears these values between sessions.
        /// </summary>
        public static int RecycledPageIndex { get; set; }

        public static int RecycledPageNum { get; set; }

        public static int RecycledPageCount { get; set; }

        public static int RecycledDataCount { get; set; }
        #endregion
    }
}
