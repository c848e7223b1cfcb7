/*
 * This component is a chip that clears its own column when destroyed. It crushes the blocks, jelly
 * and chips in every other row, then its own cell. A passed bomb instead falls off screen like a
 * plain chip. CutChipFunction sweeps the column without removing the bomb. The matching property
 * keeps the shared SessionAssistant count raised while the blast runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Chip))]
public class VerticalBomb : MonoBehaviour
{
    private Chip chip;
    private int birth;
    private bool mMatching;
    private bool isBombPassed = false;
	

	/// <summary>
	/// The shared counter changes only when the value changes, so repeated sets cannot unbalance
	/// it. OnDestroy resets it so a bomb removed mid-blast releases its count.
	/// </summary>
	private bool matching
    {
        get
        {
            return mMatching;
        }
        set
        {
            if (value == mMatching)
                return;

            mMatching = value;

            if (mMatching)
                ++SessionAssistant.main.matching;
            else
                --SessionAssistant.main.matching;
        }
    }

    void OnDestroy()
    {
        matching = false;
    }

    void Awake()
    {
        chip = GetComponent<Chip>();
        chip.chipType = "VerticalBomb";

        birth = SessionAssistant.main.eventCount;

        AudioAssistant.Shot("CreateCrossBomb");
    }

    IEnumerator DestroyChipFunction()
    {
        // A destroy request in the same event that created the bomb is cancelled and the destroing
        // flag is cleared.
        if (birth == SessionAssistant.main.eventCount)
        {
            chip.destroing = false;
            yield break;
        }

        matching = true;

        if (!isBombPassed)
        {
            GetComponent<Animation>().Play("VerticalBump");
            AudioAssistant.Shot("CrossBombCrush");
        }
        else
        {
            AudioAssistant.Shot("ChipCrush");
        }

        // The coordinates are read before ParentRemove detaches the chip and are used for the rest
        // of the coroutine.
        int sx = chip.parentSlot.slot.x;
        int sy = chip.parentSlot.slot.y;

        chip.ParentRemove();

        yield return new WaitForSeconds(0.3f);

        int height = FieldAssistant.main.field.height;

        FieldAssistant.main.JellyCrush(sx, sy);

        if (!isBombPassed)
        {
            if (GameTypeManager.Instance.isLinkGame())
            {
                chip.SetScore(2);
            }

            // The loop skips the bomb's own row. For a height of 9 with sy at 4, it hits rows 0 to
            // 3 and 5 to 8, eight cells in all.
            for (int y = 0; y < height; ++y)
            {
                if (y == sy)
                    continue;

                Slot s = FieldAssistant.main.GetSlot(sx, y);

                FieldAssistant.main.BlockCrush(sx, y, false);
                FieldAssistant.main.JellyCrush(sx, y);
                if (s && s.GetChip())
                {
                    s.GetChip().SetScore(2);
                    s.GetChip().DestroyChip();
                }
            }

            AnimationAssistant.main.Explode(transform.position, 5, 10);
            yield return new WaitForSeconds(0.1f);
            // Matching is released after 0.1 seconds, before the wait for the animation to finish.
            matching = false;
            while (GetComponent<Animation>().isPlaying)
                yield return 0;
            Destroy(gameObject);

            // The bomb's own cell is crushed only after the bomb object is destroyed.
            FieldAssistant.main.BlockCrush(sx, sy, false);
            FieldAssistant.main.JellyCrush(sx, sy);
        }
        else
        {
            matching = false;
            // The passed chip gets a random fling plus its leftover impulse. Gravity builds at 20
            // per second up to 40. Motion scales with the growing localScale until y falls below
            // -10.
            float velocity = 0;
            Vector3 impuls = new Vector3(UnityEngine.Random.Range(-3.0f, 3.0f), UnityEngine.Random.Range(1.0f, 5.0f), 0);
            impuls += chip.impulse;
            chip.impulse = Vector3.zero;
            SpriteRenderer sprite = GetComponent<SpriteRenderer>();
            sprite.sortingLayerName = "Foreground";

            float rotationSpeed = UnityEngine.Random.Range(-720f, 720f);
            float growSpeed = UnityEngine.Random.Range(0.2f, 0.8f);
            while (transform.position.y > -10)
            {
                velocity += Time.deltaTime * 20;
                velocity = Mathf.Min(velocity, 40);
                transform.position += impuls * Time.deltaTime * transform.localScale.x;
                transform.position -= Vector3.up * Time.deltaTime * velocity * transform.localScale.x;
                transform.Rotate(0, 0, rotationSpeed * Time.deltaTime);
                transform.localScale += Vector3.one * growSpeed * Time.deltaTime;
                yield return 0;
            }
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// This repeats the unpassed column sweep at score 1, without the matching count, and without
    /// removing the bomb or crushing its own cell.
    /// </summary>
    IEnumerator CutChipFunction()
    {
        GetComponent<Animation>().Play("VerticalBump");
        AudioAssistant.Shot("CrossBombCrush");

        int height = FieldAssistant.main.field.height;
        int sx = chip.parentSlot.slot.x;
        int sy = chip.parentSlot.slot.y;
        for (int y = 0; y < height; ++y)
        {
            if (y == sy)
                continue;

            Slot s = FieldAssistant.main.GetSlot(sx, y);

            FieldAssistant.main.BlockCrush(sx, y, false);
            FieldAssistant.main.JellyCrush(sx, y);
            if (s && s.GetChip())
            {
                s.GetChip().SetScore(1);
                s.GetChip().DestroyChip();
            }
        }

        AnimationAssistant.main.Explode(transform.position, 5, 10);
        yield return new WaitForSeconds(0.1f);

    }

    /// <summary>
    /// PassTheBomb does nothing if the bomb is already passed. Otherwise it hides every child
    /// object and sends later destruction down the falling path; UnPassTheBomb undoes it.
    /// </summary>
    public void PassTheBomb()
    {
        if (isBombPassed)
            return;
        isBombPassed = true;
        for (int i = 0; i < transform.childCount; ++i)
            transform.GetChild(i).gameObject.SetActive(false);
    }
    public void UnPassTheBomb()
    {
        if (!isBombPassed)
            return;
        isBombPassed = false;
        for (int i = 0; i < transform.childCount; ++i)
            transform.GetChild(i).gameObject.SetActive(true);
    }

}
