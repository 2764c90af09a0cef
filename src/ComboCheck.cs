/*
 * Tracks a combo count across combo items grouped by the TrackBlock they rest on. Each combo item
 * decrements its block's comboCount, and the count rises whenever that block's CheckCombo passes.
 */
using UnityEngine;

class ComboCheck : TSingleton<ComboCheck>
{
    public TrackBlock CurrentComboBlock { get { return currentComboTrackBlock; } set { currentComboTrackBlock = value; } }
    protected TrackBlock currentComboTrackBlock;

    protected int comboNum = 0;

    public void Check(GeneralItem item)
    {
        if (!item.isCombo) return;

        if (currentComboTrackBlock == null)
        {
            currentComboTrackBlock = item.RelyTrackBlock;
        }

        // On moving to a new block, the count is zeroed only if the block being left did not pass
        // CheckCombo.
        if (item.RelyTrackBlock != currentComboTrackBlock)
        {
            if (!currentComboTrackBlock.CheckCombo()) comboNum = 0;
            currentComboTrackBlock = item.RelyTrackBlock;
        }

        currentComboTrackBlock.comboCount--;
        if (currentComboTrackBlock.CheckCombo())
        {
            comboNum++;
            ShowCombo();
        }
    }

    public void Reset()
    {
        comboNum = 0;
        currentComboTrackBlock = null;
    }

    public void ShowCombo()
    {
    }
}
