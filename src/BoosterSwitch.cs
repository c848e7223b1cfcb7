    /*
     * Swaps two tiles as a booster. The counts of events and moves are saved up front, and
     * forceSwap stays on until both counts change. In IsSame games the booster picks both chips
     * from taps and swaps them itself; otherwise it waits for the player's own swap. Afterwards it
     * adds a move, charges one "switch" item and shows the GameUI page.
     */
    using UnityEngine;
using System.Collections;

public class BoosterSwitch : MonoBehaviour {

    protected virtual void OnEnable()
    {
        StartCoroutine(Switch());
    }
    protected virtual void OnDisable()
    {
        // Clears both flags even if the booster is left before a swap completes.
        ControlAssistant.main.waitingforbonustap = false;
        AnimationAssistant.main.forceSwap = false;
    }
    protected virtual IEnumerator Switch()
    {
        yield return StartCoroutine(Utils.WaitFor(SessionAssistant.main.CanIWait));
        int currentEventCount = SessionAssistant.main.eventCount;
        int currentMovesCount = SessionAssistant.main.movesCount;
        AnimationAssistant.main.forceSwap = true;
        if (GameTypeManager.Instance.IsSame)
        {
            ControlAssistant.main.waitingforbonustap = true;
            Chip targetChipA = null;
            Chip targetChipB = null;
            while (targetChipA == null)
            {
                if (Input.GetMouseButtonDown(0) || Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended )
                    targetChipA = ControlAssistant.main.GetChipFromTouch();
                if (targetChipA != null)
                {
                    // Chips with id -1, or whose slot holds a Branch, are rejected, and the wait
                    // for a tap continues.
                    if (targetChipA.id == -1 || targetChipA.parentSlot.GetComponentInChildren<Branch>())
                        targetChipA = null;
                   
                }
                yield return 1;
            }
                
            // B must be a different valid chip. A's scale is reset to one on every frame of this
            // wait.
            while (targetChipB == null || targetChipB == targetChipA)
            {
                targetChipA.transform.localScale = Vector3.one;

                if (Input.GetMouseButtonDown(0) || Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended)
                    targetChipB = ControlAssistant.main.GetChipFromTouch();
                if (targetChipB!=null)
                {
                    if (targetChipB.id == -1 || targetChipB.parentSlot.GetComponentInChildren<Branch>())
                        targetChipB = null;
                   
                   
                }
                yield return 1;
            }

                AnimationAssistant.main.SwapTwoItem(targetChipB, targetChipA);

            Weed.lastSwapWithCrush = SessionAssistant.main.eventCount;
            // The loop ends only when both counts have moved. With a saved 12 events and 5 moves,
            // reaching 13 events while moves stay at 5 keeps it waiting.
            while (currentEventCount == SessionAssistant.main.eventCount || currentMovesCount == SessionAssistant.main.movesCount)
            {
                yield return 0;
            }
            ControlAssistant.main.waitingforbonustap = false;
        }
        else
        {
            while (currentEventCount == SessionAssistant.main.eventCount || currentMovesCount == SessionAssistant.main.movesCount)
            {
                yield return 0;
            }
        }
       

        AnimationAssistant.main.forceSwap = false;
        SessionAssistant.main.movesCount++;
        BonusManager.TakeItem("switch");
        UIServerNix.main.ShowPage("GameUI");
    }
}
