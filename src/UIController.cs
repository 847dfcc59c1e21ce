/*
 * Shows the game-over panel when showGameOver is called.
 */
using UnityEngine;

public class UIController : MonoBehaviour
{
    public GameObject gameOverPanel;

    public void showGameOver()
    {
        gameOverPanel.SetActive(true);
    }
}
