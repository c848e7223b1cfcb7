    /*
     * Shuffles the board as a booster. The bottom bar is grayed while the shuffle runs, and the
     * "shake" item is charged once it completes.
     */
    using UnityEngine;
using System.Collections;

public class BoosterShake : MonoBehaviour
{
    public static bool busy = false;
    public virtual void BoosterActivate()
    {
        // busy is static, so a second activation from any instance is ignored until the shuffle
        // ends. It is set in the coroutine's first step, which runs before StartCoroutine returns.
        if (busy)
            return;
        
            StartCoroutine(CreatingBombs());
        GameManager.Instance.BottomBarButtonGrayNow();
        SessionAssistant.main.inShuffleAnim = true;

    }
    protected virtual IEnumerator CreatingBombs()
    {
        busy = true;
        
        // Only link games hold the controller in its shuffle-wait state, and they release it after
        // the shuffle.
        if(GameTypeManager.Instance.isLinkGame())
        ControlAssistant.main.waitingForShuffle = true;
        yield return StartCoroutine(Utils.WaitFor(SessionAssistant.main.CanIWait));
        yield return StartCoroutine(SessionAssistant.main.Shuffle(true));
        BonusManager.TakeItem("shake");
        GameManager.Instance.BottomBarButtonUNGrayNow();
        SessionAssistant.main.inShuffleAnim = false;
        busy = false;
        if (GameTypeManager.Instance.isLinkGame())
            ControlAssistant.main.waitingForShuffle = false;
    }

}
