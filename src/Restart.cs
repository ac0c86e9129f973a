/*
 * Reloads the scene at build index 0 when RestartTheGame is called.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;

public class Restart : MonoBehaviour
{
   public void RestartTheGame()
    {
        SceneManager.LoadScene(0);

    }

}
