using System.Xml;               // Xml Load를 위한 라이브러리
using SampleClassLibrary;       // Serialize/Deserialize를 위한 라이브러리
using System.IO;                // File I/O를 위한 라이브러리
using System;                   // ICloneable를 확장하기 위해

/// <summary>
/// Each group covers slots 1 to 3, as in SKILL_COOL_TIME_1=5 and SKILL_LEVEL_1=8. Slot n is the
/// group's first value plus n-1.
/// </summary>
public enum STATUS_TYPE
{
    NONE = 0,
    ATK,
    DEF,
    HP,
    MOVE_SPEED,
    SKILL_COOL_TIME_1,
    SKILL_COOL_TIME_2,
    SKILL_COOL_TIME_3,
    SKILL_LEVEL_1,
    SKILL_LEVEL_2,
    SKILL_LEVEL_3,
    MANA,
    MAMA_INCREASE
}
