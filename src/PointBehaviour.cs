using UnityEngine;

/// <summary>
/// Data on a point civilians walk to: how long they stay, whether they take its rotation, and for a
/// shop front the shop it belongs to.
/// </summary>
public class PointBehaviour : MonoBehaviour
{
    public bool isChangeRotation;
    public float stopTime = 5;
    public int shopNumber;
}
