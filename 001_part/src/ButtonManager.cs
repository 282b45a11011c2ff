/*
 * Unity component whose PlayManager starts a coroutine that waits one second, then loads the "Play
 * Mode" scene; Retry resets Time.timeScale to 1.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;
using Attribute = System.Attribute;

[Serializable]
public class ButtonManager : MonoBehaviour
{
    public ButtonManager()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void PlayManager() => StartCoroutine(LoadPlayScene());

    public virtual IEnumerator LoadPlayScene()
    {
        // WaitForSeconds counts scaled time, so this delay stretches while timeScale is below 1.
        yield return new WaitForSeconds(1f);
        Application.LoadLevel("Play Mode");
    }

    public virtual void Update()
    {
    }

    public virtual void Retry() => Time.timeScale = 1f;

    public virtual void Main()
    {
    }
}
