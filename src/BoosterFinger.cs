    /*
     * Turns one tapped simple chip into a SimpleBomb powerup. Board input is disabled while the
     * component is enabled. The tap loop runs only once the session allows waiting, and the
     * "finger" item is charged only after a bomb is placed.
     */
    using UnityEngine;
using System.Collections;

public class BoosterFinger : MonoBehaviour
{

    protected virtual void OnEnable()
    {
        TurnController(false);
        StartCoroutine(Finger());
    }
    protected virtual void OnDisable()
    {
        TurnController(true);
    }
    protected virtual void TurnController(bool b)
    {
        if (ControlAssistant.main == null)
            return;
        ControlAssistant.main.enabled = b;
    }
    protected virtual IEnumerator Finger()
    {
        yield return StartCoroutine(Utils.WaitFor(SessionAssistant.main.CanIWait));
        Chip targetChip = null;
        while (true)
        {
            if (Input.GetMouseButtonDown(0) || Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended)
                targetChip = ControlAssistant.main.GetChipFromTouch();
            // A tap on a chip without SimpleChip does not end the loop, so the booster keeps
            // waiting for a valid target.
            if (targetChip != null && targetChip.gameObject.GetComponent<SimpleChip>()!=null)
            {
                Slot slot = targetChip.parentSlot.slot;
                FieldAssistant.main.AddPowerup(slot.x, slot.y, Powerup.SimpleBomb);
                SessionAssistant.main.EventCounter();
                break;
            }
            yield return 0;
        }
        BonusManager.TakeItem("finger");
        UIServerNix.main.ShowPage("GameUI");
    }

}
