using System;

internal partial class Module1 {
    // Display scale inputs in thousandths, the scales computed from them and the offsets derived
    // from the scales.
    internal static int dex, dew, dev, dgg, dgf, dge, dhr, dhq, dhp;
    internal static float det, der, dep, dgc, dga, dfy, dhn, dhl, dhj;
    internal static int del, dej, dfu, dfs, dhf, dhd;

    /// <summary>
    /// Frees a block that malloc returned; null is ignored.
    /// </summary>
    internal static unsafe void delete(void* p) {
        free(p);
    }

    /// <summary>
    /// Copies the shared portal item head into the managed item: the message action and the
    /// three-state flags.
    /// </summary>
    internal static unsafe void MarshalSiSPortalItemInfoBaseToManaged(SiSPortalItemInfoBase* from, VelleVan.Consts.SiSItemInfoBase to) {
        to.eMsgAction = (VelleVan.Consts.SiEMessageAction)from->eMsgAction;
        to.isVisible = ConvertTriStateToNullableBool(&from->isVisible);
        to.isEnabled = ConvertTriStateToNullableBool(&from->isEnabled);
        to.isSelected = ConvertTriStateToNullableBool(&from->isSelected);
        to.m_bHighlight = from->m_bHighlight != 0;
    }

    /// <summary>
    /// The managed menu data of a native menu reply; no reply gives null.
    /// </summary>
    internal static unsafe VelleVan.Consts.SiSMessageGUIMenuData ToManagedMenuData(SiSMessageGUIMenuReply* pReply) {
        return pReply == null ? null : new VelleVan.Consts.SiSMessageGUIMenuData();
    }
}
