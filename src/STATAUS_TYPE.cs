using System.Xml;               // Xml Load를 위한 라이브러리
using SampleClassLibrary;       // Serialize/Deserialize를 위한 라이브러리
using System.IO;                // File I/O를 위한 라이브러리
using System;                   // ICloneable를 확장하기 위해

/// <summary>
/// DEF is 5 here but 2 in STATUS_TYPE, so integer casts between them mismatch.
/// </summary>
public enum STATAUS_TYPE
{
    NONE,
    SHORT_ATK,
    LONG_ATK,
    MAGIC_ATK,
    ALL_ATK,
    DEF,
    HP,
    ENERGY,
    ENERGY_INCREASE,
    MOVE_SPEED
}
