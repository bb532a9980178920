/*
 * Binds the UI before starting the game coroutine, since card moves repaint it.
 */
using UnityEngine;

public class Main : MonoBehaviour
{
    private void Awake()
    {
        UIManager.Init();
        StartCoroutine(CardManager.Init());
    }

}
