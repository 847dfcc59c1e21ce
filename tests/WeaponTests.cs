/*
 * Checks the weapon store that arms the player from a WeaponInventory, the sword swing handler's
 * effect, collider and sound, and the DamageManager rules for enemy swords and projectiles. The
 * scene holds a single GetSword level. The store's button and frame fields are private, so Wire
 * sets them by name: the lower-case weapon name followed by Btn or BtnParent.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WeaponTests : SceneTest
{
    readonly GameScene scene;

    public WeaponTests()
    {
        scene = new GameScene(new[] { Level.LevelTasks.GetSword });
    }

    [Fact]
    public void TheStoreOffersOwnedWeaponsAndAClickArmsThePlayerAndClosesIt()
    {
        WeaponInventory inventory = scene.Add<WeaponInventory>("Player");
        scene.controller.weaponInventory = inventory;
        // The order gives the inventoryDetails indices 0 to 4. Bow and Pistol are marked
        // unavailable.
        string[] weapons = { "Unarmed", "Sword", "Bow", "Rifle", "Pistol" };
        foreach (string weapon in weapons)
        {
            inventory.inventoryDetails.Add(new WeaponInventory.WeaponDetails { weapon = scene.Add(weapon, inventory.transform), isAvailable = weapon != "Bow" && weapon != "Pistol" });
        }
        WeaponStoreUiHandler store = scene.Add<WeaponStoreUiHandler>("WeaponStore");
        store.gameObject.SetActive(false);
        store.weaponInventory = inventory;
        store.hudController = scene.hud;
        Button[] buttons = new Button[5];
        for (int i = 0; i < 5; i++)
        {
            string name = weapons[i].ToLower();
            buttons[i] = scene.Add<Button>(weapons[i] + "Button", store.transform);
            Wire(store, name + "Btn", buttons[i]);
            Wire(store, name + "BtnParent", scene.Add<Button>(weapons[i] + "Frame", store.transform));
        }
        scene.Load();
        Host.Frame();

        // The paused state is set up before the store opens. Picking a weapon restores timeScale
        // to 1 and makes combatButton interactable again.
        Time.timeScale = 0;
        scene.hud.combatButton.interactable = false;
        // Enabling the store sets each button's interactable from isAvailable, so only Bow and
        // Pistol are off, and hides the joystick.
        store.gameObject.SetActive(true);
        Assert.Equal(new[] { true, true, false, true, false }, System.Array.ConvertAll(buttons, b => b.interactable));
        Assert.False(scene.hud.joyStick.activeSelf);

        // Rifle (index 3) activates only its own weapon object. It disables takeDownButton, closes
        // the store and shows the joystick.
        buttons[3].onClick.Invoke();
        Assert.Equal(new[] { false, false, false, true, false }, inventory.inventoryDetails.ConvertAll(d => d.weapon.activeSelf).ToArray());
        Assert.False(scene.hud.takeDownButton.interactable);
        Assert.Equal(1, Time.timeScale);
        Assert.True(scene.hud.combatButton.interactable);
        Assert.False(store.gameObject.activeSelf);
        Assert.True(scene.hud.joyStick.activeSelf);

        store.gameObject.SetActive(true);
        // Picking Unarmed deactivates the rifle and makes takeDownButton interactable again.
        buttons[0].onClick.Invoke();
        Assert.True(inventory.inventoryDetails[0].weapon.activeSelf);
        Assert.False(inventory.inventoryDetails[3].weapon.activeSelf);
        Assert.True(scene.hud.takeDownButton.interactable);
    }

    [Fact]
    public void ASwingSpawnsItsEffectAtTheSlotAndOpensTheSwordColliderWithItsSound()
    {
        PlayerController player = scene.Add<PlayerController>("Player");
        player.audioSource = player.gameObject.AddComponent<AudioSource>();
        player.swordCombatSound = new AudioClip("swing");
        SwordEffectHandler handler = scene.Add<SwordEffectHandler>("Sword", player.transform);
        handler.playerController = player;
        handler.sowrdCollider = handler.gameObject.AddComponent<BoxCollider>();
        handler.sowrdCollider.enabled = false;
        GameObject slot = scene.Add("Slot", handler.transform);
        // The slot sits at (1, 2, 3) and faces y = 90. The spawned effect must match both.
        slot.transform.position = new Vector3(1, 2, 3);
        slot.transform.localEulerAngles = new Vector3(0, 90, 0);
        GameObject spark = new GameObject("Spark");
        spark.AddComponent<Renderer>();
        handler.effectsData = new[] { new SwordEffectHandler.EffectClass { position = slot, effect = spark } };
        scene.Load();
        Host.Frame();

        // InstantiateEffect(0) clones effectsData[0].effect as a child of its slot, at the slot's
        // position and rotation. Unity appends (Clone) to the copy's name.
        handler.InstantiateEffect(0);
        Transform effect = slot.transform.GetComponentInChildren<Renderer>().transform;
        Assert.Equal("Spark(Clone)", effect.name);
        Assert.Equal(slot.transform, effect.parent);
        Assert.Equal(0, Vector3.Distance(new Vector3(1, 2, 3), effect.position), 3);
        Assert.Equal(90, effect.rotation.eulerAngles.y, 3);

        // Opening the sword collider also plays swordCombatSound once on the player's audio
        // source.
        handler.EnableSwordCollider();
        Assert.True(handler.sowrdCollider.enabled);
        Assert.Equal(new[] { player.swordCombatSound }, player.audioSource.playedClips);
        handler.DisableSwordCollider();
        Assert.False(handler.sowrdCollider.enabled);
    }

    [Fact]
    public void EnemySwordsHurtOnlyThePlayerAndProjectilesGoAfterContact()
    {
        PlayerController player = scene.Add<PlayerController>("Player");
        player.health = 20;
        Collider playerCollider = player.gameObject.AddComponent<BoxCollider>();
        GameObject civilianObject = scene.Add("Civilian");
        civilianObject.AddComponent<UnityEngine.AI.NavMeshAgent>();
        civilianObject.AddComponent<UnityEngine.AI.NavMeshObstacle>();
        civilianObject.AddComponent<AudioSource>();
        CivilianBehaviour civilian = civilianObject.AddComponent<CivilianBehaviour>();
        civilian.anim = civilianObject.AddComponent<Animator>();
        // A single hit would kill this civilian, so its survival shows that the enemy sword
        // ignores civilians.
        civilian.totalHitsToDie = 1;
        Collider bodyCollider = scene.Add<HitDetector>("Body", civilian.transform).gameObject.AddComponent<BoxCollider>();
        DamageManager enemySword = scene.Add<DamageManager>("EnemySword");
        enemySword.damageType = DamageManager.DamageType.enemySword;
        GameObject arrow = scene.Add("Arrow");
        DamageManager arrowTip = scene.Add<DamageManager>("Tip", arrow.transform);
        arrowTip.damageType = DamageManager.DamageType.arrow;
        DamageManager bullet = scene.Add<DamageManager>("Bullet");
        bullet.damageType = DamageManager.DamageType.bulletPistol;
        scene.Load();
        Host.Frame();
        int stops = 0;
        GameSceneController.StopGame onStop = () => stops++;
        GameSceneController.stopGame += onStop;

        enemySword.gameObject.SendMessage("OnTriggerEnter", bodyCollider);
        Assert.False(civilian.anim.GetBool("isDied"));
        // The enemy sword takes player health from 20 to 10. The second hit, at 10 health, fires
        // stopGame once and shows the fail panel, while the sword itself stays.
        enemySword.gameObject.SendMessage("OnTriggerEnter", playerCollider);
        Assert.Equal(10, player.health);
        Assert.Equal(0, stops);
        enemySword.gameObject.SendMessage("OnTriggerEnter", playerCollider);
        GameSceneController.stopGame -= onStop;
        Assert.Equal(1, stops);
        Assert.True(scene.hud.gameFailPanel.activeSelf);
        Assert.True(enemySword);

        // The arrow tip and the bullet hit the player and are still there after about 0.1 s, but
        // gone by about 0.2 s. For the arrow it is the parent object that goes, not only the tip.
        arrowTip.gameObject.SendMessage("OnTriggerEnter", playerCollider);
        bullet.gameObject.SendMessage("OnTriggerEnter", playerCollider);
        RunFor(0.1f);
        Assert.True(arrow && bullet);
        RunFor(0.1f);
        Assert.False(arrow);
        Assert.False(bullet);
    }
}
