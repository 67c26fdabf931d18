/*
 * Animates a progress bar from a starting level and fill ratio up to an end ratio, adding one to
 * the level label each time the bar fills. The static Show stores its values on the instance
 * registered in Awake, and ShowPage then starts the coroutine. OnClose passes true and
 * OnClickTrain passes false to the stored callback, at most once, before hiding the panel.
 */
using UnityEngine;
using System.Collections;

public class ExpChangePlayPanel : MonoBehaviour
{
    public const string Name = "UIGrowLineChangePlayPanel";
   
    /// <summary>
    /// Set in Awake; Show writes its values through it, so the panel must have run Awake before
    /// Show sets its fields.
    /// </summary>
    public static ExpChangePlayPanel instance;


    //UI
    public UILabel CurTrainLevel;
    public UISprite RationSprite;

    //逻辑
    public float fStep;

    bool isPlayingRationChange = false;
    int nBegLevel;
    int nEndLevel;
    float mBegRation;
    float mEndRation;

    CallBack_Void_B callBackFunc;



    void Awake()
    {
        instance = this;
        
    }
    void OnDestroy()
    {
        
    }

    public static void Show(int nBegTrainLevel, int nEndTrainLevel,float begRation,float EndRation, CallBack_Void_B callback)
    {
        Debug.LogError("---------------开始等级="+nBegTrainLevel+"; 结束等级=" 
            +nEndTrainLevel+ "; 开始进度=" + begRation + "; 结束进度="+EndRation);

        UIManager.instance.ShowPanel(Name);

        instance.nBegLevel = nBegTrainLevel;
        instance.nEndLevel = nEndTrainLevel;
        instance.mBegRation = begRation;
        instance.mEndRation = EndRation;
        instance.callBackFunc = callback;

        instance.ShowPage();
    }

    public void ShowPage()
    {
        CurTrainLevel.text = "" + nBegLevel;
        RationSprite.fillAmount = mBegRation;

        // Stopping by the same string name used in StartCoroutine cancels any earlier run, so a
        // second Show restarts the animation rather than running two at once.
        StopCoroutine("updateProgressBarAnim");
        StartCoroutine("updateProgressBarAnim", mEndRation);
    }

    /// <summary>
    /// A target above 1 makes the bar wrap. With fill 0.8, target 1.3 and fStep 0.1, the step that
    /// reaches 1.0 drops the bar to 0, lowers the target to 0.3 and adds one to the level label;
    /// the bar then climbs to 0.3. The label text must hold an integer for int.Parse.
    /// </summary>
    IEnumerator updateProgressBarAnim(float target)
    {
        isPlayingRationChange = true;

        float curValue = RationSprite.fillAmount;

        while (curValue < target)
        {
            // Step up the bar
            curValue += fStep;
            if (curValue >= 1.0f)
            {
                // Remove a whole tic if the bar has reached the far right end
                curValue -= 1.0f;
                target -= 1.0f;

                //更新过程中的等级显示
                CurTrainLevel.text = "" + (int.Parse(CurTrainLevel.text) + 1);
            }
            if (curValue > target)
            {
                curValue = target;
            }

            // Set the progress bar to the current tic value
            RationSprite.fillAmount = curValue % 1.0f;
            yield return 1;
        }

        isPlayingRationChange = false;
    }

    public void OnClose()
    {
    
        if (isPlayingRationChange)
            StopCoroutine("updateProgressBarAnim");

        if (null != callBackFunc)
        {
            callBackFunc(true);
            callBackFunc = null;
        }

        UIManager.instance.HidePanel(ExpChangePlayPanel.Name);
    }

    public void OnClickTrain()
    {
        if (null != callBackFunc)
        {
            callBackFunc(false);
            callBackFunc = null;
        }

        UIManager.instance.HidePanel(ExpChangePlayPanel.Name);

        ModelLevel_ReadDatas.self.Data_interface.getInterface().ShowTrainUI(true);
    }
    




}
