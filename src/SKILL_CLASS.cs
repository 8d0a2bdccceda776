using System.Xml;               // Xml Load를 위한 라이브러리
using SampleClassLibrary;       // Serialize/Deserialize를 위한 라이브러리
using System.IO;                // File I/O를 위한 라이브러리
using System;                   // ICloneable를 확장하기 위해

/// <summary>
/// NONE=0 is the default value. IMMEDIATE=5, so append new classes at the end.
/// </summary>
public enum SKILL_CLASS
{
    NONE,
    MISSILE,
    TARGET_MISSILE,
    BUFF,
    TARGET,
    IMMEDIATE,
}
