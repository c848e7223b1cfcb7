/*
 * Plays one of two Animator states on this Image every 2 to 10 seconds, each time with a randomly
 * chosen sprite. The next wait starts only when AnimationEnded is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class LevelSelectorAnimation : MonoBehaviour
{

    public Sprite[] Images;
    public Animator anim;
    void Awake()
    {
        // The Animator stays disabled until playAnim fires, so it shows nothing during the wait.
        anim = GetComponent<Animator>();
        anim.enabled = false;
        // On first activation Awake and OnEnable both run this code. Stopping coroutines here
        // cancels the first timer, so only one runs.
        StopAllCoroutines();
        StartCoroutine(playAnim(UnityEngine.Random.Range(2f, 10f)));
    }
    void OnEnable()
    {
        // Disabling the object stops its coroutines, so re-enabling it restarts the timer here.
        Awake();
    }
    void Start()
    {
        GetComponent<Image>().sprite = Images[UnityEngine.Random.Range(0, Images.Length)];
    }
   

    public void AnimationEnded()
    {
        StartCoroutine(playAnim(UnityEngine.Random.Range(2f, 10f)));
    }

    string[] anims = new string[] {"BlobBehindCrate", "BlobBehindPlant"};
    /// <summary>
    /// The float Range includes both ends, while the int Range excludes Length, so every sprite and
    /// state can be picked.
    /// </summary>
    private IEnumerator playAnim(float waitForSeconds)
    {
        yield return new WaitForSeconds(waitForSeconds);
        anim.enabled = true;
         GetComponent<Image>().sprite = Images[UnityEngine.Random.Range(0, Images.Length)];
         anim.Play(anims[UnityEngine.Random.Range(0, anims.Length)]);
    }
}
