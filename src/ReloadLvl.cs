/*
 * Scene shortcut keys: 0 loads build index 0, and 9 down to 5 load indexes 1 to 5.
 */
using UnityEngine;

public class ReloadLvl : MonoBehaviour
{
    private void Update()
    {
        // Only the first pressed key in the chain is handled each frame.
        if (Input.GetKeyDown("0"))
        {
            Application.LoadLevel(0);
        }
        else if (Input.GetKeyDown("9"))
        {
            Application.LoadLevel(1);
        }
        else if (Input.GetKeyDown("8"))
        {
            Application.LoadLevel(2);
        }
        else if (Input.GetKeyDown("7"))
        {
            Application.LoadLevel(3);
        }
        else if (Input.GetKeyDown("6"))
        {
            Application.LoadLevel(4);
        }
        else if (Input.GetKeyDown("5"))
        {
            Application.LoadLevel(5);
        }
    }
}
