using MToolKit.Helper;
using MToolKit.MVVM.Framework;
using MToolkit.Log;
using System.Collections.Generic;
using IxlaRix.Global;
using IxlaRix.Model;
using IxlaRix.Properties;

namespace IxlaRix.ViewModel
{
    /// <summary>
    /// 设置：名片识别引擎（SoftwareInfoModel.CardProcAPI），保存到 Config\SoftwareInfo.dat
    /// </summary>
    public class SetCardViewModel : BaseViewModel
    {
        /// <summary>The values that MainViewModel.BusinessCardOcr compares CardProcAPI with, in the order of EngineNames.</summary>
        private static readonly string[] EngineValues = { Resources.BaiduAPI, Resources.TencentAPI };

        public List<string> EngineNames { get; } = new List<string>
        {
            ResourceHelper.LoadLanFromKey("SetCardView_Baidu"), ResourceHelper.LoadLanFromKey("SetCardView_Tencent")
        };

        /// <summary>Shows the engine in the settings; any other value is the Baidu engine, as BusinessCardOcr treats it.</summary>
        public int EngineIndex
        {
            get { return SoftwareInfoModel.Instance.CardProcAPI == Resources.TencentAPI ? 1 : 0; }
            set
            {
                if (value < 0 || value >= EngineValues.Length) return;
                SoftwareInfoModel.Instance.CardProcAPI = EngineValues[value];
                XmlHelper.Write<SoftwareInfoModel>(SoftwareInfoModel.Instance, PathHelper.SoftwareInfoPath);
                LogHelper.LogInfo("card recognition engine: " + value);
                RaisePropertyChanged("EngineIndex");
            }
        }

        protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {
        }

        protected override void RegisterLanguageHandle()
        {
        }
    }
}
