using UnityEngine;

/// <summary>
/// On a crane spot: the arrow pointing at it and the civilian waiting there.
/// </summary>
public class ArrowAndCivilian : MonoBehaviour
{
    public GameObject arrow;
    public GameObject civilian;

    public void DisableArrowAndCivilian()
    {
        arrow.SetActive(false);
        civilian.SetActive(false);
    }
}
