/*
 * Always-successful result whose products are read from WP8InAppPurchasesManager.instance on each
 * access.
 */
using UnityEngine;
using System.Collections.Generic;

public class WP8_InAppsInitResult : WP8_Result {

    public WP8_InAppsInitResult() : base(true) {
      
    }

    public List<WP8ProductTemplate> products {
        get {
            return WP8InAppPurchasesManager.instance.products;
        }
    }


}
