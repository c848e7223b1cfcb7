/*
 * Each frame, while the bot is inactive, this branch fades its sprite back to white. Under the
 * Easter skin it stays in scale with the chip in its slot. After a push it springs back to its
 * parent slot.
 */
using UnityEngine;

public class LinkBranch : Branch
{
    /// <summary>
    /// Branch-to-chip scale ratio, where zero means not yet measured. For example, with a branch at
    /// 0.5 and a chip at 1.0 the ratio is 0.5, so a chip grown to 1.2 gives a branch of 0.6.
    /// </summary>
    float ratio;

    public LinkBranch()
    {
    }

    protected override void Update()
    {
        if (BadAssBot.ins.isBotActive == false)
        {
            if (GetComponent<SpriteRenderer>().color != Color.white)
            {
                // Each frame covers 30% of the remaining gap, so the fade has no fixed duration
                // and depends on frame rate.
                GetComponent<SpriteRenderer>().color = Color.Lerp(GetComponent<SpriteRenderer>().color, Color.white, 0.3f);
            }
            if (GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Easter)
            {
                if (slot.GetChip() != null && ratio == 0)
                {
                    ratio = transform.localScale.x / slot.GetChip().transform.localScale.x;

                }
                else
                if (slot.GetChip() != null && ratio != 0)
                {
                    transform.localScale = new Vector3(slot.GetChip().transform.localScale.x * ratio, slot.GetChip().transform.localScale.y * ratio, 1);
                }
            }
            if (impulse != Vector3.zero)
            {
                // A z of -1 in impulsParent means no target; the first moving frame captures the
                // parent slot's position.
                if (parentSlot || (impulsParent.z != -1))
                {
                    if (impulsParent.z == -1)
                    {
                        if (!parentSlot)
                        {
                            impulse = Vector3.zero;
                            return;
                        }
                        move = true;
                        impulsParent = parentSlot.transform.position;
                    }
                    transform.position += impulse * Time.deltaTime;
                    transform.position += (impulsParent - transform.position) * Time.deltaTime;
                    impulse -= impulse * Time.deltaTime;
                    // The pull toward the target is fed back into the impulse and then damped by 6
                    // per second, giving a decaying spring.
                    impulse -= (transform.position - impulsParent);
                    impulse = impulse * (1.0f - 6.0f * Time.deltaTime);
                    // The branch snaps home once it is both close and slow, and z is reset to -1
                    // so the next push captures a fresh target.
                    if (((transform.position - impulsParent).magnitude < 2.0f * Time.deltaTime) && (impulse.magnitude < 2.0f))
                    {
                        impulse = Vector3.zero;
                        transform.position = impulsParent;
                        impulsParent.z = -1;
                        move = false;
                    }

                }
            }
        }
    }
}
