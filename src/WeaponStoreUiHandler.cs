/*
 * Drives the weapon store panel. Each weapon has a button plus a parent button, and both follow
 * the WeaponInventory status for that weapon's slot. Opening the panel rewires the five buttons to
 * slots 0 to 4, refreshes their state and hides the joystick. Choosing a weapon passes its slot to
 * GameSceneController, sets takedown availability in the HUD and closes the panel. Closing
 * restores time scale, the combat button and the joystick.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class WeaponStoreUiHandler : MonoBehaviour
{
    /// <summary>
    /// Slot order is fixed by the listeners in OnEnable: unarmed 0, sword 1, bow 2, rifle 3, pistol
    /// 4.
    /// </summary>
    [SerializeField] Button unarmedBtn;
    [SerializeField] Button swordBtn;
    [SerializeField] Button bowBtn;
    [SerializeField] Button rifleBtn;
    [SerializeField] Button pistolBtn;

    /// <summary>
    /// Each parent button is made interactable together with its weapon button but gets no listener
    /// here.
    /// </summary>
    [SerializeField] Button unarmedBtnParent;
    [SerializeField] Button swordBtnParent;
    [SerializeField] Button bowBtnParent;
    [SerializeField] Button rifleBtnParent;
    [SerializeField] Button pistolBtnParent;

    public WeaponInventory weaponInventory;
    public HudController hudController;

    /// <summary>
    /// Listeners are replaced on every enable, so one click calls ChangeWeapon once however often
    /// the store is opened.
    /// </summary>
    private void OnEnable()
    {
        unarmedBtn.onClick.RemoveAllListeners();
        swordBtn.onClick.RemoveAllListeners();
        bowBtn.onClick.RemoveAllListeners();
        rifleBtn.onClick.RemoveAllListeners();
        pistolBtn.onClick.RemoveAllListeners();
        unarmedBtn.onClick.AddListener(() => ChangeWeapon(0));
        swordBtn.onClick.AddListener(() => ChangeWeapon(1));
        bowBtn.onClick.AddListener(() => ChangeWeapon(2));
        rifleBtn.onClick.AddListener(() => ChangeWeapon(3));
        pistolBtn.onClick.AddListener(() => ChangeWeapon(4));
        // Runs on every enable, so the buttons reflect inventory changes made since the panel was
        // last open.
        SetStoreUI();
        if (GameSceneController.instance)
        {
            GameSceneController.instance.hudController.EnableJoyStick(false);
        }

    }

    /// <summary>
    /// Loops over inventory slots and updates the button pair for slots 0 to 4; slots past 4 fall
    /// to default and are skipped. If the inventory has fewer than five entries, the remaining
    /// buttons keep their previous interactable state.
    /// </summary>
    public void SetStoreUI()
    {
        for (int i = 0; i < weaponInventory.inventoryDetails.Count; i++)
        {
            switch (i)
            {
                case 0:
                    if (weaponInventory.GetWeaponStatus(0))
                    {
                        unarmedBtn.interactable = true;
                        unarmedBtnParent.interactable = true;
                    }
                    else
                    {
                        unarmedBtn.interactable = false;
                        unarmedBtnParent.interactable = false;
                    }
                    break;
                case 1:
                    if (weaponInventory.GetWeaponStatus(1))
                    {
                        swordBtn.interactable = true;
                        swordBtnParent.interactable = true;
                    }
                    else
                    {
                        swordBtn.interactable = false;
                        swordBtnParent.interactable = false;
                    }
                    break;
                case 2:
                    if (weaponInventory.GetWeaponStatus(2))
                    {
                        bowBtn.interactable = true;
                        bowBtnParent.interactable = true;
                    }
                    else
                    {
                        bowBtn.interactable = false;
                        bowBtnParent.interactable = false;
                    }
                    break;
                case 3:
                    if (weaponInventory.GetWeaponStatus(3))
                    {
                        rifleBtn.interactable = true;
                        rifleBtnParent.interactable = true;
                    }
                    else
                    {
                        rifleBtn.interactable = false;
                        rifleBtnParent.interactable = false;
                    }
                    break;
                case 4:
                    if (weaponInventory.GetWeaponStatus(4))
                    {
                        pistolBtn.interactable = true;
                        pistolBtnParent.interactable = true;
                    }
                    else
                    {
                        pistolBtn.interactable = false;
                        pistolBtnParent.interactable = false;
                    }
                    break;
                default:
                    break;

            }
        }
    }
    /// <summary>
    /// Sets timeScale to 1 unconditionally, so any pause or slowdown in effect while the store is
    /// open ends on close. The combat button comes from this handler's own hudController, while the
    /// joystick goes through GameSceneController's HUD.
    /// </summary>
    public void ClosePress()
    {
        Time.timeScale = 1;
        
        hudController.combatButton.interactable = true;
        gameObject.SetActive(false);
        if (GameSceneController.instance)
        {
            GameSceneController.instance.hudController.EnableJoyStick(true);
        }
    }

    /// <summary>
    /// Slot 0 (unarmed) is the only choice that enables takedown; every other slot disables it. The
    /// panel closes after every choice.
    /// </summary>
    public void ChangeWeapon(int index)
    {
       
        if (GameSceneController.instance)
        {
            GameSceneController.instance.ChangePlayerWeapon(index);
        }
        if (index==0)
        {
            hudController.EnableTakeDownIntractable(true);
        }
        else
        {
            hudController.EnableTakeDownIntractable(false);
        }
        ClosePress();
    }
    
}
