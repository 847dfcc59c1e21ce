using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's weapons in the order 0 unarmed, 1 sword, 2 bow, 3 rifle, 4 pistol, which
/// WeaponStoreUiHandler and ChangePlayerWeapon use.
/// </summary>
public class WeaponInventory : MonoBehaviour
{
    [System.Serializable]
    public class WeaponDetails
    {
        public GameObject weapon;
        public bool isAvailable;
    }

    public List<WeaponDetails> inventoryDetails;

    public bool GetWeaponStatus(int index)
    {
        return inventoryDetails[index].isAvailable;
    }
}
