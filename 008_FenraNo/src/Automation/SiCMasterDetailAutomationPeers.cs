using System.Windows.Automation.Peers;
using FenraNo.CustomControls;

namespace FenraNo.Automation
{
    /// <summary>
    /// UI automation peer of SiCMasterDetailControl: a list box under its own class name.
    /// </summary>
    public class SiCMasterDetailControlAutomationPeer : ListBoxAutomationPeer
    {
        public SiCMasterDetailControlAutomationPeer(SiCMasterDetailControl owner)
            : base(owner)
        {
        }

        protected override string GetClassNameCore()
        {
            return "SiCMasterDetailControl";
        }
    }

    /// <summary>
    /// UI automation peer of SiCMasterDetailControlHeader: a list box under its own class name.
    /// </summary>
    public class SiCMasterDetailControlHeaderAutomationPeer : ListBoxAutomationPeer
    {
        public SiCMasterDetailControlHeaderAutomationPeer(SiCMasterDetailControlHeader owner)
            : base(owner)
        {
        }

        protected override string GetClassNameCore()
        {
            return "SiCMasterDetailControlHeader";
        }
    }
}
