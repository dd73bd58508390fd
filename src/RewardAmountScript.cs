/*
 * Badge showing how many task rewards can be claimed. Update refreshes on the first frame and
 * again whenever Player.Instance.updateTaskCount is set, then clears that flag and hides the badge
 * when the count is zero. Refresh counts finished, unclaimed tasks that aren't type 1. It then
 * sums the activeness of completed type-1 tasks and adds each unclaimed type-1 task with zero
 * activeness whose completion threshold that sum reaches.
 */
using UnityEngine;
using System.Collections.Generic;

public class RewardAmountScript : MonoBehaviour
{
    public UILabel label;
    public UISprite background;

    bool isInited = false;

    void Update()
    {
        if (!isInited || Player.Instance.updateTaskCount)
        {
            Refresh();
            if (Player.Instance.taskCount == 0)
            {
                Close();
            }
            else
            {
                Open();
            }

            isInited = true;
            Player.Instance.updateTaskCount = false;
        }
    }

    public void Refresh()
    {
        int common = 0; //普通任务数量
        int weekly = 0; //周任务
        int achieve = 0;//是否有成就能完成

        foreach (KeyValuePair<int,PlayerTask> pair in Player.Instance.playerTaskDict)
        {
            PlayerTask playerTask = pair.Value;
            Task task = ResourcesMgr.Instance.GetTask(playerTask.TaskId);
            //任务数
            if (task != null && !playerTask.IsComplete &&
                playerTask.Progress >= task.Completion && task.Type != 1)
            {
                common++;
            }

            //活跃度统计
            if (task != null && task.Type == 1 && playerTask.Progress >= task.Completion)
            {
                weekly += task.Activeness;
            }
        }

        // Example: two finished type-1 tasks worth 20 and 30 activeness give weekly 50. An
        // unclaimed type-1 task with Activeness 0 and Completion 40 then counts as claimable; one
        // with Completion 60 doesn't.
        foreach (KeyValuePair<int,PlayerTask> item in Player.Instance.playerTaskDict)
        {
            PlayerTask playerTask = item.Value;
            Task task = ResourcesMgr.Instance.GetTask(playerTask.TaskId);
            //判断成就是否能领
            if (task != null && weekly >= task.Completion && task.Activeness == 0 && task.Type == 1 && 
                !playerTask.IsComplete)
            {
                achieve++;
            }
        }

        // Stored on the player so Update can decide visibility. When the total is zero, Close
        // hides the badge and the label text is left unchanged.
        Player.Instance.taskCount = common + achieve;
        if (common + achieve == 0)
        {
            Close();
            return;
        }

        Debug.Log(common + "  " + achieve);
        label.text = (common + achieve) + string.Empty;
    }

    public void Open()
    {
        background.gameObject.SetActive(true);
        label.gameObject.SetActive(true);
    }

    public void Close()
    {
        background.gameObject.SetActive(false);
        label.gameObject.SetActive(false);
    }
}
