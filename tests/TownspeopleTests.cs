/*
 * Runs civilians through their task lists with PointsManager: walking to random points, idling,
 * sitting at tables, shop visits with a shop keeper, standing chats, and death. Civilian builds a
 * tagged object with a NavMeshAgent, NavMeshObstacle, AudioSource, collider, Animator and
 * CivilianBehaviour. Point places a PointBehaviour with a stop time, and ShopKeeper marks a
 * civilian as a keeper with shopId 1. Walking counts a civilian as moving when its agent is
 * enabled and its obstacle is not. Every test adds its points and civilians before scene.Load, and
 * checks follow RunFor spans given in seconds.
 */
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class TownspeopleTests : SceneTest
{
    readonly GameScene scene;
    readonly PointsManager points;

    public TownspeopleTests()
    {
        scene = new GameScene(new[] { Level.LevelTasks.GoToAShop });
        points = scene.Add<PointsManager>("PointsManager");
    }

    /// <summary>
    /// Places a PointBehaviour at (x, 0, z) with the given stopTime, which is 1 unless passed. The
    /// idle test passes 2.
    /// </summary>
    GameObject Point(string name, float x, float z, float stopTime = 1)
    {
        PointBehaviour point = scene.Add<PointBehaviour>(name);
        point.transform.position = new Vector3(x, 0, z);
        point.stopTime = stopTime;
        return point.gameObject;
    }

    CivilianBehaviour Civilian(string name, float x, params CivilianBehaviour.Tasks[] tasks)
    {
        GameObject obj = scene.Add(name);
        obj.tag = "Civilian";
        obj.transform.position = new Vector3(x, 0, 0);
        // The small stopping distance keeps an arrived agent well inside the 0.2-unit tolerance
        // that At checks.
        obj.AddComponent<NavMeshAgent>().stoppingDistance = 0.05f;
        obj.AddComponent<NavMeshObstacle>();
        obj.AddComponent<AudioSource>();
        obj.AddComponent<BoxCollider>();
        CivilianBehaviour civilian = obj.AddComponent<CivilianBehaviour>();
        civilian.anim = obj.AddComponent<Animator>();
        civilian.tasks = tasks;
        return civilian;
    }

    CivilianBehaviour ShopKeeper(string name, float x, params CivilianBehaviour.Tasks[] tasks)
    {
        CivilianBehaviour shopKeeper = Civilian(name, x, tasks);
        shopKeeper.civilianType = CivilianBehaviour.CivilianType.shopKeeper;
        // Uses the same id 1 that the shop front's shopNumber and the CallShopKeeperEvent calls
        // use in these tests.
        shopKeeper.shopId = 1;
        return shopKeeper;
    }

    static bool Walking(CivilianBehaviour civilian)
    {
        return civilian.GetComponent<NavMeshAgent>().enabled && !civilian.GetComponent<NavMeshObstacle>().enabled;
    }

    static bool At(CivilianBehaviour civilian, GameObject point)
    {
        return Vector3.Distance(civilian.transform.position, point.transform.position) < 0.2f;
    }

    [Fact]
    public void CiviliansWalkToTheirOwnPointsIdleThenSitUntilTheAnimationSendsThemOn()
    {
        CivilianBehaviour.Tasks[] routine = { CivilianBehaviour.Tasks.GoToRandomPoint, CivilianBehaviour.Tasks.SitOnTable };
        CivilianBehaviour first = Civilian("First", 0, routine);
        CivilianBehaviour second = Civilian("Second", 1, routine);
        points.randomPoints.AddRange(new[] { Point("Corner", 4, 0, 2), Point("Fountain", 0, 4, 2) });
        points.tablePoints.AddRange(new[] { Point("Table1", 0, -4), Point("Table2", 4, -4) });
        scene.Load();

        // After about 1.1 s both civilians are walking with canWalk set, each toward a different
        // random point.
        RunFor(1.1f);
        Assert.True(Walking(first) && Walking(second));
        Assert.True(first.anim.GetBool(CivilianBehaviour.canWalk));
        Assert.Contains(first.destinationPoint, points.randomPoints);
        Assert.Contains(second.destinationPoint, points.randomPoints);
        Assert.NotEqual(first.destinationPoint, second.destinationPoint);

        // By about 3.6 s both have arrived, stopped walking and cleared canWalk.
        RunFor(2.5f);
        Assert.True(At(first, first.destinationPoint) && At(second, second.destinationPoint));
        Assert.False(Walking(first));
        Assert.False(first.anim.GetBool(CivilianBehaviour.canWalk));

        // After idling, the SitOnTable task sends the first civilian to a table point other than
        // the second's. It sits there with canSit set and has not moved 5 s later.
        RunFor(5);
        Assert.Contains(first.destinationPoint, points.tablePoints);
        Assert.NotEqual(first.destinationPoint, second.destinationPoint);
        Assert.True(At(first, first.destinationPoint));
        Assert.True(first.anim.GetBool(CivilianBehaviour.canSit));
        RunFor(5);
        Assert.True(At(first, first.destinationPoint));

        // Sitting ends only through the animation. AnimComplete is sent while the Sitting state
        // plays, up to 30 times, until canSit clears. About 1.1 s later the civilian is walking to
        // a random point again.
        first.anim.Play("Sitting");
        for (int i = 0; i < 30 && first.anim.GetBool(CivilianBehaviour.canSit); i++)
        {
            first.gameObject.SendMessage("AnimComplete", new AnimationEvent());
        }
        Assert.False(first.anim.GetBool(CivilianBehaviour.canSit));
        RunFor(1.1f);
        Assert.True(Walking(first));
        Assert.Contains(first.destinationPoint, points.randomPoints);
    }

    [Fact]
    public void ACustomerAtAShopCallsItsKeeperAndBothTalkThenMoveOn()
    {
        // The customer goes to the shop front whose shopNumber is 1, which calls the keeper to the
        // Counter. The keeper takes the GoToRandomPoint task once the talk is over.
        CivilianBehaviour customer = Civilian("Customer", 0, CivilianBehaviour.Tasks.GoToShop, CivilianBehaviour.Tasks.GoToRandomPoint);
        CivilianBehaviour shopKeeper = ShopKeeper("ShopKeeper", 4, CivilianBehaviour.Tasks.GoToRandomPoint);
        GameObject talkPoint = Point("Counter", 2, 3);
        points.shopKeeperPoints = new[] { new PointsManager.ShopKeeperPoints { talkWithCustomerPoint = talkPoint } };
        GameObject shopFront = Point("ShopFront", 2, 2);
        shopFront.GetComponent<PointBehaviour>().shopNumber = 1;
        points.shopPoints.Add(shopFront);
        points.randomPoints.AddRange(new[] { Point("Park", 12, 0), Point("Square", 14, 0), Point("Bench", 16, 0) });
        scene.Load();

        // By 3 s the customer stands at the shop front and the keeper is walking to the counter.
        RunFor(3);
        Assert.True(At(customer, shopFront));
        Assert.Equal(talkPoint, shopKeeper.destinationPoint);
        Assert.True(Walking(shopKeeper));

        // Once the keeper reaches the counter, both talk: the keeper's talk parameter and the
        // customer's canTalk are set, and isTalkingWithShopKeeper is true. After about 11 more
        // seconds the talk has ended and both walk to random points.
        RunFor(4);
        Assert.True(At(shopKeeper, talkPoint));
        Assert.True(shopKeeper.anim.GetBool(CivilianBehaviour.shopKeeperTalkAnimString));
        Assert.True(customer.anim.GetBool(CivilianBehaviour.canTalk));
        Assert.True(customer.isTalkingWithShopKeeper);

        RunFor(11);
        Assert.False(customer.isTalkingWithShopKeeper);
        Assert.True(Walking(customer) && Walking(shopKeeper));
        Assert.Contains(customer.destinationPoint, points.randomPoints);
        Assert.Contains(shopKeeper.destinationPoint, points.randomPoints);
    }

    [Fact]
    public void AShopKeeperAlreadyStandingAtItsCounterTalksAsSoonAsItIsCalled()
    {
        // The keeper starts exactly on its counter, so a call makes it talk within about 0.1 s.
        CivilianBehaviour shopKeeper = ShopKeeper("ShopKeeper", 0, CivilianBehaviour.Tasks.GoToRandomPoint);
        CivilianBehaviour customer = Civilian("Customer", 2, CivilianBehaviour.Tasks.GoToRandomPoint);
        points.shopKeeperPoints = new[] { new PointsManager.ShopKeeperPoints { talkWithCustomerPoint = Point("Counter", 0, 0) } };
        points.randomPoints.AddRange(new[] { Point("Park", 30, 0), Point("Square", 0, 30) });
        scene.Load();
        Host.Frame();

        points.CallShopKeeperEvent(1, customer.gameObject);
        RunFor(0.1f);
        Assert.True(shopKeeper.anim.GetBool(CivilianBehaviour.shopKeeperTalkAnimString));
    }

    [Fact]
    public void AShopKeeperWithoutASitPointSkipsSittingAndPicksItsNextPointASecondLater()
    {
        // sitOnShopTable with no sit point in shopKeeperPoints is skipped. There is no destination
        // for about 1.5 s, and by about 2.1 s currentTaskId is 1 and the keeper walks to a random
        // point.
        CivilianBehaviour shopKeeper = ShopKeeper("ShopKeeper", 0, CivilianBehaviour.Tasks.sitOnShopTable, CivilianBehaviour.Tasks.GoToRandomPoint);
        points.shopKeeperPoints = new[] { new PointsManager.ShopKeeperPoints { talkWithCustomerPoint = Point("Counter", 0, 3) } };
        points.randomPoints.AddRange(new[] { Point("Park", 5, 0), Point("Square", 0, 5) });
        scene.Load();

        RunFor(1.5f);
        Assert.Null(shopKeeper.destinationPoint);
        RunFor(0.6f);
        Assert.Contains(shopKeeper.destinationPoint, points.randomPoints);
        Assert.True(Walking(shopKeeper));
        Assert.Equal(1, shopKeeper.currentTaskId);
    }

    [Fact]
    public void TwoCiviliansMeetingChatUnderOneIdThenWalkOnFree()
    {
        CivilianBehaviour first = Civilian("First", 0, CivilianBehaviour.Tasks.GoToRandomPoint);
        CivilianBehaviour second = Civilian("Second", 1, CivilianBehaviour.Tasks.GoToRandomPoint);
        CivilianDetector firstDetector = scene.Add<CivilianDetector>("Detector", first.transform);
        CivilianDetector secondDetector = scene.Add<CivilianDetector>("Detector", second.transform);
        points.randomPoints.AddRange(new[] { Point("Park", 30, 0), Point("Square", 0, 30) });
        scene.Load();
        RunFor(1.1f);

        // Each detector reports the other civilian. After both reports they share one chat id of 0
        // or more, are no longer free for chat, stop walking and play canTalk.
        firstDetector.gameObject.SendMessage("OnTriggerEnter", second.GetComponent<Collider>());
        secondDetector.gameObject.SendMessage("OnTriggerEnter", first.GetComponent<Collider>());
        Assert.True(first.chatId >= 0);
        Assert.Equal(first.chatId, second.chatId);
        Assert.False(first.isFreeForChat || second.isFreeForChat);
        Assert.False(Walking(first) || Walking(second));
        Assert.True(first.anim.GetBool(CivilianBehaviour.canTalk) && second.anim.GetBool(CivilianBehaviour.canTalk));
        Vector3 chatPlace = first.transform.position;
        // They hold position for about 9.5 s of chat. By about 10.1 s the chat is over: both ids
        // are back to -1, both are free, and both walk again with canWalk set.
        RunFor(9.5f);
        Assert.Equal(chatPlace, first.transform.position);

        RunFor(0.6f);
        Assert.Equal(-1, first.chatId);
        Assert.Equal(-1, second.chatId);
        Assert.True(first.isFreeForChat && second.isFreeForChat);
        Assert.True(Walking(first) && Walking(second));
        Assert.True(first.anim.GetBool(CivilianBehaviour.canWalk));
    }

    [Fact]
    public void AShopKeeperCalledDuringAChatLeavesItAndFreesItsPartner()
    {
        CivilianBehaviour shopKeeper = ShopKeeper("ShopKeeper", 0, CivilianBehaviour.Tasks.GoToRandomPoint);
        CivilianBehaviour partner = Civilian("Partner", 1, CivilianBehaviour.Tasks.GoToRandomPoint);
        CivilianBehaviour customer = Civilian("Customer", 5, CivilianBehaviour.Tasks.GoToRandomPoint);
        GameObject talkPoint = Point("Counter", 0, -5);
        points.shopKeeperPoints = new[] { new PointsManager.ShopKeeperPoints { talkWithCustomerPoint = talkPoint } };
        points.randomPoints.AddRange(new[] { Point("Park", 30, 0), Point("Square", 0, 30), Point("Bench", 30, 30) });
        scene.Load();
        RunFor(1.1f);
        // StartStandingConversation pairs the two directly, without any detectors.
        points.StartStandingConversation(shopKeeper, partner);
        Assert.Equal(shopKeeper.chatId, partner.chatId);

        // Calling the keeper mid-chat ends the chat for both. The ids return to -1, the partner
        // becomes free and walks, and the keeper heads to its counter.
        points.CallShopKeeperEvent(1, customer.gameObject);
        Assert.Equal(-1, shopKeeper.chatId);
        Assert.Equal(-1, partner.chatId);
        Assert.True(partner.isFreeForChat);
        Assert.True(Walking(partner));
        Assert.Equal(talkPoint, shopKeeper.destinationPoint);
    }

    [Fact]
    public void KillingACivilianEndsTheGameForEveryone()
    {
        CivilianBehaviour victim = Civilian("Victim", 0, CivilianBehaviour.Tasks.GoToRandomPoint);
        victim.dieSound = new AudioClip("die");
        CivilianBehaviour witness = Civilian("Witness", 3, CivilianBehaviour.Tasks.GoToRandomPoint);
        HitDetector body = scene.Add<HitDetector>("Body", victim.transform);
        Collider bodyCollider = body.gameObject.AddComponent<BoxCollider>();
        DamageManager sword = scene.Add<DamageManager>("Sword");
        sword.damageType = DamageManager.DamageType.sword;
        points.randomPoints.AddRange(new[] { Point("Park", 30, 0), Point("Square", 0, 30) });
        scene.Load();
        RunFor(1.1f);

        // Two sword hits kill here. After the first one the victim is alive and there is no fail.
        sword.gameObject.SendMessage("OnTriggerEnter", bodyCollider);
        Assert.False(victim.anim.GetBool("isDied"));
        Assert.False(scene.hud.gameFailPanel.activeSelf);

        sword.gameObject.SendMessage("OnTriggerEnter", bodyCollider);
        // The second hit sets isDied, shows the fail text and panel, and plays dieSound on the
        // task manager's audio source. It also disables the witness's AudioSource.
        Assert.True(victim.anim.GetBool("isDied"));
        Assert.Equal("Don't kill innocent civilians....!!! Better luck next time...", scene.hud.gameFailText.text);
        Assert.True(scene.hud.gameFailPanel.activeSelf);
        Assert.Contains(victim.dieSound, scene.taskManager.audioSource.playedClips);
        Assert.False(witness.GetComponent<AudioSource>().enabled);

        // A third hit on the dead body does not play dieSound a second time.
        sword.gameObject.SendMessage("OnTriggerEnter", bodyCollider);
        Assert.Single(scene.taskManager.audioSource.playedClips, clip => clip == victim.dieSound);
    }
}
