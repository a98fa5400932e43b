/*
 * Holds one mill selection-list response in public serializable fields. The constructor gives
 * every field but two a starting value, so an unfilled response is easy to spot: no target or
 * target kind, both bur sets ignored, both bur IDs at -1 and no button. ToString joins six of the
 * fields for display.
 */
using System; 

namespace VelleVan.Consts
{
    [Serializable]
    public class SiSNewMillSelectionListResponse
    {
        public SiCNewMillSelectionListKey selectionListKey;
        public SiENewMillBurSet eBurSet1;
        public SiENewMillBurSet eBurSet2;
        public int iBurID1;
        public int iBurID2;
        public SiENewMillSelectionListButtonType eButtonType;
        /// <summary>
        /// aDMUMagazine and aServiceItem get no value in the constructor and stay null until a
        /// caller sets them.
        /// </summary>
        public SiSDMUMagazine aDMUMagazine;
        public SiSConfigDeviceServiceInfo aServiceItem;
        public SiSNewMillSelectionListResponse() : base()
        {
            this.selectionListKey = new SiCNewMillSelectionListKey(SiENewMillSelectionTarget.eNMST_None, SiENewMillSelectionTargetKind.eNMSTK_None);
            this.eBurSet1 = SiENewMillBurSet.eNMBS_Ignore;
            this.eBurSet2 = SiENewMillBurSet.eNMBS_Ignore;
            this.iBurID1 = (-1);
            this.iBurID2 = (-1);
            this.eButtonType = SiENewMillSelectionListButtonType.eNMSBT_None;
        }
        /// <summary>
        /// Joins the key, both bur sets, both IDs and the button type with single spaces; for a new
        /// instance everything after the key reads "eNMBS_Ignore eNMBS_Ignore -1 -1 eNMSBT_None".
        /// </summary>
        public override string ToString() { return string.Format("{0} {1} {2} {3} {4} {5}", new object[] { this.selectionListKey, this.eBurSet1, this.eBurSet2, this.iBurID1, this.iBurID2, this.eButtonType }); }
    }
}
