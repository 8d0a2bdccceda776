using System.Xml;               // Xml Load를 위한 라이브러리
using SampleClassLibrary;       // Serialize/Deserialize를 위한 라이브러리
using System.IO;                // File I/O를 위한 라이브러리
using System;                   // ICloneable를 확장하기 위해

/// <summary>
/// Implicit values run NONE=0, DAILY=1, NORMAL=2. Append new kinds so these stay fixed.
/// </summary>
public enum QUEST_TYPE
{
    NONE,
    DAILY,
    NORMAL,
}
