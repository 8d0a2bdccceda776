using System.Xml;               // Xml Load를 위한 라이브러리
using SampleClassLibrary;       // Serialize/Deserialize를 위한 라이브러리
using System.IO;                // File I/O를 위한 라이브러리
using System;                   // ICloneable를 확장하기 위해

/// <summary>
/// Logo=0 through SceneChange=10. Reordering changes the number of every later scene.
/// </summary>
public enum SCENE_TYPE
{
    Logo,
    Intro,
    Lobby,
    Store,
    Defense,
    Raid,
    Carriage,
    RandomDungeon,
    Map,
    Fishing,
    SceneChange,
}
