/*
 * Checks the bagger reward zone. The player must stay inside its trigger for about three seconds
 * while the HUD filler fills. After that the box animator opens, the gift appears, the zone's
 * indicator and the filler are removed, and GoToBagger is reported. The constructor puts the zone
 * under the first level's first task object, tags a plain collider as Player and loads the scene.
 */
using UnityEngine;
using Xunit;

public class RewardZoneTests : SceneTest
{
    readonly GameScene scene;
    readonly BaggerBehaviour bagger;
    readonly Collider player;

    public RewardZoneTests()
    {
        scene = new GameScene(new[] { Level.LevelTasks.GoToBagger, Level.LevelTasks.GetAKey });
        // The zone is parented under taskObjects[0] so it belongs to the first objective,
        // GoToBagger, which the TaskType on the same object reports.
        bagger = scene.Add<BaggerBehaviour>("RewardZone", scene.levels[0].taskObjects[0].transform);
        bagger.gameObject.AddComponent<TaskType>().task = TaskManager.TasksToDo.GoToBagger;
        bagger.boxAnimator = bagger.gameObject.AddComponent<Animator>();
        bagger.giftObj = scene.Add("Gift");
        bagger.giftObj.SetActive(false);
        player = scene.Add<BoxCollider>("Player");
        player.tag = "Player";
        scene.Load();
        Host.Frame();
    }

    [Fact]
    public void StayingTheWholeTimeGivesTheRewardOnce()
    {
        Assert.True(scene.hud.indicators.ContainsKey(bagger.transform));
        bagger.gameObject.SendMessage("OnTriggerEnter", player);
        Assert.True(scene.hud.filler.gameObject.activeSelf);
        RunFor(2.9f);
        Assert.False(bagger.giftObj.activeSelf);
        // At about 2.9 s the fill has reached 0.9 or more but the gift is still hidden, so the
        // reward comes between about 2.9 s and 3.1 s.
        Assert.InRange(scene.hud.filler.fillAmount, 0.9f, 1f);

        RunFor(0.2f);
        Assert.True(bagger.boxAnimator.GetBool("openBox"));
        Assert.True(bagger.giftObj.activeSelf);
        Assert.False(scene.hud.indicators.ContainsKey(bagger.transform));
        Assert.False(scene.hud.filler.gameObject.activeSelf);
        Assert.Equal(1, scene.taskManager.currentTaskId);

        // Leaving and entering again after the reward does nothing: there is no second report and
        // no filler, even after 4 s.
        bagger.gameObject.SendMessage("OnTriggerExit", player);
        bagger.gameObject.SendMessage("OnTriggerEnter", player);
        RunFor(4);
        Assert.Equal(1, scene.taskManager.currentTaskId);
        Assert.False(scene.hud.filler.gameObject.activeSelf);
    }

    [Fact]
    public void LeavingEarlyHidesTheFillerAndRestartsTheCount()
    {
        bagger.gameObject.SendMessage("OnTriggerEnter", player);
        RunFor(2);
        bagger.gameObject.SendMessage("OnTriggerExit", player);
        Assert.False(scene.hud.filler.gameObject.activeSelf);

        bagger.gameObject.SendMessage("OnTriggerEnter", player);
        // Entering again restarts the fill at zero. There is still no gift after 2 s and there is
        // one after about 3.1 s, so the first visit's 2 s did not carry over.
        Assert.Equal(0, scene.hud.filler.fillAmount);
        RunFor(2);
        Assert.False(bagger.giftObj.activeSelf);
        RunFor(1.1f);
        Assert.True(bagger.giftObj.activeSelf);
    }
}
