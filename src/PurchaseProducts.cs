/*
 * Store product id constants for remove-ads and the three coin packages used by the menus.
 */
using UnityEngine;

public class PurchaseProducts {
    public const string ID_RemoveAds = "chappie.2048.removeads";
    public const string ID_PackageCoin1 = "chappie.merge.block.2048.package1";
    public const string ID_PackageCoin2 = "chappie.merge.block.2048.package2";
    public const string ID_PackageCoin3 = "chappie.merge.block.2048.package3";
}
