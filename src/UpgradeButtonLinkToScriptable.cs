/*
 * Exposes an Inspector-assigned Upgrades asset through a read-only getter.
 */
using UnityEngine;

public class UpgradeButtonLinkToScriptable : MonoBehaviour
{

    [SerializeField]
    private Upgrades linkedUpgrade;

    public Upgrades GetLinkedUpgrade()
    {
        return linkedUpgrade;
    }
}
