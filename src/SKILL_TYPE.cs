using System.Xml;               // Xml Load를 위한 라이브러리
using SampleClassLibrary;       // Serialize/Deserialize를 위한 라이브러리
using System.IO;                // File I/O를 위한 라이브러리
using System;                   // ICloneable를 확장하기 위해

/// <summary>
/// Starts at 1, so 0 names no skill. The last member, ENERGY_BOOM, is 9.
/// </summary>
public enum SKILL_TYPE
{
    SLASH = 1,
    HOLD,
    ARROW,
    POISON,
    FIRE_BALL,
    LIGHTNING_BOLT,
    HEAL,
    BLIZZARD,
    ENERGY_BOOM
}
