/*
 * Shows the daily reward calendar. On each show it rebuilds a grid of cells from the daily list
 * and marks the days before the current reward day as earned. A coroutine then animates the
 * current day. A second later, if the manager allows it, it subscribes to the reward handler and
 * raises OnCheckDay so the group shows the rewards. When those rewards finish, they are recorded
 * with the manager and the modal hides. Cell lookups are one-based by day.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UnityEngine.Analytics;

public class DailyRewardModal : BaseModal
{
    public RewardPrefab rewardPrefabs;
    public List<GameObject> rows;
    /// <summary>
    /// Each row takes this many cells. Once the last row is reached, any extra cells stay in it.
    /// </summary>
    public int rowLimit = 6;

    List<CellItem> cells;
    int currentRewardDay;

    public Text dailyRewardsText;

    public event Action OnCheckDay
    {
        add
        {
            _onCheckDay -= value;
            _onCheckDay += value;
        }

        remove
        {
            _onCheckDay -= value;
        }
    }
    Action _onCheckDay;

    void Start()
    {

        Grid.languageController.ChangeLanguage += ChangeLanguage;

        ChangeLanguage();
    }

    void OnDestroy()
    {
        Grid.languageController.ChangeLanguage -= ChangeLanguage;
    }

    void ChangeLanguage()
    {
        dailyRewardsText.text = Grid.languageController.GetText("modal_daily_title");
    }

    public void InitList()
    {
        currentRewardDay = Grid.dailyRewardManager.currentRewardDay;

        ClearRewardList();
        LoadRewardList();
    }

    public CellItem CellItemForDay(int index)
    {
        // Days start at 1: day 1 maps to cells[0], and day 0 is out of range.
        return cells[index - 1];
    }

    void ClearRewardList()
    {
        //Clear active rows.
        foreach(GameObject row in rows)
        {
            // Unity's Destroy is deferred to the end of the frame, so childCount does not shrink
            // during the loop and every old cell is reached.
            for (int i = 0; i < row.transform.childCount; i++)
            {
                Destroy(row.transform.GetChild(i).gameObject);
            }
        }
    }

    void LoadRewardList()
    {
        cells = new List<CellItem>();

        int rowIndex = 0;
        int cellIndex = 0;

        foreach (DailyRewardData reward in Grid.dailyRewardManager.dailyListData.dailyList)
        {
            GameObject prefab = rewardPrefabs.PrefabForCellType(reward.cellType);

            GameObject cellItemAsset = Instantiate(prefab);
            cellItemAsset.transform.SetParent(rows[rowIndex].transform);

            CellItem cell = cellItemAsset.GetComponent<CellItem>();
            cells.Add(cell);

            // cellIndex+1 is the day number. With currentRewardDay 3, days 1 and 2 are marked
            // earned and day 3 is left for the animation.
            cell.IsEarned(cellIndex+1 < currentRewardDay);

            Vector3 position = cellItemAsset.transform.localPosition;
            // SetParent keeps the world transform by default, so z and scale are reset to sit flat
            // in the row at natural size.
            position.z = 0;
            cellItemAsset.transform.localPosition = position;
            cellItemAsset.transform.localScale = Vector3.one;

            cellIndex++;
            // With rowLimit 6 and three rows, cells 1–6 go to row 0 and 7–12 to row 1. Everything
            // from 13 onward stays in row 2.
            if (cellIndex % rowLimit == 0 && rowIndex < rows.Count - 1)
            {
                rowIndex++;
            }
        }
    }

    public void EarnDay(int day)
    {
        // Values below 1 are clamped, so day 0 animates the first cell instead of indexing -1.
        day = Mathf.Max(1, day);

        cells[day - 1].EarnItem();
    }

    #region BaseModal

    protected override void OnShow()
    {
        base.OnShow();

        Grid.promoHandler.AddFinishReward();

        InitList();

        StartCoroutine(EarnRewardAnimation());
    }

    protected override void OnHide()
    {
        base.OnHide();
    }

    #endregion

    IEnumerator EarnRewardAnimation()
    {
        yield return new WaitForSeconds(0.5f);

        EarnDay(currentRewardDay);

        //Wait until the cell item is earned.
        yield return new WaitForSeconds(1f);

        // Without an earnable reward the modal stays open after the animation and raises no event.
        if (Grid.dailyRewardManager.CanEarnReward())
        {
            EarnCurrentDay();
        }

    }

    private void EarnCurrentDay()
    {
        // The handler subscribes before OnCheckDay, so the finish raised by the rewards shown in
        // response is caught.
        Grid.rewardHandler.OnFinishRewards += OnFinishRewards;

        //Show Daily Reward Ad
        if (_onCheckDay != null)
        {
            _onCheckDay();
        }
    }

    void OnFinishRewards(RewardData rewardData)
    {
        // Unsubscribing first makes each subscription handle exactly one reward finish.
        Grid.rewardHandler.OnFinishRewards -= OnFinishRewards;


        Grid.dailyRewardManager.EarnRewardData(rewardData);

        Hide();
    }
}
