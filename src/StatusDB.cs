/*
 * Loads the status table into STATUS_DATA records, one per row. Each record holds a separate value
 * for the knight, archer and wizard columns, plus a sprite name and a comment.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;

public class STATUS_DATA
{
    public STATUS_TYPE Index;
    public ObscuredFloat KnightValue;
    public ObscuredFloat ArcherValue;
    public ObscuredFloat WizardValue;
    public ObscuredString SpriteName;
    public ObscuredString Comment;
}

public class StatusDB
{
    List<STATUS_DATA> m_statusData = new List<STATUS_DATA>();

    public List<STATUS_DATA> STATUS_DATA { get { return m_statusData; } }

    public void Load()
    {
        // Cleared first so repeated loads do not duplicate rows.
        m_statusData.Clear();

        var csvStatusData = Resources.Load<StatusTable>(ResourcePath.PATH_RESOURCE_TABLE + "StatusTable");

        int nSize = csvStatusData.param.Count;
        for (int i = 0; i < nSize; i++)
        {
            STATUS_DATA statusData = new STATUS_DATA();

            // The numeric Index column is cast to STATUS_TYPE without a range check, so an unknown
            // number is kept as an undefined enum value.
            statusData.Index = (STATUS_TYPE)csvStatusData.param[i].Index;
            statusData.KnightValue = csvStatusData.param[i].Knight_Value;
            statusData.ArcherValue = csvStatusData.param[i].Archer_Value;
            statusData.WizardValue = csvStatusData.param[i].Wizard_Value;
            statusData.SpriteName = csvStatusData.param[i].SpriteName;
            statusData.Comment = csvStatusData.param[i].Comment;

            m_statusData.Add(statusData);
        }
    }
}
