/*
 * Starts an asynchronous scene load on click if a level name is set. If a LoadingScreen exists, it
 * also starts that screen's dot animation and waits on the load.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("NGUI/Examples/Load Level On Click Async")]
public class LoadLevelOnClickAsync : MonoBehaviour
{
    public string levelName;

    void OnClick()
    {
        if (!string.IsNullOrEmpty(levelName))
        {
            StartCoroutine(LoadNewLevel());
        }
    }

    IEnumerator LoadNewLevel()
    {
        AsyncOperation async = Application.LoadLevelAsync(levelName);

        if (LoadingScreen.Instance)
        {
            StartCoroutine (LoadingScreen.Instance.LabelUpdate());
            yield return async;
        }
    }
}
