using System.Linq;
using UnityEngine;
using UnityEngine.Analytics.Experimental.Tracker;
using UnityEngine.UI;
using Xunit;

public class HelperTests : SceneTest
{
    static GameObject Inactive(string name)
    {
        GameObject obj = new GameObject(name);
        obj.SetActive(false);
        return obj;
    }

    [Fact]
    public void LevelSelectionShowsTheNextLevelAndStepsWithinOneToFifteen()
    {
        // With 13 levels cleared, the selection is expected to open on Level14, the one after the
        // last cleared, and to show it as 14 out of the 15 levels.
        PlayerPrefs.SetInt("LevelsCleared", 13);
        LevelSelectionController selection = Inactive("LevelSelection").AddComponent<LevelSelectionController>();
        selection.levels = Enumerable.Range(1, 15).Select(i => new GameObject("Level" + i)).ToArray();
        selection.LevelText = new GameObject("LevelText").AddComponent<Text>();
        selection.gameObject.SetActive(true);
        string[] shown() => selection.levels.Where(l => l.activeSelf).Select(l => l.name).ToArray();
        Assert.Equal(new[] { "Level14" }, shown());
        Assert.Equal("14/15", selection.LevelText.text);

        selection.Next();
        // The second Next starts from Level15, the last level, and is expected to stay there
        // rather than wrap round to Level1.
        selection.Next();
        Assert.Equal(new[] { "Level15" }, shown());
        Assert.Equal("15/15", selection.LevelText.text);
        // Fourteen Back presses take Level15 down to Level1. The fifteenth must leave it there.
        for (int i = 0; i < 15; i++)
        {
            selection.Back();
        }
        Assert.Equal(new[] { "Level1" }, shown());
        Assert.Equal("1/15", selection.LevelText.text);
        // After holding at the bottom, one Next must reach Level2, so pressing Back past Level1
        // leaves no hidden offset.
        selection.Next();
        Assert.Equal(new[] { "Level2" }, shown());
    }

    [Fact]
    public void MouseLookTurnsTheChosenAxesAndHoldsThePitch()
    {
        MouseLook both = Inactive("Camera").AddComponent<MouseLook>();
        // The Rigidbody is added while the object is still inactive, so it is already in place
        // when MouseLook wakes.
        Rigidbody body = both.gameObject.AddComponent<Rigidbody>();
        both.gameObject.SetActive(true);
        MouseLook yawOnly = new GameObject("Yaw").AddComponent<MouseLook>();
        yawOnly.axes = MouseLook.RotationAxes.MouseX;
        MouseLook pitchOnly = new GameObject("Pitch").AddComponent<MouseLook>();
        pitchOnly.axes = MouseLook.RotationAxes.MouseY;
        Input.SetAxis("Mouse X", 1);
        Input.SetAxis("Mouse Y", 1);
        Host.Frame();
        Host.Frame();

        Assert.True(body.freezeRotation);
        // With both axes at 1 for two frames, each frame turns 15 degrees: yaw reaches 30, and
        // pitch goes the other way to -30. The Euler read-back gives that as 330.
        Assert.Equal(30, both.transform.localEulerAngles.y, 2);
        Assert.Equal(330, both.transform.localEulerAngles.x, 2);
        Assert.Equal(30, yawOnly.transform.localEulerAngles.y, 2);
        Assert.Equal(0, yawOnly.transform.localEulerAngles.x, 2);
        Assert.Equal(330, pitchOnly.transform.localEulerAngles.x, 2);
        Assert.Equal(0, pitchOnly.transform.localEulerAngles.y, 2);

        Input.SetAxis("Mouse X", 0);
        Input.SetAxis("Mouse Y", -1);
        // Ten frames at Mouse Y -1 would take the pitch from -30 to -30 + 10 × 15 = 120. The
        // assertion expects it held at 60, with the yaw untouched.
        for (int i = 0; i < 10; i++)
        {
            Host.Frame();
        }
        Assert.Equal(60, both.transform.localEulerAngles.x, 2);
        Assert.Equal(30, both.transform.localEulerAngles.y, 2);
    }

