using System.Xml;               // Xml Load를 위한 라이브러리
using SampleClassLibrary;       // Serialize/Deserialize를 위한 라이브러리
using System.IO;                // File I/O를 위한 라이브러리
using System;                   // ICloneable를 확장하기 위해

/// <summary>
/// Starts at 1, so the default value 0 matches no member. MOVE_SPEED=7.
/// </summary>
public enum SKILL_EFFECT_TYPE
{
    NORMAL = 1,
    STUN,
    POISON,
    HEAL,
    PULL,
    PUSH,
    MOVE_SPEED,
}
