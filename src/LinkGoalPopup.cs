/*
 * This pre-level goal popup lets the player pick at most one of three boosters. The buttons call
 * ActiveBooster, which toggles the shared flags on VALUESMANAGER and mirrors them in check marks.
 * When the popup closes, OnDisable reads the flags, takes one item from BonusManager, applies the
 * effect and records it in the used flags. OnEnable clears any earlier choice and hides the
 * booster row during a tutorial.
 */
using UnityEngine;
using UnityEngine.UI;

public class LinkGoalPopup : GoalPopup
{
    public Sprite state_Selected;
    public Sprite state_Unselected;

    public Button btn_Move;
    public Button btn_Color;
    public Button btn_Bomb;
    /// <summary>
    /// These check images are shown or hidden at the end of ActiveBooster to match the three
    /// activation flags.
    /// </summary>
    public Image btn_MoveOk;
    public Image btn_ColorOk;
    public Image btn_BombOk;

    public GameObject boosters;

    protected override void OnEnable()
    {
        base.OnEnable();
        // Passing 0 clears all three flags and hides the marks, so a reopened popup starts with
        // nothing selected.
        ActiveBooster(0);
        if (TutorialManager.Instance.HasTuto())
        {
            boosters.gameObject.SetActive(false);
        }
        else
        {
            boosters.gameObject.SetActive(true);
        }
    }

    void OnDisable()
    {
        // The used flags are cleared first so they only describe the booster applied by this
        // closing.
        VALUESMANAGER.Instance.usedBombBoost = false;
        VALUESMANAGER.Instance.usedColorBoost = false;
        VALUESMANAGER.Instance.usedMoveBoost = false;

        // The else-if chain applies at most one booster. The move booster costs one item and adds
        // five moves.
        if (VALUESMANAGER.Instance.MoveBoostActivated)
        {
            BonusManager.TakeItem("boostermove", 1);
            SessionAssistant.main.movesCount += 5;
            VALUESMANAGER.Instance.MoveBoostActivated = false;
            VALUESMANAGER.Instance.usedMoveBoost = true;
        }
        else if (VALUESMANAGER.Instance.ColorBoostActivated)
        {
            BonusManager.TakeItem("boostercolor", 1);
            // The colour count is lowered before the removal call, which works from the new count;
            // for example, 6 drops to 5.
            FieldAssistant.main.field.chipCount--;
            FieldAssistant.main.RemoveChipsAboveChipCount();
            VALUESMANAGER.Instance.usedColorBoost = true;
        }
        else if (VALUESMANAGER.Instance.MadBomberActivated)
        {
            BonusManager.TakeItem("boosterbomb", 1);
            // The bomb booster adds two powerups. Random.Range(0, 9) yields 0 to 8, giving a
            // SimpleBomb 4 times in 9, a CrossBomb 3 in 9 and a ColorBomb 2 in 9, with every value
            // covered.
            for (int i = 0; i < 2; ++i)
            {
                var bomb_type = Random.Range(0, 9);
                if (bomb_type == 0 || bomb_type == 1 || bomb_type == 2 || bomb_type == 3)
                {
                    FieldAssistant.main.AddPowerup(Powerup.SimpleBomb);
                }
                else if (bomb_type == 4 || bomb_type == 5 || bomb_type == 6)
                {
                    FieldAssistant.main.AddPowerup(Powerup.CrossBomb);
                }
                else if (bomb_type == 7 || bomb_type == 8)
                {
                    FieldAssistant.main.AddPowerup(Powerup.ColorBomb);
                }
                VALUESMANAGER.Instance.MadBomberActivated = false;
                VALUESMANAGER.Instance.usedBombBoost = true;
            }
        }

        // During a tutorial, closing the popup hands control on to the tutorial popup and the chip
        // hiding.
        if (TutorialManager.Instance.HasTuto())
        {

            TutorialManager.Instance.SetTutoPopup();
            TutorialManager.Instance.hideUnavailableChips();
        }
    }



    /// <summary>
    /// Code 0 clears all flags; 1, 2 and 3 toggle the move, colour and bomb boosters and clear the
    /// other two. Any other value changes nothing but still refreshes the marks.
    /// </summary>
    public void ActiveBooster(int booster)
    {
        switch (booster)
        {
            case 0:
                {
                    VALUESMANAGER.Instance.MoveBoostActivated = false;
                    VALUESMANAGER.Instance.ColorBoostActivated = false;
                    VALUESMANAGER.Instance.MadBomberActivated = false;
                    break;
                }
            case 1:
                {
                    // With no items left, the shop page opens and the method returns before the
                    // flags or marks change.
                    if (BonusManager.GetItemBalance("boostermove") <= 0)
                    {
                        UIServerNix.main.ShowPage("Shop", "GoalPopupBooster");
                        return;
                    }
                    else
                    {
                        // The sound is picked from the state before the toggle: selecting plays
                        // one sound, deselecting the other.
                        if (!VALUESMANAGER.Instance.MoveBoostActivated)
                        {
                            AudioAssistant.Shot("boosterSelected");
                        }
                        else
                        {
                            AudioAssistant.Shot("removeBooster");
                        }
                        VALUESMANAGER.Instance.MoveBoostActivated = !VALUESMANAGER.Instance.MoveBoostActivated;
                        VALUESMANAGER.Instance.ColorBoostActivated = false;
                        VALUESMANAGER.Instance.MadBomberActivated = false;
                    }
                    break;
                }
            case 2:
                {
                    if (BonusManager.GetItemBalance("boostercolor") <= 0)
                    {
                        UIServerNix.main.ShowPage("Shop", "GoalPopupBooster");
                        return;
                    }
                    else
                    {
                        if (!VALUESMANAGER.Instance.ColorBoostActivated)
                        {
                            AudioAssistant.Shot("boosterSelected");
                        }
                        else
                        {
                            AudioAssistant.Shot("removeBooster");
                        }
                        VALUESMANAGER.Instance.ColorBoostActivated = !VALUESMANAGER.Instance.ColorBoostActivated;
                        VALUESMANAGER.Instance.MoveBoostActivated = false;
                        VALUESMANAGER.Instance.MadBomberActivated = false;
                    }
                    break;
                }
            case 3:
                {
                    if (BonusManager.GetItemBalance("boosterbomb") <= 0)
                    {
                        UIServerNix.main.ShowPage("Shop", "GoalPopupBooster");
                        return;
                    }
                    else
                    {
                        if (!VALUESMANAGER.Instance.MadBomberActivated)
                        {
                            AudioAssistant.Shot("boosterSelected");
                        }
                        else
                        {
                            AudioAssistant.Shot("removeBooster");
                        }
                        VALUESMANAGER.Instance.MadBomberActivated = !VALUESMANAGER.Instance.MadBomberActivated;
                        VALUESMANAGER.Instance.MoveBoostActivated = false;
                        VALUESMANAGER.Instance.ColorBoostActivated = false;
                    }
                    break;
                }
        }

        // The marks are refreshed on every call that does not divert to the shop.
        btn_MoveOk.gameObject.SetActive(VALUESMANAGER.Instance.MoveBoostActivated);
        btn_ColorOk.gameObject.SetActive(VALUESMANAGER.Instance.ColorBoostActivated);
        btn_BombOk.gameObject.SetActive(VALUESMANAGER.Instance.MadBomberActivated);
    }

}