    [Fact]
    public void RotateObjectTurnsByItsVectorEachFrame()
    {
        RotateObject spinner = new GameObject("Coin").AddComponent<RotateObject>();
        spinner.rotateVector = new Vector3(0, 5, 0);
        Host.Frame();
        Host.Frame();
        Host.Frame();
        // 5 degrees a frame for three frames gives 15 about the y axis.
        Assert.Equal(15, spinner.transform.localEulerAngles.y, 3);
    }

    [Fact]
    public void ReloadKeysLoadTheirLevelsOneAFrame()
    {
        new GameObject("Debug").AddComponent<ReloadLvl>();
        string[] keys = { "0", "9", "8", "7", "6", "5" };
        // keys[level] loads that level: "0" gives 0, "9" gives 1, down to "5" for 5. Going from 5
        // down to 0, every frame must change the loaded level.
        for (int level = keys.Length - 1; level >= 0; level--)
        {
            Input.SetKeyDown(keys[level]);
            Host.Frame();
            Assert.Equal(level, Application.loadedLevel);
        }
        // With "5" and "9" both down in one frame, level 1, the one for "9", is expected to end up
        // loaded. The frame after that must leave it loaded.
        Input.SetKeyDown("5");
        Input.SetKeyDown("9");
        Host.Frame();
        Assert.Equal(1, Application.loadedLevel);
        Host.Frame();
        Assert.Equal(1, Application.loadedLevel);
    }

    /// <summary>
    /// target stays null for static values, which read only m_Value.
    /// </summary>
    static ValueProperty Value(ValueProperty.PropertyType type, string valueType, string value, TrackableField target = null)
    {
        ValueProperty property = new ValueProperty { valueType = valueType };
        Wire(property, "m_PropertyType", type);
        Wire(property, "m_Value", value);
        Wire(property, "m_Target", target);
        return property;
    }

    [Fact]
    public void AnalyticsParametersReadTrimmedStaticAndLiveDynamicValues()
    {
        // Both the parameter's name and its static value are expected with their surrounding
        // spaces trimmed.
        AnalyticsEventParam parameter = new AnalyticsEventParam("  score ");
        Wire(parameter, "m_Value", Value(ValueProperty.PropertyType.Static, "System.String", " 42  "));
        Assert.Equal("score", parameter.name);
        Assert.Equal("42", parameter.value);

        GameObject player = new GameObject("Player");
        TrackableField field = new TrackableField(typeof(float));
        Wire(field, "m_Target", player);
        Wire(field, "m_Path", "transform.position.x");
        // The dynamic value reads the path transform.position.x on its target each time it is
        // asked. So moving the player from 2.5 to 7 changes the text it gives, and the float 7
        // reads as "7".
        ValueProperty dynamic = Value(ValueProperty.PropertyType.Dynamic, "System.Single", "", field);
        player.transform.position = new Vector3(2.5f, 0, 0);
        Assert.Equal("2.5", dynamic.propertyValue);
        player.transform.position = new Vector3(7, 0, 0);
        Assert.Equal("7", dynamic.propertyValue);
        Assert.True(dynamic.IsValid());
        Wire(field, "m_Target", null);
        Assert.False(dynamic.IsValid());

        // An empty value fails only for the System.String type here: an empty System.Int32 still
        // passes. A Disabled property fails even with a value.
        Assert.False(Value(ValueProperty.PropertyType.Static, "System.String", "").IsValid());
        Assert.True(Value(ValueProperty.PropertyType.Static, "System.String", "x").IsValid());
        Assert.True(Value(ValueProperty.PropertyType.Static, "System.Int32", "").IsValid());
        Assert.False(Value(ValueProperty.PropertyType.Disabled, "System.String", "x").IsValid());
    }
}
