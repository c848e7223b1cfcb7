    /*
     * Removes one tapped chip from the board. While this component is enabled, normal board input
     * is off. Once the session allows waiting, taps are polled each frame. The first chip hit has
     * the blocks and jelly under its slot crushed, costs one "cut" item, falls off-screen for
     * about a second and is destroyed. The GameUI page is shown after that.
     */
    using UnityEngine;
using System.Collections;

public class BoosterCut : MonoBehaviour {

    protected virtual void OnEnable()
    {
        // Board input stays off for as long as the booster is active, and OnDisable restores it.
        TurnController(false);
        StartCoroutine(Cut());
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
    protected virtual IEnumerator Cut()
    {
        yield return StartCoroutine(Utils.WaitFor(SessionAssistant.main.CanIWait));
        // Kept across frames and replaced only when a new press or touch end arrives.
        Chip targetChip = null;
        while (true)
        {
            if (Input.GetMouseButtonDown(0) || Input.touchCount > 0 && Input.GetTouch(0).phase==TouchPhase.Ended)
                targetChip = ControlAssistant.main.GetChipFromTouch();
            if (targetChip!=null)
            {
                AudioAssistant.Shot("fruitOut");
                Slot slot = targetChip.parentSlot.slot;
                FieldAssistant.main.BlockCrush(slot.x, slot.y);
                FieldAssistant.main.JellyCrush(slot.x, slot.y);    
                BonusManager.TakeItem("cut");
                SessionAssistant.main.EventCounter();
                SessionAssistant.main.animate++;
                // Each frame the chip drifts by impuls and falls at a speed that grows 20 units
                // per second. With impuls.y at 5 it stops rising near 0.25 s, and velocity ends
                // near 20, under the cap of 40.
                float t = 1;
                float velocity = 0;
                Vector3 impuls = new Vector3(Random.Range(-3f, 3f), Random.Range(1f, 5f), 0);
                SpriteRenderer sprite = targetChip.gameObject.GetComponent<SpriteRenderer>();
                sprite.sortingLayerName = "Foreground";
                while (t > 0)
                {
                    t -= Time.deltaTime;
                    velocity += Time.deltaTime * 20;
                    velocity = Mathf.Min(velocity, 40);
                    targetChip.transform.position += impuls * Time.deltaTime; 
                    targetChip.transform.position -= Vector3.up * Time.deltaTime*velocity;
                    yield return 0;
                }
                SessionAssistant.main.animate--;
                // id indexes countOfEachTargetCount, so chips with a negative id skip the goal
                // update.
                if (targetChip.id >= 0)
                    SessionAssistant.main.countOfEachTargetCount[targetChip.id]--;
                if (targetChip.GetComponent<SugarChip>())
                    SessionAssistant.main.targetSugarDropsCount--;
                Destroy(targetChip.gameObject);
                break;
            }
            yield return 0;
        }
        UIServerNix.main.ShowPage("GameUI");
    }

}
