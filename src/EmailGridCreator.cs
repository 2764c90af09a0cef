/*
 * Fills the mail list from `EmailManager` after a 0.2 s coroutine delay. Existing rows are reused
 * by index, new rows are cloned from the template, and each row is named "mail" plus its index.
 * Every row fades in with a `TweenAlpha` whose delay grows by 0.1 s per row, and gets a temporary
 * `UIPanel` at depth 5 for the fade. Each tween's finish calls `removeUIPanel`, which strips those
 * panels in list order using `curRemoveUIPanelIndex`; `CreateGrids` resets that counter before
 * each rebuild.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Config;
using UnityEngine;

internal class EmailGridCreator : BaseGridCreator
{

    int curRemoveUIPanelIndex = 0;

    // Use this for initialization
    public EmailGridCreator()
    {
    }

    public override void CreateGrids()
    {
        curRemoveUIPanelIndex = 0;
        base.CreateGrids();
        StartCoroutine(loadGrids());
    }

    IEnumerator loadGrids()
    {
        // The list is read only after this delay, not at the moment `CreateGrids` is called.
        yield return new WaitForSeconds(0.2f);

        List<MailDetail> emailInfo_list = TSingleton<EmailManager>.Instance.getEmailInfoList();

        List<BaseGrid> oldEmailGrid_list = GetList();

        int newCount = 0;

        int newEmailcount = emailInfo_list.Count;

        for (int i = 0; i < newEmailcount; i++)
        {
            BaseGrid emailBaseGrid;
            if (i < oldEmailGrid_list.Count)
            {
                emailBaseGrid = oldEmailGrid_list[i];
            }
            else
            {
                emailBaseGrid = NGUITools.AddChild(gameObject, templatePrefab).GetComponent<BaseGrid>();
                AddGrid(emailBaseGrid);
            }
            emailBaseGrid.name = "mail" + i.ToString();
            // `newCount` equals the row index, so row 3 starts fading after 0.3 s.
            AddUIPanelAndSetTweenAlpha(emailBaseGrid.gameObject, newCount);
            emailBaseGrid.gameObject.SetActive(true);
            emailBaseGrid.SetGridData(emailInfo_list[i]);
            newCount++;
        }
        transform.GetComponent<UIGrid>().Reposition();
        transform.GetComponent<UIScrollView>().ResetPosition();
    }

    void AddUIPanelAndSetTweenAlpha(GameObject obj, int newCount)
    {
        // A panel is added only when the row has none yet.
        if (obj.GetComponent<UIPanel>() == null)
        {

            UIPanel panel = obj.AddComponent<UIPanel>();
            panel.depth = 5;
        }

        obj.GetComponent<TweenAlpha>().ResetToBeginning();

        obj.GetComponent<TweenAlpha>().delay = 0.1f * newCount;
        obj.GetComponent<TweenAlpha>().PlayForward();
        EventDelegate.Add(obj.GetComponent<TweenAlpha>().onFinished, removeUIPanel);
    }

    /// <summary>
    /// Removes panels in list order rather than from the row whose tween ended, and stops once the
    /// counter reaches the list length.
    /// </summary>
    void removeUIPanel()
    {
        if (GetList().Count > curRemoveUIPanelIndex)
        {
            // `DestroyImmediate` removes the panel at once instead of at the end of the frame.
            DestroyImmediate(GetList()[curRemoveUIPanelIndex].gameObject.GetComponent<UIPanel>());
            curRemoveUIPanelIndex++;
        }
    }

    public void reposition()
    {
        transform.GetComponent<UIGrid>().Reposition();
    }
}
