/*
 * Each wave button stores 3, 6 or 9 in BattleInit.WaveCount and opens character select. That
 * window later loads the scene type UI_BattleMode set.
 */
using UnityEngine;

public class UI_DefenseMode : UIWindow
{
    public override void DoInit()
    {
        base.DoInit();
    }

    public override void DoShow(int aDepth)
    {
        
        base.DoShow(aDepth);
    }

    public void OnClickWave3()
    {
        UserData.Instance.BattleInit.WaveCount = 3;

        UIManager.Instance.ShowWindow(UIManager.WindowState.CharacterSelect);
    }

    public void OnClickWave6()
    {
        UserData.Instance.BattleInit.WaveCount = 6;

        UIManager.Instance.ShowWindow(UIManager.WindowState.CharacterSelect);
    }

    public void OnClickWave9()
    {
        UserData.Instance.BattleInit.WaveCount = 9;

        UIManager.Instance.ShowWindow(UIManager.WindowState.CharacterSelect);
    }
}
