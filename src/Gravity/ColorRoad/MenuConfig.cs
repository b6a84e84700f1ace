/*
 * Per-channel menu setting that records whether quick purchase is enabled for a ChannelID.
 */
using Gravity.ExcelSerializer;

namespace Gravity.ColorRoad
{
    public class MenuConfig
    {
        [DisplayName("渠道ID")]
        public string ChannelID;

        [DisplayName("启用快速购买")]
        public bool EnableQuickPay;
    }
}
