/*
 * Monster icon cell: SetData stores the monster's Index and an optional callback and sets the
 * texture by prefab name; OnClick passes that Index to the callback when one is set.
 */
using UnityEngine;

public class UI_MonsterTexture : MonoBehaviour
{
    public UITexture m_textureIcon;

    DelegateInt m_callBack;
    int m_index;

    public void SetData(MONSTER_DATA _monsterData, DelegateInt _callBack)
    {
        m_index = (int)_monsterData.Index;
        this.m_callBack = _callBack;

        m_textureIcon.mainTexture = GlobalValue.GetMonsterTexture(_monsterData.PrefabName);
    }

    void OnClick()
    {
        if(m_callBack == null)
            return;
        m_callBack(m_index);
    }
}
