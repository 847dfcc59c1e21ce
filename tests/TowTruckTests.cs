/*
 * Covers the crane spot that takes a towed vehicle, the tow point that swaps a vehicle's car for a
 * towed one, TaskHandler reporting, and crashes that end the game. The constructor sets up a level
 * with GetAKey followed by GoToBagger, and a ScreenFader whose fade image starts inactive and
 * turns on when a vehicle is handled. Vehicle builds a GetCar with a Car child and a
 * Vehicle-tagged Body collider, which is what the crane zone and the tow point react to.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TowTruckTests : SceneTest
{
    readonly GameScene scene;
    readonly ScreenFader fader;

    public TowTruckTests()
    {
        scene = new GameScene(new[] { Level.LevelTasks.GetAKey, Level.LevelTasks.GoToBagger });
        fader = scene.Add<ScreenFader>("ScreenFader");
        fader.fadeImage = scene.Add<Image>("Fade", fader.transform);
        fader.fadeImage.gameObject.SetActive(false);
    }

    Collider Vehicle(out GetCar getCar, bool carActive)
    {
        getCar = scene.Add<GetCar>("Truck");
        getCar.Car = scene.Add("Car", getCar.transform);
        getCar.Car.SetActive(carActive);
        Collider body = scene.Add<BoxCollider>("Body", getCar.transform);
        body.tag = "Vehicle";
        return body;
    }

    [Fact]
    public void ATowedVehicleAtTheCraneShowsItsCarAndClearsTheSpot()
    {
        ArrowAndCivilian spot = scene.Add<ArrowAndCivilian>("CraneSpot");
        spot.arrow = scene.Add("Arrow", spot.transform);
        spot.civilian = scene.Add("WaitingCivilian", spot.transform);
        CheckForCrane crane = scene.Add<CheckForCrane>("CraneZone", spot.transform);
        crane.effectAndArrow = scene.Add("EffectAndArrow");
        crane.ParkingPlace = scene.Add("ParkingPlace");
        crane.ParkingPlace.SetActive(false);
        Collider vehicle = Vehicle(out GetCar getCar, false);
        Collider player = scene.Add<BoxCollider>("Player");
        player.tag = "Player";
        scene.Load();
        Host.Frame();

        // While no car has been delivered, the player leaving the crane zone hides the HUD car
        // button. After a delivery the same exit leaves the button as it is.
        crane.gameObject.SendMessage("OnTriggerExit", player);
        Assert.False(scene.hud.carButton.activeSelf);
        // Turning the zone off and on again restarts its timing: the spot's indicator appears
        // between about 4.9 s and 5.1 s later.
        crane.gameObject.SetActive(false);
        crane.gameObject.SetActive(true);
        RunFor(4.9f);
        Assert.False(scene.hud.indicators.ContainsKey(spot.transform));
        RunFor(0.2f);
        Assert.True(scene.hud.indicators.ContainsKey(spot.transform));

        // The towed vehicle reaching the crane starts the fade and shows its Car. It also
        // deactivates the effect, arrow, civilian and spot, removes the spot's indicator and shows
        // the parking place. The fade image is off again within about 0.6 s.
        crane.gameObject.SendMessage("OnTriggerEnter", vehicle);
        Assert.True(fader.fadeImage.gameObject.activeSelf);
        Assert.True(getCar.Car.activeSelf);
        Assert.False(crane.effectAndArrow.activeSelf || spot.gameObject.activeSelf);
        Assert.False(spot.arrow.activeSelf || spot.civilian.activeSelf);
        Assert.False(scene.hud.indicators.ContainsKey(spot.transform));
        Assert.True(crane.ParkingPlace.activeSelf);
        RunFor(0.6f);
        Assert.False(fader.fadeImage.gameObject.activeSelf);

        scene.hud.carButton.SetActive(true);
        crane.gameObject.SendMessage("OnTriggerExit", player);
        Assert.True(scene.hud.carButton.activeSelf);
    }

    [Fact]
    public void AVehicleAtTheTowPointHidesItsCarAndShowsTheTowedOne()
    {
        TowCarHandler towPoint = scene.Add<TowCarHandler>("TowPoint");
        towPoint.RefCar = scene.Add("TowedCar");
        towPoint.RefCar.SetActive(false);
        Collider vehicle = Vehicle(out GetCar getCar, true);
        scene.Load();
        Host.Frame();

        // The tow point does the reverse swap under a fade: the vehicle's Car is hidden and RefCar
        // appears.
        towPoint.gameObject.SendMessage("OnTriggerEnter", vehicle);
        Assert.True(fader.fadeImage.gameObject.activeSelf);
        Assert.False(getCar.Car.activeSelf);
        Assert.True(towPoint.RefCar.activeSelf);
    }

    [Fact]
    public void ATaskHandlerReportsOnceAndNotAtAllWhenUnused()
    {
        TaskHandler key = scene.Add<TaskHandler>("Key");
        key.task = TaskManager.TasksToDo.GetAKey;
        TaskHandler unused = scene.Add<TaskHandler>("Unused");
        unused.task = TaskManager.TasksToDo.GoToBagger;
        unused.isUseThisTask = false;
        scene.Load();
        Host.Frame();

        // The key reports twice and the unused handler once, yet currentTaskId moves only from 0
        // to 1 with no fail. The repeat is ignored, and isUseThisTask false stops the GoToBagger
        // report that would otherwise move it on to 2.
        key.TaskCompleted();
        key.TaskCompleted();
        unused.TaskCompleted();
        Assert.Equal(1, scene.taskManager.currentTaskId);
        Assert.False(scene.hud.gameFailPanel.activeSelf);
    }

    [Fact]
    public void ACrashOnTheDefaultLayerFlashesAndShowsGameOver()
    {
        UIController ui = scene.Add<UIController>("UI");
        ui.gameOverPanel = scene.Add("GameOver");
        ui.gameOverPanel.SetActive(false);
        GameFail car = scene.Add<GameFail>("Car");
        Renderer carRenderer = car.gameObject.AddComponent<Renderer>();
        GameFailVLC van = scene.Add<GameFailVLC>("Van");
        van.gameObject.AddComponent<Renderer>();
        van.illumin = new Material();
        GameObject decoration = scene.Add("Decoration");
        // Layer 8 is not the default layer 0. Hits against it are ignored by both GameFail and
        // GameFailVLC, so no game over appears after 1 s.
        decoration.layer = 8;
        Collision wall = new Collision(scene.Add("Wall"));
        scene.Load();
        Host.Frame();

        car.gameObject.SendMessage("OnCollisionEnter", new Collision(decoration));
        van.gameObject.SendMessage("OnCollisionEnter", new Collision(decoration));
        RunFor(1);
        Assert.False(ui.gameOverPanel.activeSelf);

        // A hit against the wall, which is on the default layer, turns the car red with the
        // self-illuminated shader. The game-over panel appears between about 0.7 s and 0.9 s
        // later.
        car.gameObject.SendMessage("OnCollisionEnter", wall);
        Assert.Equal(Color.red, carRenderer.material.color);
        Assert.Equal("Legacy Shaders/Self-Illumin/Diffuse", carRenderer.material.shader.name);
        RunFor(0.7f);
        Assert.False(ui.gameOverPanel.activeSelf);
        RunFor(0.2f);
        Assert.True(ui.gameOverPanel.activeSelf);

        ui.gameOverPanel.SetActive(false);
        // GameFailVLC puts its illumin material on the renderer instead, and the game-over panel
        // is shown again within about 0.9 s.
        van.gameObject.SendMessage("OnCollisionEnter", wall);
        Assert.Equal(van.illumin, van.GetComponent<Renderer>().material);
        RunFor(0.9f);
        Assert.True(ui.gameOverPanel.activeSelf);
    }
}
