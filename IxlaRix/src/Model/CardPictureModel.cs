/*
 * Plain data holder for a card picture's two paths, attachment paths, rotation step and processing
 * flag, made only of auto-properties with no logic.
 */
using System.Collections.Generic;

namespace IxlaRix.Model
{
    public class CardPictureModel
    {
        /// <summary>
        /// 处理完之后的存放路径
        /// </summary>
        public string FrontPath { get; set; }

        /// <summary>
        /// 处理前的路径
        /// </summary>
        public string BackPath { get; set; }

        /// <summary>
        /// Starts null because nothing here creates the list, so callers must assign one before
        /// adding paths.
        /// </summary>
        public List<string> AttachPath { get; set; }

        //旋转角度0:初始，1:90度 2:180 3:270
        public int CurrentAngle { get; set; }
        /// <summary>
        /// 是否正在处理
        /// </summary>
        public bool IsProcessing { get; set; }
    }
}
