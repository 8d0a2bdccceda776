using System.Xml;               // Xml Load를 위한 라이브러리
using SampleClassLibrary;       // Serialize/Deserialize를 위한 라이브러리
using System.IO;                // File I/O를 위한 라이브러리
using System;                   // ICloneable를 확장하기 위해

/// <summary>
/// Values run NONE=0 through NAMETITLE=6. Inserting a member shifts every later value.
/// </summary>
public enum REWARD_TYPE
{
    NONE,
    CASH,
    GOLD,
    STAMINA,
    EXP,
    ITEM,
    NAMETITLE,
}
